using System;
using System.Xml;
using System.Collections.Generic;

namespace WelbeBex
{
    public partial class CDownloadDFUFiles : IDisposable
    {
        /// <summary>
        /// readFWUInfoFile replaces the contents of this list, and the lookups return its entries
        /// directly.
        /// </summary>
        public List<CFWUFileInformation> m_hlstDownloadFiles;

        private static CDownloadDFUFiles m_hActiveInstance;
        private string m_hStrDFUFileURL;
        RalteRia.CLogManager m_hLogManager;

        /// <summary>
        /// Only the log manager passed on the first call is used. Later arguments are ignored.
        /// </summary>
        public static CDownloadDFUFiles getInstance(RalteRia.CLogManager f_hLogManager)
        {
            if (null == m_hActiveInstance)
            {
                m_hActiveInstance = new CDownloadDFUFiles(f_hLogManager);
            }

            return m_hActiveInstance;
        }

        protected virtual void Dispose(bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                clear();
                if (this == m_hActiveInstance)
                {
                    m_hActiveInstance = null;
                }
            }
        }

        /// <summary>
        /// This function is used to clear variables
        /// </summary>
        /// <param></param>
        private void clear()
        {
            // After clear the list is null, so this instance can no longer read the index or
            // answer lookups.
            if (null != m_hStrDFUFileURL)
            {
                m_hStrDFUFileURL = null;
            }

            if (null != m_hlstDownloadFiles)
            {
                m_hlstDownloadFiles.Clear();

                if(m_hlstDownloadFiles is IDisposable)
                {
                    ((IDisposable)m_hlstDownloadFiles).Dispose();
                }
                m_hlstDownloadFiles = null;
            }
        }

        #region Public Methods

        /// <summary>
        /// This function will be used to set the FWU server URL
        /// </summary>
        /// <param name="f_hStrDFUFileURL">FWU server URL</param>
        public void setDFUFileURL(string f_hStrDFUFileURL)
        {
            m_hStrDFUFileURL = f_hStrDFUFileURL;
        }

        /// <summary>
        /// Retruns the FWU server URL
        /// </summary>
        /// <returns>FWU server URL</returns>
        public string getDFUFileURL()
        {
            return m_hStrDFUFileURL;
        }

        /// <summary>
        /// This function will be used to get the DFU File location
        /// </summary>
        /// <returns>DFU File location.</returns>
        public string getDFUFileDownloadLocn()
        {
            // The local copy is the download folder plus the file name part of the URL. With the
            // initial empty URL, only the folder path is returned.
            return String.Format("{0}{1}", CLorneDexeUtilities.getDownloadPath(), System.IO.Path.GetFileName(m_hStrDFUFileURL));
        }

