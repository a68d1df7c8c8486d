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
    public partial class CBostonVersionInfo : IFWUVersionInfo, IDisposable
    {
        #region DataMembers

        private string   m_hStrHSModel;              // This will contain the Device name.
        private string   m_hStrHSFWU_URL;            // This will contain the FWU URL.
        private string   m_hStrFWUInfoFile;          // This will contain the FWU Information File.
        private string   m_hStrReleaseNoteURL;       // This will contain the release note URL.
        private IDictionary<string, string> m_hFWUFileList;   // This will contain the complete list of file names that are to be downloaded.
        private IDictionary<string, Dictionary<string, string>> m_hVersionInformationList; // This will have the version details in dictionary format.
        private System.Version   m_hNewVersion;          // This will contain the new latest firmware version.
        /// <summary>
        /// When this string is non-empty, getNewVersion returns it as is and setNewVersion leaves
        /// m_hNewVersion untouched.
        /// </summary>
        private string   m_hStrNewVersion;           // This will contain the new latest firmware version.
        private bool     m_boHSConnected;            // This will signify the Headset is connected to the PC.
	    private bool	m_boCanBeUpdated;	// This will signify the component can be updated only if atleast one component is updatable.
        private CFWUFileInformation m_hConfigFileInfo;

        private CLogManager m_hLogManager;

        #endregion

        #region Constructor

        /// <summary>
        /// This will contain the constructor for the class CBostonVersionInfo.
        /// </summary>
        /// <param name="f_hLogManager">The log manager object reference</param>
        public CBostonVersionInfo(CLogManager f_hLogManager)
        {
            m_hLogManager = f_hLogManager;

            // Initialize all the FWU variables to their default values.

            m_hStrHSModel       = string.Empty;
            m_hStrHSFWU_URL     = string.Empty;
            m_hStrFWUInfoFile   = string.Empty;
            m_hStrReleaseNoteURL = string.Empty;
            m_hStrNewVersion = string.Empty;

            m_hFWUFileList = new Dictionary<string, string>();

            m_hVersionInformationList = new Dictionary<string, Dictionary<string, string>>();
            m_boHSConnected     = true;
            m_boCanBeUpdated    = true;

            m_hNewVersion       = new System.Version("0.0.0.0");

            // The configuration file entry is always typed as an extra file. setModelName and
            // setFWU_URL later push the model and the download URL into it.
            m_hConfigFileInfo = new CFWUFileInformation(m_hLogManager);
            m_hConfigFileInfo.setDownloadFileType(DownloadFileType.DownloadFileType_ExtraFile);
        }

        #endregion

        #region DestructorAndDispose

        #region Deletefiles
        /// <summary>
        /// Order matters here. The release note path is built from the model and the release note
        /// URL, so that file is deleted before those fields are set to null. Afterwards the file
        /// list is null, so setFWFileName, getDownloadFileDetails and getDownloadedFiles must not
        /// be called on this object again.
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
            if (null != m_hStrNewVersion)
            {
                m_hStrNewVersion = null;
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
            if (null != m_hVersionInformationList)
            {
                if (m_hVersionInformationList is IDisposable)
                {
                    ((IDisposable)m_hVersionInformationList).Dispose();
                }
                m_hVersionInformationList = null;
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
            // A null model throws NullReferenceException. The trimmed model is what the
            // destination folders and the info file name are built from, so spaces around it do
            // not reach any path.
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
            // Null or empty input is ignored and the previous URL is kept. The URL is used as a
            // plain prefix for file names and the release note, so it must already end with the
            // separator the server path needs.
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
            // The name is generated once and then cached, so later calls to setModelName or
            // setFWU_URL do not change it. Both must be set before the first call.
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
        /// This will set the new version held in my class
        /// from the version info passed.
        /// </summary>
        /// <param name="f_hlstVersionInfo">The dictionary which has the version info.</param>
        public virtual void setNewVersion(Dictionary<string, string> f_hlstVersionInfo)
        {
            // A null dictionary leaves the version unchanged. The version object is recreated here
            // because deleteAllHandles sets it to null.
            if (null != f_hlstVersionInfo)
            {
                if (null == m_hNewVersion)
                {
                    m_hNewVersion = new System.Version("0.0.0.0");
                }
                foreach (string l_hStrKeyName in f_hlstVersionInfo.Keys)
                {
                    string l_hStrVersion = f_hlstVersionInfo[l_hStrKeyName];
                    // This contains the Version information.
                    if (0 != l_hStrVersion.CompareTo(CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE))
                    {
                        System.Version l_hVersion = this.convertHexToVersion(l_hStrVersion);
                        if (!string.IsNullOrEmpty(m_hStrNewVersion))
                        {
                            break;
                        }
                        if (null == l_hVersion)
                        {
                            m_hNewVersion = new System.Version("0.0.0.0");
                            break;
                        }
                        m_hNewVersion = l_hVersion;
                    }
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
            const bool RVALUE_SUCCESS = true;
            string l_hStrFWUVersion = "0.0.0.0";

            if (null != m_hNewVersion)
            {
                if ((null != m_hNewVersion)
                        && (RVALUE_SUCCESS == string.IsNullOrEmpty(m_hStrNewVersion)))
                {
                    // This contains the Version information.
                    l_hStrFWUVersion = this.convertToHexFromVersion(m_hNewVersion);
                }
                else
                {
                    l_hStrFWUVersion = m_hStrNewVersion;
                }
            }
            return l_hStrFWUVersion;
        }

        /// <summary>
        /// This function will return the device's FWUInfo File path.
        /// </summary>
        /// <returns></returns>
        public virtual string getFWUFileLocation()
        {
            // The folder and the file name are joined with no separator added. If
            // getFWUInfoFileName has not run yet, the stored name is empty and the result is the
            // folder alone.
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
        /// Reads this model's part of FWInfo.xml: the new headset version (hex parts), its firmware
        /// file and the release note.
        /// </summary>
        public virtual void readNewVersionInfo(System.Xml.XmlTextReader f_hReader)
        {
            setNewVersion(CLorneDexeUtilities.readNewVersionInfo(f_hReader, this, CFWUpdateStrings.FWU_HEADSETVERSION));
        }

        /// <summary>
        /// Same checks as the other version classes: not blocked, a current version and a path,
        /// not in DFU mode, a new version, connected; then the headset's current version (hex
        /// parts) must be older than the new one.
        /// </summary>
        public virtual bool isUpdatePossible(Dictionary<string, string> f_hCurrentVersion, string f_hStrDevicePath)
        {
            if (!m_boCanBeUpdated || (null == f_hCurrentVersion) || string.IsNullOrEmpty(f_hStrDevicePath) || (f_hCurrentVersion.Count <= 0))
            {
                return false;
            }
            if (f_hStrDevicePath.Contains(CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PATH_LOWERCASE)
                || f_hStrDevicePath.Contains(CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PATH_UPPERCASE)
                || string.IsNullOrEmpty(this.getNewVersion()) || !m_boHSConnected)
            {
                return false;
            }
            if (f_hCurrentVersion.ContainsKey(CFWUpdateStrings.FWU_HEADSETVERSION))
            {
                System.Version l_hCurrentVersion = this.convertHexToVersion(f_hCurrentVersion[CFWUpdateStrings.FWU_HEADSETVERSION]);
                return (null != l_hCurrentVersion) && (l_hCurrentVersion.CompareTo(m_hNewVersion) < 0);
            }
            return false;
        }

        /// <summary>
        /// "a.b.c.d" with hex parts (as in the firmware file names, e.g. "2.1.0.A") to a version;
        /// missing parts count as 0. Returns null for text that is not such a version.
        /// </summary>
        private System.Version convertHexToVersion(string f_hStrVersion)
        {
            int[] l_anParts = new int[4];
            string[] l_hStrParts = (null == f_hStrVersion) ? new string[0] : f_hStrVersion.Trim().Split('.');

            if ((l_hStrParts.Length < 1) || (l_hStrParts.Length > 4))
            {
                return null;
            }
            try
            {
                for (int l_nIndex = 0; l_nIndex < l_hStrParts.Length; ++l_nIndex)
                {
                    l_anParts[l_nIndex] = Convert.ToInt32(l_hStrParts[l_nIndex], 16);
                }
            }
            catch (Exception l_hException)
            {
                this.writeToLog("WelbeBex::CBostonVersionInfo::convertHexToVersion", "Exception: " + l_hException.Message);
                return null;
            }
            return new System.Version(l_anParts[0], l_anParts[1], l_anParts[2], l_anParts[3]);
        }

        /// <summary>
        /// The reverse of convertHexToVersion: each part written in hex, e.g. 2.1.0.10 gives "2.1.0.A".
        /// </summary>
        private string convertToHexFromVersion(System.Version f_hVersion)
        {
            return string.Format("{0:X}.{1:X}.{2:X}.{3:X}", f_hVersion.Major, f_hVersion.Minor,
                Math.Max(0, f_hVersion.Build), Math.Max(0, f_hVersion.Revision));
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
                // run first; with no URL set the result is the bare name. Example: URL "base/fw/"
                // and name "notes.txt" give "base/fw/notes.txt".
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
            // Path.GetFileName keeps only the text after the last slash or backslash, so
            // "base/fw/notes.txt" becomes "notes.txt" inside the model's folder.
            return string.Format("{0}\\{1}",
                CLorneDexeUtilities.getFWFileDestnPath(m_hStrHSModel),
                Path.GetFileName(m_hStrReleaseNoteURL));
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
        /// This function will delete all the administration files that were 
        /// downloaded during the check for update functionality.
        /// </summary>
        public virtual void deleteFiles()
        {
            // Removes the whole model folder recursively, including the info file and the release
            // note. Failures are logged and not rethrown, so a caller cannot tell whether the
            // folder is gone.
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
                if (null != l_hException)
                {
                    this.writeToLog("WelbeBex::CBostonVersionInfo::deleteFiles",
                        "Exception : " + l_hException.ToString());
                }
            }
        }

        /// <summary>
        /// This function will mark this component as one that cannot be updated.
        /// </summary>
        public virtual void setAsCannotBeUpdated(string f_hStrComponent)
        {
            // The component name is ignored; one call marks the whole object as not updatable.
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

                // Example: URL "base/fw/", file "fw.bin" and folder "D\" add the pair
                // "base/fw/fw.bin" -> "D\fw.bin".
                l_hStrDownURLForResource = string.Format("{0}{1}",
                    m_hStrHSFWU_URL, l_hStrSourceFileName);

                l_hStrDestFileName = string.Format("{0}{1}",
                    l_hStrDestinationFolder, l_hStrSourceFileName);

                // Entries are appended to the caller's dictionary, keyed by download URL. A URL
                // already present makes Add throw ArgumentException, and the returned count
                // includes entries that were there before the call.
                f_hlstFileDetails.Add(l_hStrDownURLForResource, l_hStrDestFileName);
            }
            return f_hlstFileDetails.Count;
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
            // headset prefix key. The break also keeps a second Add with the same constant key
            // from throwing. An empty file list gives an empty dictionary.
            foreach (string l_hStrComponent in m_hFWUFileList.Keys)
            {
                l_hStrFWUpdateFileName = m_hFWUFileList[l_hStrComponent];
                l_hStrFWUpdateFilePath = string.Format("{0}{1}",
                    l_hStrFWUpdateFolder, l_hStrFWUpdateFileName);
                l_hlstFileNames.Add(CFWUpdateStrings.FWU_HEADSET_PREFIX, l_hStrFWUpdateFilePath);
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

        #region CBostonVersionInfo Members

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
