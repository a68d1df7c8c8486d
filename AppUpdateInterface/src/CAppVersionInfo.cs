using System;
using System.Xml;
using System.IO;
using SylaZo;
using System.Collections.Generic;
using TortaDex;
using RalteRia;

namespace AppUpdateInterface
{
    public partial class CAppVersionInfo : IDisposable
    {
        #region private members

        private string m_hStrAppInfoDestnFile; // Destination file path for AppUpdateInfo.xml

        private string m_hStrAppName; // Application Name for which the app-version is required

        private string m_hStrDownloadURL; // Download URL for Application binary setup exe

        private string m_hStrUpdateDestnLocation; // Destination Location of the Skin Release Url

        private string m_hStrCurrentAppVersion; //Application Current Version

        private string m_hStrNewAppVersion; // Application New Version

        private string m_hStrReleaseNoteURL; // URL For Release Note

        private string m_hStrReleaseNoteDestn; // Release File Destination

        private static string m_hStrCommonProgramFiles;

        private CLogManager m_hLogManager;

        #endregion

        #region #public

        public CAppVersionInfo(CLogManager f_hLogManager)
        {
            m_hLogManager = f_hLogManager;

            // This field is static, so every new instance rewrites it for all instances. It must
            // be set before the two calls below, which build their paths from it.
            m_hStrCommonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            //Initialize with "Not Supported"
            m_hStrCurrentAppVersion = CPeltezaStrings.FWU_NOT_SUPPORTED_CURRENT_VERSION;

            //Verify for Avaliablity of New Update Query.
            m_hStrNewAppVersion = CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE;

            // Not Supported for Current Version of ReleaseNote Url
            m_hStrReleaseNoteURL = string.Empty;

            m_hStrAppName = string.Empty;

            // Both calls create the common folder if it is missing, so constructing this object
            // touches the disk and can throw I/O or access exceptions.
            setUpdateFileDestnPath();

            setAppInfoDestnFileName();
        }

        private void dp()
        {
            if (null != m_hStrReleaseNoteURL)
                m_hStrReleaseNoteURL = null;

            if (null != m_hStrNewAppVersion)
                m_hStrNewAppVersion = null;
        }

        private void setAppDownloadURL()
        {

        }

        /// <summary>
        /// Sets the application Download URL
        /// </summary>
        /// <param name="f_hStrAppDownloadURL"></param>
        public void setAppDownloadURL(string f_hStrAppDownloadURL)
        {
            // Null or empty input is ignored and the previous URL is kept. Before any valid call
            // the URL stays null.
            if (!string.IsNullOrEmpty(f_hStrAppDownloadURL))
            {
                m_hStrDownloadURL = f_hStrAppDownloadURL;
            }
        }

        /// <summary>
        /// This method returns the Downloading URL for an Application.
        /// </summary>
        /// <returns>Download URL for the Application Setup exe</returns>
        public string getAppDownloadURL()
        {
            return m_hStrDownloadURL;
        }

        /// <summary>
        /// This File returns the Update File Source Path.
        /// </summary>
        /// <returns>The Update File Source Path.</returns>
        public string getUpdateFileSourcePath()
        {
            string hContent = m_hStrDownloadURL;

            // The download URL must end with a separator, because the file name is joined directly
            // to it. If the URL is null, Format treats it as empty and only the file name is
            // returned.
            return (string.Format("{0}{1}", hContent, CAppUpdateStrings.SDFU_SETUP_FILE_NAME_SOURCE_NAME));
        }

        /// <summary>
        /// This File returns the Update File Destination Path.
        /// </summary>
        /// <returns>The Update File Destination Path.</returns>
        public string getUpdateFileDestnPath()
        {
            return m_hStrUpdateDestnLocation;
        }

        /// <summary>
        /// Returns whether the new version of app is available
        /// </summary>
        /// <returns></returns>
        public bool isUpdateAvailable()
        {
            if (true == this.isAppUpdateAvailable())
                return true;

            return false;
        }

        /// <summary>
        /// True when the server's version ("-" = none) is higher than the installed one. Missing
        /// parts count as 0, so "1.1" is newer than "1.0.0.0"; an unreadable installed version
        /// counts as older.
        /// </summary>
        public bool isAppUpdateAvailable()
        {
            Version hNewVersion = toVersion(m_hStrNewAppVersion);
            if (null == hNewVersion)
            {
                return false;
            }
            Version hCurrentVersion = toVersion(m_hStrCurrentAppVersion);
            return (null == hCurrentVersion) || (0 < hNewVersion.CompareTo(hCurrentVersion));
        }

