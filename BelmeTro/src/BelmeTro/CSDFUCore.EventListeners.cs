using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using Microsoft.Win32;
using Microsoft.WindowsAzure.Storage.Table;
using HSAdapterInterface;
using NordeTra;
using NorreTro;
using PelteZaHSDefines;
using RenneNex;
using SylaZo;
using TortaDex;
using WelbeBex;

namespace BelmeTro
{
    /// <summary>
    /// The members the other CSDFUCore files call or its interfaces require and nobody held:
    /// the headset, firmware-update and application-update events, the start-up helpers and the
    /// release of resources.
    /// </summary>
    public partial class CSDFUCore
    {
        #region IHSEventListener

        /// <summary>
        /// A headset plugged in joins the list with its adapter and current versions; one pulled
        /// out leaves it, counts as failed when a batch upgrade was waiting for it, and is kept
        /// by name for the cloud report. The UI is refreshed either way.
        /// </summary>
        public virtual bool handleHSEvents(HSEvents f_eHSEvent, object f_hObjHeadset)
        {
            // the device thread and the adapters' threads (Bluetooth headsets) change the list
            lock (m_hlstHSList)
            {
                CHeadsetInfo l_hHeadset = f_hObjHeadset as CHeadsetInfo;
                int l_nIndex = -1;

                // headsets reported while the core is still being built are taken from the HS
                // manager's list by initializeHSSettings
                if ((null == l_hHeadset) || (null == m_hDictOfHeadsetsMarkedForUpgrade))
                {
                    return false;
                }
                writeToLog("BelmeTro::CSDFUCore::handleHSEvents", f_eHSEvent + " " + l_hHeadset.m_hStrHSName + " " + l_hHeadset.m_hStrUSBHSPath);

                if (HSEvents.HS_DEVICE_ARRIVED == f_eHSEvent)
                {
                    CCommonUtilities.updateFirmwareAdapter(l_hHeadset);
                    manageHeadsetInList(l_hHeadset);
                    showCurrentVersionOfDownloadedConfig();
                    // its versions are read as those of the headsets present at the start
                    m_hFWUManager.pingHeadsetForFirmwareVersion(new List<string> { l_hHeadset.m_hStrUSBHSPath }, l_hHeadset.getFirmwareAdapter(), new List<int> { l_hHeadset.getFirmwareAdapter() });
                }
                else
                {
                    l_nIndex = CCommonUtilities.isHeadsetInThisList(l_hHeadset, m_hlstHSList);
                    if (0 > l_nIndex)
                    {
                        return false;
                    }
                    l_hHeadset = m_hlstHSList[l_nIndex];
                    if (m_boIsUpgreadeHappeningForMakrdHeadsets)
                    {
                        putRemovedHSInFailedList(l_hHeadset);
                    }
                    Monitor.Enter(m_hDictDisconnectedDevice);
                    m_hDictDisconnectedDevice[l_hHeadset.m_hStrUSBHSPath.ToLower()] = l_hHeadset.m_hStrHSName;
                    Monitor.Exit(m_hDictDisconnectedDevice);

                    Monitor.Enter(m_hlstHSList);
                    m_hlstHSList.RemoveAt(l_nIndex);
                    Monitor.Exit(m_hlstHSList);
                    m_hDictOfHeadsetsMarkedForUpgrade.Remove(l_hHeadset.m_hStrUSBHSPath.ToLower());
                    if (TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING == l_hHeadset.m_hStrModel)
                    {
                        m_NoOfNonRio3DevicesInUpgradeMode--;
                    }
                    else if (l_hHeadset.m_hStrModel.Contains(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_VMX_200_II))
                    {
                        m_NoOfRio3Devices--;
                    }
                    if (null == CCommonUtilities.getHeadsetOfThisModel(m_hlstHSList, l_hHeadset.m_hStrModel, null))
                    {
                        removeVersionInfoOfThisModel(l_hHeadset.m_hStrModel);
                    }
                    manageAppAsHSDisConnected(l_hHeadset);
                    getUIManager().setDisconnectedHSPath(l_hHeadset.m_hStrUSBHSPath);
                    decideFWUConfig(true);
                }

                getUIManager().refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                return true;
            }
        }

        #endregion

        #region IFWUEventListener

