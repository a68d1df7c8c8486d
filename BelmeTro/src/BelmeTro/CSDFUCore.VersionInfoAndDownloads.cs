/*
 * Reads the update-information XML from the configurables folder, queues the downloads it
 * describes, and decides whether to list available updates or close the application. The XML
 * parsers fill m_hFWUCollection, m_hUpdateVersionInfo and m_hFWUFiles. HSUConfigFileDownloaded
 * runs them in order and then uses what they filled to queue the DFU info file, the application
 * info file and the product configs through m_hDownloadMgr. Firmware binaries are queued per
 * model, and each accepted download ID is recorded in shared dictionaries. displayUpdateData and
 * onStartupDisplay read the same fields and the connected headset list to prompt the user, list
 * updates, or close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorreTro;
using System.Xml;
using System.IO;
using NordeTra;
using WelbeBex;
using SylaZo;
using System.Runtime.InteropServices;
using RenneNex;
using System.ServiceProcess;
using PeltezaParserWrapper;
using TortaDex;
using BelmeTro;

namespace BelmeTro
{
    public partial class CSDFUCore : IUIEventListener, IHSEventListener, FWUInterface.IFWUEventListener, IDisposable
    {
        #region Private Methods
        /// <summary>
        /// Streams the update-info XML once and hands each recognised section to its owner: headset
        /// firmware data to m_hFWUCollection, application update data to m_hUpdateVersionInfo, and
        /// the DFU info URL to m_hFWUFiles. A missing file is only logged, so those objects keep
        /// whatever they held before. Sections read before a parsing error stay applied.
        /// </summary>
        private void readHSUVersionInfoFile()
        {
            XmlTextReader hXmlTextReader = null;
            bool boStatus;
            string strXMLFilePath = null;
            hXmlTextReader = null;
            string strTempVar = null;
            writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "Start");
            // The folder and file name are joined with no separator, so the configurables folder
            // value must already end with one.
            strXMLFilePath = string.Format("{0}{1}",
                CCommonUtilities.getConfigurablesFolder(), CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML);
            if ((null != strXMLFilePath) && (false == File.Exists(strXMLFilePath)))
            {
                writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "HeadSetupVersionInfo.xml file not present.");
            }
            else
            {
                hXmlTextReader = new XmlTextReader(strXMLFilePath);
                // Clearing XmlResolver stops the reader from resolving external DTDs or entities
                // that the file references.
                hXmlTextReader.XmlResolver = null;
                strTempVar = "";
                boStatus = true;
                try
                {
                    while (hXmlTextReader.Read() && true == boStatus)
                    {
                        // Only element start nodes are examined; text, whitespace, comments and
                        // end tags are passed over.
                        if (XmlNodeType.Element != hXmlTextReader.NodeType)
                        {
                            continue;
                        }
                        // The root element is skipped so that its child sections are matched one
                        // at a time by the branches below.
                        if (CPDSDataStrings.XMLTAG_PELTEZA_ROOT_NODE == hXmlTextReader.Name)
                        {
                            continue;
                        }
                        if (0 == hXmlTextReader.Name.CompareTo(CPDSDataStrings.EMPTY_STRING))
                        {
                            continue;
                        }
                        if (0 == hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_DATA))
                        {
                            // ReadSubtree gives the callee a reader limited to this element and
                            // its descendants, so it cannot read past the section's end tag.
                            m_hFWUCollection.readHSFWUInfo(hXmlTextReader.ReadSubtree());
                        }
                        else if (0 == hXmlTextReader.Name.CompareTo(CAppUpdateStrings.XMLTAG_APP_UPDATE_DATA))
                        {
                            m_hUpdateVersionInfo.setAppVersionInfo(hXmlTextReader.ReadSubtree());
                        }
                        else if (0 == hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_DFU_INFO_FILE_URL))
                        {
                            // ReadString returns the element's text content, which becomes the DFU
                            // info file URL.
                            strTempVar = hXmlTextReader.ReadString();
                            // The downloader is obtained only when a URL element is present. If
                            // the file has no such element, m_hFWUFiles stays null and
                            // downloadDFUInfoFile later returns early.
                            if (null == m_hFWUFiles)
                            {
                                m_hFWUFiles = CDownloadDFUFiles.getInstance(m_hLogManager);
                            }
                            m_hFWUFiles.setDFUFileURL(strTempVar);
                        }
                    }
                }
                catch (KeyNotFoundException KKnFe)
                {
                    // Every handler only logs and none rethrows, so a caller cannot tell a failed
                    // parse from a successful one.
                    hXmlTextReader.Close();
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "Exception : " + KKnFe.Message);
                }
                catch (XmlException hXE)
                {
                    hXmlTextReader.Close();
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "Exception : " + hXE.Message);
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "Exception : " + invalidOperationException.Message);
                }
                catch (FileNotFoundException FileNotFoundException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "Exception : " + FileNotFoundException.Message);
                }
                catch (System.IO.DirectoryNotFoundException DirectoryNotFoundException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "Exception : " + DirectoryNotFoundException.Message);
                }
                catch (Exception GeneralException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "Exception : " + GeneralException.Message);
                }
                finally
                {
                    // The finally block closes the reader's file on every path, including normal
                    // completion.
                    if (null != hXmlTextReader)
                    {
                        hXmlTextReader.Close();
                    }
                }
                // "End" is logged only on the path where the file existed.
                writeToLog("BelmeTro::CSDFUCore::readHSUVersionInfoFile", "End");
            }
        }

        /// <summary>
        /// Re-reads the same XML but passes only the headset firmware section to the collection,
        /// filtered to the named model; application and DFU URL sections are skipped. A false
        /// result from the collection, or an XML, invalid-operation, file or general exception,
        /// leaves boStatus false and raises AU_VERSION_INFO_XML_FORMAT_INVALID. A
        /// KeyNotFoundException is logged without raising that event.
        /// </summary>
        private void readHSUVersionFileSpecificToHeadsets(string f_hstrHeadsetName)
        {
            XmlTextReader hXmlTextReader = null;
            bool boStatus;
            string strXMLFilePath = null;
            hXmlTextReader = null;

            writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "Start");
            strXMLFilePath = string.Format("{0}{1}",
                CCommonUtilities.getConfigurablesFolder(), CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML);
            if ((null != strXMLFilePath) && (false == File.Exists(strXMLFilePath)))
            {
                writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "HeadSetupVersionInfo.xml file not present.");
            }
            else
            {
                string strTempVar;
                hXmlTextReader = new XmlTextReader(strXMLFilePath);
                hXmlTextReader.XmlResolver = null;
                strTempVar = "";
                boStatus = true;
                try
                {
                    // Read() is evaluated before the status test, so after boStatus turns false
                    // the reader still advances one node before the loop stops. No further section
                    // is handed on after that.
                    while (hXmlTextReader.Read() && true == boStatus)
                    {
                        if (XmlNodeType.Element != hXmlTextReader.NodeType)
                        {
                            continue;
                        }
                        if (CPDSDataStrings.XMLTAG_PELTEZA_ROOT_NODE == hXmlTextReader.Name)
                        {
                            continue;
                        }
                        if (0 == hXmlTextReader.Name.CompareTo(CPDSDataStrings.EMPTY_STRING))
                        {
                            continue;
                        }
                        if (0 == hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_DATA))
                        {
                            // The collection's result decides whether scanning continues. For
                            // example, if the first headset section returns false, the loop ends,
                            // later sections are never read, and the invalid-format event is
                            // raised below.
                            boStatus = m_hFWUCollection.readHSFWUInformationForThisModel(hXmlTextReader.ReadSubtree(), f_hstrHeadsetName);
                        }
                        else
                        {
                            // These two tags are parsed only by readHSUVersionInfoFile; here they
                            // are passed over.
                            if (0 == hXmlTextReader.Name.CompareTo(CAppUpdateStrings.XMLTAG_APP_UPDATE_DATA))
                            {
                                continue;
                            }
                            else if (0 == hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_DFU_INFO_FILE_URL))
                            {
                                continue;
                            }
                        }
                    }
                }
                catch (KeyNotFoundException KKnFe)
                {
                    hXmlTextReader.Close();
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "Exception : " + KKnFe.Message);
                }
                catch (XmlException hXE)
                {
                    hXmlTextReader.Close();
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "Exception : " + hXE.Message);
                    boStatus = false;
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "Exception : " + invalidOperationException.Message);
                }
                catch (FileNotFoundException FileNotFoundException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "Exception : " + FileNotFoundException.Message);
                }
                catch (System.IO.DirectoryNotFoundException DirectoryNotFoundException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "Exception : " + DirectoryNotFoundException.Message);
                }
                catch (Exception GeneralException)
                {
                    hXmlTextReader.Close();
                    boStatus = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "Exception : " + GeneralException.Message);
                }
                finally
                {
                    if (null != hXmlTextReader)
                    {
                        hXmlTextReader.Close();
                    }
                }
                // boStatus is false here only if the collection reported a failure or a handler
                // other than the KeyNotFoundException one ran.
                if (false == boStatus)
                {
                    handleAppUpdateEvents(AUEvents.AU_VERSION_INFO_XML_FORMAT_INVALID);
                }
                writeToLog("BelmeTro::CSDFUCore::readHSUVersionFileSpecificToHeadsets", "End");
            }
        }

        /// <summary>
        /// Raises the setup-file-size event through the shared application update event handler and
        /// does nothing else.
        /// </summary>
        private void informSetupFileSize()
        {
            writeToLog("BelmeTro::CSDFUCore::informSetupFileSize", "");
            handleAppUpdateEvents(AUEvents.AU_INFORM_THE_SETUP_FILE_SIZE);
        }

        /// <summary>
        /// Queues product config downloads, as one PRODUCT_CONFIG batch, only for firmware entries
        /// whose local file does not exist yet. A null or empty version list, or one whose files
        /// all exist, leads to no download call.
        /// </summary>
        private void downloadMissingProductConfigs()
        {
            List<CDownloadFileInfo> hLstFileDownloadInfo = null;
            List<IFWUVersionInfo> hFwuList = null;
            IFWUVersionInfo hFwuVersionInfo = null;

            writeToLog("BelmeTro::CSDFUCore::downloadMissingProductConfigs", "Start");
            hFwuList = m_hFWUCollection.getListOfFWUVersions();
            if ((null == hFwuList) || (hFwuList.Count <= 0))
            {
                writeToLog("BelmeTro::CSDFUCore::downloadMissingProductConfigs", "Nothing to download");
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::downloadMissingProductConfigs", "Set file type as PRODUCT_CONFIG");
                hLstFileDownloadInfo = new List<CDownloadFileInfo>();
                DownloadFileType eFileType = DownloadFileType.PRODUCT_CONFIG;

                foreach (IFWUVersionInfo hFWU in hFwuList)
                {
                    hFwuVersionInfo = hFWU;
                    string strDownloadLocn = hFwuVersionInfo.getFWUInfoFileName();
                    // Existence is checked at getFWUFileLocation, which is also the destination,
                    // so an entry keeps being queued on each call until that file appears on disk.
                    if (false == File.Exists(hFWU.getFWUFileLocation()))
                    {
                        // The info file name is the source and the local location is the
                        // destination, the same order used in downloadProductConfigFiles.
                        CDownloadFileInfo hDownloadFileInfo =
                            new CDownloadFileInfo(hFwuVersionInfo.getFWUInfoFileName(), hFwuVersionInfo.getFWUFileLocation());
                        hLstFileDownloadInfo.Add(hDownloadFileInfo);
                    }
                }

                // The manager is created on demand before the count check, so it can be
                // initialised even when nothing ends up queued.
                if (null == m_hDownloadMgr)
                {
                    initializeDownloadMgr();
                }
                string strErrorMsg = string.Empty;
                if (hLstFileDownloadInfo.Count <= 0)
                {
                    writeToLog("BelmeTro::CSDFUCore::downloadMissingProductConfigs", "Nothing to download");
                    // List<T> is not IDisposable, so each as-cast yields null and these using
                    // blocks only clear the local references.
                    using (hLstFileDownloadInfo as IDisposable) { hLstFileDownloadInfo = null; }
                    using (hFwuList as IDisposable) { hFwuList = null; }
                }
                else
                {
                    // A negative return is treated as failure and logged with strErrorMsg; any
                    // other value is logged as the started download ID.
                    int s32DownloadID = m_hDownloadMgr.downloadTheseFiles(hLstFileDownloadInfo, ref strErrorMsg, true, (int)eFileType);
                    if (0 > s32DownloadID)
                    {
                        writeToLog("BelmeTro::CSDFUCore::downloadMissingProductConfigs", "Error in download: " + strErrorMsg);
                    }
                    else
                    {
                        writeToLog("BelmeTro::CSDFUCore::downloadMissingProductConfigs", "Starting download: " + s32DownloadID);
                    }
                    writeToLog("BelmeTro::CSDFUCore::downloadMissingProductConfigs", "End");
                }
            }
        }

        /// <summary>
        /// Scans the given reader for the application name and URL elements and returns them
        /// through the ref parameters. A null reader returns false and leaves the caller's values
        /// untouched. Otherwise both are reset to empty first, so an absent element comes back as
        /// an empty string. An XmlException is logged, and the method still returns true with
        /// whatever was read before the error.
        /// </summary>
        private bool readHSAppInformation(ref string f_hStrAppName, ref string f_hStrAppURL, XmlReader f_hXmlTextReader)
        {
            string strTempVar = null;
            writeToLog("BelmeTro::CSDFUCore::readHSAppInformation", "Start");
            if (null == f_hXmlTextReader)
            {
                return false; ;
            }
            f_hStrAppName = string.Empty;
            f_hStrAppURL = string.Empty;

            try
            {
                while (f_hXmlTextReader.Read())
                {
                    if (XmlNodeType.Element != f_hXmlTextReader.NodeType)
                    {
                        continue;
                    }
                    if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_APP_UPDATE_APPLICATION_NAME))
                    {
                        // If the name element repeats, the later value overwrites the earlier one;
                        // the URL element behaves the same way.
                        strTempVar = f_hXmlTextReader.ReadString();
                        f_hStrAppName = strTempVar;
                    }
                    else if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_APP_UPDATE_APPLICATION_APPURL))
                    {
                        strTempVar = f_hXmlTextReader.ReadString();
                        f_hStrAppURL = strTempVar;
                    }
                }
                if ((false == string.IsNullOrEmpty(f_hStrAppName)) && (false == string.IsNullOrEmpty(f_hStrAppURL)) &&
                (true == string.IsNullOrEmpty(f_hStrAppName)))
                {
                    return false;
                }
            }
            catch (XmlException hXE)
            {
                writeToLog("BelmeTro::CSDFUCore::readHSAppInformation", "Exception : " + hXE.Message);
            }
            finally
            {
            }
            return true;
        }

        /// <summary>
        /// Runs once the update configuration file is available and performs the follow-up work in
        /// a fixed order: parse the version files, optionally update the local server copy, queue
        /// the DFU info file, queue the application info file, then queue every product config.
        /// Parsing comes first because m_hFWUFiles, m_hUpdateVersionInfo and m_hFWUCollection are
        /// filled by it.
        /// </summary>
        private void HSUConfigFileDownloaded()
        {
            string strFileDownloadLocation = null, strNewURL;
            strNewURL = null;
            strFileDownloadLocation = null;
            int s32DownloadID;
            CDownloadFileInfo hFileInfo;
            DownloadFileType eFileType = DownloadFileType.NOT_INITIALIZED;

            writeToLog("BelmeTro::CSDFUCore::HSUConfigFileDownloaded", "Start");
            string strErrorMsg = string.Empty;
            bool IsCommSuccess = false;

            readHSUVersionFile();
            readHSUVersionInfoFile();
            // Only a start that fills the local server's model folders (downloadStatus) writes its index.
            if (false == m_boConnectedToLocalServer && false == isCalledFromExternalApp())
            {
                strNewURL = CCommonUtilities.getUpdateURL();
                if ((true == strNewURL.ToLower().StartsWith("http://"))
                     || (true == strNewURL.ToLower().StartsWith("https://")))
                {
                    modifyHSUConfigFileAtLocalServer();
                }
            }
            // This relies on readHSUVersionInfoFile above having set m_hFWUFiles. If the file has
            // no DFU URL element, the call only logs and returns.
            downloadDFUInfoFile();
            strFileDownloadLocation = m_hUpdateVersionInfo.getAppInfoSourceFileName();
            // An empty source name is reported as a failed download through downloadStatus, and
            // the method returns, so neither the application info file nor the product configs are
            // queued.
            if (string.IsNullOrEmpty(strFileDownloadLocation))
            {
                downloadStatus(false, 1, -1, "Invalid download URL");
                writeToLog("BelmeTro::CSDFUCore::HSUConfigFileDownloaded", "Returning as URL is invalid");
                return;
            }
            string strDestnFilePath = m_hUpdateVersionInfo.getAppInfoDestnFileName();
            eFileType = DownloadFileType.UPDATE_TOOL_XML;
            hFileInfo = new CDownloadFileInfo(strFileDownloadLocation, strDestnFilePath);
            // m_hDownloadMgr is used here without the on-demand initialisation done in the
            // product-config methods, so it must already exist when this runs.
            s32DownloadID = m_hDownloadMgr.downloadThisFile(hFileInfo, ref strErrorMsg, IsCommSuccess, (int)(eFileType));
            if (0 > s32DownloadID)
            {
                writeToLog("BelmeTro::CSDFUCore::HSUConfigFileDownloaded", "Returning as error downloading. Error: " + strErrorMsg);
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::HSUConfigFileDownloaded", "Starting download ID: " + s32DownloadID);
            }

            // Product configs are queued even when the application info download failed to start;
            // only the empty-source case above stops the sequence.
            downloadProductConfigFiles();
            writeToLog("BelmeTro::CSDFUCore::HSUConfigFileDownloaded", "End");
        }

        /// <summary>
        /// Queues one DFU_INFO_FILE download from the URL and destination held by m_hFWUFiles,
        /// which exists only after readHSUVersionInfoFile found a URL element.
        /// </summary>
        private void downloadDFUInfoFile()
        {
            int s32DownloadID;
            CDownloadFileInfo hLstFileDownloadInfo = null;

            string strFileDownloadLocation = null;

            writeToLog("BelmeTro::CSDFUCore::downloadDFUInfoFile", "Start");
            if (null == m_hFWUFiles)
            {
                writeToLog("BelmeTro::CSDFUCore::downloadDFUInfoFile", "Ending as values not set");
                return;
            }

            strFileDownloadLocation = string.Empty;
            DownloadFileType edwonloadfileType = DownloadFileType.DFU_INFO_FILE;
            hLstFileDownloadInfo = new CDownloadFileInfo(m_hFWUFiles.getDFUFileURL(), m_hFWUFiles.getDFUFileDownloadLocn());
            writeToLog("BelmeTro::CSDFUCore::downloadDFUInfoFile", "Start download");
            // The string passed by ref receives the download manager's error message, not a
            // location. It is logged only when the returned ID is negative.
            s32DownloadID = m_hDownloadMgr.downloadThisFile(hLstFileDownloadInfo, ref strFileDownloadLocation, false, (int)(edwonloadfileType));
            if (0 <= s32DownloadID)
            {
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::downloadDFUInfoFile", string.Format("Download ID: {0} Error: {1}", s32DownloadID, strFileDownloadLocation));
            }
            writeToLog("BelmeTro::CSDFUCore::downloadDFUInfoFile", "End");
        }

        /// <summary>
        /// Queues every product config listed by m_hFWUCollection as one PRODUCT_CONFIG batch.
        /// Unlike downloadMissingProductConfigs, it makes no existence check, so files already on
        /// disk are requested again. Returns silently when the list is null or empty.
        /// </summary>
        private void downloadProductConfigFiles()
        {
            List<IFWUVersionInfo> hFwuList = null;
            IFWUVersionInfo hFwuVersionInfo = null;
            List<CDownloadFileInfo> hLstFileDownloadInfo = null;

            hFwuList = m_hFWUCollection.getListOfFWUVersions();
            if ((null == hFwuList) || (hFwuList.Count <= 0))
            {
                return;
            }
            writeToLog("BelmeTro::CSDFUCore::downloadProductConfigFiles", "Set file type as PRODUCT_CONFIG");
            hLstFileDownloadInfo = new List<CDownloadFileInfo>();
            DownloadFileType eFileType = DownloadFileType.PRODUCT_CONFIG;

            foreach (IFWUVersionInfo hFWU in hFwuList)
            {
                hFwuVersionInfo = hFWU;
                CDownloadFileInfo hDownloadFileInfo =
                    new CDownloadFileInfo(hFwuVersionInfo.getFWUInfoFileName(), hFwuVersionInfo.getFWUFileLocation());
                hLstFileDownloadInfo.Add(hDownloadFileInfo);
            }

            if (null == m_hDownloadMgr)
            {
                initializeDownloadMgr();
            }

            string strErrorMsg = string.Empty;
            int s32DownloadID = m_hDownloadMgr.downloadTheseFiles(hLstFileDownloadInfo, ref strErrorMsg, true, (int)eFileType);
            if (0 > s32DownloadID)
            {
                writeToLog("BelmeTro::CSDFUCore::downloadProductConfigFiles", "Error in download: " + strErrorMsg);
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::downloadProductConfigFiles", "Starting download: " + s32DownloadID);
            }
        }

        /// <summary>
        /// Passes the file list to the download manager's size query and returns its result. Any
        /// exception is logged and reported as false, and the manager's error message is not used.
        /// </summary>
        private bool getSizeOfFirmwareFiles(List<string> f_hlstFWFiles)
        {
            Exception hFWException;
            hFWException = null;
            writeToLog("BelmeTro::CSDFUCore::getSizeOfFirmwareFiles", "Start");   
            string strErrorMsg = string.Empty;
            try
            {
                return m_hDownloadMgr.getDownloadSizeOfTheseFiles(f_hlstFWFiles, ref strErrorMsg);
            }
            catch (Exception hException)
            {
                hFWException = hException;
                writeToLog("BelmeTro::CSDFUCore::getSizeOfFirmwareFiles", hFWException.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds and queues the firmware download for one model and returns the download ID. It
        /// returns a negative value when the model name is empty, when m_hFWUCollection does not
        /// know the model, or when the manager rejects the batch. The local-server flag selects
        /// FWU_IN_LOCAL_SERVER instead of FIRMWARE_BINARIES. The flag is also passed, with the
        /// download part, to getDownloadFileDetails, which fills in the files for that model.
        /// </summary>
        private int downloadFirmwareFilesOfThisModel(string f_hStrModel, [MarshalAs(UnmanagedType.I1)]bool f_boCallFromUpdateLocalServer, FWUDownloadPart f_eFWUDownloadPart)
        {
            writeToLog("BelmeTro::CSDFUCore::downloadFirmwareFilesOfThisModel", "");
            if (String.IsNullOrEmpty(f_hStrModel))
            {
                return -1;
            }
            int s32DownloadID = -1;
            IFWUVersionInfo hHSFWUInfo = m_hFWUCollection.getThisHSModelInfo(f_hStrModel);
            if (null == hHSFWUInfo)
            {
                return -1;
            }
            DownloadFileType eFileType = DownloadFileType.NOT_INITIALIZED;
            if (f_boCallFromUpdateLocalServer)
            {
                eFileType = DownloadFileType.FWU_IN_LOCAL_SERVER;
            }
            else
            {
                eFileType = DownloadFileType.FIRMWARE_BINARIES;
            }
            List<CDownloadFileInfo> hFileDownloadList = new List<CDownloadFileInfo>();
            IDictionary<string, string> hDictDownloadFiles = new Dictionary<string, string>();

            hHSFWUInfo.getDownloadFileDetails(ref hDictDownloadFiles, f_boCallFromUpdateLocalServer, f_eFWUDownloadPart);

            // Each dictionary key is a source file name and its value is the destination path; one
            // CDownloadFileInfo is built per pair.
            foreach (string strFileName in hDictDownloadFiles.Keys)
            {
                String strFilePath = hDictDownloadFiles[strFileName];
                CDownloadFileInfo hDownloadFileInfo = new CDownloadFileInfo(strFileName, strFilePath);
                hFileDownloadList.Add(hDownloadFileInfo);
            }
            s32DownloadID = downloadFirmwareFiles(hFileDownloadList, (int)eFileType);
            // For a local-server download that started, the ID is mapped to the model and to a
            // status flag starting at false, the application is marked busy, and the waiting form
            // is shown. Dictionary.Add throws ArgumentException if either dictionary already holds
            // that ID.
            if ((DownloadFileType.FWU_IN_LOCAL_SERVER == eFileType) && (0 <= s32DownloadID))//Meaning call from update local server
            {
                m_hDictConfigsToBeUpdated.Add(s32DownloadID, f_hStrModel);
                m_hDictLocalFWBinDownloadStatus.Add(s32DownloadID, false);
                setSDFUBusyStatus(true);
                getUIManager().showWaitingForLocalFirmwareUpdateForm();
            }
            return s32DownloadID;
        }
        /// <summary>
        /// Queues the given files with the caller's type. On a non-negative ID, it records that ID
        /// with false in m_hDictOfFWBinDownloadCancelStatus; a negative ID is returned unchanged
        /// and nothing is recorded.
        /// </summary>
        private int downloadFirmwareFiles(List<CDownloadFileInfo> f_hlstFWFiles, int f_nDownloadFileType)
        {
            writeToLog("BelmeTro::CSDFUCore::downloadFirmwareFiles", "Set file type as FIRMWARE_BINARIES");
            string strErrorMsg = string.Empty;
            int s32DownloadID = m_hDownloadMgr.downloadTheseFiles(f_hlstFWFiles, ref strErrorMsg, false, f_nDownloadFileType);
            if (0 > s32DownloadID)
            {
                writeToLog("BelmeTro::CSDFUCore::downloadFirmwareFiles", "Set file type as NONE");
                return s32DownloadID;
            }
            else
            {
                // Add throws if the ID is already present, so every accepted download ID must be
                // new to this dictionary.
                m_hDictOfFWBinDownloadCancelStatus.Add(s32DownloadID, false);
                writeToLog("BelmeTro::CSDFUCore::downloadFirmwareFiles", "Starting Fw Binaries download for Id " + s32DownloadID);
            }
            return s32DownloadID;
        }

        /// <summary>
        /// Visits each distinct headset model in the firmware version list once, comparing names
        /// without regard to case. If a model has no version info and no matching headset in
        /// m_hlstHSList, its entry is told through noHeadsetConnected. If a model has version info,
        /// whichever of the headset, base-station and dongle versions are present are added to a
        /// local dictionary.
        /// </summary>
        private void setVersions()
        {
            Dictionary<string, string> hDictVersionInfo;
            List<string> strModelList;
            List<IFWUVersionInfo> hFwuList = null;
            CHeadsetInfo hConnHeadset = null;
            CSDFUUIMgr hUIManager = null;
            //getting UI manager.
            hUIManager = getUIManager();
            hFwuList = m_hFWUCollection.getListOfFWUVersions();
            IFWUVersionInfo hFwuVersionInfo = null;
            int Index;
            int s32ModelStringcmpIndex;
            string strConnectedHSModelName;
            strModelList = new List<string>();
            hDictVersionInfo = null;
            foreach (IFWUVersionInfo hFWU in hFwuList)
            {
                hFwuVersionInfo = hFWU;
                strConnectedHSModelName = hFwuVersionInfo.getHSModel();
                s32ModelStringcmpIndex = -1;
                // A linear search over names already seen; any match makes the index non-negative,
                // and the entry is skipped. Example: for models "A", "a", "B" in that order, "a"
                // equals "A" ignoring case and is skipped. Only two models are processed, and only
                // the first entry of each model can receive noHeadsetConnected.
                for (Index = 0; Index < strModelList.Count; Index++)
                {
                    if (0 == string.Compare(strConnectedHSModelName, strModelList[Index], true))
                    {
                        s32ModelStringcmpIndex = Index;
                    }
                }
                if (0 <= s32ModelStringcmpIndex)
                {
                    continue;
                }
                strModelList.Add(strConnectedHSModelName);
                // A null result sends the model to the headset lookup; a non-null result sends it
                // to the version copy below.
                hDictVersionInfo = getVersionInfoOfThisModel(strConnectedHSModelName);
                if (null == hDictVersionInfo)
                {
                    hConnHeadset = CCommonUtilities.getHeadsetOfThisModel(m_hlstHSList, strConnectedHSModelName, null);
                    if (null == hConnHeadset)
                    {
                        hFwuVersionInfo.noHeadsetConnected();
                    }
                }
                else
                {
                    Dictionary<string, string> hDictVersionEntities = new Dictionary<string, string>();
                    if (hDictVersionInfo.ContainsKey(CFWUpdateStrings.FWU_HEADSETVERSION))
                    {
                        hDictVersionEntities.Add(CFWUpdateStrings.FWU_HEADSETVERSION, hDictVersionInfo[CFWUpdateStrings.FWU_HEADSETVERSION]);
                    }
                    if (hDictVersionInfo.ContainsKey(CFWUpdateStrings.FWU_BASESTATIONVERSION))
                    {
                        hDictVersionEntities.Add(CFWUpdateStrings.FWU_BASESTATIONVERSION, hDictVersionInfo[CFWUpdateStrings.FWU_BASESTATIONVERSION]);
                    }
                    if (hDictVersionInfo.ContainsKey(CFWUpdateStrings.FWU_DONGLEVERSION))
                    {
                        hDictVersionEntities.Add(CFWUpdateStrings.FWU_DONGLEVERSION, hDictVersionInfo[CFWUpdateStrings.FWU_DONGLEVERSION]);
                    }
                    using (hDictVersionEntities as IDisposable) { hDictVersionEntities = null; }
                }
            }
            using (strModelList as IDisposable) { strModelList = null; }
        }

        /// <summary>
        /// Decides what to show after update data has changed, and returns at once while
        /// ms_boUpdateMsgDisplayed is set. Firmware updates are checked only when the collection
        /// exists and at least one headset is listed; the short-circuit keeps m_hlstHSList from
        /// being read when the collection is null.
        /// </summary>
        private void displayUpdateData()
        {
            bool isAppUpdateAvailable, isFWUpdateAvailable;
            isAppUpdateAvailable = isFWUpdateAvailable = false;
            if (true == ms_boUpdateMsgDisplayed)
            {
                return;
            }
            CSDFUUIMgr hUIManager = null;
            bool boDisplayUpdates;
            List<IFWUVersionInfo> hFwuList = null;

            //getting UI manager.
            isAppUpdateAvailable = false;
            isFWUpdateAvailable = false;
            hUIManager = getUIManager();
            if (null != m_hUpdateVersionInfo)
            {
                isAppUpdateAvailable = m_hUpdateVersionInfo.isAppUpdateAvailable();
            }
            if ((null != m_hFWUCollection) && (m_hlstHSList.Count > 0))
            {
                hFwuList = m_hFWUCollection.getListOfFWUVersions();
                isFWUpdateAvailable = CCommonUtilities.isFWUpdateAvailable(m_hlstHSList, hFwuList);
            }
            // A pending refresh is shown only after the firmware version files are downloaded and,
            // unless connected to the local server, after the application config file is
            // downloaded too. The flag is then cleared. Example: off the local server with
            // firmware files ready but the app config not yet downloaded, nothing is shown, and
            // the flag stays true for a later call.
            if ((true == m_boIsRefreshDisplayRequired) && (true == m_bofwVersionFilesDownloaded))
            {
                bool boDisplayUpdateStatus = false;
                //when local server true and fw bins are downloaded and download config files status is true only then display is allowed 
                if (false == m_boConnectedToLocalServer)
                {
                    if (true == m_boAppConfigFileDownloaded)
                    {
                        boDisplayUpdateStatus = true;
                    }
                }
                else
                {
                    boDisplayUpdateStatus = true;
                }
                if (true == boDisplayUpdateStatus)
                {
                    hUIManager.showUpdates(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                    m_boIsRefreshDisplayRequired = false;
                }
            }
            // With no updates, a manual start takes no further action. An automatic start closes
            // the application only once m_boAppUpdateFileRead is true; before that it stays open.
            if ((false == isAppUpdateAvailable) && (false == isFWUpdateAvailable))
            {
                if (true == m_boManualStart)
                {
                    boDisplayUpdates = true;
                }
                else
                {
                    boDisplayUpdates = false;
                    if (true == m_boAppUpdateFileRead)
                    {
                        closeApplication();
                    }
                }
            }
            else
            {
                if ((true == isAppUpdateAvailable) || (true == isFWUpdateAvailable))
                {
                    // The prompt appears only for an automatic start not launched by an external
                    // application. The static flag is set before the modal box, so calls made
                    // while it is open return at the first check. A result of 2 continues and
                    // clears the flag; any other result closes the application and returns with
                    // the flag still set.
                    if (false == m_boManualStart && false == isCalledFromExternalApp())
                    {
                        int MessageResult;
                        ms_boUpdateMsgDisplayed = true;
                        MessageResult = hUIManager.showMessageBox(AppMessages.UPDATE_AVAILABLE, MessageBoxType.MESSAGE,
                            MessageBoxButton.OK_CANCEL);
                        if (2 == MessageResult)
                        {
                            boDisplayUpdates = true;
                        }
                        else
                        {
                            boDisplayUpdates = false;
                            closeApplication();
                            return;
                        }
                        ms_boUpdateMsgDisplayed = false;
                    }
                }
                // The list is shown here only when m_boManuallyCheckForUpdate is false, so within
                // one call it can appear both from the refresh branch above and from this branch.
                if (false == m_boManuallyCheckForUpdate)
                {
                    if ((true == isAppUpdateAvailable) || (true == isFWUpdateAvailable))
                    {
                        hUIManager.showUpdates(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Startup counterpart of displayUpdateData. It calls setVersions whenever the firmware
        /// collection exists, even with no headsets listed, then checks for application and
        /// firmware updates the same way. It ignores the refresh and manual-check flags, and in the
        /// update case always ends by showing the update list.
        /// </summary>
        private void onStartupDisplay()
        {
            if (true == ms_boUpdateMsgDisplayed)
            {
                return;
            }
            bool boDisplayUpdates;
            CSDFUUIMgr hUIManager = null;
            bool isAppUpdateAvailable;
            isAppUpdateAvailable = false;
            bool isFWUpdateAvailable;
            isFWUpdateAvailable = false;
            List<IFWUVersionInfo> hFwuList = null;

            hUIManager = getUIManager();
            if (null != m_hUpdateVersionInfo)
            {
                isAppUpdateAvailable = m_hUpdateVersionInfo.isAppUpdateAvailable();
            }

            if (null != m_hFWUCollection)
            {
                setVersions();
                if (m_hlstHSList.Count > 0)
                {
                    hFwuList = m_hFWUCollection.getListOfFWUVersions();
                    isFWUpdateAvailable = CCommonUtilities.isFWUpdateAvailable(m_hlstHSList, hFwuList);
                }
            }

            if ((false == isAppUpdateAvailable) && (false == isFWUpdateAvailable))
            {
                // As in displayUpdateData, the close path is taken only for an automatic start,
                // and only after the application update file has been read.
                if (true == m_boManualStart)
                {
                    boDisplayUpdates = true;
                }
                else
                {
                    boDisplayUpdates = false;
                    if (true == m_boAppUpdateFileRead)
                    {
                        closeApplication();
                    }
                }
            }
            else
            {
                if ((true == isAppUpdateAvailable) || (true == isFWUpdateAvailable))
                {
                    // On a result of 2, handleShow runs before the list is shown; any other result
                    // closes the application and returns. Unlike displayUpdateData, this method
                    // does not clear ms_boUpdateMsgDisplayed after the user continues.
                    if (false == m_boManualStart && false == isCalledFromExternalApp())
                    {
                        int MessageResult;
                        ms_boUpdateMsgDisplayed = true;
                        MessageResult = hUIManager.showMessageBox(AppMessages.UPDATE_AVAILABLE, MessageBoxType.MESSAGE,
                            MessageBoxButton.OK_CANCEL);
                        if (2 == MessageResult)
                        {
                            boDisplayUpdates = true;
                            hUIManager.handleShow();
                        }
                        else
                        {
                            boDisplayUpdates = false;
                            closeApplication();
                            return;
                        }
                    }
                }
                // Reached for manual starts, external-application launches and accepted prompts
                // alike.
                hUIManager.showUpdates(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
            }
        }
        #endregion
    }
}
