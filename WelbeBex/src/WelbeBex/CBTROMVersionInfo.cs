using System;
using System.Collections.Generic;
using System.IO;
using NorreTro;
using RalteRia;
using TortaDex;

namespace WelbeBex
{
    /// <summary>
    /// This class contains methods that provides all the
    /// Major version information that are required for updating
    /// the Boston device.
    /// </summary>
    public class CBTROMVersionInfo : IFWUVersionInfo, IDisposable
    {
        #region DataMembers

        private string   m_hStrHSModel;              // This will contain the Device name.
        private string   m_hStrHSFWU_URL;            // This will contain the FWU URL.
        private string   m_hStrFWUInfoFile;          // This will contain the FWU Information File.
        private string   m_hStrReleaseNoteURL;       // This will contain the release note URL.
        private IDictionary<string, string> m_hFWUFileList;   // This will contain the complete list of file names that are to be downloaded.
        private System.Version   m_hNewVersion;          // This will contain the new latest ROM version.
        private bool     m_boHSConnected;            // This will signify the Headset is connected to the PC.
	    private bool	m_boCanBeUpdated;	// This will signify the component can be updated only if atleast one component is updatable.
        private CFWUFileInformation m_hConfigFileInfo;

        private CLogManager m_hLogManager;

        #endregion

        #region Constructor

        /// <summary>
        /// This will contain the constructor for the class CBTROMVersionInfo.
        /// </summary>
        /// <param name="f_hLogManager">The log manager object reference</param>
        public CBTROMVersionInfo(CLogManager f_hLogManager)
        {
            m_hLogManager = f_hLogManager;

            // Initialize all the FWU variables to their default values.

            m_hStrHSModel       = string.Empty;
            m_hStrHSFWU_URL     = string.Empty;
            m_hStrFWUInfoFile   = string.Empty;
            m_hStrReleaseNoteURL = string.Empty;
            
            m_hFWUFileList = new Dictionary<string, string>();

            m_boHSConnected     = true;
            m_boCanBeUpdated    = true;

            m_hNewVersion       = new System.Version("0.0.0.0");

            // The configuration file entry is always typed as an extra file. The model and the
            // download URL are pushed into it by their setters.
            m_hConfigFileInfo = new CFWUFileInformation(m_hLogManager);
            m_hConfigFileInfo.setDownloadFileType(DownloadFileType.DownloadFileType_ExtraFile);
        }
        #endregion

        #region DestructorAndDispose

        #region Deletefiles
        /// <summary>
        /// The release note path needs the model and the release note URL, so that file is deleted
        /// before those fields are set to null. Afterwards the file list is null, so the file list
        /// methods must not be called again.
        /// </summary>
        private void deleteAllHandles()
        {
            CLorneDexeUtilities.deleteThisFile(getReleaseNoteDestnPath());
            string l_hStrFWFolder = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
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
            if (null != m_hStrFWUInfoFile)
            {
                m_hStrFWUInfoFile = null;
            }
            if (null != m_hNewVersion)
            {
                m_hNewVersion = null;
            }

            if (null != m_hFWUFileList)
            {
                foreach (string l_hStrInterfaceName in m_hFWUFileList.Keys)
                {
                    CLorneDexeUtilities.deleteThisFile(string.Format("{0}{1}",
                        l_hStrFWFolder, m_hFWUFileList[l_hStrInterfaceName]));
                }
                // Clear runs after the loop, because removing entries while enumerating Keys would
                // throw InvalidOperationException.
                m_hFWUFileList.Clear();

                if (m_hFWUFileList is IDisposable)
                {
                    ((IDisposable)m_hFWUFileList).Dispose();
                }
                m_hFWUFileList = null;
            }
        }

        #endregion

        #region DISPOSE_PATTERN