        /// <summary>
        /// Progress goes to the status window. An end event records the headset being upgraded as
        /// successful or failed (once), with its step for the cloud report, and ends the upgrade.
        /// </summary>
        public virtual void handleFWUEvents(FWUAdapter f_eAdapter, FWUEvents f_eFWUEvents, int f_nCurrentStepNum, uint f_unPercentComplete)
        {
            CHeadsetModelAndAddress l_hModelAddress = null;
            string l_hStrPath = m_hStrPathOfHeadsetBeingUpgraded;

            writeToLog("BelmeTro::CSDFUCore::handleFWUEvents", string.Format("Adapter: {0} Event: {1} Step: {2} Percent: {3}", f_eAdapter, f_eFWUEvents, f_nCurrentStepNum, f_unPercentComplete));
            m_nCurrentStepNum = f_nCurrentStepNum;

            switch (f_eFWUEvents)
            {
                case FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL:
                case FWUEvents.FWU_COMPLETED_UNDOCKED:
                    if (!string.IsNullOrEmpty(l_hStrPath) && !isThisNameAndAddressPresentInSuccessfulUpgrade(m_hStrModelNameOfHeadsetBeingUpgraded, l_hStrPath))
                    {
                        l_hModelAddress = new CHeadsetModelAndAddress();
                        l_hModelAddress.m_hStrModel = m_hStrModelNameOfHeadsetBeingUpgraded;
                        l_hModelAddress.m_hStrUsbAddress = l_hStrPath.ToLower();
                        m_hlstOfDevicesWithSuccessefulUpgrade.Add(l_hModelAddress);
                        if (m_boLogStatusReportToCloud)
                        {
                            m_boSimpleModeUpgradeForCloudLogging = m_boSimpleUpdateMode;
                            m_hlstSuccessfulUpgradedDevUsbPath.Add(l_hStrPath.ToLower());
                        }
                    }
                    m_hHSManager.informDeviceInUpdateMode(false);
                    actOnFWUpdateStatusEvent(f_eFWUEvents);
                    break;

                case FWUEvents.FIRMWARE_UPGRADE_FAILED:
                case FWUEvents.FIRMWARE_VALIDATION_FAILED:
                case FWUEvents.FWU_TIMEDOUT:
                    if (!string.IsNullOrEmpty(l_hStrPath) && !isThisNameAndAddressPresentInFailedUpgrade(m_hStrModelNameOfHeadsetBeingUpgraded, l_hStrPath))
                    {
                        addHeadsetInFailedList(m_hStrModelNameOfHeadsetBeingUpgraded, l_hStrPath);
                    }
                    m_hHSManager.informDeviceInUpdateMode(false);
                    actOnFWUpdateStatusEvent(f_eFWUEvents);
                    break;

                default:
                    showFirmwareUpdateStatus(f_eFWUEvents, f_nCurrentStepNum, f_unPercentComplete);
                    break;
            }
        }

        /// <summary>
        /// Keeps the versions read from the headset at this path (and for its model), counts the
        /// DWO answers awaited by the update checks (the background start's shows its list after
        /// the last) and shows the new versions.
        /// </summary>
        public virtual void headsetFWVersionRead(FWUAdapter f_eAdapter, string f_hStrHSDevicePath, Dictionary<string, string> f_hHeadsetVersion)
        {
            CHeadsetInfo l_hHeadset = null;
            bool l_boLastDWOAnswer = false;

            writeToLog("BelmeTro::CSDFUCore::headsetFWVersionRead", f_eAdapter + " " + f_hStrHSDevicePath);
            // the device thread changes the list meanwhile; the start-up list below is shown outside the lock
            lock (m_hlstHSList)
            {
                l_hHeadset = CCommonUtilities.getHeadsetOfThisDevicePath(m_hlstHSList, f_hStrHSDevicePath);
            }
            if ((null == l_hHeadset) || (null == f_hHeadsetVersion))
            {
                return;
            }
            // shown also on the technical mode's version labels
            getUIManager().showFirmwareVersion(setHeadsetFWVersion(l_hHeadset.m_hStrModel, f_hHeadsetVersion));
            // the adapters report on threads of their own
            lock (m_hlstVersionInfo)
            {
                l_hHeadset.setCurrentVersion(f_hHeadsetVersion);
                l_boLastDWOAnswer = (FWUAdapter.FWU_ADAPTER_DWO == f_eAdapter) && (m_nCountOfDWODevices == ++m_nCountShowVerCalled);
            }
            m_boDeviceDataRecvd = true;
            getUIManager().refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
            // the update check of the background start (downloadStatus) waited for the DWO answers:
            // its list is shown now, on the window's thread
            if (l_boLastDWOAnswer && m_bofwVersionFilesDownloaded && !m_boUpdateAvailableMessageShown && (m_boCalledFromBGAppForCheckForUpdates || m_boCalledFromWinMsgForCheckForUpdates)
                && !getUIManager().runOnUIThread(showListOFUpdatesAvailableHeadsets))
            {
                showListOFUpdatesAvailableHeadsets();
            }
        }

