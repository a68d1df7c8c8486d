using System;
using System.IO;
using System.Collections.Generic;

namespace WelbeBex
{
    /// <summary>
    /// This class contains data about a product's versions.
    /// There will be as many objects created of this class as there are number of headsets connected to the PC.
    /// The same objects are used throughout the Update process right from the Data collection phase till the Update completion.
    /// </summary>
    public class CCSRVersionInfo : IFWUVersionInfo, IDisposable
    {
        #region Private members

        string m_hStrHSModel;
        string m_hStrHSFWU_URL;
        string m_hStrFWUInfoFile;
        string m_hStrReleaseNoteURL;
        string m_hStrMonoHS_FWFileName;
        string m_hStrHS_FWFileName;
        string m_hStrHeadset_FWDestn;
        string m_hStrModiHeadset_FWDestn;
        string m_hStrHSFWU_FWWebAddress;
        string m_hStrMonoHSFWU_FWWebAddress;
        private string m_hStrNewHSVersion;
        private string m_hStrNewMonoVersion;
        /// <summary>
        /// Keyed by component name, with one entry per component because setFWFileName replaces an
        /// existing key. clear passes every value to deleteThisFile.
        /// </summary>
        private IDictionary<string, string> m_hFWUFileList;
        /// <summary>
        /// Holds the version parsed for the headset component key when setNewVersion receives one,
        /// otherwise for the last non-empty component key it enumerated. isUpdatePossible compares
        /// against this value.
        /// </summary>
        private Version m_hNewVersion;
        private bool m_boHSConnected;
        private bool m_boCanBeUpdated;
        CFWUFileInformation m_hConfigFileInfo;
        RalteRia.CLogManager m_hLogManager;
        #endregion

        #region Constructors
        /// <summary>
        /// Default Constructor. Initialize the version to 0.0.0.0 and file names to empty strings.
        /// Destination folder cannot be determined until the SwVer, Build key is read and so values are initialized to empty strings.
        /// Created a map for various file names and destination folders.
        /// </summary>
        public CCSRVersionInfo(RalteRia.CLogManager f_hLogManager)
        {
            m_hLogManager = f_hLogManager;

            m_hStrHSModel = String.Empty;
            m_hStrHSFWU_URL = String.Empty;
            m_hStrFWUInfoFile = String.Empty;
            m_hStrReleaseNoteURL = String.Empty;
            m_hStrMonoHSFWU_FWWebAddress = String.Empty;
            m_hStrHSFWU_FWWebAddress = String.Empty;
            m_hStrModiHeadset_FWDestn = String.Empty;
            m_hStrHeadset_FWDestn = String.Empty;
            m_hFWUFileList = new Dictionary<string, string>();
            // The new version strings start as the "no new version" marker until setNewVersion
            // finds the matching component keys.
            m_hStrNewHSVersion = TortaDex.CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE;
            m_hStrNewMonoVersion = TortaDex.CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE;
            // The instance starts as connected and updatable. setAsCannotBeUpdated clears the
            // updatable flag, and nothing in this class sets it back.
            m_boHSConnected = true;
            m_boCanBeUpdated = true;
            m_hNewVersion = new Version("0.0.0.0");
            // The config file entry is tagged as the config download type. setModelName and
            // setFWU_URL later fill its extra information and URL, which are the two values
            // getInfoOfThisFileType matches on.
            m_hConfigFileInfo = new CFWUFileInformation(m_hLogManager);
            m_hConfigFileInfo.setDownloadFileType(NorreTro.DownloadFileType.DownloadConfigFile);
        }
        #endregion


        #region Protected functions