        protected virtual void Dispose(bool f_boIsDisposing)
        {
            // Work is done only when called with true; the false path does nothing.
            if (f_boIsDisposing)
            {
                deleteAllHandles();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion

        #region IFWUVersionInfo Members

        /// <summary>
        /// This will set the model details for my class.
        /// </summary>
        /// <param name="f_hStrHSModel">The model details</param>
        public virtual void setModelName(string f_hStrHSModel)
        {
            // A null model throws NullReferenceException. The trimmed model names the destination
            // folders and the info file.
            string l_hStrHSModel = f_hStrHSModel.Trim();
            m_hStrHSModel = l_hStrHSModel;;
            m_hConfigFileInfo.setExtraInformation(l_hStrHSModel);
        }

        /// <summary>
        /// This will return the device model.
        /// </summary>
        /// <returns></returns>
        public virtual string getHSModel()
        {
            return m_hStrHSModel;
        }

        /// <summary>
        /// This will set the device id in the class.
        /// </summary>
        /// <param name="f_hStrDeviceID">The device id that contains both the Vendor id and the Product Id</param>
        public virtual void setDeviceID(string f_hStrDeviceID)
        {
            // NOT NEEDED FOR THIS CLASS.
        }

        /// <summary>
        /// This will return the device id.
        /// </summary>
        /// <returns></returns>
        public virtual string getDeviceID()
        {
            // NOT NEEDED FOR THIS CLASS.
            return string.Empty;
        }

        /// <summary>
        /// This will set the FWU URL to this class.
        /// </summary>
        /// <param name="f_hStrHSFWU_URL"></param>
        public virtual void setFWU_URL(string f_hStrHSFWU_URL)
        {
            // Null or empty input is ignored and the previous URL is kept. The URL is a plain
            // prefix for file names and the release note, so it must end with its own separator.
            if (!string.IsNullOrEmpty(f_hStrHSFWU_URL))
            {
                m_hStrHSFWU_URL = f_hStrHSFWU_URL;
                m_hConfigFileInfo.setDownloadURL(f_hStrHSFWU_URL);
            }
        }

        /// <summary>
        /// This will contain the function which will return the FWUInformation File name.
        /// </summary>
        /// <returns></returns>
        public virtual string getFWUInfoFileName()
        {
            // The name is generated once and then cached, so the model and the URL must both be
            // set before the first call.
            if (string.IsNullOrEmpty(m_hStrFWUInfoFile))
            {
                m_hStrFWUInfoFile = CLorneDexeUtilities.generateFWUInfoFileName(m_hStrHSModel, m_hStrHSFWU_URL);
            }
            return m_hStrFWUInfoFile;
        }

        /// <summary>
        /// This function will return the FWU_URL.
        /// </summary>
        /// <returns></returns>
        public virtual string getFWU_URL()
        {
            return m_hStrHSFWU_URL;
        }

        /// <summary>
        /// This will set the new ROM version from the version info passed.
        /// </summary>
        /// <param name="f_hlstVersionInfo">The dictionary which has the version info.</param>
        public virtual void setNewVersion(Dictionary<string, string> f_hlstVersionInfo)
        {
            // A null dictionary leaves the version unchanged; the null check recreates the object
            // after Dispose. Each entry overwrites the previous result, so with several entries
            // the last one enumerated wins, and whatever convertToVersion returns is stored.
            if (null != f_hlstVersionInfo)
            {
                if (null == m_hNewVersion)
                {
                    m_hNewVersion = new System.Version("0.0.0.0");
                }
                foreach (string l_hStrKeyName in f_hlstVersionInfo.Keys)
                {
                    string l_hStrVersion = f_hlstVersionInfo[l_hStrKeyName];
                    // Try to extract the version information from the text...
                    m_hNewVersion = CLorneDexeUtilities.convertToVersion(l_hStrVersion);
                }
            }
        }

        /// <summary>
        /// This function is used to indicate the version held by this class.
        /// </summary>
        /// <param name="f_hStrComponent">The component whose version is needed</param>
        /// <returns></returns>
        public virtual string getNewVersion(string f_hStrComponent)
        {
            return this.getNewVersion();
        }

        /// <summary>
        /// This function will return the version held in the class.
        /// </summary>
        /// <returns></returns>
        public virtual string getNewVersion()
        {
            string l_hStrROMVersion = "00";

            if (null != m_hNewVersion)
            {
                l_hStrROMVersion = m_hNewVersion.ToString();
            }
            return l_hStrROMVersion;
        }

        /// <summary>
        /// This function will return the device's FWUInfo File path.
        /// </summary>
        /// <returns></returns>
        public virtual string getFWUFileLocation()
        {
            return string.Format("{0}{1}",
                CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel),
                Path.GetFileName(m_hStrFWUInfoFile));
        }

        /// <summary>
        /// This function will set the values obtained from one object to another
        /// </summary>
        /// <param name="f_hFWUVersionInfo">The Interface which contains the Version Info.</param>
        public virtual void copyValues(IFWUVersionInfo f_hFWUVersionInfo)
        {
            // NOT NEEDED FOR THIS CLASS.
        }

        /// <summary>
        /// Reads this model's part of FWInfo.xml: the new ROM (dongle) version, its firmware file and
        /// the release note.
        /// </summary>
        public virtual void readNewVersionInfo(System.Xml.XmlTextReader f_hReader)
        {
            setNewVersion(CLorneDexeUtilities.readNewVersionInfo(f_hReader, this, CFWUpdateStrings.FWU_DONGLEVERSION));
        }

        /// <summary>
        /// Returns true only when every check passes and the dongle's current version is strictly
        /// older than the stored new version. Every other path returns false.
        /// </summary>
        public virtual bool isUpdatePossible(Dictionary<string, string> f_hCurrentVersion, string f_hStrDevicePath)
        {
            // A call to setAsCannotBeUpdated blocks the update before any input is examined.
            if (!m_boCanBeUpdated)
            {
                return false;
            }
            if ((null != f_hCurrentVersion) && !string.IsNullOrEmpty(f_hStrDevicePath))
            {
                // An empty current-version dictionary leaves nothing to compare.
                if (f_hCurrentVersion.Count <= 0)
                {
                    return false;
                }

                // A device path containing the DFU-mode marker is refused. Contains is
                // case-sensitive, so both the lower-case and the upper-case marker are tested; a
                // mixed-case path matches neither.
                if (!f_hStrDevicePath.Contains(CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PATH_LOWERCASE)
                    && !f_hStrDevicePath.Contains(CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PATH_UPPERCASE))
                {
                    // Check whether the version is there
                    if (string.IsNullOrEmpty(this.getNewVersion()))
                    {
                        return false;
                    }

                    // The connection state is checked after the version, so the result is false
                    // while the headset is marked as disconnected.
                    if (!m_boHSConnected)
                    {
                        return false;
                    }

                    bool l_boNeedSoftwareUpgrade = false;

                    if (f_hCurrentVersion.ContainsKey(CFWUpdateStrings.FWU_DONGLEVERSION))
                    {
                        if (CLorneDexeUtilities.convertToVersion(f_hCurrentVersion[CFWUpdateStrings.FWU_DONGLEVERSION]).CompareTo(m_hNewVersion) < 0)
                        {
                            l_boNeedSoftwareUpgrade = true;
                        }
                    }
                    return l_boNeedSoftwareUpgrade;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// This will set the Release note URL to this class.
        /// </summary>
        /// <param name="f_hStrReleaseNoteURL"></param>
        public virtual void setReleaseNoteURL(string f_hStrReleaseNoteURL)
        {
            if (!string.IsNullOrEmpty(f_hStrReleaseNoteURL))
            {
                // The release note name is appended to the current FWU URL, so setFWU_URL has to
                // run first. Example: "base/fw/" and "notes.txt" give "base/fw/notes.txt".
                m_hStrReleaseNoteURL = string.Format("{0}{1}",
                    m_hStrHSFWU_URL, f_hStrReleaseNoteURL);
            }
        }

        /// <summary>
        /// This function will return the release note URL.
        /// </summary>
        /// <returns></returns>
        public virtual string getReleaseNoteURL()
        {
            return m_hStrReleaseNoteURL;
        }

        /// <summary>
        /// This function is used to indicate where the Release Note File
        /// destination is.
        /// </summary>
        /// <returns></returns>
        public virtual string getReleaseNoteDestnPath()
        {
            // Path.GetFileName keeps only the text after the last slash or backslash, so the
            // release note lands in the model's folder under its own name.
            return string.Format("{0}\\{1}",
                CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel),
                Path.GetFileName(m_hStrReleaseNoteURL));
        }

        public virtual string getFWWebAddress(string f_hStrComponent)
        {
            return string.Empty;
        }

        /// <summary>
        /// This will set a FW File and its details in this class.
        /// </summary>
        /// <param name="f_hStrComponent">The component name that contains this file, eg. Host(FW/AM)</param>
        /// <param name="f_hStrHSFileName">The name of the file in the headset</param>
        public virtual void setFWFileName(string f_hStrComponent, string f_hStrHSFileName)
        {
            if (!string.IsNullOrEmpty(f_hStrComponent)
                && !string.IsNullOrEmpty(f_hStrHSFileName))
            {
                // A component added twice keeps only its latest file name. A null or empty
                // component or name is ignored.
                if (m_hFWUFileList.ContainsKey(f_hStrComponent))
                {
                    m_hFWUFileList.Remove(f_hStrComponent);
                }
                m_hFWUFileList.Add(f_hStrComponent, f_hStrHSFileName);
            }
        }

        /// <summary>
        /// This will return the FW File name for the component passed in as parameter.
        /// </summary>
        /// <param name="f_hStrComponent">The component Identifier, eg. Host(FW)</param>
        /// <returns>The FW File name.</returns>
        public virtual string getFWFileName(string f_hStrComponent)
        {
            return string.Empty;
        }

        /// <summary>
        /// This will return the FW File destination for the component passed in as parameter.
        /// </summary>
        /// <param name="f_hStrComponent">The component Identifier, eg. Host(FW)</param>
        /// <returns>The FW File destination</returns>
        public virtual string getFWFileDestn(string f_hStrComponent)
        {
            return string.Empty;
        }


        /// <summary>
        /// This function will delete all the administration files that were 
        /// downloaded during the check for update functionality.
        /// </summary>
        public virtual void deleteFiles()
        {
            // Removes the whole model folder recursively. Failures are logged and not rethrown, so
            // a caller cannot tell whether the folder is gone.
            string l_hStrFilePath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);

            try
            {
                if (Directory.Exists(l_hStrFilePath))
                {
                    Directory.Delete(l_hStrFilePath, true);
                }
            }
            catch (Exception l_hException)
            {
                this.writeToLog("WelbeBex::CBTROMVersionInfo::deleteFiles",
                    "Exception: " + l_hException);
            }
        }

        /// <summary>
        /// This function will mark this component as one that cannot be updated.
        /// </summary>
        public virtual void setAsCannotBeUpdated(string f_hStrComponent)
        {
            // The component name is ignored. Nothing in this class sets the flag back to true
            // after construction, so isUpdatePossible returns false from here on.
            m_boCanBeUpdated = false;
        }


        /// <summary>
        /// This function will set the headset connection status as false.
        /// </summary>
        public virtual void noHeadsetConnected()
        {
            m_boHSConnected = false;
        }

        /// <summary>
        /// This function will set the headset connection state as true.
        /// </summary>
        public virtual void headsetConnected()
        {
            m_boHSConnected = true;
        }

        /// <summary>
        /// This will return the Download file details.
        /// </summary>
        /// <param name="f_hlstFileDetails">The file details</param>
        /// <param name="f_boCallFromUpdateLocalServer">This will be set to true if this call is made while we
        /// update the local web server; else set to false.</param>
        /// <param name="f_eFWUDownloadPart">This will contain the kind of file which has to be downloaded.
        /// This parameter is used only by the BTR File downloads.</param>
        /// <returns>Success - returns the number of file details returned.
        /// Failure - returns zero</returns>
        public virtual int getDownloadFileDetails(ref IDictionary<string, string> f_hlstFileDetails, 
            bool f_boCallFromUpdateLocalServer, FWUDownloadPart f_eFWUDownloadPart)
        {
            // A null dictionary yields 0, and nothing is added.
            if (null == f_hlstFileDetails)
            {
                return 0;
            }

            string l_hStrSourceFileName;
            string l_hStrDestinationFolder;
            string l_hStrFWUpdateFolder = string.Empty;
            string l_hStrFWUpdateFilePath = string.Empty;
            string l_hStrDownURLForResource = string.Empty;
            string l_hStrDestFileName = string.Empty;

            // Only the destination differs between updating the local server and a normal
            // download; the source URL is built the same way in both cases.
            if (f_boCallFromUpdateLocalServer)
            {
                l_hStrDestinationFolder = CLorneDexeUtilities.getLocalServerPathOfThisModel(m_hStrHSModel);
            }
            else
            {
                l_hStrDestinationFolder = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
            }
            // Add all the file names to the URL and destination folder and return it back.
            foreach (string l_hStrComponent in m_hFWUFileList.Keys)
            {
                l_hStrSourceFileName = m_hFWUFileList[l_hStrComponent];

                // Example: URL "base/fw/", file "rom.bin" and folder "D\" add the pair
                // "base/fw/rom.bin" -> "D\rom.bin".
                l_hStrDownURLForResource = string.Format("{0}{1}",
                    m_hStrHSFWU_URL, l_hStrSourceFileName);

                l_hStrDestFileName = string.Format("{0}{1}",
                    l_hStrDestinationFolder, l_hStrSourceFileName);

                // Entries are appended to the caller's dictionary, keyed by download URL. A URL
                // already present makes Add throw ArgumentException, and the returned count
                // includes earlier entries.
                f_hlstFileDetails.Add(l_hStrDownURLForResource, l_hStrDestFileName);
            }
            return f_hlstFileDetails.Count;
        }

        /// <summary>
        /// This will return the path in which the downloaded files will be
        /// uncompressed.
        /// </summary>
        /// <returns>The folder location - success - non-empty
        /// Failure - Empty</returns>
        public virtual string getFWFileDirectory()
        {
            return string.Empty;
        }

        /// <summary>
        /// This function will contain the complete list of files that are present
        /// in the device directory after FWU process is complete.
        /// </summary>
        /// <returns></returns>
        public virtual IDictionary<string, string> getDownloadedFiles()
        {
            string l_hStrFWUpdateFileName = string.Empty;
            string l_hStrFWUpdateFolder = string.Empty;
            string l_hStrFWUpdateFilePath = string.Empty;
            IDictionary<string, string> l_hlstFileNames = new Dictionary<string, string>();

            l_hStrFWUpdateFolder = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);

            // At most one file is reported: the first component in enumeration order, under the
            // dongle prefix key. The break also keeps a second Add with the same key from
            // throwing. An empty list gives an empty dictionary.
            foreach (string l_hStrComponent in m_hFWUFileList.Keys)
            {
                l_hStrFWUpdateFileName = m_hFWUFileList[l_hStrComponent];
                l_hStrFWUpdateFilePath = string.Format("{0}{1}",
                    l_hStrFWUpdateFolder, l_hStrFWUpdateFileName);
                l_hlstFileNames.Add(CFWUpdateStrings.FWU_DONGLE_PREFIX, l_hStrFWUpdateFilePath);
                break;
            }

            return l_hlstFileNames;
        }

        /// <summary>
        /// This will return the configuration file version information object.
        /// </summary>
        /// <returns>The object for the File information</returns>
        public virtual CFWUFileInformation getConfigFileInfo()
        {
            return m_hConfigFileInfo;
        }


        #endregion

        #region CBTROMVersionInfo Members

        /// <summary>
        /// This will be used for logging purpose.
        /// </summary>
        /// <param name="f_hStrFuncnName">Function name</param>
        /// <param name="f_hStrMessage">Message for logging</param>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            // Does nothing without a log manager. Every message is written at debug level as
            // "function: message".
            if (null != m_hLogManager)
            {
                string l_hStrLogMessage = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                m_hLogManager.writeLog(LogTypes.LogType_Debug, l_hStrLogMessage);
            }
        }
        #endregion
    }
}