        /// <summary>
        /// Downloads the files an adapter asks for (URL to destination path) under the given file
        /// type, whose completion downloadStatus handles.
        /// </summary>
        public virtual void downloadFilesForFWU(DownloadFileType f_eFileType, IDictionary<string, string> f_hlstFiles)
        {
            List<CDownloadFileInfo> l_hlstDownloadFiles = new List<CDownloadFileInfo>();
            string l_hStrErrMsg = string.Empty;
            int l_nDownloadID;

            foreach (KeyValuePair<string, string> l_hFile in f_hlstFiles)
            {
                l_hlstDownloadFiles.Add(new CDownloadFileInfo(l_hFile.Key, l_hFile.Value));
            }
            l_nDownloadID = m_hDownloadMgr.downloadTheseFiles(l_hlstDownloadFiles, ref l_hStrErrMsg, false, (int)f_eFileType);
            writeToLog("BelmeTro::CSDFUCore::downloadFilesForFWU", "Download ID: " + l_nDownloadID + " " + l_hStrErrMsg);
        }

        /// <summary>
        /// A Bluetooth headset found behind the device at this USB path joins the list under that
        /// path with the Bluetooth prefix.
        /// </summary>
        public virtual void addThisBluetoothHeadsetInList(FWUAdapter f_eAdapter, string f_hStrName, string f_hStrUSBPathOfImmediateDevice, Dictionary<string, string> f_hHeadsetVersion)
        {
            // the adapters report on threads of their own, beside the device thread
            lock (m_hlstHSList)
            {
                CHeadsetInfo l_hHeadset = new CHeadsetInfo();

                writeToLog("BelmeTro::CSDFUCore::addThisBluetoothHeadsetInList", f_hStrName + " " + f_hStrUSBPathOfImmediateDevice);
                m_boWaitForBTHs = false;
                l_hHeadset.m_hStrHSName = f_hStrName;
                l_hHeadset.m_hStrModel = f_hStrName;
                l_hHeadset.m_hStrUSBHSPath = CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX + f_hStrUSBPathOfImmediateDevice;
                l_hHeadset.m_boIsUsb = false;
                l_hHeadset.m_boIsConnected = true;
                l_hHeadset.m_eHSType = HSType.BluetoothHeadset;
                l_hHeadset.setFWUAdapter((int)f_eAdapter);
                l_hHeadset.setCurrentVersion(f_hHeadsetVersion);
                manageHeadsetInList(l_hHeadset);
                getUIManager().refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
            }
        }

        public virtual void removeThisBluetoothHeadsetFromList(string f_hStrUSBPathOfImmediateDevice)
        {
            CHeadsetInfo l_hHeadset = new CHeadsetInfo();

            m_boWaitForBTHs = false;
            l_hHeadset.m_hStrUSBHSPath = CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX + f_hStrUSBPathOfImmediateDevice;
            handleHSEvents(HSEvents.HS_DEVICE_REMOVED, l_hHeadset);
        }

        public virtual void setImmediateDevicePathOfUSBConnecteHeadset(string f_hStrUSBPathOfImmediateDevice)
        {
            lock (m_hlstHSList)
            {
                m_hCHeadsetInfoOfConnectedHSWhoseImmediateDeviceIsRequested = CCommonUtilities.getHeadsetOfThisDevicePath(m_hlstHSList, f_hStrUSBPathOfImmediateDevice);
            }
        }