        /// <summary>
        /// This function is used to clear variables
        /// </summary>
        /// <param></param>
        private void clear()
        {
            // The release note file is deleted first because its path is built from the model and
            // release note URL fields that are nulled below.
            CLorneDexeUtilities.deleteThisFile(getReleaseNoteDestnPath());
            string lStrFWFilesDestn = getFWFileDestnPath();
            if (null != m_hStrNewHSVersion)
            {
                m_hStrNewHSVersion = null;
            }
            if (null != m_hStrNewMonoVersion)
            {
                m_hStrNewMonoVersion = null;
            }
            if (null != m_hStrReleaseNoteURL)
            {
                m_hStrReleaseNoteURL = null;
            }
            if (null != m_hStrHeadset_FWDestn)
            {
                m_hStrHeadset_FWDestn = null;
            }
            if (null != m_hStrModiHeadset_FWDestn)
            {
                m_hStrModiHeadset_FWDestn = null;
            }
            if (null != m_hStrHSModel)
            {
                m_hStrHSModel = null;
            }
            if (null != m_hStrHSFWU_URL)
            {
                m_hStrHSFWU_URL = null;
            }
            if (null != m_hStrHSFWU_FWWebAddress)
            {
                m_hStrHSFWU_FWWebAddress = null;
            }
            if (null != m_hStrMonoHSFWU_FWWebAddress)
            {
                m_hStrMonoHSFWU_FWWebAddress = null;
            }
            if (null != m_hStrFWUInfoFile)
            {
                m_hStrFWUInfoFile = null;
            }
            if (null != m_hNewVersion)
            {
                m_hNewVersion = null;
            }
            // Each stored file name is handed to deleteThisFile before the map is emptied. After
            // this the map is null, so setFWFileName and getDownloadedFiles cannot be used on a
            // disposed instance.
            if (null != m_hFWUFileList)
            {
                IEnumerator<string> lEnumerator ;
                string lStrComponent;

                lEnumerator = m_hFWUFileList.Keys.GetEnumerator();

                if(lEnumerator.MoveNext())
                {
                    do 
                    {
                        lStrComponent = lEnumerator.Current;
                        CLorneDexeUtilities.deleteThisFile(string.Format("{0}{1}", lStrFWFilesDestn, m_hFWUFileList[lStrComponent]));
                    } while(lEnumerator.MoveNext());
                }

                m_hFWUFileList.Clear();
                if(m_hFWUFileList is IDisposable)
                {
                    ((IDisposable)m_hFWUFileList).Dispose();
                }
                m_hFWUFileList = null;
            }
        }
        #endregion

        #region IFWVersionInfo Members 

        /// <summary>
        /// This function will be used to set the Headset Model information
        /// </summary>
        /// <param name="f_hStrHSModel">Model Information of headset</param>
        public virtual void setModelName(string f_hStrHSModel)
        {
            // Trim drops surrounding whitespace so the model name matches exactly when it is used
            // as the config file's extra information and in folder paths. A null model name throws
            // here.
            string lStrHSModel = f_hStrHSModel.Trim();
            m_hStrHSModel = lStrHSModel;
            m_hConfigFileInfo.setExtraInformation(lStrHSModel);
        }

        /// <summary>
        /// This function returns the model of the Headset for which the instance has been created
        /// </summary>
        /// <returns>Model of the headset</returns>
        public virtual string getHSModel()
        {
            return m_hStrHSModel;
        }

        /// <summary>
        /// This function doesnt do anything as of now
        /// </summary>
        /// <param name="f_hStrDeviceID">Not used</param>
        public virtual void setDeviceID(string f_hStrDeviceID)
        {
        }

        /// <summary>
        /// This function doesnt do anything as of now
        /// </summary>
        /// <returns>string.Empty</returns>
        public virtual string getDeviceID()
        {
            return String.Empty;
        }

        /// <summary>
        /// This function is used to set the FWU server URL
        /// </summary>
        /// <param name="f_hStrHSFWU_URL">Download/FWU server URL</param>
        public virtual void setFWU_URL(string f_hStrHSFWU_URL)
        {
            // A null or empty URL is ignored, which keeps both the previous server URL and the
            // config file URL.
            if (!string.IsNullOrEmpty(f_hStrHSFWU_URL))
            {
                 m_hStrHSFWU_URL = f_hStrHSFWU_URL;
                m_hConfigFileInfo.setDownloadURL(f_hStrHSFWU_URL);
            }
        }

        /// <summary>
        /// FWU Info File(version file) is a combination of Model and FWU URL.
        /// This function will be used to get the FWU Info File Name
        /// </summary>
        /// <returns>FWU Info File Name</returns>
        public virtual string getFWUInfoFileName()
        {
            // The name is built once and cached. Changing the model or server URL afterwards does
            // not change it.
            if (String.IsNullOrEmpty(m_hStrFWUInfoFile))
            {
                m_hStrFWUInfoFile = CLorneDexeUtilities.generateFWUInfoFileName(m_hStrHSModel, m_hStrHSFWU_URL);
            }

            return m_hStrFWUInfoFile;
        }

        /// <summary>
        /// Retruns the Download/FWU server URL
        /// </summary>
        /// <returns>Download/FWU server URL</returns>
        public virtual string getFWU_URL()
        {

            return m_hStrHSFWU_URL;
        }