        private static Version toVersion(string f_hStrVersion)
        {
            Version hVersion = null;
            if (string.IsNullOrEmpty(f_hStrVersion) || !Version.TryParse(f_hStrVersion.Trim(), out hVersion))
            {
                return null;
            }
            return new Version(hVersion.Major, hVersion.Minor, Math.Max(hVersion.Build, 0), Math.Max(hVersion.Revision, 0));
        }

        /// <summary>
        /// Returns the Current Application Version
        /// </summary>
        /// <returns></returns>
        public string getCurrentAppVersion()
        {
            return m_hStrCurrentAppVersion;
        }

        /// <summary>
        /// Set the Current Application Version just for backup,
        /// as this will be used to see if we can update the application.
        /// </summary>
        /// <param name="f_hStrCurrentAppVersion"></param>
        public void setCurrentAppVersion(string f_hStrCurrentAppVersion)
        {
            // No check is made here, so null or empty values are stored as given.
            m_hStrCurrentAppVersion = f_hStrCurrentAppVersion;
        }

        /// <summary>
        /// Returns new version if Available
        /// </summary>
        /// <returns></returns>
        public string getNewAppVersion()
        {
            return m_hStrNewAppVersion;
        }

        /// <summary>
        /// Just for Backup Support.
        /// </summary>
        /// <param name="f_hStrNewAppVersion"></param>
        public void setNewAppVersion(string f_hStrNewAppVersion)
        {
            // No check is made here, so null or empty values are stored as given.
            m_hStrNewAppVersion = f_hStrNewAppVersion;
        }

        /// <summary>
        /// Returns Release Note URL 
        /// </summary>
        /// <returns></returns>
        public string getReleaseNoteURL()
        {
            return m_hStrReleaseNoteURL;
        }

        /// <summary>
        /// Set Release Note URL
        /// </summary>
        /// <param name="f_hStrReleaseNoteURL"></param>
        public void setReleaseNoteURL(string f_hStrReleaseNoteURL)
        {
            if (!string.IsNullOrEmpty(f_hStrReleaseNoteURL))
            {
                // The release note value is appended to whatever download URL is held at this
                // moment, so setAppDownloadURL must run first. For example, a download URL of "A/"
                // and a value of "B.txt" give "A/B.txt". Null or empty input leaves the previous
                // URL in place.
                m_hStrReleaseNoteURL = string.Format("{0}{1}", m_hStrDownloadURL, f_hStrReleaseNoteURL);
            }
        }

        /// <summary>
        /// Returns the Release Note destination file name
        /// </summary>
        /// <returns></returns>
        public string getReleaseNoteDestnFileName()
        {
            // The destination is worked out once and cached. A later setReleaseNoteURL call does
            // not change it, and the result stays null or empty until a release note URL has been
            // set.
            if (string.IsNullOrEmpty(m_hStrReleaseNoteDestn))
            {
                if (!string.IsNullOrEmpty(m_hStrReleaseNoteURL))
                {
                    // Path.GetFileName takes the part after the last '/', so a URL ending in
                    // "/B.txt" becomes "B.txt" inside the per-user folder.
                    m_hStrReleaseNoteDestn = string.Format("{0}{1}", getReleaseNoteFileDestn(), Path.GetFileName(m_hStrReleaseNoteURL));
                }
            }
            return m_hStrReleaseNoteDestn;
        }

        /// <summary>
        /// This is getter of all(i.e. both Application Version and the "AppReleaseNoteURL").
        /// </summary>
        public void readAppVersionFile()
        {
            string strContent = null;

            writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "Start");

            // This is the same path that setAppInfoDestnFileName builds. The downloaded info file
            // must already be saved there before this call.
            XmlTextReader hXmlTextReader = new XmlTextReader(string.Format("{0}{1}{2}", m_hStrCommonProgramFiles, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_XML));

            // With no resolver, external DTDs and entities referenced by the file are never
            // fetched.
            hXmlTextReader.XmlResolver = null;

            strContent = "";