        /// <summary>
        /// DWO headsets are read after the delay kept in the PDS; -1 lets the FWU use its default.
        /// </summary>
        public virtual int readVersionAfterThisDuration(FWUAdapter f_eAdapter)
        {
            int l_nDuration = -1;

            if (FWUAdapter.FWU_ADAPTER_DWO == f_eAdapter)
            {
                l_nDuration = m_hPDSData.m_nTimeout_Read_DWO_FW_Version_After_This_Time;
            }
            return l_nDuration;
        }

        public virtual void setCanDowngrade(bool f_boDowngradeAccess)
        {
            getUIManager().setCanDowngrade(f_boDowngradeAccess);
        }

        #endregion

        #region IUIEventListener

        /// <summary>
        /// Asks the server for the total size of the firmware files of the headset being upgraded;
        /// the answer reaches the status window through getDownloadSize. Their local paths are kept
        /// in m_hlstFWBinaries. False when there is nothing to download or no request was placed.
        /// </summary>
        public virtual bool getFirmwareFileSize()
        {
            CHeadsetInfo l_hHeadset = getHeadsetBeingUpgraded();
            IFWUVersionInfo l_hFWUInfo = null;
            IDictionary<string, string> l_hDictFiles = new Dictionary<string, string>();

            if (null != l_hHeadset)
            {
                l_hFWUInfo = m_hFWUCollection.getThisHSModelInfo(l_hHeadset.m_hStrModel);
            }
            if (null == l_hFWUInfo)
            {
                writeToLog("BelmeTro::CSDFUCore::getFirmwareFileSize", "No firmware information for the headset being upgraded");
                return false;
            }
            l_hFWUInfo.getDownloadFileDetails(ref l_hDictFiles, false, FWUDownloadPart.ALL);
            m_hlstFWBinaries.Clear();
            m_hlstFWBinaries.AddRange(l_hDictFiles.Values);
            return getSizeOfFirmwareFiles(new List<string>(l_hDictFiles.Keys));
        }

        /// <summary>
        /// Stops the upgrade of the headset being upgraded (or its firmware download) and records
        /// it as failed; Cancel All also ends the batch of marked headsets.
        /// </summary>
        public virtual bool cancelOngoingFirmwareUpgrade(bool f_boCancelAll, int f_nFwBinDonwnLoadID)
        {
            writeToLog("BelmeTro::CSDFUCore::cancelOngoingFirmwareUpgrade", "Cancel all: " + f_boCancelAll + " Download ID: " + f_nFwBinDonwnLoadID);
            if (m_hDictOfFWBinDownloadCancelStatus.ContainsKey(f_nFwBinDonwnLoadID))
            {
                m_hDictOfFWBinDownloadCancelStatus[f_nFwBinDonwnLoadID] = true;
            }
            if (f_boCancelAll)
            {
                m_boCancelOptionSelectedToStopUpgradeOfMarkedHeadsets = true;
            }
            // an update that ended successfully while the user was asked is not undone
            if (isThisNameAndAddressPresentInSuccessfulUpgrade(m_hStrModelNameOfHeadsetBeingUpgraded, m_hStrPathOfHeadsetBeingUpgraded))
            {
                return true;
            }
            handleFWUEvents(FWUAdapter.NOT_SET, FWUEvents.FIRMWARE_UPGRADE_FAILED, m_nCurrentStepNum, 100);
            return true;
        }

        public virtual int getNoOfMarkedDevices()
        {
            int l_nCount = 0;

            foreach (bool l_boMarked in m_hDictOfHeadsetsMarkedForUpgrade.Values)
            {
                if (l_boMarked)
                {
                    l_nCount++;
                }
            }
            return l_nCount;
        }

        /// <summary>
        /// The upgrade took longer than its timeout: the adapter is stopped and the headset fails.
        /// </summary>
        public virtual void stopFirmwareUpdate(int f_eAdapter)
        {
            m_hFWUManager.setCurrentAdapter((FWUAdapter)f_eAdapter);
            handleFWUEvents((FWUAdapter)f_eAdapter, FWUEvents.FWU_TIMEDOUT, m_nCurrentStepNum, 100);
        }

        public virtual void startDownload()
        {
            downloadApplicationUpdate();
        }