        /// <summary>
        /// This function will be invoked immediately after reading the product's new versions from the version file.
        /// This function will be used to store the new versions of the products.
        /// </summary>
        /// <param name="f_hlstVersionInfo">New product versions</param>
        public virtual void setNewVersion(Dictionary<string, string> f_hlstVersionInfo)
        {
            // A null or empty dictionary leaves every stored version unchanged.
            if ((null != f_hlstVersionInfo) && (0 < f_hlstVersionInfo.Count))
            {
                string lStrComponent;
                string lStrVersion = "";

                if (null == m_hNewVersion)
                {
                    m_hNewVersion = new Version("0.0.0.0");
                }

                // With several entries and no headset key, m_hNewVersion ends up with the version of
                // whichever non-empty key is enumerated last, and Dictionary does not define that order.
                IEnumerator<string> lEnumerator = f_hlstVersionInfo.Keys.GetEnumerator();

                if (lEnumerator.MoveNext())
                {
                    do
                    {
                        lStrComponent = lEnumerator.Current;
                        if ((null != lStrComponent) && (!String.IsNullOrEmpty(lStrComponent)))
                        {
                            lStrVersion = f_hlstVersionInfo[lStrComponent];
                            m_hNewVersion = CLorneDexeUtilities.convertToVersion(lStrVersion);
                        }

                        // Keys must equal these constants exactly, including case, for the headset
                        // and mono version strings to be recorded.
                        if (0 == string.Compare(lStrComponent, NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION))
                        {
                            m_hStrNewHSVersion = lStrVersion;
                        }
                        else if (0 == string.Compare(lStrComponent, NorreTro.CFWUpdateStrings.FWU_MODI_DONGLEVERSION))
                        {
                            m_hStrNewMonoVersion = lStrVersion;
                        }

                    } while (lEnumerator.MoveNext());
                }

                if (f_hlstVersionInfo.ContainsKey(NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION))
                {
                    m_hNewVersion = CLorneDexeUtilities.convertToVersion(f_hlstVersionInfo[NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION]);
                }
            }
        }

        /// <summary>
        /// This function is used to get the new version of the product
        /// </summary>
        /// <param name="f_hStrComponent">Not being used</param>
        /// <returns>New version of the product</returns>
        public virtual string getNewVersion(string f_hStrComponent)
        {
            return getNewVersion();
        }

        /// <summary>
        /// This function is used to get the new version of the product
        /// </summary>
        /// <returns>New version of the product</returns>
        public virtual string getNewVersion()
        {
            string lStrNewVersion = "0.0.0.0";
            if (null != m_hNewVersion)
            {
                lStrNewVersion = m_hNewVersion.ToString();
            }

            return lStrNewVersion;
        }

        /// <summary>
        /// This function is used to get the location where the version file will be present
        /// FW folder (where the Model number/name) is added to the common destination path is the location of the version file.
        /// </summary>
        /// <returns>Version file location</returns>
        public virtual string getFWUFileLocation()
        {
            // This only reads the cached field. Until getFWUInfoFileName has filled it, only the
            // model folder path is returned.
            return string.Format("{0}{1}", CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel), System.IO.Path.GetFileName(m_hStrFWUInfoFile));
        }

        /// <summary>
        /// This function doesnt do anything as of now
        /// </summary>
        /// <param name="f_hFWUVersionInfo">Not used</param>
        public virtual void copyValues(IFWUVersionInfo f_hFWUVersionInfo)
        {
        }

        /// <summary>
        /// Reads this model's part of FWInfo.xml: the new dongle and mono dongle versions, their
        /// firmware files and the release note.
        /// </summary>
        public virtual void readNewVersionInfo(System.Xml.XmlTextReader f_hReader)
        {
            setNewVersion(CLorneDexeUtilities.readNewVersionInfo(f_hReader, this, NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION, NorreTro.CFWUpdateStrings.FWU_MODI_DONGLEVERSION));
        }

