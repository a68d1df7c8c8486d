/*
 * Holds the firmware-update details for one headset model that has two parts, a headset and a base
 * station. It keeps the model name, the server URL, the new versions read from the version info,
 * and for each part a firmware web address and a local destination path. Setters build web
 * addresses by appending file names to the stored URL, and local paths under the per-model folder
 * that CLorneDexeUtilities returns, so setModelName and setFWU_URL must run before setFWFileName
 * and setReleaseNoteURL. isUpdatePossible compares the device's current versions with the stored
 * new ones, and getDownloadFileDetails gives callers source/destination pairs to fetch. Dispose
 * deletes the release note and firmware files and clears the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalteRia;
using NorreTro;
using System.IO;

namespace WelbeBex
{
    /// <summary>
    /// getDeviceID, getNewVersion(string) and getFWFileName return an empty string whatever the
    /// argument, and setDeviceID ignores its input.
    /// </summary>
    public class CDWOVersionInfo : IFWUVersionInfo, IDisposable
    {
        #region"Member variables"

        /// <summary>
        /// Base server URL. It is the prefix for both firmware web addresses and the release note
        /// URL, and it is captured when those are set, so a later change does not update them.
        /// </summary>
        private string m_hStrHSFWU_URL;
        private string m_hStrHSFWUInfoFileName;
        /// <summary>
        /// Filled lazily by getFWUFileLocation and then reused; releaseMembers does not reset it.
        /// </summary>
        private string m_hStrFWUFileLocation;
        /// <summary>
        /// Both new versions start as the no-new-version marker and change only through
        /// setNewVersion.
        /// </summary>
        private string m_hStrNewHSVersion;
        private string m_hStrNewBaseSVersion;
        private string m_hStrReleaseNoteURL;
        private string m_hStrReleaseNoteDestn;
        private string m_hStrHSModel;

        /// <summary>
        /// The web addresses, file names and destinations below are filled only by setFWFileName,
        /// one pair per part.
        /// </summary>
        private string m_hStrHS_FWWebAddress;
        private string m_hStrBaseS_FWWebAddress;
        private string m_hStrHS_FWFileName;
        private string m_hStrBS_FWFileName;
        private string m_hStrHeadset_FWDestn;
        private string m_hStrBaseS_FWDestn;

        /// <summary>
        /// Cleared by setAsCannotBeUpdated, and no shown code sets it back, so once cleared
        /// isUpdatePossible returns false for the life of the object.
        /// </summary>
        private bool m_boCanBeUpdated;
        private bool m_boHSConnected;
        /// <summary>
        /// The config-file descriptor receives the trimmed model name and the download URL from the
        /// setters, so it follows this object's state.
        /// </summary>
        private CFWUFileInformation m_hConfigFileInfo;

        private CLogManager m_hLogManager;

        #endregion

        /// <summary>
        /// Both flags start true, so an update is possible as soon as versions allow it.
        /// m_hStrReleaseNoteDestn and m_hStrFWUFileLocation are left null until first computed.
        /// </summary>
        public CDWOVersionInfo(CLogManager f_hLogManager)
        {
            m_hLogManager = f_hLogManager;
            m_hStrHSModel = string.Empty;
            m_hStrHSFWU_URL = string.Empty;
            m_hStrHSFWUInfoFileName = string.Empty;

            this.m_boCanBeUpdated = true;
            this.m_boHSConnected = true;

            this.m_hStrNewHSVersion = TortaDex.CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE;
            this.m_hStrNewBaseSVersion = TortaDex.CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE;

            this.m_hStrHS_FWWebAddress = string.Empty;
            this.m_hStrBaseS_FWWebAddress = string.Empty;
            this.m_hStrHS_FWFileName = string.Empty;
            this.m_hStrBS_FWFileName = string.Empty;
            this.m_hStrHeadset_FWDestn = string.Empty;
            this.m_hStrBaseS_FWDestn = string.Empty;
            this.m_hStrReleaseNoteURL = string.Empty;

            m_hConfigFileInfo = new CFWUFileInformation(f_hLogManager);

            m_hConfigFileInfo.setDownloadFileType(DownloadFileType.CONFIG_FILE);
        }

        #region"Generic methods"

        /// <summary>
        /// The release note file is deleted first because its path is built from the model name and
        /// release note URL, which are nulled further down. The firmware files are deleted before
        /// their path fields are cleared.
        /// </summary>
        private void releaseMembers()
        {
            CLorneDexeUtilities.deleteThisFile(getReleaseNoteDestnPath());
            if (null != m_hStrReleaseNoteURL)
            {
                m_hStrReleaseNoteURL = null;
            }
            if (null != m_hStrHSModel)
            {
                m_hStrHSModel = null;
            }
            if (null != m_hStrHSFWU_URL)
            {
                m_hStrHSFWU_URL = null;
            }
            if (null != m_hStrHSFWUInfoFileName)
            {
                m_hStrHSFWUInfoFileName = null;
            }
            if (null != m_hStrNewHSVersion)
            {
                m_hStrNewHSVersion = null;
            }
            if (null != m_hStrNewBaseSVersion)
            {
                m_hStrNewBaseSVersion = null;
            }

            if (null != m_hStrBaseS_FWDestn)
            {
                CLorneDexeUtilities.deleteThisFile(m_hStrBaseS_FWDestn);
                m_hStrBaseS_FWDestn = null;
            }
            if (null != m_hStrHeadset_FWDestn)
            {
                CLorneDexeUtilities.deleteThisFile(m_hStrHeadset_FWDestn);
                m_hStrHeadset_FWDestn = null;
            }

            if (null != m_hStrHS_FWWebAddress)
            {
                m_hStrHS_FWWebAddress = null;
            }
            if (null != m_hStrBaseS_FWWebAddress)
            {
                m_hStrBaseS_FWWebAddress = null;
            }
            if (null != m_hStrHS_FWFileName)
            {
                m_hStrHS_FWFileName = null;
            }
            if (null != m_hStrBS_FWFileName)
            {
                m_hStrBS_FWFileName = null;
            }
        }

        #endregion

        #region IFWUVersionInfo interface methods

        /// <summary>
        /// The model name keys every per-model path, so it is trimmed before storing. A null
        /// argument throws NullReferenceException from Trim.
        /// </summary>
        public virtual void setModelName(string f_hStrHSModel)
        {
            string srtModelName;
            srtModelName = f_hStrHSModel.Trim();
            this.m_hStrHSModel = srtModelName;

            m_hConfigFileInfo.setExtraInformation(srtModelName);
        }

        public virtual string getHSModel()
        {
            return this.m_hStrHSModel;
        }

        public virtual void setDeviceID(string f_hStrDeviceID)
        {
            // Don't do anything here
        }

        public virtual string getDeviceID()
        {
            string sDeviceID;

            sDeviceID = string.Empty;

            return sDeviceID;
        }

        /// <summary>
        /// A null or empty URL is ignored, which keeps the previous value both here and in the
        /// config-file descriptor.
        /// </summary>
        public virtual void setFWU_URL(string f_hStrHSFWU_URL)
        {
            if (
                    false == string.IsNullOrEmpty(f_hStrHSFWU_URL)
                )
            {
                this.m_hStrHSFWU_URL = f_hStrHSFWU_URL;
                m_hConfigFileInfo.setDownloadURL(f_hStrHSFWU_URL);
            }
        }

        /// <summary>
        /// Generated from the model name and URL only while the field is empty, then cached, so a
        /// later change to either does not alter the returned name.
        /// </summary>
        public virtual string getFWUInfoFileName()
        {
            if (true == string.IsNullOrEmpty(m_hStrHSFWUInfoFileName))
            {
                this.m_hStrHSFWUInfoFileName = CLorneDexeUtilities.generateFWUInfoFileName(m_hStrHSModel, m_hStrHSFWU_URL);
            }
            return this.m_hStrHSFWUInfoFileName;
        }

        public virtual string getFWU_URL()
        {
            return this.m_hStrHSFWU_URL;
        }

        /// <summary>
        /// A null or empty dictionary changes nothing. Keys other than the headset and base station
        /// keys are ignored, and a part missing from the dictionary keeps its previous version.
        /// </summary>
        public virtual void setNewVersion(Dictionary<string, string> f_hlstVersionInfo)
        {
            if (
                    null != f_hlstVersionInfo
                    && f_hlstVersionInfo.Count > 0
                )
            {
                string strKey;
                using (IEnumerator<string> iter = f_hlstVersionInfo.Keys.GetEnumerator())
                {
                    while (iter.MoveNext())
                    {
                        strKey = (string)iter.Current;
                        string strVersion = (string)f_hlstVersionInfo[strKey];

                        // The two-argument String.Compare is a culture-sensitive, case-sensitive
                        // comparison, so a key that differs only in case does not match.
                        if (0 == String.Compare(strKey, CFWUpdateStrings.FWU_HEADSETVERSION))
                        {
                            m_hStrNewHSVersion = strVersion;
                        }
                        else if (0 == String.Compare(strKey, CFWUpdateStrings.FWU_BASESTATIONVERSION))
                        {
                            m_hStrNewBaseSVersion = strVersion;
                        }
                    }
                }
            }
        }

        public virtual string getNewVersion(string f_hStrComponent)
        {
            return string.Empty;
        }

        /// <summary>
        /// Get the new version
        /// </summary>
        /// <returns>The new version</returns>
        public virtual string getNewVersion()
        {
            // Returns whichever version string sorts later in a textual culture comparison, not a
            // numeric one. With headset "1.2" and base station "1.10", "1.2" is returned because
            // '2' sorts after '1'.
            string strLowestNewFWVersion;
            strLowestNewFWVersion = this.m_hStrNewHSVersion;

            if (String.Compare(this.m_hStrNewHSVersion, this.m_hStrNewBaseSVersion) < 0)
            {
                strLowestNewFWVersion = this.m_hStrNewBaseSVersion;
            }

            return strLowestNewFWVersion;
        }

        /// <summary>
        /// Built from the per-model destination folder and the file-name part of the stored info
        /// file name, with no separator added. It reads the field directly, so getFWUInfoFileName
        /// should have run first, or the result is just the folder. The result is cached after the
        /// first call.
        /// </summary>
        public virtual string getFWUFileLocation()
        {
            if (true == string.IsNullOrEmpty(m_hStrFWUFileLocation))
            {
                string strFWFileDestnPath;
                strFWFileDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);

                m_hStrFWUFileLocation = string.Format("{0}{1}", strFWFileDestnPath, Path.GetFileName(m_hStrHSFWUInfoFileName));
            }

            return this.m_hStrFWUFileLocation;
        }

        /// <summary>
        /// Get the firmware version information from another object, ie. copy the information to this object
        /// </summary>
        /// <param name="f_hFWUVersionInfo">Version information object</param>        
        public virtual void copyValues(IFWUVersionInfo f_hFWUVersionInfo)
        {
            if (null != f_hFWUVersionInfo)
            {
                string sHSModelName;
                sHSModelName = f_hFWUVersionInfo.getHSModel();
                string.Compare(sHSModelName, getHSModel());
            }
        }

        /// <summary>
        /// Reads this model's part of FWInfo.xml: the new headset and base station versions, their
        /// firmware files and the release note.
        /// </summary>
        public virtual void readNewVersionInfo(System.Xml.XmlTextReader f_hReader)
        {
            // The helper's dictionary goes through setNewVersion, so only the headset and base
            // station entries are kept. A null or empty result leaves the stored versions
            // unchanged.
            setNewVersion(CLorneDexeUtilities.readNewVersionInfo(f_hReader, this, CFWUpdateStrings.FWU_HEADSETVERSION, CFWUpdateStrings.FWU_BASESTATIONVERSION));
        }

        /// <summary>
        /// False if the device was marked as not updatable, is not connected, has no current
        /// versions or path, or is in DFU mode. Otherwise true when the headset or the base station
        /// runs an older version than the new one; a part without a version ("-") is skipped.
        /// </summary>
        public virtual bool isUpdatePossible(Dictionary<string, string> f_hCurrentVersion, string f_hStrDevicePath)
        {
            // The device path is lower-cased before Contains so the match against the lower-case
            // DFU marker ignores case.
            if (!m_boCanBeUpdated || !m_boHSConnected || (null == f_hCurrentVersion) || string.IsNullOrEmpty(f_hStrDevicePath)
                || f_hStrDevicePath.ToLower().Contains(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PATH_LOWERCASE))
            {
                writeToLog("WelbeBex::CDWOVersionInfo::isUpdatePossible", "isUpdatePossible returned false");
                return false;
            }

            // Both parts go into one dictionary so the same loop checks each. The first part that
            // is strictly older returns true.
            Dictionary<string, string> hlstNewVersion = new Dictionary<string, string>();
            hlstNewVersion.Add(CFWUpdateStrings.FWU_HEADSETVERSION, m_hStrNewHSVersion);
            hlstNewVersion.Add(CFWUpdateStrings.FWU_BASESTATIONVERSION, m_hStrNewBaseSVersion);
            foreach (KeyValuePair<string, string> hNewVersion in hlstNewVersion)
            {
                if (f_hCurrentVersion.ContainsKey(hNewVersion.Key))
                {
                    // Unlike getNewVersion, this compares System.Version values numerically:
                    // current 1.2.0 against new 1.10.0 gives CompareTo < 0, so an update is
                    // possible. A part missing from the current versions, or a value that converts
                    // to null on either side, is skipped.
                    Version hCurrent = CLorneDexeUtilities.convertToVersion(f_hCurrentVersion[hNewVersion.Key]);
                    Version hNew = CLorneDexeUtilities.convertToVersion(hNewVersion.Value);
                    if ((null != hCurrent) && (null != hNew) && (hCurrent.CompareTo(hNew) < 0))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The relative note name is appended to the stored FWU URL, so setFWU_URL must come first.
        /// Empty input keeps the old value.
        /// </summary>
        public virtual void setReleaseNoteURL(string f_hStrReleaseNoteURL)
        {
            if (
                    false == string.IsNullOrEmpty(f_hStrReleaseNoteURL)
                )
            {
                this.m_hStrReleaseNoteURL = string.Format("{0}{1}", m_hStrHSFWU_URL, f_hStrReleaseNoteURL);
            }
        }

        public virtual string getReleaseNoteURL()
        {
            return this.m_hStrReleaseNoteURL;
        }

        /// <summary>
        /// The path is recomputed on every call while a release note URL is set, so the cached
        /// value is used only when the URL is null or empty. A backslash separates the folder and
        /// the note's file name, for example folder "fw" and note "a/notes.txt" give
        /// "fw\notes.txt".
        /// </summary>
        public virtual string getReleaseNoteDestnPath()
        {
            if (
                    string.IsNullOrEmpty(m_hStrReleaseNoteDestn)
                    || false == string.IsNullOrEmpty(m_hStrReleaseNoteURL)
                )
            {
                string sFWDestnPath;
                sFWDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
                m_hStrReleaseNoteDestn = string.Format("{0}\\{1}", sFWDestnPath, Path.GetFileName(this.m_hStrReleaseNoteURL));
            }

            return this.m_hStrReleaseNoteDestn;
        }

        /// <summary>
        /// Get the web address where firmware file is located(complete URL path with file name)
        /// </summary>
        /// <returns>Complete URL path with file name</returns>
        public virtual string getFWWebAddress(string f_hStrComponent)
        {
            // Only an exact match with one of the two component keys returns an address; anything
            // else gives an empty string.
            if (String.IsNullOrEmpty(f_hStrComponent))
            {
                return string.Empty;
            }

            if (0 == String.Compare(CFWUpdateStrings.FWU_HEADSETVERSION, f_hStrComponent))
            {
                return m_hStrHS_FWWebAddress;
            }
            else if (0 == String.Compare(CFWUpdateStrings.FWU_BASESTATIONVERSION, f_hStrComponent))
            {
                return m_hStrBaseS_FWWebAddress;
            }

            return string.Empty;
        }

        /// <summary>
        /// Set the firmware file name to this class. Note: Only isntance firmware name can be set
        /// ie. just the file name, not even server path of the file included
        /// </summary>
        /// <param name="f_hStrComponent">Component(Head set or base station)</param>
        /// <param name="f_hStrHSFileName">File name which is to be set</param>
        public virtual void setFWFileName(string f_hStrComponent, string f_hStrHSFileName)
        {
            // No separator is inserted between the URL and the file name: URL "base/" and "hs.bin"
            // give "base/hs.bin", and the local path is the per-model folder plus "hs.bin". The
            // model name and URL are read now, so they must be set beforehand. Null or empty
            // arguments and unknown components change nothing.
            if (
                    false == string.IsNullOrEmpty(f_hStrComponent)
                    && false == string.IsNullOrEmpty(f_hStrHSFileName)
                )
            {
                if (0 == String.Compare(CFWUpdateStrings.FWU_HEADSETVERSION, f_hStrComponent))
                {
                    m_hStrHS_FWWebAddress = String.Format("{0}{1}", this.getFWU_URL(), f_hStrHSFileName);
                    string strFWDestnPath;
                    strFWDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
                    m_hStrHeadset_FWDestn = string.Format("{0}{1}", strFWDestnPath, f_hStrHSFileName);
                    m_hStrHS_FWFileName = f_hStrHSFileName;
                }
                else if (0 == String.Compare(CFWUpdateStrings.FWU_BASESTATIONVERSION, f_hStrComponent))
                {
                    m_hStrBaseS_FWWebAddress = String.Format("{0}{1}", this.getFWU_URL(), f_hStrHSFileName);
                    string strFWDestnPath;
                    strFWDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
                    m_hStrBaseS_FWDestn = string.Format("{0}{1}", strFWDestnPath, f_hStrHSFileName);
                    m_hStrBS_FWFileName = f_hStrHSFileName;
                }
            }
        }

        /// <summary>
        /// Get the firmware file name(only file name)
        /// </summary>
        /// <param name="f_hStrComponent">Component of the version</param>
        /// <returns>File name or appropriate test message</returns>
        public virtual string getFWFileName(string f_hStrComponent)
        {
            return string.Empty;
        }

        /// <summary>
        /// Delete all the files downloaded(to support resume file transfer of firmware file(s))
        /// </summary>
        public virtual void deleteFiles()
        {
            // Recursively removes the whole per-model folder, including any other files in it.
            // Failures are logged and not rethrown, and the stored path fields stay as they were.
            string strFWFileDestnPath;
            strFWFileDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);

            try
            {
                if (Directory.Exists(strFWFileDestnPath))
                {
                    Directory.Delete(strFWFileDestnPath, true);
                }
            }
            catch (Exception ex)
            {
                if (null != ex)
                {
                    writeToLog("WelbeBex::CDWOVersionInfo::deleteFiles", "Exception : " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Set specific component version as can not be updated
        /// </summary>
        /// <param name="f_hStrComponent">Component of the version</param>
        public virtual void setAsCannotBeUpdated(string f_hStrComponent)
        {
            // The component is ignored; the whole device is marked as not updatable.
            m_boCanBeUpdated = false;
        }

        public virtual void noHeadsetConnected()
        {
            m_boHSConnected = false;
        }

        public virtual void headsetConnected()
        {
            m_boHSConnected = true;
        }

        /// <summary>
        /// Get the files needs to be downloaded, as file and destination path
        /// </summary>
        /// <param name="f_hlstFileDetails">Between the parent class and child class(es) or servers</param>
        /// <param name="f_boCallFromUpdateLocalServer">True:If called from updating local server false:Otherwise</param>
        /// <param name="f_eFWUDownloadPart">The download part</param>
        /// <returns>Number of files needs to be downloaded</returns>
        public virtual int getDownloadFileDetails(ref IDictionary<string, string> f_hlstFileDetails, Boolean f_boCallFromUpdateLocalServer, FWUDownloadPart f_eFWUDownloadPart)
        {
            // With a null dictionary nothing is added and 0 is returned. Otherwise the return
            // value is the dictionary's total count, including any entries the caller already had.
            // Keys are web addresses, so Add throws ArgumentException if an address is already a
            // key.
            if (null == f_hlstFileDetails)
            {
                return 0;
            }

            // For the local server, the source stays the web address and the destination is the
            // model's local server folder plus the bare file name. Only the requested part is
            // added, and any other enum value adds nothing. The other branch ignores the part and
            // always adds the base station first, then the headset, with their download
            // destinations.
            if (true == f_boCallFromUpdateLocalServer)
            {
                string strBaseSourcePath;
                string strBTAFileFullPath;
                string strHSFileFullPath;
                strBTAFileFullPath = string.Empty;
                strHSFileFullPath = string.Empty;
                strBaseSourcePath = CLorneDexeUtilities.getLocalServerPathOfThisModel(m_hStrHSModel);

                strBTAFileFullPath = string.Format("{0}{1}", strBaseSourcePath, this.m_hStrBS_FWFileName);
                strHSFileFullPath = string.Format("{0}{1}", strBaseSourcePath, this.m_hStrHS_FWFileName);

                if (f_eFWUDownloadPart == FWUDownloadPart.BASESTATION)
                {
                    f_hlstFileDetails.Add(m_hStrBaseS_FWWebAddress, strBTAFileFullPath);//FW file of BS
                }
                else if (f_eFWUDownloadPart == FWUDownloadPart.HEADSET)
                {
                    f_hlstFileDetails.Add(m_hStrHS_FWWebAddress, strHSFileFullPath);//FW file of HS
                }
                else if (f_eFWUDownloadPart == FWUDownloadPart.HEADSET_AND_BASESTATION)
                {
                    f_hlstFileDetails.Add(m_hStrBaseS_FWWebAddress, strBTAFileFullPath);//FW file of BS
                    f_hlstFileDetails.Add(m_hStrHS_FWWebAddress, strHSFileFullPath);//FW file of HS
                }
            }
            else
            {
                //Update Base station and headset firmware
                f_hlstFileDetails.Add(m_hStrBaseS_FWWebAddress, m_hStrBaseS_FWDestn);//FW file of BS
                f_hlstFileDetails.Add(m_hStrHS_FWWebAddress, m_hStrHeadset_FWDestn);//FW file of HS
            }
            
            return f_hlstFileDetails.Count;
        }

        /// <summary>
        /// Derived only from the base station destination, which assumes both parts share the
        /// per-model folder, as setFWFileName builds them.
        /// </summary>
        public virtual string getFWFileDirectory()
        {
            return System.IO.Path.GetDirectoryName(m_hStrBaseS_FWDestn);
        }

        /// <summary>
        /// Maps fixed keys to the local destinations. A part whose file name was never set maps to
        /// an empty string.
        /// </summary>
        public virtual IDictionary<string, string> getDownloadedFiles()
        {
            IDictionary<string, string> hlstFiles;
            hlstFiles = new Dictionary<string, string>();

            hlstFiles.Add(CFWUpdateStrings.FWU_VERSION_INFO_HS_FW_FILE, m_hStrHeadset_FWDestn);
            hlstFiles.Add(CFWUpdateStrings.FWU_VERSION_INFO_BASESTATION_FW_FILE, m_hStrBaseS_FWDestn);

            return hlstFiles;
        }

        public virtual CFWUFileInformation getConfigFileInfo()
        {
            return m_hConfigFileInfo;
        }

        #endregion

        #region"Private methods"

        /// <summary>
        /// Get firmware file destination path(actual fw files gets downloaded here)
        /// </summary>
        /// <returns>Firmware file destination path</returns>
        private string getFWFileDestnPath()
        {
            string strFWFileDestnPath;
            strFWFileDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);

            return strFWFileDestnPath;
        }

        /// <summary>
        /// Write the log to log file
        /// </summary>
        /// <param name="f_hStrFuncnName">Function name</param>
        /// <param name="f_hStrMessage">Message</param>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            // With no log manager the message is dropped. Otherwise it is prefixed with the
            // function name and written at debug level.
            if (null != m_hLogManager)
            {
                string actualMsg;
                actualMsg = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                m_hLogManager.writeLog(LogTypes.LOG_DEBUG, actualMsg);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the disposing path releases anything, since all the work touches managed state and
        /// files; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                this.releaseMembers();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
