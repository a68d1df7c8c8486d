/*
 * Runs the update workflow of a desktop updater. It checks a remote or local source for an
 * update-info XML file, downloads the application setup, passes finished firmware-binary downloads
 * to the UI, and reports per-device upgrade outcomes to an Azure table. The methods share instance
 * state: the update state read and written through getSDFUUpdateState/setSDFUUpdateState, the
 * headset list m_hlstHSList, and several per-device dictionaries and lists that collect upgrade
 * results. For reporting, results are collected first. upgradeStatusCloudLogTimer then schedules
 * insertAzureTableData on a one-shot timer, which builds the JSON through getUpgradeStatusJsonMsg,
 * queues the row and clears the collections. Download calls only start transfers and return an ID,
 * where a negative value means the transfer did not start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelbeBex;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using RenneNex;
using System.Collections;
using System.Threading;
using TortaDex;
using NordeTra;
using RalteRia;
using System.Security.Cryptography;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.Queue;
using System.Windows.Forms;
using FWUInterface;
using Newtonsoft.Json.Linq;
using NorreTro;

namespace BelmeTro
{
    public partial class CSDFUCore : IUIEventListener, IHSEventListener, FWUInterface.IFWUEventListener, IDisposable
    {
        /// <summary>
        /// Creates the shared instance lazily. The four flags only take effect on the first call,
        /// and every later call returns the existing object and ignores its arguments.
        /// </summary>
        public static CSDFUCore getInstance(bool f_boManualStart, bool f_boCallFromNotifyApplication, bool f_boCalledFromBGApp, bool f_boCallFromBGAppForCheckForUpdates)
        {
            if (null == m_hActiveInstance)
            {
                m_hActiveInstance = new CSDFUCore(f_boManualStart, f_boCallFromNotifyApplication, f_boCalledFromBGApp, f_boCallFromBGAppForCheckForUpdates);
            }
            return m_hActiveInstance;
        }

        /// <summary>
        /// Logs under a destructor-style tag and hands all cleanup to releaseResources.
        /// </summary>
        private void onDestruct()
        {
            writeToLog("BelmeTro::CSDFUCore::~CSDFUCore", "Start");

            releaseResources();

            writeToLog("BelmeTro::CSDFUCore::~CSDFUCore", "End");
        }

        /// <summary>
        /// Asks CSDFUUIMgr.getInstance for the UI manager bound to this core on every call instead
        /// of keeping it in a field.
        /// </summary>
        public CSDFUUIMgr getUIManager()
        {
            CSDFUUIMgr l_hUIMgr = CSDFUUIMgr.getInstance(this);
            return l_hUIMgr;
        }
        public void downloadApplicationUpdate()
        {
            String l_hStrPath, l_hStrSetupFullFilePath,
                        l_hStrFileName, l_hStrVersionNum, l_hUrl, l_hStrFileDownloaded, l_hFileExtension, l_hStrFileNameWOExtn;

            Int32 l_nDownloadID;

            DownloadFileType l_hDownloadType;
            CDownloadFileInfo l_hDownloadInfo = null;
            Exception l_hException = null;

            l_hStrSetupFullFilePath = null;
            l_hStrFileDownloaded = null;
            l_hStrPath = null;
            l_hStrVersionNum = null;
            l_hStrFileName = null;
            l_hUrl = null;
            l_hFileExtension = null;
            l_hStrFileNameWOExtn = null;

            writeToLog("BelmeTro::CSDFUCore::downloadApplicationUpdate", "Start");

            // When a setup is already downloaded and a reboot is pending, no new download starts.
            // The completion event is raised again so listeners reach the same state they would
            // after a fresh download.
            if (SylaZo.AUState.APPLICATION_DOWNLOADED_WAITING_FOR_REBOOT == getSDFUUpdateState())
            {
                handleAppUpdateEvents(SylaZo.AUEvents.EVENT_APPLN_DOWNLOAD_COMPLETE);
                writeToLog("BelmeTro::CSDFUCore::downloadApplicationUpdate", "Ending as waiting for reboot");
                return;
            }
            else
            {
                l_hStrFileName = "";
                l_hStrSetupFullFilePath = String.Empty;

                try
                {
                    // Any installer left in the common application data folder from an earlier run
                    // is deleted before the new download starts.
                    String l_hDestnFullPathAndFileName = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                         + SylaZo.CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER + "Fenlanix_Updater" + ".msi";
                    if (File.Exists(l_hDestnFullPathAndFileName))
                    {
                        File.Delete(l_hDestnFullPathAndFileName);
                    }
                    l_hStrVersionNum = m_hUpdateVersionInfo.getNewAppVersion();

                    // The state is switched to in-progress before the URL is built, so
                    // checkForUpdates reports DOWNLOAD_IN_PROGRESS from this point on.
                    setSDFUUpdateState(SylaZo.AUState.APPLICATION_DOWNLOAD_IN_PROGRESS);

                    writeToLog("BelmeTro::CSDFUCore::downloadApplicationUpdate", "Set file type as PELTEZA_SETUP");
                    l_hDownloadType = DownloadFileType.DNLD_FILE_PELTEZA_SETUP_EXE;
                    l_hStrFileName = SylaZo.CAppUpdateStrings.SDFU_SETUP_FILE_NAME_SOURCE_NAME;

                    l_hFileExtension = Path.GetExtension(l_hStrFileName);
                    l_hStrFileNameWOExtn = Path.GetFileNameWithoutExtension(l_hStrFileName);

                    // The version is spliced between the file stem and its extension. If the
                    // source name were "Setup.exe" and the version "2.1.0", the URL would be the
                    // base URL followed by "Setup_v2.1.0.exe".
                    l_hUrl = m_hUpdateVersionInfo.getAppDownloadURL() + l_hStrFileNameWOExtn + "_v" + l_hStrVersionNum + l_hFileExtension;

                    l_hStrFileDownloaded = m_hUpdateVersionInfo.getUpdateFileDestnPath();

                    l_hDownloadInfo = new CDownloadFileInfo(l_hUrl, l_hStrFileDownloaded);

                    // This call only starts the transfer. A non-negative return identifies it, and
                    // a negative one means it did not start.
                    l_nDownloadID = m_hDownloadMgr.downloadThisFile(l_hDownloadInfo, ref l_hStrSetupFullFilePath, false, (int)l_hDownloadType);

                    if (0 > l_nDownloadID)
                    {
                        writeToLog("BelmeTro::CSDFUCore::downloadApplicationUpdate", "Ending as download failed");
                        return;
                    }
                    else
                    {
                        writeToLog("BelmeTro::CSDFUCore::downloadApplicationUpdate", "Starting download ID: " + l_nDownloadID);
                    }
                }
                catch (Exception e)
                {
                    // Any exception while preparing or starting the download (file delete, URL
                    // pieces, download manager) is turned into the download-failed event.
                    l_hException = e;

                    writeToLog("BelmeTro::CSDFUCore::downloadApplicationUpdate", "Ending as error: " + l_hException);
                    handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_APP_UPDTFILE_DWNLD_FAILED);
                    return;
                }

                // This flag is set only after a transfer actually started, so a negative ID or an
                // exception leaves it unchanged.
                m_boDownloadingAppSetup = true;

                writeToLog("BelmeTro::CSDFUCore::downloadApplicationUpdate", "End");
            }
        }

        public void checkForUpdates(Boolean f_boAutoCheck)
        {
            writeToLog("BelmeTro::CSDFUCore::checkForUpdates", "Start");
            // Only the idle (INVALID) state starts a new check. When a check or download is
            // already running, it is left alone and the chain below only picks which line to log.
            if (SylaZo.AUState.SDFU_UPDATE_INVALID == getSDFUUpdateState())
            {
                writeToLog("BelmeTro::CSDFUCore::checkForUpdates", "State is IDLE");
                setSDFUUpdateState(SylaZo.AUState.CHECKING_FOR_UPDATE);
                checkForUpdate();
            }
            if (SylaZo.AUState.CHECKING_FOR_UPDATE == getSDFUUpdateState())
            {
                writeToLog("BelmeTro::CSDFUCore::checkForUpdates", "Ending as state CHECKING_FOR_UPDATE");
            }
            else if (SylaZo.AUState.APPLICATION_DOWNLOAD_IN_PROGRESS == getSDFUUpdateState())
            {
                writeToLog("BelmeTro::CSDFUCore::checkForUpdates", "Ending as state DOWNLOAD_IN_PROGRESS");
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::checkForUpdates", "End");
            }
        }

        public void checkForUpdate()
        {
            Boolean l_boIsFileExits = true;

            String l_hStrPath, l_hUrl,l_hDestnFullPathAndFileName, l_hUpdateURL, l_hstrmyExtendedEnv, l_hStrExceptionString;
            String l_hstrFolder = null;

            Int32 l_nDownloadID;
            CDownloadFileInfo l_hDownloadInfo = null;
            DownloadFileType l_hDownloadType;
            String l_hStrExceptionMessage = null;

            l_hstrmyExtendedEnv = null;
            l_hStrExceptionString = null;
           
            l_hDestnFullPathAndFileName = null;
            l_hUpdateURL = null;
            l_hUrl = null;
            l_hStrPath = null;
            l_hStrExceptionMessage = null;
            l_hstrFolder = null;

            writeToLog("BelmeTro::CSDFUCore::checkForUpdate", "Start");

            // The remote info-file URL is built first so it can be probed for its size before
            // anything is downloaded.
            l_hUpdateURL = CCommonUtilities.getUpdateURL();
            l_hUrl = String.Format("{0}{1}", l_hUpdateURL, SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML);
            l_hStrExceptionString = String.Empty;
            // The local source is tried when the remote info file cannot be sized, and it is also
            // tried for every forced-upgrade or background run, even when the server is reachable.
            if (!m_hDownloadMgr.getDownloadSize(l_hUrl, ref l_hStrExceptionString) || m_boIsCallFromForcedUpgrade || m_boIsCallFromBGApp)
            {
                l_hStrExceptionMessage = String.Empty;
                // A second probe against a well-known public website only sets the no-connectivity
                // flag. It does not change which source is used.
                if (!m_hDownloadMgr.getDownloadSize("http://www.google.com", ref l_hStrExceptionMessage))
                {
                    m_boNoNewtworkConnectivity = true;
                }

                // The remote probe's error text is copied to the field only when it is non-empty,
                // so an earlier message is not overwritten by a blank one.
                if (!String.IsNullOrEmpty(l_hStrExceptionString))
                {
                    m_hStrExceptionString = l_hStrExceptionString;
                }
                l_hUpdateURL = CCommonUtilities.getLocalUpdateURL();
                l_hDestnFullPathAndFileName = l_hUpdateURL + "\\" + SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML;

                // A leading %TOKEN% is expanded by hand, and only for the fixed set of tokens
                // below.
                if (l_hDestnFullPathAndFileName.StartsWith("%"))
                {

                    l_hstrFolder = l_hDestnFullPathAndFileName.Substring(1);
                    Int32 l_nIndexOfPercentage = l_hstrFolder.IndexOf("%");
                    // Example: for "%appdata%\Upd\...", l_hstrFolder starts "appdata%", its '%' is
                    // at index 7, and Substring(0, 9) yields "%appdata%". With no closing '%',
                    // IndexOf returns -1 and the token becomes just "%".
                    l_hstrmyExtendedEnv = l_hDestnFullPathAndFileName.Substring(0, l_nIndexOfPercentage + 2);


                    if (!String.IsNullOrEmpty(l_hstrmyExtendedEnv))
                    {
                        l_hStrPath = l_hstrmyExtendedEnv.ToLower();
                        String myExtendedPath = "";
                        // Both program-files tokens map to SpecialFolder.ProgramFiles. Any other
                        // token, including a lone "%", leaves myExtendedPath empty, so the token
                        // is simply removed from the path.
                        if (l_hStrPath == "%programdata%" || l_hStrPath == "%allusersprofile%")
                        {
                            myExtendedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                        }
                        else if (l_hStrPath == "%localappdata%")
                        {
                            myExtendedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                        }
                        else if (l_hStrPath == "%appdata%")
                        {
                            myExtendedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                        }
                        else if (l_hStrPath == "%programfiles%" || l_hStrPath == "%programfiles(x86)%")
                        {
                            myExtendedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
                        }

                        // Replace substitutes every occurrence of the token in the path, not only
                        // the leading one.
                        l_hDestnFullPathAndFileName = l_hDestnFullPathAndFileName.Replace(l_hstrmyExtendedEnv, myExtendedPath);
                    }

                }
                // l_boIsFileExits is always true, so this only tests whether the local info file
                // exists. If it does, l_hUpdateURL keeps the local folder as the source.
                if (l_boIsFileExits == File.Exists(l_hDestnFullPathAndFileName))
                {
                    m_boConnectedToLocalServer = true;
                }
                else
                {
                    // Without a local copy, the remote URL is restored, so the download below
                    // targets the server even though the earlier probe failed.
                    l_hUpdateURL = CCommonUtilities.getUpdateURL();
                    m_boConnectedToLocalServer = false;
                }
            }
            else
            {
                // This branch covers a reachable server on a run that is neither forced nor
                // background. The remote source is used and both flags are cleared.
                m_boConnectedToLocalServer = false;
                m_boNoNewtworkConnectivity = false;
            }

            // An empty base URL reports ERROR_UPDATE_URL_INVALID with -1 as the download ID and
            // starts no download.
            if (String.IsNullOrEmpty(l_hUpdateURL))
            {
                downloadStatus(false, (int)SylaZo.DownloadErrors.ERROR_UPDATE_URL_INVALID, -1, "Invalid download URL");
                writeToLog("BelmeTro::CSDFUCore::checkForUpdate", "Returning as URL is invalid");
                return;
            }

            l_hUrl = String.Format("{0}{1}", l_hUpdateURL, SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML);
            // The info file is saved into the configurables folder under the same file name it has
            // on the source.
            l_hStrPath = String.Format("{0}{1}", CCommonUtilities.getConfigurablesFolder(), SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML);

            writeToLog("BelmeTro::CSDFUCore::checkForUpdate", "Set file type as HSU_CONFIG");
            l_hDownloadType = DownloadFileType.DNLD_FILE_HSU_CONFIG;

            l_hStrExceptionMessage = string.Empty;

            l_hDownloadInfo = new CDownloadFileInfo(l_hUrl, l_hStrPath);

            // The firmware collection and its list of downloaded product configs are emptied
            // before the new info file is fetched, so entries from an earlier check do not mix
            // with the new one.
            m_hFWUCollection.Clear();
            m_hFWUCollection.m_hlstDownloadedProductConfigs.Clear();

            l_nDownloadID = m_hDownloadMgr.downloadThisFile(l_hDownloadInfo, ref l_hStrExceptionMessage, false, (int)l_hDownloadType);

            // A failed start is only logged here. The update state set by checkForUpdates is not
            // changed in this method.
            if (0 > l_nDownloadID)
            {
                writeToLog("BelmeTro::CSDFUCore::checkForUpdate", "Returning as error downloading. Error: " + l_hStrExceptionMessage);
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::checkForUpdate", "Starting download ID: " + l_nDownloadID);
            }

            writeToLog("BelmeTro::CSDFUCore::checkForUpdate", "End");
        }

        /// <summary>
        /// Passes a finished firmware-binary download to the UI only when cancel-all is off, the ID
        /// was recorded, and that ID is not marked as cancelled.
        /// </summary>
        public void fwBinariesDownloaded(int f_nFwBinDonwnLoadID)
        {
            Boolean l_boNoFWBinDownloadIsCancelled = true;

            CSDFUUIMgr l_hUIMgr = null;

            writeToLog("BelmeTro::CSDFUCore::fwBinariesDownloaded", "Start");
            
            // l_boNoFWBinDownloadIsCancelled always holds true, so this test means "cancel-all was
            // selected".
            if (l_boNoFWBinDownloadIsCancelled == m_boCancelOptionSelectedToStopUpgradeOfMarkedHeadsets)
            {
                writeToLog("BelmeTro::CSDFUCore::fwBinariesDownloaded", "Fw Binaries Downloaded for Id " + f_nFwBinDonwnLoadID + " . But CancelAll Option is selected. returning - doing nothing");
                return;
            }



            // IDs missing from the cancel-status dictionary were never registered, so their
            // completion is ignored.
            if (! m_hDictOfFWBinDownloadCancelStatus.ContainsKey(f_nFwBinDonwnLoadID))
            {
                writeToLog("BelmeTro::CSDFUCore::fwBinariesDownloaded", "Fw Binaries Downloaded for Id " + f_nFwBinDonwnLoadID + " is not initiated. returning - Do nothing");
                return;
            }

            // A true value in the dictionary marks that single download as cancelled.
            if (m_hDictOfFWBinDownloadCancelStatus[f_nFwBinDonwnLoadID] == l_boNoFWBinDownloadIsCancelled)
            {
                writeToLog("BelmeTro::CSDFUCore::fwBinariesDownloaded", "Fw Binaries Downloaded for Id " + f_nFwBinDonwnLoadID + " is cancelled. Hence no need to send any info to UI. returning - Do nothing");

                return;
            }

            l_hUIMgr = getUIManager();
            l_hUIMgr.informFWBinariesDownloaded(f_nFwBinDonwnLoadID);

            writeToLog("BelmeTro::CSDFUCore::fwBinariesDownloaded", "End");
        }

        public CLogManager getLogManager()
        {
            return m_hLogManager;
        }

        /// <summary>
        /// Chooses which event to raise by comparing application versions and asking the utilities
        /// whether any listed device has newer firmware.
        /// </summary>
        public void checkUpdatesAvailable(bool f_hboAppUpdate)
        {
            String l_hStrAppDownloadedVersion = null, l_hStrCurrentAppVersion = null;
            Boolean l_boIsAppUpdateAvl = false, l_boIsFWAvailable = false;
            List<IFWUVersionInfo> l_hlstFWUVersions;

            System.Version l_hAppDownloadedVersionObj, l_hAppCurrentVersionObj;

            l_hAppCurrentVersionObj = null;
            l_hAppDownloadedVersionObj = null;
            l_hlstFWUVersions = null;

            l_hStrAppDownloadedVersion = m_hUpdateVersionInfo.getNewAppVersion();
            l_hStrCurrentAppVersion = m_hUpdateVersionInfo.getCurrentAppVersion();

            l_boIsFWAvailable = false;
            l_boIsAppUpdateAvl = false;

            // The no-new-version sentinel skips version parsing entirely. Otherwise System.Version
            // parses both strings and throws on malformed input.
            if (!(l_hStrAppDownloadedVersion.Equals(CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE)))
            {
                l_hAppDownloadedVersionObj = new System.Version(l_hStrAppDownloadedVersion);
                l_hAppCurrentVersionObj = new System.Version(l_hStrCurrentAppVersion);

                // Example: "2.1.0" against "2.0.5" compares greater than 0, so an update counts as
                // available. Equal versions give 0, so no update.
                if (0 < l_hAppDownloadedVersionObj.CompareTo(l_hAppCurrentVersionObj))
                {
                    l_boIsAppUpdateAvl = true;
                }
            }

            // Firmware availability is only computed when at least one device is listed; with an
            // empty list it stays false.
            if (0 < m_hlstHSList.Count)
            {
                l_hlstFWUVersions = m_hFWUCollection.getListOfFWUVersions();
                l_boIsFWAvailable = CCommonUtilities.isFWUpdateAvailable(m_hlstHSList, l_hlstFWUVersions);
            }

            if (!l_boIsAppUpdateAvl)
            {
                if (!l_boIsFWAvailable)
                {
                    handleAppUpdateEvents(SylaZo.AUEvents.EVENT_NO_UPDATE);
                }
                else//Only firmware update available
                {
                    handleAppUpdateEvents(SylaZo.AUEvents.EVENT_FIRMWARE_UPDATE_AVAILABLE);
                }
            }
            else//application update available
            {
                handleAppUpdateEvents(SylaZo.AUEvents.EVENT_FIRMWARE_UPDATE_AVAILABLE);
            }
        }

        public void informServiceToDeleteFolders()
        {
            
            // While the application itself is updating, the service is not asked to delete
            // folders.
            if (!m_boApplnUpdating)
            {
                m_hServiceManager.executeCommand((int)SylaZo.StatusChangeType.INFORM_SERVICE_TO_DELETE_FOLDERS);
            }
        }

        /// <summary>
        /// Runs as the timer callback, so it matches the TimerCallback signature and ignores the
        /// state object. It builds one table row describing the last upgrade run.
        /// </summary>
        public void insertAzureTableData(Object f_hObj)
        {
            Dictionary<string, EntityProperty> l_hdictTableData;
            String l_hJsonMsg;

            l_hdictTableData = null;
            l_hJsonMsg = null;
            Microsoft.WindowsAzure.Storage.Table.CloudTable l_hCloudTables = null;

            DynamicTableEntity l_hEntity = null;
            Exception l_hException = null;

            l_hException = null;
            writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Start");
            try
            {
                // With cloud reports off, no row is written, but the finally block below still
                // clears the collected upgrade data.
                if (m_hPDSData.m_boLogReportsInCloud)
                {
                    // The storage account and table client are created lazily on first use.
                    if (null == m_hCloudStorageAccount || null == m_hTableClient)
                    {
                        setAzureTablePropertiesForCloudReports();
                    }

                    //set the table name
                    l_hCloudTables = m_hTableClient.GetTableReference(SylaZo.CAppStrings.DEVICE_UPGRADE_JSON_REPORT_TABLE_NAME);

               
                    // CreateIfNotExists runs on every insert, so the table is created by the first
                    // report written.
                    l_hCloudTables.CreateIfNotExists();
                    

                    l_hdictTableData = new Dictionary<string, EntityProperty>();
                    l_hdictTableData.Add("DateTime", new EntityProperty(getCurrentDateTime()));
                    writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding DateTime");

                    l_hdictTableData.Add("OSVersion", new EntityProperty(m_hStrOSVersion));
                    writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding OSVersion");

                    l_hdictTableData.Add("DeviceUpgradeSolution", new EntityProperty(m_hStrAppName));
                    writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding AppName");

                    l_hdictTableData.Add("DeviceUpgradeSolutionVersion", new EntityProperty(m_hStrAppVersion));
                    writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding AppVersion");

                    // The UpgradeMode column is added only when the status-report flag is set.
                    // Without that flag the row carries just the environment columns.
                    if (m_boLogStatusReportToCloud)
                    {
                        if (m_boSimpleModeUpgradeForCloudLogging)
                        {
                            l_hdictTableData.Add("UpgradeMode", new EntityProperty("Simple Mode"));
                            writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding Simple Mode");
                        }
                        else
                        {
                            l_hdictTableData.Add("UpgradeMode", new EntityProperty("Technical Mode"));
                            writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding Technical Mode");
                        }
                    }

                    l_hdictTableData.Add("MacID", new EntityProperty(m_hStrMACID));
                    writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding MacID");


                    if (m_boLogStatusReportToCloud)
                    {
                        l_hJsonMsg = getUpgradeStatusJsonMsg();
                        if (!String.IsNullOrEmpty(l_hJsonMsg))
                        {
                            l_hdictTableData.Add("UpgradeStatus", new EntityProperty(l_hJsonMsg));
                            writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding UpgradeStatus");
                        }
                        else
                        {
                            writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "UpgradeStatusJsonMsg is NULL");
                        }
                    }
                    
                    // All rows share one partition key, and the row key comes from
                    // getPseudoRandomNumber. The "*" ETag matches any existing entity.
                    l_hEntity = new DynamicTableEntity("DeviceUpgradeData", getPseudoRandomNumber(), "*", l_hdictTableData);   


                    writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Adding DeviceUpgradeData");

                    // The entity is handed to the logging queue instead of being written here. If
                    // the queue is null, the row is dropped without an error.
                    if (null != m_hCloudLoggingQueue)
                    {
                        m_hCloudLoggingQueue.enqueue(l_hCloudTables, l_hEntity);
                    }
                }
            }
            catch (Exception e)
            {
                l_hException = e;
                writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "Exception: " + l_hException.Message);
                return;
            }
            finally
            {
                // The finally block runs after success, after the disabled-logging path and after
                // the catch's return. Per-run data is therefore always cleared, and resetting
                // m_boCloudLoggingInProgress lets upgradeStatusCloudLogTimer schedule again.
                m_hDictUpgradeFailedStepNum.Clear();
                m_hDictDevicesSelectionForUpgradeStatus.Clear();
                m_hlstSuccessfulUpgradedDevUsbPath.Clear();
                m_hlstFailedDevUsbPath.Clear();

                m_boStartCloudLoggingThreadAfterUpgrade = false;
                m_nCurrentStepNum = 0;
                m_boCloudLoggingInProgress = false;
            }
            writeToLog("BelmeTro::CSDFUCore::insertAzureTableData", "End");
        }

        public void setAzureTablePropertiesForCloudReports()
        {
            writeToLog("BelmeTro::CSDFUCore::setAzureTablePropertiesForCloudReports", "Start");

            // The built-in connection string is the default, and a non-empty environment variable
            // overrides it.
            m_hStrAzureTableStorageConnectionString = SylaZo.CAppStrings.STORAGE_CONNECTION_STRING;
            // a setting may point the report at another account, e.g. "UseDevelopmentStorage=true" for Azurite on 127.0.0.1
            if (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("SDFU_STORAGE_CONNECTION_STRING")))
            {
                m_hStrAzureTableStorageConnectionString = Environment.GetEnvironmentVariable("SDFU_STORAGE_CONNECTION_STRING");
            }
            // The TryParse result is ignored. On a parse failure the account stays null and no
            // table client is created here.
            CloudStorageAccount.TryParse(m_hStrAzureTableStorageConnectionString, out m_hCloudStorageAccount);
            if (null != m_hCloudStorageAccount)
            {
                m_hTableClient = m_hCloudStorageAccount.CreateCloudTableClient();
            }

            writeToLog("BelmeTro::CSDFUCore::setAzureTablePropertiesForCloudReports", "End");
        }

        /// <summary>
        /// Builds the row key by mixing the uptime tick count with wall-clock milliseconds and
        /// folding the result to 32 bits.
        /// </summary>
        public String getPseudoRandomNumber()
        {
            UInt64 l_eSystemAgo;
            String l_hStrCountFromTime = null;
            String l_hMyCountFromTime;
            UInt32 l_eCount;
            UInt64 l_hTimeNow;
            DateTime l_hUCT_BASE_DATE_TIME;
            UInt32 l_hUnsignedInt32;
            DateTime l_hTime2 = System.DateTime.Now;
            
            l_hUCT_BASE_DATE_TIME = new DateTime(1970, 1, 1);
            l_hMyCountFromTime = null;

            // Uses local time (DateTime.Now), not UTC, measured from 1970-01-01.
            l_hTimeNow = (UInt64)(l_hTime2 - l_hUCT_BASE_DATE_TIME).TotalMilliseconds;
            
            // Environment.TickCount is an Int32. A negative value cast to UInt64 is sign-extended,
            // which sets the upper 32 bits.
            l_eSystemAgo = (UInt64)Environment.TickCount;
            l_eSystemAgo = l_eSystemAgo ^ l_hTimeNow;

            // The two 32-bit halves are XORed together. Example: 0x0000000100000003 folds to 1 ^ 3
            // = 2, returned as "2". Calls made in the same millisecond with the same tick give the
            // same string.
            l_hUnsignedInt32 = (UInt32)((l_eSystemAgo >> 32) ^ (l_eSystemAgo & 0xffffffff));
            l_eCount = l_hUnsignedInt32;
            l_hStrCountFromTime = l_eCount.ToString();
            l_hMyCountFromTime = l_hStrCountFromTime;

            return l_hMyCountFromTime;

        }

        public String getCurrentDateTime()
        {
            String l_hStrCurrentDate = null;

            String l_hStrDateTime;
            DateTime l_hDateTime = System.DateTime.Now;
            // DateTime.ToString() uses the current culture, so the stored text format depends on
            // the machine's locale settings.
            l_hStrCurrentDate = l_hDateTime.ToString();
            l_hStrDateTime = l_hStrCurrentDate;
            return l_hStrDateTime;
        }


        /// <summary>
        /// Builds a JSON array with one object per tracked device path, giving its name,
        /// Pass/Fail/Not Selected status, firmware version and step number.
        /// </summary>
        public String getUpgradeStatusJsonMsg()
        {
            Boolean l_boIsConnected = true;

            Newtonsoft.Json.Linq.JObject l_hRootObject;
            CHeadsetInfo l_hHeadSetInfo;

            String l_hStrUSBHSPath, l_hStrHSName;
            CHeadsetInfo l_hHSInfo;
            String l_hStrActualVersion;
            Newtonsoft.Json.Linq.JArray l_hJsonArray = null;
            Boolean l_boIsEntryAdded;

            Int32 l_nStepNum, l_nStepNumNonHSU;
            IEnumerator<string> l_hKeyEnumaratorForHSInfo = null;

            l_hStrUSBHSPath = null;
            l_hStrHSName = null;
            l_hStrActualVersion = null;
            l_hRootObject = null;
            l_hHeadSetInfo = null;
            IFWUVersionInfo l_HFWUVersion;
            IFWUVersionInfo l_hCurrentVersionInfo = null;
            l_HFWUVersion = null;
            l_hHSInfo = null;

            writeToLog("BelmeTro::CSDFUCore::getUpgradeStatusJsonMsg", "Start");

            l_hJsonArray = new Newtonsoft.Json.Linq.JArray();

            l_boIsEntryAdded = false;

            l_hKeyEnumaratorForHSInfo = m_hDictDevicesSelectionForUpgradeStatus.Keys.GetEnumerator();

            // Each key is a device path. Its value is true when the device was selected for
            // upgrade and false when it was only listed.
            while(l_hKeyEnumaratorForHSInfo.MoveNext())
            {
                l_hStrUSBHSPath = l_hKeyEnumaratorForHSInfo.Current;
                
                l_boIsConnected = m_hDictDevicesSelectionForUpgradeStatus[l_hStrUSBHSPath];

                l_hStrActualVersion = String.Empty;
                l_hStrHSName = String.Empty;

                l_hRootObject = new Newtonsoft.Json.Linq.JObject();

                if(l_boIsConnected)
                {
                    // A selected device is looked up in the current device list by a
                    // case-insensitive path match. The first match that produces an entry ends the
                    // search through break.
                    foreach (CHeadsetInfo l_hHS in m_hlstHSList)
                    {
                        // exclude "VMX 200" and "Device Upgrade Mode" devices from looking for current device info, as these 2 are not actual upgradeable HS devices.
                        if (l_hHS.m_hStrModel.ToLower().Contains("vmx 200") || l_hHS.m_hStrModel.ToLower().Contains("device upgrade mode"))
                        {
                            continue;
                        }

                        if (l_hStrUSBHSPath.ToLower() == l_hHS.m_hStrUSBHSPath.ToLower())
                        {
                            l_hStrHSName = l_hHS.m_hStrHSName;
                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Device Name", l_hStrHSName));//Device Name
                            // Devices in the success list get Pass. In simple mode the version is
                            // the collection's new version for that model; in technical mode the
                            // field is left empty.
                            if (m_hlstSuccessfulUpgradedDevUsbPath.Contains(l_hStrUSBHSPath.ToLower()))
                            {
                                l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Status", "Pass"));//Status

                                if (m_boSimpleModeUpgradeForCloudLogging)
                                {
                                    l_hCurrentVersionInfo = m_hFWUCollection.getThisHSModelInfo(l_hHS.m_hStrModel);
                                    l_hStrActualVersion = l_hCurrentVersionInfo.getNewVersion();
                                    l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Firmware Version", l_hStrActualVersion));//Firmware Version
                                }
                                else
                                {
                                    l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Firmware Version", ""));//Firmware Version
                                }
  
                                // Successful entries carry "NA" as their step number.
                                l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Step No.", "NA"));//Step No.

                                l_hJsonArray.Add(l_hRootObject);
                                l_boIsEntryAdded = true;
                                break;
                            }
                            else if (m_hlstFailedDevUsbPath.Contains(l_hStrUSBHSPath.ToLower()))
                            {
                                if (l_hHS.m_hStrModel.ToLower().Contains("vmx 200") || l_hHS.m_hStrModel.ToLower().Contains("device upgrade mode"))
                                {
                                    continue;
                                }
                                
                                l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Status", "Fail"));//Status

                                if (m_boSimpleModeUpgradeForCloudLogging)
                                {
                                    l_hCurrentVersionInfo = m_hFWUCollection.getThisHSModelInfo(l_hHS.m_hStrModel);
                                    l_hStrActualVersion = l_hCurrentVersionInfo.getNewVersion();
                                    l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Firmware Version", l_hStrActualVersion));//Firmware Version
                                }
                                else
                                {
                                    l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Firmware Version", ""));//Firmware Version
                                }
                                
                                // The failing step defaults to 1, and a recorded 0 is also shown
                                // as 1. Example: no record gives "1", and a recorded 3 gives "3".
                                l_nStepNumNonHSU = 1;
                                if (m_hDictUpgradeFailedStepNum.ContainsKey(l_hHS.m_hStrUSBHSPath.ToLower()))
                                {
                                    l_nStepNumNonHSU = m_hDictUpgradeFailedStepNum[l_hHS.m_hStrUSBHSPath.ToLower()];
                                }

                                if (l_nStepNumNonHSU == 0)
                                {
                                    l_nStepNumNonHSU = 1;
                                }
                                l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Step No. ", l_nStepNumNonHSU.ToString()));//Step Number

                                l_hJsonArray.Add(l_hRootObject);
                                l_boIsEntryAdded = true;
                                break;
                            }
                        }
                    }

                    // Disconnected devices are read under their monitor and are only reported when
                    // no entry came from the live list. A device is therefore written once, as
                    // Fail, with its name taken from this dictionary.
                    Monitor.Enter(m_hDictDisconnectedDevice); // critical applicatoin
                    if (m_hDictDisconnectedDevice.ContainsKey(l_hStrUSBHSPath.ToLower()) && !l_boIsEntryAdded)
                    {
                        l_hStrHSName = m_hDictDisconnectedDevice[l_hStrUSBHSPath.ToLower()];
                        if (!l_hStrHSName.ToLower().Contains("vmx 200") && !l_hStrHSName.ToLower().Contains("device upgrade mode"))
                        {
                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Device Name", l_hStrHSName));//Device Name
                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Status", "Fail"));//Status
                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Firmware Version", ""));//Firmware Version

                            l_nStepNum = 1;
                            if (m_hDictUpgradeFailedStepNum.ContainsKey(l_hStrUSBHSPath.ToLower()))
                            {
                                l_nStepNum = m_hDictUpgradeFailedStepNum[l_hStrUSBHSPath.ToLower()];
                            }

                            if (l_nStepNum == 0)
                            {
                                l_nStepNum = 1;
                            }

                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Step No. ", l_nStepNum.ToString()));//Step Number

                            l_hJsonArray.Add(l_hRootObject);
                        }
                    }
                    Monitor.Exit(m_hDictDisconnectedDevice);
                }
                else
                {
                    // A device that was not selected is reported as "Not Selected" together with
                    // the firmware version currently read from the device.
                    foreach (CHeadsetInfo l_hHS in m_hlstHSList)
                    {
                        // exclude "Fenlanix VMX 200" and "Fenlanix Device Upgrade Mode" devices from looking for current device info, as these 2 are not actual upgradeable HS devices.
                        if (l_hHS.m_hStrModel.ToLower().Contains("vmx 200") || l_hHS.m_hStrModel.ToLower().Contains("fenlanix device upgrade mode"))
                        {
                            continue;
                        }

                        if (l_hStrUSBHSPath.ToLower() == l_hHS.m_hStrUSBHSPath.ToLower())
                        {
                            l_hStrHSName = l_hHS.m_hStrHSName;
                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Device Name", l_hStrHSName));//Device Name
                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Status", "Not Selected"));//Status
                            
                            l_hStrActualVersion = CCommonUtilities.getCurrentHSVersion(l_hHS.getCurrentVersion(), (NorreTro.FWUAdapter)l_hHS.getFirmwareAdapter());
                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Firmware Version", l_hStrActualVersion));//Firmware Version

                            l_hRootObject.Add(new Newtonsoft.Json.Linq.JProperty("Step No.", "NA"));//Step No.

                            l_hJsonArray.Add(l_hRootObject);
                            l_boIsEntryAdded = true;
                            break;
                        }
                    }
                }
                // The flag is reset for each key so that one device's entry does not suppress the
                // disconnected check for the next.
                l_boIsEntryAdded = false;
            }
            
            writeToLog("BelmeTro::CSDFUCore::getUpgradeStatusJsonMsg", "JSON Msg : " + l_hJsonArray.ToString());
            writeToLog("BelmeTro::CSDFUCore::getUpgradeStatusJsonMsg", "End");

            // The indented JSON is flattened by removing every line break, then a break is added
            // after each "},". Example: "[{a},{b}]" puts each device object on its own line.
            String l_hStrJsonMsg = l_hJsonArray.ToString().Replace(Environment.NewLine, "").Replace("},", "}," + Environment.NewLine);
            return l_hStrJsonMsg;
        }

        /// <summary>
        /// Adds each listed device under its lowercased path with the value false. Paths already
        /// present keep their value, so selections marked true are not reset.
        /// </summary>
        public void updateDictOfDevicesSelectionForUpgradeStatus()
        {
            CHeadsetInfo l_tHs = null;
            if (null != m_hlstHSList && 0 < m_hlstHSList.Count)
            {
                foreach (CHeadsetInfo l_hHS in m_hlstHSList)
                {
                    if (!m_hDictDevicesSelectionForUpgradeStatus.ContainsKey(l_hHS.m_hStrUSBHSPath.ToLower()))
                    {
                        m_hDictDevicesSelectionForUpgradeStatus[l_hHS.m_hStrUSBHSPath.ToLower()] = false;
                    }
                }
            }
        }

        public void upgradeStatusCloudLogTimer()
        {
            const int TIMER_DURATION_IN_MSEC = 1000;

            Exception l_hEx = null;
            writeToLog("BelmeTro::CSDFUCore::upgradeStatusCloudLogTimer", "Start");
            

            // When nothing was collected, no timer starts and the start-after-upgrade flag is
            // cleared.
            if (0 == m_hDictUpgradeFailedStepNum.Count && 0 == m_hDictDevicesSelectionForUpgradeStatus.Count
                && 0 == m_hlstSuccessfulUpgradedDevUsbPath.Count && 0 == m_hlstFailedDevUsbPath.Count)
            {
                writeToLog("BelmeTro::CSDFUCore::upgradeStatusCloudLogTimer", "Nothing to log on Cloud. Returning");

                if (m_boStartCloudLoggingThreadAfterUpgrade)
                {
                    //Marked once.
                    m_boStartCloudLoggingThreadAfterUpgrade = false;
                }

                return;
            }

            // The in-progress flag prevents a second report from being scheduled.
            // insertAzureTableData clears it in its finally block.
            if (m_boCloudLoggingInProgress)
            {
                writeToLog("BelmeTro::CSDFUCore::upgradeStatusCloudLogTimer", "Cloud logging already in progress. Returning");

                return;
            }

            try
            {
                m_boCloudLoggingInProgress = true;
                m_hCloudLogTimerCallBack = new TimerCallback(insertAzureTableData);
                // A due time of 1000 ms with a period of 0 fires the callback once. Keeping the
                // timer in a field keeps it referenced until it fires.
                m_hCloudLogTimer = new System.Threading.Timer(m_hCloudLogTimerCallBack, null, TIMER_DURATION_IN_MSEC, 0);
            }
            catch (Exception e)
            {
                l_hEx = e;
                writeToLog("BelmeTro::CSDFUCore::upgradeStatusCloudLogTimer", "Exception: " + l_hEx.Message);
            }

            writeToLog("BelmeTro::CSDFUCore::upgradeStatusCloudLogTimer", "End");
        }

        /// <summary>
        /// This base version always reports false; derived classes may override it.
        /// </summary>
        public virtual bool isConnectedToSDK()
        {
            Boolean l_boIsConnected = false;
            return l_boIsConnected;
        }

        public virtual void informNoChangeInBTConnectedDevices()
        {
            // Clears the Bluetooth wait and prunes disconnected devices from the model XML before
            // deciding whether to exit.
            m_boWaitForBTHs = false;

            removeDisconnectedHSFromReqModelXmlFile();
            
            // A background run closes once the version files are downloaded and no forced upgrade
            // is pending for a device.
            if (m_bofwVersionFilesDownloaded && m_boIsCallFromBGApp && !m_boIsFrcdUpgradeToBeDoneForDWODevice)
            {
                closeApplication();
            }
        }

        public virtual Boolean isDevicePresentAtThisPath(String f_hStrPath)
        {
            Boolean l_boRetVal;

            CHeadsetInfo l_hHeadSetInfo = null;

            l_boRetVal = false;

            foreach (CHeadsetInfo l_hHS in m_hlstHSList)
            {
                // The third argument true makes the path comparison case-insensitive. A null path
                // never matches a listed device.
                if (0 == String.Compare(l_hHS.m_hStrUSBHSPath, f_hStrPath, true))
                {
                    l_boRetVal = true;
                    break;
                }
            }

            return l_boRetVal;
        }

        public virtual void manageRunningProgBarInFWUDisp(Boolean f_boDispRunningProgBar)
        {
            CSDFUUIMgr l_hUIMgr = null;

            writeToLog("BelmeTro::CSDFUCore::manageRunningProgBarInFWUDisp", "Start");

            l_hUIMgr = getUIManager();

            // The call is only forwarded when the UI manager exists; otherwise nothing happens.
            if (null != l_hUIMgr)
            {
                l_hUIMgr.manageRunningProgBarInFWUDisp(f_boDispRunningProgBar);
            }
        }
    }
}