        /// <summary>
        /// This function is used to find whether a product is capable of being updated or not.
        /// This function will return false if
        /// 1. Product has been marked as not capable of being updated
        /// 2. Product current version could not be read or the device path is empty
        /// 3. Currently connected mode is DFU mode
        /// 4. New version for the product could not be read
        /// 5. Product is not connected
        /// 6. Current version is not less than the new version
        /// </summary>
        /// <returns>Boolean which tells whether a product is capable of being updated or not</returns>
        public virtual bool isUpdatePossible(Dictionary<string, string> f_hCurrentVersion, string f_hStrDevicePath)
        {
            // The checks run in a fixed order: update flag, arguments, empty version map, DFU-mode
            // path, new version, connection, dongle entry. The numbered "false" log messages show
            // which check stopped the update.
            bool l_boResult = false;

            if (m_boCanBeUpdated)
            {
                if ((f_hCurrentVersion != null) && (false == String.IsNullOrEmpty(f_hStrDevicePath)))
                {
                    if (f_hCurrentVersion.Count <= 0)
                    {
                        writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 5");
                        return false;
                    }
                    else if ((false == f_hStrDevicePath.ToLower().Contains(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PATH_LOWERCASE)) && 
                            (false == f_hStrDevicePath.ToLower().Contains(TortaDex.CPeltezaStrings.PELTEZA_MODI_DEVICE_IN_DFU_MODE_PATH_LOWERCASE)))
                    {
                        if (String.IsNullOrEmpty(getNewVersion()))
                        {
                            writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 7");
                            return false;
                        }
                        else if (!m_boHSConnected)
                        {
                            writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 8");
                            return false;
                        }
                        else if (f_hCurrentVersion.ContainsKey(NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION))
                        {
                            Version lHSCurrFirmWareVer = CLorneDexeUtilities.convertToVersion(f_hCurrentVersion[NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION]);
                            l_boResult = lHSCurrFirmWareVer.CompareTo(m_hNewVersion) < 0;

                            writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 10");
                        }
                        else
                        {
                            writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 9");
                        }
                    }
                    else
                    {
                        writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 6");
                        return false;
                    }
                }
                else
                {
                    writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 4");
                    return false;
                }
            }
            else
            {
                writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "isUpdatePossible returned false 3");
                return false;
            }