        /// <summary>
        /// This function is used to read the DFU file and collect the information
        /// of every file listed in it.
        /// </summary>
        public void readFWUInfoFile()
        {
            // The index is read from the downloaded local copy, so the download must finish before
            // this call.
            XmlTextReader l_Reader = new XmlTextReader(getDFUFileDownloadLocn());
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            l_Reader.XmlResolver = null;

            CFWUFileInformation lWriteFileData = null;
            // Old entries are disposed and removed before parsing. If parsing fails, the list
            // holds only the entries read up to the failure.
            foreach (CFWUFileInformation lclsFileInfo in m_hlstDownloadFiles)
            {
                if (null != lclsFileInfo)
                {
                    ((IDisposable)lclsFileInfo).Dispose();
                }
            }
            m_hlstDownloadFiles.Clear();

            try
            {
                while (l_Reader.Read())
                {
                    if (XmlNodeType.Element == l_Reader.NodeType)
                    {
                        if (NorreTro.CFWUpdateStrings.FWU_VERSION_INFO_FILE_ROOT == l_Reader.Name)
                        {
                            continue;
                        }
                        else if (NorreTro.CFWUpdateStrings.EMPTY_STRING == l_Reader.Name)
                        {
                            continue;
                        }
                        else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_FILE_INFORMATION == l_Reader.Name)
                        {
                            // Each file-information element becomes one entry, in document order,
                            // and every other element is skipped.
                            lWriteFileData = new CFWUFileInformation(m_hLogManager);
                            readFileData(l_Reader.ReadSubtree(), lWriteFileData);
                            m_hlstDownloadFiles.Add(lWriteFileData);
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            catch (KeyNotFoundException key_not_found_exception)
            {
                // Every failure is logged and rethrown to the caller. The finally block closes the
                // reader on all paths.
                l_Reader.Close();
                writeToLog("WelbeBex::CDownloadDFUFiles::readFWUInfoFile", "Exception : " + key_not_found_exception.Message);
                throw;
            }
            catch (System.Xml.XmlException xml_exception)
            {
                l_Reader.Close();
                writeToLog("WelbeBex::CDownloadDFUFiles::readFWUInfoFile", "Exception : " + xml_exception.Message);
                throw;
            }
            catch (System.InvalidOperationException invalid_operation_exception)
            {
                l_Reader.Close();
                writeToLog("WelbeBex::CDownloadDFUFiles::readFWUInfoFile", "Exception : " + invalid_operation_exception.Message);
                throw;
            }
            catch (System.IO.FileNotFoundException fnf_exception)
            {
                l_Reader.Close();
                writeToLog("WelbeBex::CDownloadDFUFiles::readFWUInfoFile", "Exception : " + fnf_exception.Message);
                throw;
            }
            catch (System.IO.DirectoryNotFoundException directory_not_found_exception)
            {
                l_Reader.Close();
                writeToLog("WelbeBex::CDownloadDFUFiles::readFWUInfoFile", "Exception : " + directory_not_found_exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                l_Reader.Close();
                writeToLog("WelbeBex::CDownloadDFUFiles::readFWUInfoFile", "Exception : " + exception.Message);
                throw;
            }
            finally
            {
                if (null != l_Reader)
                {
                    l_Reader.Close();
                }
            }

            writeToLog("WelbeBex::CDownloadDFUFiles::readFWUInfoFile", "End");
        }

        /// <summary>
        /// This function is used to write the log of the specified message to the default log management file with the specified function name
        /// </summary>
        /// <param name="f_hStrFuncnName">Function name from where the log requested</param>
        /// <param name="f_hStrMessage">Log Message</param>
        public void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            if (null != m_hLogManager)
            {
                // A null function name or message means nothing is logged.
                if ((null == f_hStrFuncnName) || (null == f_hStrMessage))
                {
                    return;
                }

                string lStrMessage = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                m_hLogManager.writeLog(RalteRia.LogTypes.Trace, lStrMessage);
            }
        }

        /// <summary>
        /// This function will be used to get the information about the file which has been downloaded
        /// </summary>
        /// <param name="f_eFileType">File type of the downloaded file</param>
        /// <param name="f_hStrExtraInfo">Extra Information - Like Headset (PM/Mono) Model Number.</param>
        /// <returns>Downloaded File Information</returns>
        public CFWUFileInformation getInfoOfThisFileType(NorreTro.DownloadFileType f_eFileType, string f_hStrExtraInfo)
        {
            // The first entry matching both the type and the exact extra information wins. A null
            // extra information never matches, because string CompareTo(null) returns 1. Returns
            // null when nothing matches.
            CFWUFileInformation lFileInfo = null;
            CFWUFileInformation lCurrentFileInfo;
            foreach (CFWUFileInformation l_temp in m_hlstDownloadFiles)
            {
                lCurrentFileInfo = l_temp;
                if ((lCurrentFileInfo.getDownloadFileType() == f_eFileType) &&
                    (0 == lCurrentFileInfo.getExtraInformation().CompareTo(f_hStrExtraInfo)))
                {
                    lFileInfo = lCurrentFileInfo;
                    break;
                }
            }

            return lFileInfo;
        }

        /// <summary>
        /// This function will be used to get the information about the file which has been downloaded
        /// </summary>
        /// <param name="f_eFileType">File type of the downloaded file</param>
        /// <returns>Downloaded File Information</returns>
        public CFWUFileInformation getInfoOfThisFileType(NorreTro.DownloadFileType f_eFileType)
        {
            // This returns the first entry of the type, whatever its extra information. Returns
            // null when nothing matches.
            CFWUFileInformation lFileInfo = null;
            CFWUFileInformation lCurrentFileInfo;
            foreach (CFWUFileInformation l_temp in m_hlstDownloadFiles)
            {
                lCurrentFileInfo = l_temp;
                if (lCurrentFileInfo.getDownloadFileType() == f_eFileType)
                {
                    lFileInfo = lCurrentFileInfo;
                    break;
                }
            }
            return lFileInfo;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fills one entry from a FileInformation element: its Type (mapped to the download type
        /// that the updater looks it up by), Version, DownloadUrl, the FileName items of Files and
        /// ExtraInfo (the headset model for a HeadsetConfig). Unknown elements are skipped.
        /// </summary>
        private void readFileData(XmlReader f_hReader, CFWUFileInformation f_hFileInfo)
        {
            string l_hStrValue;

            while (f_hReader.Read())
            {
                if (XmlNodeType.Element != f_hReader.NodeType)
                {
                    continue;
                }
                if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_TYPE == f_hReader.Name)
                {
                    l_hStrValue = f_hReader.ReadString().Trim();
                    if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_TYPE_32BIT_DRIVER == l_hStrValue)
                    {
                        f_hFileInfo.setDownloadFileType(NorreTro.DownloadFileType.DRIVERS32BIT);
                    }
                    else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_TYPE_64BIT_DRIVER == l_hStrValue)
                    {
                        f_hFileInfo.setDownloadFileType(NorreTro.DownloadFileType.DRIVERS64BIT);
                    }
                    else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_TYPE_SECOMPARSER == l_hStrValue)
                    {
                        f_hFileInfo.setDownloadFileType(NorreTro.DownloadFileType.SECOMPARSER_DLL);
                    }
                    else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_TYPE_TESTENGINE == l_hStrValue)
                    {
                        f_hFileInfo.setDownloadFileType(NorreTro.DownloadFileType.TE_DLL);
                    }
                    else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_TYPE_DFUENGINE == l_hStrValue)
                    {
                        f_hFileInfo.setDownloadFileType(NorreTro.DownloadFileType.EXECUTABLE);
                    }
                    else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_TYPE_HEADSETCONFIG == l_hStrValue)
                    {
                        f_hFileInfo.setDownloadFileType(NorreTro.DownloadFileType.CONFIG_FILES);
                    }
                }
                else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_VERSION == f_hReader.Name)
                {
                    f_hFileInfo.setFileVersion(f_hReader.ReadString());
                }
                else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_DOWNLOADURL == f_hReader.Name)
                {
                    f_hFileInfo.setDownloadURL(f_hReader.ReadString().Trim());
                }
                else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_DOWNLOADFILENAME == f_hReader.Name)
                {
                    f_hFileInfo.addDownloadFile(f_hReader.ReadString().Trim());
                }
                else if (NorreTro.CFWUpdateStrings.FWU_ELEMENT_DFUFILE_EXTRAINFORMATION == f_hReader.Name)
                {
                    f_hFileInfo.setExtraInformation(f_hReader.ReadString().Trim());
                }
            }
            f_hReader.Close();
        }

        /// <summary>
        /// This function is used to create the list of the files to be downloaded
        /// </summary>
        /// <param name="f_hLogManager">Log manager used for writing the logs</param>
        private CDownloadDFUFiles(RalteRia.CLogManager f_hLogManager)
        {
            // The constructor is private so that instances come only from getInstance.
            m_hlstDownloadFiles = new List<CFWUFileInformation>();
            m_hStrDFUFileURL = String.Empty;
            m_hLogManager = f_hLogManager;
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