            try
            {
                while (hXmlTextReader.Read())
                {
                    if (XmlNodeType.Element == hXmlTextReader.NodeType)
                    {
                        if (CPDSDataStrings.XMLTAG_PELTEZA_ROOT_NODE == hXmlTextReader.Name)
                            continue; // We need to handle remaining elements only
                        
                        if (0 == hXmlTextReader.Name.CompareTo(CPDSDataStrings.EMPTY_STRING))
                            continue;
                        
                        if (0 == hXmlTextReader.Name.CompareTo(CAppUpdateStrings.XMLTAG_SDFU_APP_UPDATE_VERSION))
                        {
                            strContent = hXmlTextReader.ReadString();

                            // The version is stored as read, even when empty. If the version tag
                            // is absent, the value set in the constructor or by setNewAppVersion
                            // is kept.
                            m_hStrNewAppVersion = strContent;

                            continue;
                        }
                        else if (0 == hXmlTextReader.Name.CompareTo(CAppUpdateStrings.XMLTAG_SDFU_APP_RELEASE_NOTE_URL))
                        {
                            strContent = hXmlTextReader.ReadString();

                            // This uses the download URL as a prefix, so setAppVersionInfo should
                            // run before this method for the release note URL to be complete.
                            setReleaseNoteURL(strContent);

                            continue;
                        }
                    }
                }
            }

            catch (KeyNotFoundException hKeyNotFoundException)
            {
                // Close the file
                hXmlTextReader.Close();

                //Log the error message in the log file with proper name
                writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "Exception : " + hKeyNotFoundException.Message);

                // Every catch logs and then rethrows with the original stack. The reader is also
                // closed again in finally.
                throw;
            }
            catch (XmlException hXmlException)
            {
                // Close the file
                hXmlTextReader.Close();

                //Log the error message in the log file with proper name
                writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "Exception : " + hXmlException.Message);