        /// <summary>
        /// Asks the server for the size of the application setup; getDownloadSize hands it to the
        /// download window.
        /// </summary>
        public virtual void getDownloadFileSize()
        {
            string l_hStrException = string.Empty;
            string l_hStrFileName = SylaZo.CAppUpdateStrings.SDFU_SETUP_FILE_NAME_SOURCE_NAME;
            string l_hUrl = m_hUpdateVersionInfo.getAppDownloadURL() + Path.GetFileNameWithoutExtension(l_hStrFileName) + "_v" + m_hUpdateVersionInfo.getNewAppVersion() + Path.GetExtension(l_hStrFileName);

            writeToLog("BelmeTro::CSDFUCore::getDownloadFileSize", l_hUrl);
            if (!m_hDownloadMgr.getDownloadSize(l_hUrl, ref l_hStrException))
            {
                handleAppUpdateEvents(AUEvents.AUEVT_APP_UPDTFILE_DWNLD_FAILED);
            }
        }

        #endregion

        #region Application update

        /// <summary>
        /// The application-update state machine: results of an update check, the application
        /// setup download and its hand-off to the update service.
        /// </summary>
        private void handleAppUpdateEvents(AUEvents f_eEvent)
        {
            CSDFUUIMgr l_hUIMgr = getUIManager();

            writeToLog("BelmeTro::CSDFUCore::handleAppUpdateEvents", f_eEvent.ToString());
            switch (f_eEvent)
            {
                case AUEvents.EVENT_NO_UPDATE:
                case AUEvents.EVENT_FIRMWARE_UPDATE_AVAILABLE:
                    setSDFUUpdateState(AUState.IDLE);
                    l_hUIMgr.stopCheckForUpdate();
                    l_hUIMgr.showUpdates(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                    if (m_boManuallyCheckForUpdate && (AUEvents.EVENT_NO_UPDATE == f_eEvent))
                    {
                        l_hUIMgr.showMessageBox(AppMessages.APPMSG_NO_UPDATE_AVAILABLE, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
                    }
                    m_boManuallyCheckForUpdate = false;
                    break;

                case AUEvents.AUEVT_UNABLE_TO_CHECK_FOR_UPDATE:
                case AUEvents.AU_VERSION_INFO_XML_FORMAT_INVALID:
                    setSDFUUpdateState(AUState.IDLE);
                    l_hUIMgr.stopCheckForUpdate();
                    if (m_boManuallyCheckForUpdate || !isCalledFromExternalApp())
                    {
                        showUnableToCheckMessage();
                    }
                    m_boManuallyCheckForUpdate = false;
                    break;

                case AUEvents.AUEVT_CONFIG_FILE_UPDTED:
                    if (m_boAppUpdateFileRead && (m_boFrmUpdateFileRead || (0 == m_hlstHSList.Count)))
                    {
                        setSDFUUpdateState(AUState.IDLE);
                        l_hUIMgr.hideCheckForUpdateWnd();
                        displayUpdateData();
                    }
                    l_hUIMgr.refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                    break;

                case AUEvents.HS_IMAGE_FILE_DWNLD_SUCCESS:
                    l_hUIMgr.refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                    break;

                case AUEvents.AU_INFORM_THE_SETUP_FILE_SIZE:
                    l_hUIMgr.informDownloadFileSize(m_LFileSize);
                    l_hUIMgr.informFWBinariesSize(m_hlstFWBinaries, m_LFileSize);
                    break;

                case AUEvents.AUEVT_APP_UPDTFILE_DWNLD_FAILED:
                case AUEvents.AU_EVENT_DOWNLOAD_TERMINATED:
                    if (m_boDownloadingAppSetup || (AUEvents.AUEVT_APP_UPDTFILE_DWNLD_FAILED == f_eEvent))
                    {
                        m_boDownloadingAppSetup = false;
                        setSDFUUpdateState(AUState.IDLE);
                        l_hUIMgr.downloadFailed(-1);
                    }
                    else if (m_boManuallyCheckForUpdate)
                    {
                        m_boManuallyCheckForUpdate = false;
                        showUnableToCheckMessage();
                    }
                    break;

                case AUEvents.EVENT_APPLN_DOWNLOAD_COMPLETE:
                    m_boApplnUpdating = true;
                    l_hUIMgr.downloadCompleted();
                    m_hServiceManager.checkServiceStatus();
                    m_hServiceManager.executeCommand(CAppUpdateServiceManager.ServiceCommand.SERVICE_COMMAND_UPDATE_DOWNLOAD_SUCCESSFUL);
                    break;
            }
        }

        private void showUnableToCheckMessage()
        {
            if (m_boNoNewtworkConnectivity)
            {
                getUIManager().showMessageBox(AppMessages.APPMSG_NO_NETWORK_CONNECTIVITY, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
            }
            else
            {
                getUIManager().showMessageBox(AppMessages.APPMSG_UNABLE_TO_CHECK_FOR_UPDATE, m_hStrExceptionString, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
            }
        }

        /// <summary>
        /// The setup file is complete: it waits for the update service to install it.
        /// </summary>
        private void doPostDownloadActivities()
        {
            writeToLog("BelmeTro::CSDFUCore::doPostDownloadActivities", "Start");
            m_boDownloadingAppSetup = false;
            setSDFUUpdateState(AUState.APPLICATION_DOWNLOADED_WAITING_FOR_REBOOT);
            handleAppUpdateEvents(AUEvents.EVENT_APPLN_DOWNLOAD_COMPLETE);
            writeToLog("BelmeTro::CSDFUCore::doPostDownloadActivities", "End");
        }

        /// <summary>
        /// Starts the forced-upgrade pop-up unless it already runs.
        /// </summary>
        private void startNotificationApp()
        {
            writeToLog("BelmeTro::CSDFUCore::startNotificationApp", "Start");
            if (!CCommonUtilities.isProcessRunning(SylaZo.CAppUpdateStrings.SDFU_NOTIFY_APP_NAME))
            {
                CProgramLink.start(CCommonUtilities.getApplicationExecutablePath() + SylaZo.CAppUpdateStrings.SDFU_NOTIFY_APP_NAME + ".exe", string.Empty);
            }
        }

        private bool isUpdateAvailable(CHeadsetInfo f_hHeadset)
        {
            return CCommonUtilities.isFWUpdateAvailable(new List<CHeadsetInfo> { f_hHeadset }, m_hFWUCollection.getListOfFWUVersions());
        }

        private bool isThisModelPrsntInFUReqdModelsFile(string f_hStrModel)
        {
            return isElementWithThisKeyValuePresent("Model", f_hStrModel);
        }

        /// <summary>
        /// A model without a folder at the local server gets one, with its firmware files.
        /// </summary>
        private void updateLocalServer(string f_hStrModel)
        {
            if (Directory.Exists(CLorneDexeUtilities.getLocalServerPathOfThisModel(f_hStrModel)))
            {
                return;
            }
            writeToLog("BelmeTro::CSDFUCore::updateLocalServer", f_hStrModel);
            CreateMissingDirectoryAtLocalServer(f_hStrModel);
        }

        /// <summary>
        /// The parser and test-engine DLLs listed in the DFU info file are downloaded when the
        /// program folder holds none or an older version; informDllAndDriverDownloaded then has
        /// the service put them in place.
        /// </summary>
        private void checkAndUpdatePeltezaParser()
        {
            checkAndDownloadThisDll(DownloadFileType.SECOMPARSER_DLL);
        }

        private void checkAndUpdateTestEngine()
        {
            checkAndDownloadThisDll(DownloadFileType.TE_DLL);
        }

        private void checkAndDownloadThisDll(DownloadFileType f_eFileType)
        {
            CFWUFileInformation l_hFileInfo = m_hFWUFiles.getInfoOfThisFileType(f_eFileType);
            List<CDownloadFileInfo> l_hlstDownloadFiles = new List<CDownloadFileInfo>();
            string l_hStrInstalledFile = null, l_hStrInstalledVersion = null, l_hStrErrMsg = string.Empty;

            if (null == l_hFileInfo)
            {
                writeToLog("BelmeTro::CSDFUCore::checkAndDownloadThisDll", f_eFileType + " not listed");
                return;
            }
            foreach (string l_hStrFile in l_hFileInfo.getDownloadFileList())
            {
                l_hStrInstalledFile = CCommonUtilities.getApplicationExecutablePath() + Path.GetFileName(l_hStrFile);
                l_hStrInstalledVersion = File.Exists(l_hStrInstalledFile) ? FileVersionInfo.GetVersionInfo(l_hStrInstalledFile).FileVersion : null;
                if (!string.IsNullOrEmpty(l_hStrInstalledVersion) && (0 <= new Version(l_hStrInstalledVersion).CompareTo(l_hFileInfo.getFileVersion())))
                {
                    continue;
                }
                l_hlstDownloadFiles.Add(new CDownloadFileInfo(l_hStrFile, string.Format("{0}\\{1}", CLorneDexeUtilities.getDownloadPath(), Path.GetFileName(l_hStrFile))));
            }
            if (0 < l_hlstDownloadFiles.Count)
            {
                writeToLog("BelmeTro::CSDFUCore::checkAndDownloadThisDll", f_eFileType + " download ID: " + m_hDownloadMgr.downloadTheseFiles(l_hlstDownloadFiles, ref l_hStrErrMsg, false, (int)f_eFileType) + " " + l_hStrErrMsg);
            }
        }

        #endregion

        #region Start-up and machine information

        /// <summary>
        /// Takes the headsets the headset manager already knows, with their adapters, and waits
        /// for the Bluetooth scan when a Bluetooth dongle is among them.
        /// </summary>
        private void initializeHSSettings()
        {
            List<CHeadsetInfo> l_hlstHeadsets = new List<CHeadsetInfo>();

            writeToLog("BelmeTro::CSDFUCore::initializeHSSettings", "Start");
            m_hHSManager.m_hLogManager = m_hLogManager;
            m_hHSManager.updateUSBHeadsetInList(l_hlstHeadsets);
            foreach (CHeadsetInfo l_hHeadset in l_hlstHeadsets)
            {
                CCommonUtilities.updateFirmwareAdapter(l_hHeadset);
                // as for a headset plugged in: listed, its product config read, the config decided
                manageHeadsetInList(l_hHeadset);
            }
            m_boWaitForBTHs = CCommonUtilities.isHeadsetOfThisAdapterPresent(m_hlstHSList, (int)FWUAdapter.CAPRICORN);
            writeToLog("BelmeTro::CSDFUCore::initializeHSSettings", "Headsets: " + m_hlstHSList.Count);
        }

        private string getOSVersion()
        {
            return Environment.OSVersion.ToString();
        }

        /// <summary>
        /// The MAC address of the first network interface that is up and not the loopback.
        /// </summary>
        private string getLocalMachineMACId()
        {
            foreach (NetworkInterface l_hInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if ((OperationalStatus.Up == l_hInterface.OperationalStatus) && (NetworkInterfaceType.Loopback != l_hInterface.NetworkInterfaceType))
                {
                    return l_hInterface.GetPhysicalAddress().ToString();
                }
            }
            return string.Empty;
        }

        private void getTargetMachineOSInfo()
        {
            m_boTargetIs64Bit = Environment.Is64BitOperatingSystem;
            writeToLog("BelmeTro::CSDFUCore::getTargetMachineOSInfo", "64 bit: " + m_boTargetIs64Bit);
        }

        /// <summary>
        /// Looks for the driver of this provider and description that matches the VID and PID
        /// among the installed drivers (the device class keys of the registry) and gives its
        /// version.
        /// </summary>
        private bool isDriverInstalled(string f_hStrProviderName, string f_hStrDeviceDesc, string f_hStrVID, string f_hStrPID, ref string f_hStrDriverVersion)
        {
            string l_hStrDeviceID = string.Format("vid_{0}&pid_{1}", f_hStrVID, f_hStrPID).ToLower();
            RegistryKey l_hClassKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Class");

            if (null == l_hClassKey)
            {
                return false;
            }
            foreach (string l_hStrClass in l_hClassKey.GetSubKeyNames())
            {
                RegistryKey l_hDeviceClassKey = l_hClassKey.OpenSubKey(l_hStrClass);
                foreach (string l_hStrDriver in l_hDeviceClassKey.GetSubKeyNames())
                {
                    RegistryKey l_hDriverKey = l_hDeviceClassKey.OpenSubKey(l_hStrDriver);
                    if ((f_hStrProviderName == (l_hDriverKey.GetValue("ProviderName") as string))
                        && (f_hStrDeviceDesc == (l_hDriverKey.GetValue("DriverDesc") as string))
                        && (Convert.ToString(l_hDriverKey.GetValue("MatchingDeviceId")).ToLower().Contains(l_hStrDeviceID)))
                    {
                        f_hStrDriverVersion = l_hDriverKey.GetValue("DriverVersion") as string;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Starting at logon is the program's Run value in the current user's registry; a start
        /// from there checks for updates in the background.
        /// </summary>
        private void updateLaunchOptionSettings(bool f_boAppLaunchAtStartup)
        {
            RegistryKey l_hRunKey = Registry.CurrentUser.CreateSubKey(CPeltezaStrings.LAUNCH_APP_AT_START_REGISTRY_KEY_PATH);

            writeToLog("BelmeTro::CSDFUCore::updateLaunchOptionSettings", f_boAppLaunchAtStartup.ToString());
            if (f_boAppLaunchAtStartup)
            {
                l_hRunKey.SetValue(CAppStrings.START_SDFU_REGISTRY_KEY, "\"" + CCommonUtilities.getApplicationExecutablePath() + CAppStrings.BELMETRO_APP_EXE_NAME + "\" " + CAppStrings.CALL_FORM_BG_APP_CHECK_FOR_UPDATES_FLAG);
            }
            else
            {
                l_hRunKey.DeleteValue(CAppStrings.START_SDFU_REGISTRY_KEY, false);
            }
            l_hRunKey.Close();
        }

        /// <summary>
        /// Keeps these versions for the model and gives them back for display; a headset's own
        /// versions are those read at its path (headsetFWVersionRead).
        /// </summary>
        private Dictionary<string, string> setHeadsetFWVersion(string f_hStrModel, Dictionary<string, string> f_hFWInformation)
        {
            if (!string.IsNullOrEmpty(f_hStrModel))
            {
                lock (m_hlstVersionInfo)
                {
                    m_hlstVersionInfo[f_hStrModel] = f_hFWInformation;
                }
            }
            return f_hFWInformation;
        }

        private void printExceptionData(Exception f_hException)
        {
            writeToLog("BelmeTro::CSDFUCore::printExceptionData", f_hException.GetType().Name + ": " + f_hException.Message + Environment.NewLine + f_hException.StackTrace);
        }

        #endregion

        #region Cloud report and resources

        /// <summary>
        /// Thread body: writes each queued report row to its cloud table until the core is
        /// released.
        /// </summary>
        private void logMessageToAzureCloud()
        {
            CloudTable l_hTable = null;
            DynamicTableEntity l_hEntity = null;

            Thread.CurrentThread.IsBackground = true;
            do
            {
                Thread.Sleep(1000);
                while (m_hCloudLoggingQueue.dequeue(ref l_hTable, ref l_hEntity))
                {
                    try
                    {
                        l_hTable.Execute(TableOperation.Insert(l_hEntity));
                        writeToLog("BelmeTro::CSDFUCore::logMessageToAzureCloud", "Inserted into " + l_hTable.Name);
                    }
                    catch (Exception e)
                    {
                        writeToLog("BelmeTro::CSDFUCore::logMessageToAzureCloud", "Exception: " + e.Message);
                    }
                }
            } while (m_boAlive);
        }

        private void ReleaseManagedResources()
        {
            releaseResources();
        }

        private void releaseResources()
        {
            writeToLog("BelmeTro::CSDFUCore::releaseResources", "Start");
            m_boAlive = false;
            SystemEvents.SessionEnding -= new SessionEndingEventHandler(this.OnSessionEnding);
            if (null != m_hHSManager)
            {
                m_hHSManager.Dispose();
            }
            if (null != m_hFWUManager)
            {
                m_hFWUManager.Dispose();
            }
            if (null != m_hServiceManager)
            {
                m_hServiceManager.Dispose();
            }
            writeToLog("BelmeTro::CSDFUCore::releaseResources", "End");
            // the queue also releases the log manager it was given
            if (null != m_hCloudLoggingQueue)
            {
                m_hCloudLoggingQueue.Dispose();
            }
            m_hLogManager = null;
            m_hActiveInstance = null;
        }

        #endregion
    }
}