            writeToLog("WelbeBex::CCSRVersionInfo::isUpdatePossible", "returning l_boResult = " + l_boResult);
            return l_boResult;
        }

        /// <summary>
        /// This function will be used to set the Release Notes URL
        /// </summary>
        /// <param name="f_hStrReleaseNoteURL">Release Notes URL</param>
        public virtual void setReleaseNoteURL(string f_hStrReleaseNoteURL)
        {
            if (!String.IsNullOrEmpty(f_hStrReleaseNoteURL))
            {
                // The server URL and the relative name are joined with no separator, so setFWU_URL
                // must run first and its value must end with a separator.
                m_hStrReleaseNoteURL = string.Format("{0}{1}", m_hStrHSFWU_URL, f_hStrReleaseNoteURL);
            }
        }

        /// <summary>
        /// This function will be used to get the Release Notes URL
        /// </summary>
        /// <returns>Release Notes URL</returns>
        public virtual string getReleaseNoteURL()
        {
            return m_hStrReleaseNoteURL;
        }

        /// <summary>
        /// This function will be used to get the destination path for the Release Notes.
        /// </summary>
        /// <returns>Release Notes Destination Path</returns>
        public virtual string getReleaseNoteDestnPath()
        {
            // Only the file name part of the release note URL is kept. Without a release note URL,
            // this is just the model folder plus a backslash.
            return string.Format("{0}\\{1}", CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel), System.IO.Path.GetFileName(m_hStrReleaseNoteURL));
        }

        /// <summary>
        /// This function will be used to get the firmware file web path
        /// </summary>
        /// <param name="f_hStrComponent">Component to get the Firmware file web path</param>
        /// <returns>Firmware file web path</returns>
        public virtual string getFWWebAddress(string f_hStrComponent)
        {
            // Only the headset dongle and mono dongle components are recognized, and any other
            // name gives an empty string.
            if (string.IsNullOrEmpty(f_hStrComponent))
            {
                return string.Empty;
            }

            if (0 == string.Compare(NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION, f_hStrComponent))
            {
                return m_hStrHSFWU_FWWebAddress;
            }
            else if (0 == string.Compare(NorreTro.CFWUpdateStrings.FWU_MODI_DONGLEVERSION, f_hStrComponent))
            {
                return m_hStrMonoHSFWU_FWWebAddress;
            }
            return string.Empty;
        }

        /// <summary>
        /// This function will be used to store the firmware file names.
        /// HS and Mono HS files will be stored internally along with the their web paths and destination paths.
        /// </summary>
        /// <param name="f_hStrComponent">Component to which the firmware file info has to be stored.</param>
        /// <param name="f_hStrHSFileName">File Name of the Firmware file</param>
        public virtual void setFWFileName(string f_hStrComponent, string f_hStrHSFileName)
        {
            string lStrDestnPath;

            // Calls with a null or empty component or file name are ignored.
            if (!String.IsNullOrEmpty(f_hStrComponent) && !String.IsNullOrEmpty(f_hStrHSFileName))
            {
                // Removing the old entry first lets a component be set again without Add throwing
                // on a duplicate key.
                if (m_hFWUFileList.ContainsKey(f_hStrComponent))
                {
                    m_hFWUFileList.Remove(f_hStrComponent);
                }
                m_hFWUFileList.Add(f_hStrComponent, f_hStrHSFileName);

                // The web address is the server URL plus the file name, and the destination is the
                // model folder plus the file name. Both use the values current at this call, so
                // setFWU_URL and setModelName must come first.
                if (0 == String.Compare(NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION, f_hStrComponent))
                {
                    m_hStrHSFWU_FWWebAddress = string.Format("{0}{1}", getFWU_URL(), f_hStrHSFileName);
                    lStrDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
                    m_hStrHeadset_FWDestn = string.Format("{0}{1}", lStrDestnPath, f_hStrHSFileName);
                    m_hStrHS_FWFileName = f_hStrHSFileName;
                }
                else if (0 == String.Compare(NorreTro.CFWUpdateStrings.FWU_MODI_DONGLEVERSION, f_hStrComponent))
                {
                    m_hStrMonoHSFWU_FWWebAddress = string.Format("{0}{1}", getFWU_URL(), f_hStrHSFileName);
                    lStrDestnPath = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
                    m_hStrModiHeadset_FWDestn = string.Format("{0}{1}", lStrDestnPath, f_hStrHSFileName);
                    m_hStrMonoHS_FWFileName = f_hStrHSFileName;
                }
            }
        }

        /// <summary>
        /// This function will be used to get the firmware file name for the component
        /// </summary>
        /// <param name="f_hStrComponent">Component to get the firmware file name</param>
        /// <returns>Firmware file name of the component</returns>
        public virtual string getFWFileName(string f_hStrComponent)
        {
            return string.Empty;
        }

        /// <summary>
        /// This function will be used to get the destination path of the component i.e. path at which the 
        /// firmware of the component will be placed.
        /// </summary>
        /// <param name="f_hStrComponent">Component</param>
        /// <returns>Component Firmware Destination Path</returns>
        public virtual string getFWFileDestn(string f_hStrComponent)
        {
            return string.Empty;
        }

        /// <summary>
        /// This function will be used to delete the FW Files folder for this model of headset.
        /// </summary>
        /// <param></param>
        public virtual void deleteFiles()
        {
            // This removes the model's whole folder recursively, including the version file,
            // release notes and firmware files stored there.
            string lStrDestnFile = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);

            try
            {
                if (Directory.Exists(lStrDestnFile))
                {
                    Directory.Delete(lStrDestnFile, true);
                }
            }
            catch (Exception lException)
            {
                if (null != lException)
                {
                    // Failures are only logged, so callers cannot tell whether the folder was
                    // removed.
                    writeToLog("WelbeBex::CCSRVersionInfo::deleteFiles", "Exception : " + lException.ToString());
                }
            }
        }

        /// <summary>
        /// This function will be invoked when a headset which is connected has been pulled out 
        /// without proper termination of the Update process.
        /// Then when any headset is connected back and the Update process is to be continued, 
        /// this function will mark the headset to not be capable of being updated so that Update process will not be done for that Headset.
        /// </summary>
        /// <param name="f_hStrComponent">Component currently being updated</param>
        public virtual void setAsCannotBeUpdated(string f_hStrComponent)
        {
            // The component argument is ignored, and the whole instance is blocked from updating.
            m_boCanBeUpdated = false;
        }

        /// <summary>
        /// This function will be used to mark the headset as it is not connected
        /// </summary>
        public virtual void noHeadsetConnected()
        {
            m_boHSConnected = false;
        }

        /// <summary>
        /// This function will be used to mark the headset as it is connected.
        /// This function will be invoked when the system is displaying the available products/headsets for the Update process.
        /// </summary>
        public virtual void headsetConnected()
        {
            m_boHSConnected = true;
        }

        /// <summary>
        /// This function will be used to make sure that the files will be copied from the source to the destination correctly.
        /// </summary>
        /// <param name="f_hlstFileDetails">Source - Destination for downloading the Firmware files</param>
        /// <param name="f_boCallFromUpdateLocalServer">Flag which indicates whether the function is invoked by the UpdateLocalServer Application or not</param>
        /// <param name="f_eFWUDownloadPart">Determines whether we are going to download the part of the firmware for one headset</param>
        /// <returns>Number of files to be downloaded</returns>
        public virtual int getDownloadFileDetails(ref IDictionary<string, string> f_hlstFileDetails, bool f_boCallFromUpdateLocalServer, NorreTro.FWUDownloadPart f_eFWUDownloadPart)
        {
            // Entries go into the caller's dictionary keyed by source address. A source that is
            // already present makes Add throw, for example when the same dictionary is passed
            // twice.
            if (null == f_hlstFileDetails)
            {
                return 0; //no files to download
            }
            string lStrModiFWFile = string.Empty;
            string lStrHeadsetFWFile = string.Empty;

            // For the local server, destinations lie under the model's local server path instead
            // of the client firmware folder.
            if (f_boCallFromUpdateLocalServer)
            {
                string lStrUpdateLocalServerPath = CLorneDexeUtilities.getLocalServerPathOfThisModel(m_hStrHSModel);
                lStrModiFWFile = string.Format("{0}{1}", lStrUpdateLocalServerPath, m_hStrMonoHS_FWFileName);
                lStrHeadsetFWFile = string.Format("{0}{1}", lStrUpdateLocalServerPath, m_hStrHS_FWFileName);

                // DongleDownload always adds the headset file and adds the mono file only when its
                // address is set. HeadsetDownload adds only the mono file.
                if (f_eFWUDownloadPart == NorreTro.FWUDownloadPart.DongleDownload)
                {
                    writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrHSFWU_FWWebAddress.ToString() + ", Destination: " + lStrHeadsetFWFile.ToString());
                    f_hlstFileDetails.Add(m_hStrHSFWU_FWWebAddress, lStrHeadsetFWFile);

                    if ((!string.IsNullOrEmpty(m_hStrMonoHSFWU_FWWebAddress)) && (!string.IsNullOrEmpty(lStrModiFWFile)))
                    {
                        writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrMonoHSFWU_FWWebAddress.ToString() + ", Destination: " + lStrModiFWFile.ToString());
                        f_hlstFileDetails.Add(m_hStrMonoHSFWU_FWWebAddress, lStrModiFWFile);
                    }
                }
                else if (f_eFWUDownloadPart == NorreTro.FWUDownloadPart.HeadsetDownload)
                {
                    if ((!string.IsNullOrEmpty(m_hStrMonoHSFWU_FWWebAddress)) && (!string.IsNullOrEmpty(lStrModiFWFile)))
                    {
                        writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrMonoHSFWU_FWWebAddress.ToString() + ", Destination: " + lStrModiFWFile.ToString());
                        f_hlstFileDetails.Add(m_hStrMonoHSFWU_FWWebAddress, lStrModiFWFile);
                    }
                }
                else if (f_eFWUDownloadPart == NorreTro.FWUDownloadPart.BothDongleAndHeadsetDownload)
                {
                    if ((!string.IsNullOrEmpty(m_hStrHSFWU_FWWebAddress)) && (!string.IsNullOrEmpty(lStrHeadsetFWFile)))
                    {
                        writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrHSFWU_FWWebAddress.ToString() + ", Destination: " + lStrHeadsetFWFile.ToString());
                        f_hlstFileDetails.Add(m_hStrHSFWU_FWWebAddress, lStrHeadsetFWFile);
                    }

                    if ((!string.IsNullOrEmpty(m_hStrMonoHSFWU_FWWebAddress)) && (!string.IsNullOrEmpty(lStrModiFWFile)))
                    {
                        writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrMonoHSFWU_FWWebAddress.ToString() + ", Destination: " + lStrModiFWFile.ToString());
                        f_hlstFileDetails.Add(m_hStrMonoHSFWU_FWWebAddress, lStrModiFWFile);
                    }
                }
            }
            else
            {
                // For a client download, the headset file is always listed. The mono file follows
                // only when the headset address contains "btd_800_usb", compared
                // case-insensitively.
                f_hlstFileDetails.Add(m_hStrHSFWU_FWWebAddress, m_hStrHeadset_FWDestn);
                writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrHSFWU_FWWebAddress.ToString() + ", Destination: " + m_hStrHeadset_FWDestn.ToString());

                if ((m_hStrHSFWU_FWWebAddress.ToLower().Contains("btd_800_usb")) &&
                    (!string.IsNullOrEmpty(m_hStrMonoHSFWU_FWWebAddress)))
                {
                    // An existing local file is accepted as the source. Otherwise the address must
                    // contain "http", or the file is logged and skipped.
                    if(!File.Exists(m_hStrMonoHSFWU_FWWebAddress))
                    {
                        if (!m_hStrMonoHSFWU_FWWebAddress.ToLower().Contains("http"))
                        {
                            String lStrMessage = "Source File : " + m_hStrMonoHSFWU_FWWebAddress + " not found";
                            writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", "Exception : " + lStrMessage);
                        }
                        else
                        {
                            f_hlstFileDetails.Add(m_hStrMonoHSFWU_FWWebAddress, m_hStrModiHeadset_FWDestn);
                            writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrMonoHSFWU_FWWebAddress.ToString() + ", Destination: " + m_hStrModiHeadset_FWDestn.ToString());
                        }
                    }
                    else
                    {
                        f_hlstFileDetails.Add(m_hStrMonoHSFWU_FWWebAddress, m_hStrModiHeadset_FWDestn);
                        writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " Source: " + m_hStrMonoHSFWU_FWWebAddress.ToString() + ", Destination: " + m_hStrModiHeadset_FWDestn.ToString());
                    }
                }
            }

            // The count covers the whole dictionary, including any entries the caller put in
            // before this call.
            int lNumOfFilesDownload = f_hlstFileDetails.Count;
            writeToLog("WelbeBex::CCSRVersionInfo::getDownloadFileDetails", " File Count: " + lNumOfFilesDownload);

            return lNumOfFilesDownload;
        }

        /// <summary>
        /// This function will be used to get the FW files directory of this model
        /// Doesnt do anything as of now
        /// </summary>
        /// <returns>string.Empty</returns>
        public virtual string getFWFileDirectory()
        {
            return String.Empty;
        }

        /// <summary>
        /// This function will be used to get the files which have been downloaded on the Client PC.
        /// </summary>
        /// <returns>Downloaded Files Details</returns>
        public virtual IDictionary<string, string> getDownloadedFiles()
        {
            IDictionary<string, string> lstValue = new Dictionary<string, string>();
            IEnumerator<string> lEnumerator;
            string lStrProductName;
            string lStrDestnPath;
            string lStrDestn;

            string lStrFWFilesDestn = CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
            lEnumerator = m_hFWUFileList.Keys.GetEnumerator();
            if (lEnumerator.MoveNext())
            {
                lStrProductName = lEnumerator.Current;

                lStrDestnPath = m_hFWUFileList[lStrProductName];
                lStrDestn = string.Format("{0}{1}", lStrFWFilesDestn, lStrDestnPath);
            }

            // Values are the client destinations set by setFWFileName. They are empty if that
            // component was never set.
            lstValue.Add(NorreTro.CFWUpdateStrings.FWU_DONGLE_PREFIX, m_hStrHeadset_FWDestn);
            lstValue.Add(NorreTro.CFWUpdateStrings.FWU_MODI_DONGLE_PREFIX, m_hStrModiHeadset_FWDestn);

            return lstValue;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// This function will be used to get the config file information
        /// </summary>
        /// <returns>Config File Information</returns>
        public virtual CFWUFileInformation getConfigFileInfo()
        {
            return m_hConfigFileInfo;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// This function will be used to get the destination path of the FW files of this model.
        /// </summary>
        /// <returns>FW Files Destination Path</returns>
        private string getFWFileDestnPath()
        {
            return CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel);
        }

        /// <summary>
        /// This function is used to write the log of the specified message to the default log management file with the specified function name
        /// </summary>
        /// <param name="f_hStrFuncnName">Function name from where the log requested</param>
        /// <param name="f_hStrMessage">Log Message</param>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            // Without a log manager, messages are silently dropped.
            if (null != m_hLogManager)
            {
                string lStrMessage = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                m_hLogManager.writeLog(RalteRia.LogTypes.Trace, lStrMessage);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the managed cleanup in clear runs, and a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, so this only keeps derived types from being finalized
            // needlessly.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