                throw;
            }
            catch (InvalidOperationException hInvalidOperationException)
            {

                // Close the file
                hXmlTextReader.Close();

                //Log the error message in the log file with proper name
                writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "Exception : " + hInvalidOperationException.Message);

                throw;
            }
            catch (FileNotFoundException hFileNotFoundException)
            {

                // Close the file
                hXmlTextReader.Close();

                //Log the error message in the log file with proper name
                writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "Exception : " + hFileNotFoundException.Message);

                throw;
            }
            catch (DirectoryNotFoundException hDirectoryNotFoundException)
            {

                // Close the file
                hXmlTextReader.Close();

                //Log the error message in the log file with proper name
                writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "Exception : " + hDirectoryNotFoundException.Message);

                throw;
            }
            catch (Exception hException)
            {
                // Close the file
                hXmlTextReader.Close();

                //Log the error message in the log file with proper name
                writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "Exception : " + hException.Message);

                throw;
            }

            finally
            {
                // Close the file
                if (hXmlTextReader != null)
                    hXmlTextReader.Close();
            }

            // This is reached only when the whole file was read without an exception.
            writeToLog("AppUpdateInterface::CAppVersionInfo::readAppVersionFile", "End");
        }

        /// <summary>
        /// This File returns the Application Information
        /// </summary>
        /// <param name="f_hXmlTextReader"></param>
        public void setAppVersionInfo(XmlReader f_hXmlTextReader)
        {
            string strContent = null;
            writeToLog("AppUpdateInterface::CAppVersionInfo::setAppVersionInfo", "Start");
            // A null reader is ignored without logging an error. Only "Start" is written.
            if (null != f_hXmlTextReader)
            {
                try
                {
                    while (f_hXmlTextReader.Read())
                    {
                        if (XmlNodeType.Element == f_hXmlTextReader.NodeType)
                        {
                            if (0 == f_hXmlTextReader.Name.CompareTo(CAppUpdateStrings.XMLTAG_APP_UPDATE_APPLICATION_NAME))
                            {
                                strContent = f_hXmlTextReader.ReadString();
                                // Empty or null values are ignored by the setters, so an empty tag
                                // does not clear an earlier value.
                                setApplicationName(strContent);
                            }
                            else if (0 == f_hXmlTextReader.Name.CompareTo(CAppUpdateStrings.XMLTAG_APP_UPDATE_APPLICATION_APPURL))
                            {
                                strContent = f_hXmlTextReader.ReadString();
                                setAppDownloadURL(strContent);
                            }
                        }
                    }
                }
                catch (XmlException hXmlException)
                {
                    // Unlike readAppVersionFile, an XML error is logged and swallowed here. Any
                    // name or URL read before the error is kept.
                    writeToLog("AppUpdateInterface::CAppVersionInfo::setAppVersionInfo", "Exception : " + hXmlException.Message);
                }
                finally
                {

                }
                writeToLog("AppUpdateInterface::CAppVersionInfo::setAppVersionInfo", "End");
            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool f_bDisposing)
        {
            if (f_bDisposing)
            {
                // After Dispose, getNewAppVersion and getReleaseNoteURL return null, not the
                // constructor defaults. No finalizer is shown, so only an explicit Dispose call
                // does this.
                dp();
            }
        }
        #endregion

        #region #private

        /// <summary>
        ///  Method to set the Application name
        /// </summary>
        /// <param name="f_hStrAppName"></param>
        public void setApplicationName(string f_hStrAppName)
        {
            if (!string.IsNullOrEmpty(f_hStrAppName))
            {
                m_hStrAppName = f_hStrAppName;
            }
        }

        /// <summary>
        /// This file gets the name of the Application
        /// </summary>
        /// <returns>The name of the Application.</returns>
        public string getApplicationName()
        {
            return m_hStrAppName;
        }

        /// <summary>
        /// This File returns the Application Information source file name
        /// </summary>
        public string getAppInfoSourceFileName()
        {
            string strContent = string.Empty;

            // This returns an empty string when no download URL is set, whereas
            // getUpdateFileSourcePath still returns the bare file name.
            if (m_hStrDownloadURL != null)
            {
                string hContent = m_hStrDownloadURL;

                strContent = string.Format("{0}{1}", hContent, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_XML);
            }
            return strContent;
        }

        /// <summary>
        /// This file returns the Destination Appversion file name.
        /// </summary>
        /// <returns></returns>
        public string getAppInfoDestnFileName()
        {
            return m_hStrAppInfoDestnFile;
        }

        /// <summary>
        /// This File sets the Application Info Destination file name.
        /// </summary>
        private void setAppInfoDestnFileName()
        {
            // The info file and the setup file from setUpdateFileDestnPath share this folder under
            // CommonApplicationData.
            m_hStrAppInfoDestnFile = string.Format("{0}{1}{2}", m_hStrCommonProgramFiles, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_XML);

            string strCreateDir = string.Format("{0}{1}", m_hStrCommonProgramFiles, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER);

            if (!Directory.Exists(strCreateDir))
            {
                Directory.CreateDirectory(strCreateDir);
            }
        }

        /// <summary>
        /// This File sets the Update File Destination Path.
        /// </summary>
        private void setUpdateFileDestnPath()
        {
            string strDestnLocation = string.Format("{0}{1}", getUpdateFileDestn(), CAppUpdateStrings.SDFU_SETUP_FILE_NAME);

            m_hStrUpdateDestnLocation = strDestnLocation;

            return;
        }

        /// <summary>
        /// This File returns the Application Release Notes File Destination.
        /// </summary>
        /// <returns>The Base Folder to place the Release Note File.</returns>
        private string getReleaseNoteFileDestn()
        {
            string strPath;
            string hStrPath;

            // Release notes go to the per-user LocalApplicationData folder, not to the common
            // folder used for the setup and info files.
            string sUserProfile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            hStrPath = string.Format("{0}", sUserProfile);

            strPath = string.Format("{0}{1}", hStrPath, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER);

            if(!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
           
            return strPath;
        }

        /// <summary>
        /// This file returns the Application Name without spaces to create a folder exclusively for each application release note.
        /// </summary>
        /// <returns></returns>
        private string getAppNameWithoutSpaces()
        {
            if (!string.IsNullOrEmpty(m_hStrAppName))
            {
                // This rewrites the stored name, so getApplicationName also returns the name
                // without spaces after this call.
                m_hStrAppName = m_hStrAppName.Replace(" ", "");
            }
            return m_hStrAppName;
        }

        /// <summary>
        /// This file gets the configurables folders from where system settings are fetched.
        /// </summary>
        /// <returns></returns>
        private string getConfigurablesFolder()
        {
            string sConfigurablesFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            return string.Format("{0}", sConfigurablesFolder);

        }

        /// <summary>
        /// This file writes the data to the log file using Log Manager class from the customer solution.
        /// </summary>
        /// <param name="f_hStrSource"></param>
        /// <param name="f_hMessage"></param>
        private void writeToLog(string f_hStrSource, string f_hMessage)
        {
            if (null != m_hLogManager)
            {
                string strMessage = string.Format("{0} {1}", f_hStrSource, f_hMessage);
                // All messages, including "Start" and "End", are written with the error log type.
                // When no log manager was given, nothing is logged.
                this.m_hLogManager.writeLog(LogTypes.LOG_TYPE_ERROR, strMessage);

            }
        }

        private string getUpdateFileDestn()
        {
            string strFileDestn = string.Format("{0}{1}", m_hStrCommonProgramFiles, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER);
            
            if (!Directory.Exists(strFileDestn))
            {
                Directory.CreateDirectory(strFileDestn);
            }

            return strFileDestn;
        }

        #endregion
    }
}
