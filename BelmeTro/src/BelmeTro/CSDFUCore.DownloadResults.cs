/*
 * Reacts to finished downloads and headset lists for an updater that checks and installs firmware
 * and application updates for headsets. downloadStatus is the central callback: it takes a success
 * flag, a file type and a download ID, and branches on the type. Depending on the type it raises
 * update events, marks firmware binaries as finished, triggers forced-upgrade notifications or
 * runs the next update check. It leans on shared state that other callbacks also change: the
 * headset list m_hlstHSList, the ID-keyed dictionaries of pending downloads, and the flags telling
 * how the check was started (manually, by the background app or by a window message).
 * getDownloadSize records reported file sizes, and readHSUVersionFile parses the update-info XML
 * and passes its sections to the firmware collection, the app version info and the DFU file
 * downloader.
 */
using System;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using System.IO;
using System.Xml;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.Storage.Shared.Protocol;


namespace BelmeTro
{
    /// <summary>
    /// Implements all the methods in IUIEventListener
    /// </summary>
    public partial class CSDFUCore : IUIEventListener, IHSEventListener, FWUInterface.IFWUEventListener, System.IDisposable
    {
        /// <summary>
        /// Looks in m_hlstHSList for the Bluetooth entry of a USB headset, where the two paths
        /// differ only by the Bluetooth prefix, and returns the first match or null. Example: for a
        /// USB headset with path P, a known non-USB entry whose path equals
        /// BLUETOOTH_DEVICE_PATH_PREFIX + P, ignoring case, is returned.
        /// </summary>
        private RenneNex.CHeadsetInfo getBluetoothHeadsetPairedWithThisDevice(RenneNex.CHeadsetInfo f_hpHeadset)
        {
            bool l_boIsBT = true;           // bool True = Bluetooth headset
            RenneNex.CHeadsetInfo l_hpHeadset = null;

            foreach (RenneNex.CHeadsetInfo l_hKnownHeadSet in m_hlstHSList)
            {
                // Compared with true, so this holds only when the given headset is a USB one; for
                // any other headset no entry matches and the result is null.
                if (l_boIsBT == f_hpHeadset.m_boIsUsb)
                {
                    string l_hStrViaBTCompareString = NorreTro.CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX + f_hpHeadset.m_hStrUSBHSPath;

                    if (0 == String.Compare(l_hKnownHeadSet.m_hStrUSBHSPath, l_hStrViaBTCompareString, true))
                    {
                        // A USB entry with the same prefixed path is not taken; only non-USB
                        // entries count as the Bluetooth side.
                        if (false == l_hKnownHeadSet.m_boIsUsb)
                        {
                            l_hpHeadset = l_hKnownHeadSet;
                            break;
                        }
                    }
                }
            }

            return l_hpHeadset;
        }

        /// <summary>
        /// Returns true when the list already holds a non-USB entry whose path starts with the
        /// Bluetooth prefix and whose model equals the given USB headset's model. U1 marshals the
        /// bool as a single byte for unmanaged callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private Boolean isAnyBluetoothHeadsetWithSameModelAlreadyPresent(RenneNex.CHeadsetInfo f_hpHeadset)
        {
            Boolean l_boIsBT = true;           // bool True = Bluetooth headset

            // A null or non-USB headset gives false without a look at the list.
            if (null == f_hpHeadset)
                return false;

            if (false == f_hpHeadset.m_boIsUsb)
                return false;

            foreach (RenneNex.CHeadsetInfo l_hKnownHeadSet in m_hlstHSList)
            {
                if (false == l_hKnownHeadSet.m_boIsUsb)
                {
                    // StartsWith uses the default culture-sensitive, case-sensitive comparison,
                    // unlike the case-insensitive Compare used for paths above.
                    if (l_boIsBT == l_hKnownHeadSet.m_hStrUSBHSPath.StartsWith(NorreTro.CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX))
                    {
                        // The model match uses ==, an exact, case-sensitive string comparison.
                        if (l_hKnownHeadSet.m_hStrModel == f_hpHeadset.m_hStrModel)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the headset version information for the given model
        /// </summary>
        /// <param name="f_hStrModel">model</param>
        /// <returns>success or failure</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool removeVersionInfoOfThisModel(string f_hStrModel)
        {
            // Finds the version-info key that matches the model while ignoring case, removes it
            // and refreshes headset data. It returns false only when m_hlstVersionInfo is null; an
            // empty model, or a model with no key, still returns true.
            System.Collections.Generic.IEnumerator<string> l_hVersionInfoEnumerator = null;
            String l_StrToBeDeletedModel = null;
            bool l_boReturnValue = false;
            WelbeBex.IFWUVersionInfo l_hpFWUVersionInfo = null;
            RenneNex.CHeadsetInfo l_hpHSHeadsetInfo = null;
            System.Collections.Generic.List<Int32> l_hNodeType = null;
            List<string> l_hStrDevicePaths = null;
                    
            if (null != m_hlstVersionInfo)
            {
                if (false == String.IsNullOrEmpty(f_hStrModel))
                {
                    // Cleared before the search, so it is reset even when no key matches the
                    // model.
                    m_boHSSupportsFeatures = false;
                    l_hVersionInfoEnumerator = m_hlstVersionInfo.Keys.GetEnumerator();
                    l_StrToBeDeletedModel = string.Empty;

                    while (l_hVersionInfoEnumerator.MoveNext())
                    {
                        l_StrToBeDeletedModel = l_hVersionInfoEnumerator.Current;

                        // Case-insensitive, so a model of "abc" removes a key stored as "ABC".
                        if (0 == String.Compare(l_StrToBeDeletedModel, f_hStrModel, true))
                        {
                            // The loop leaves by the break right after Remove, so the enumerator
                            // is never advanced over the changed key collection.
                            m_hlstVersionInfo.Remove(l_StrToBeDeletedModel);
                            if (null != m_hFWUCollection)
                            {
                                l_hpFWUVersionInfo = m_hFWUCollection.getThisHSModelInfo(f_hStrModel);
                            }

                            // Looks up the headset of this model in the current list; the
                            // follow-up work below runs only if one is found.
                            l_hpHSHeadsetInfo = CCommonUtilities.getHeadsetOfThisModel(m_hlstHSList, f_hStrModel, null);

                            m_hLogManager.writeLog(RalteRia.LogTypes.LOG_TYPE_INFO, "Removed first Dect HS");

                            if (null != l_hpHSHeadsetInfo)
                            {
                                // When a headset of the model is still listed, firmware reading is
                                // enabled again and each headset's firmware adapter is gathered,
                                // one entry per headset in list order.
                                enableFWRead();
                                l_hStrDevicePaths = CCommonUtilities.getDevicePaths(m_hlstHSList);
                                l_hNodeType = new List<Int32>();
                                l_hNodeType.Clear();
                                foreach (RenneNex.CHeadsetInfo l_hpHSInfo in m_hlstHSList)
                                {
                                    Int32 l_nAdpter = l_hpHSInfo.getFirmwareAdapter();
                                    l_hNodeType.Add(l_nAdpter);
                                }

                                m_hLogManager.writeLog(RalteRia.LogTypes.LOG_TYPE_INFO, "Got Next Dect HS version");
                            }
                            break;
                        }
                    }
                    // Reached whether or not a key matched.
                    l_boReturnValue = true;
                }
                else
                {
                    l_boReturnValue = true;
                }
            }

            return l_boReturnValue;
        }

        /// <summary>
        /// Checks if the firmware version state allows proceeding further
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private Boolean checkFWVersionState()
        {
            // False only in simple update mode when no automatic check is running; for example
            // simple mode with auto-checking off gives false, and non-simple mode gives true
            // whatever the auto-check flag.
            Boolean l_boRetVal = false;

            if (false == m_boSimpleUpdateMode)
            {
                l_boRetVal = true;
            }
            else if (m_boAutoCheckingUpdates)
            {
                l_boRetVal = true;
            }

            return l_boRetVal;
        }        
        
        /// <summary>
        /// method which is called when a downlaod is completed
        /// this method performs necessary actions based on the type of the fileto be downloaded
        /// </summary>
        /// <param name="f_boDownloadState">Specify the state of the download</param>
        /// <param name="f_nFileType">Specify the file type</param>
        /// <param name="f_nDownloadID">Download ID</param>
        /// <param name="f_hStrExcepn">Exception Message, if any occured during Download</param>
        private void downloadStatus([MarshalAs(UnmanagedType.U1)] Boolean f_boDownloadState,
                                         int f_nFileType, int f_nDownloadID, string f_hStrExcepn)
        {
            NorreTro.DownloadFileType l_hnFileType;
            string l_StrFilePath = null;
            string l_StrKeyAppUpdtCheckInterval = null;
            CSDFUUIMgr l_hpSDFUUIMgr = null;
            List<string> l_hlstPath = null;
            bool l_boForcedUpgradeDeviceFound = false;
            bool l_boIsFrcdUpgrdSupported = false;
            bool l_boIsDWOUpgradePending = false;
            string l_hStrFilePath = null;

            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Start");

            // The int is cast straight to the enum, so an undefined value reaches neither branch's
            // cases and falls to default on success.
            l_hnFileType = ((NorreTro.DownloadFileType)(f_nFileType));

            // Check if download of the file has happened successfully or not
            if (false == f_boDownloadState)
            {
                //Set the status of the Update Process
                writeToLog("BelmeTro::CSDFUCore::downloadStatus", string.Format("Download ID: {0} failed: {1}", f_nDownloadID, f_hStrExcepn));

                // Every failed download puts the update state back to IDLE before the
                // type-specific handling.
                setSDFUUpdateState(SylaZo.AUState.IDLE);

                writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Download failed");

                if (NorreTro.DownloadFileType.PELTEZA_SETUP_FILE == l_hnFileType)
                {
                    //inform about app setup file download failed
                    handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_APP_UPDTFILE_DWNLD_FAILED);
                }
                else if (NorreTro.DownloadFileType.FW_VERSION_FILE == l_hnFileType)
                {
                    processDonwloadFailed(f_nDownloadID);

                }
                else if (NorreTro.DownloadFileType.FW_BIN_FILES == l_hnFileType)
                {
                    // A failed binary is marked true, i.e. finished, so one failed download does
                    // not hold the waiting form open forever.
                    if (m_hDictLocalFWBinDownloadStatus.ContainsKey(f_nDownloadID))
                    {
                        m_hDictLocalFWBinDownloadStatus[f_nDownloadID] = true;
                    }

                    // if all the binaries are downloaded
                    if (false == m_hDictLocalFWBinDownloadStatus.ContainsValue(false))
                    {
                        l_hpSDFUUIMgr = getUIManager();
                        l_hpSDFUUIMgr.closeWaitingForLocalFirmwareUpdateForm();
                        setSDFUBusyStatus(false);
                    }                   
                   
                }                    
                   
                // The check's own file (type 1, also reported so for an invalid URL) failing
                // means the check failed as well.
                else if ((NorreTro.DownloadFileType.APP_CONFIG_FILE == l_hnFileType) || (NorreTro.DownloadFileType.DNLD_FILE_HSU_CONFIG == l_hnFileType))
                {
                    if (m_boConnectedToLocalServer)
                    {
                        // With a local server, the failure is reported only for an in-app check
                        // with no headsets connected; with headsets, their product configs end the
                        // check.
                        if (false == isCalledFromExternalApp() && (0 == m_hlstHSList.Count))
                        {
                            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "handleAppUpdateEvents : AUEVT_UNABLE_TO_CHECK_FOR_UPDATE");
                            handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_UNABLE_TO_CHECK_FOR_UPDATE);
                        }
                    }
                    else
                    {
                        // Kept so the failure text is available to code that handles the event.
                        m_hStrExceptionString = f_hStrExcepn;
                        handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_UNABLE_TO_CHECK_FOR_UPDATE);
                    }
                }
                // A manual check with headsets connected ends only through their product configs
                // (SDFU_VERS_FILE below), at the local server too (see above): when they fail,
                // nothing else would end it.
                else if ((NorreTro.DownloadFileType.SDFU_VERS_FILE == l_hnFileType) && m_boManuallyCheckForUpdate)
                {
                    handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_UNABLE_TO_CHECK_FOR_UPDATE);
                }

                // Assigned after the failure handling; nothing in this branch reads the type
                // again.
                l_hnFileType = NorreTro.DownloadFileType.UNKNOWN_FILE;
            }
            // Se whether the file downloaded is Config file or an Binary file
            else
            {
                writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Download done ID: " + f_nDownloadID);

                // Fetched once here and shared by the cases below that refresh the UI or close the
                // waiting form.
                l_hpSDFUUIMgr = getUIManager();

                switch (l_hnFileType)
                {
                    case NorreTro.DownloadFileType.CONFIG_FILE:
                        {
                            HSUConfigFileDownloaded();
                            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Config file downloaded");
                            // A manual check reports its result elsewhere, so the config-updated
                            // event is raised only for other checks.
                            if (!m_boManuallyCheckForUpdate)
                            {
                                handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_CONFIG_FILE_UPDTED);
                            }
                        }
                        break;
                    case NorreTro.DownloadFileType.SDFU_VERS_FILE:
                        // The collection is told first and the flag set before anything below
                        // relies on the freshly read product version data.
                        m_hFWUCollection.fwVersionFileDownloaded();
                        m_bofwVersionFilesDownloaded = true;
                        l_hlstPath = CCommonUtilities.getDevicePaths(m_hlstHSList);

                        // Forced-upgrade scanning runs only for a normal start, not for a
                        // forced-upgrade call and not for checks started by the background app or
                        // a window message.
                        if (false == this.m_boIsCallFromForcedUpgrade)
                        {
                            if (!m_boCalledFromBGAppForCheckForUpdates && !m_boCalledFromWinMsgForCheckForUpdates)
                            {
                                // Reset before the scan so it is true afterwards only if a DWO
                                // device in this pass had to wait.
                                m_boIsFrcdUpgradeToBeDoneForDWODevice = false;
                                foreach (RenneNex.CHeadsetInfo l_hpTempHSHeadset in m_hlstHSList)
                                {
                                    // The options file lies under LocalApplicationData; it is read
                                    // again for every headset, and its ForcedUpgrade value must be
                                    // "true", ignoring case, before any further check.
                                    l_StrFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + 
                                        TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + 
                                        "sdfu_fu_options.xml";
                                    l_StrKeyAppUpdtCheckInterval = CCommonUtilities.readConfigFile(l_StrFilePath,
                                        "ForcedUpgrade");
                                    if (!string.IsNullOrEmpty(l_StrKeyAppUpdtCheckInterval))
                                    {
                                        if (0 == string.Compare("true", l_StrKeyAppUpdtCheckInterval, true))
                                        {
                                            if (isForcedUpgradeRequirdForThisHS(l_hpTempHSHeadset.m_hStrModel))
                                            {
                                                NorreTro.FWUAdapter l_FWUPK = (NorreTro.FWUAdapter)l_hpTempHSHeadset.getFirmwareAdapter();
                                                l_boIsFrcdUpgrdSupported = false;
                                                // A DWO device qualifies only once the versions have
                                                // been shown at least as often as there are DWO
                                                // devices; every other adapter qualifies at once.
                                                // Example: 2 DWO devices and m_nCountShowVerCalled 1
                                                // fails, 2 or 3 passes.
                                                if (NorreTro.FWUAdapter.FWU_ADAPTER_DWO == l_FWUPK)
                                                {
                                                    if (m_nCountOfDWODevices <= m_nCountShowVerCalled)
                                                    {
                                                        l_boIsFrcdUpgrdSupported = true;
                                                    }
                                                }
                                                else
                                                {
                                                    l_boIsFrcdUpgrdSupported = true;
                                                }
                                                if (true == l_boIsFrcdUpgrdSupported)
                                                {
                                                    // Among qualifying devices only those with an
                                                    // available update count; the device path is written
                                                    // to the file once, and a path already there still
                                                    // counts as found.
                                                    if (this.isUpdateAvailable(l_hpTempHSHeadset))
                                                    {
                                                        if (false == isElementWithThisKeyValuePresent(SylaZo.CAppUpdateStrings.XMLTAG_PATH, l_hpTempHSHeadset.m_hStrUSBHSPath))
                                                        {
                                                            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Writing device path in file");
                                                            writeDeviceModelAndPath(l_hpTempHSHeadset.m_hStrModel, l_hpTempHSHeadset.m_hStrUSBHSPath);
                                                            l_boForcedUpgradeDeviceFound = true;

                                                        }
                                                        else
                                                        {
                                                            l_boForcedUpgradeDeviceFound = true;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Reached only for a DWO device that did not yet
                                                    // qualify; the member flag keeps this pending state
                                                    // for code outside this method.
                                                    l_boIsDWOUpgradePending = true;
                                                    m_boIsFrcdUpgradeToBeDoneForDWODevice = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                // The notification app starts at most once per pass, however many
                                // devices qualify.
                                if (true == l_boForcedUpgradeDeviceFound)
                                {
                                    writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Calling startNotificationApp 2");
                                    startNotificationApp();
                                }

                                // A background-app run closes the application here unless a DWO
                                // upgrade is still pending or a Bluetooth headset is awaited.
                                if (this.m_boIsCallFromBGApp && !l_boIsDWOUpgradePending && !this.m_boWaitForBTHs)
                                {
                                    closeApplication();
                                }
                            }
                        }
                        // Release notes are requested after every product config download,
                        // whichever branch ran above.
                        downloadReleaseNotes();

                        if (m_boManuallyCheckForUpdate)
                        {
                            bool l_boResult = false;
                            // donot check for updates untill product config file is downloaded
                            if (m_hlstHSList.Count > 0)
                            {
                                // Each headset overwrites l_boResult, so after the loop it
                                // reflects only the last headset in the list. That headset counts
                                // as ready when its name marks DFU mode or when its model's
                                // product config is flagged as downloaded.
                                foreach (RenneNex.CHeadsetInfo l_hTempHeadset1 in m_hlstHSList)
                                {
                                    if (l_hTempHeadset1.m_hStrHSName.Contains(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING))
                                    {
                                        l_boResult = true;
                                    }
                                    else if (m_hFWUCollection.m_hlstDownloadedProductConfigs.ContainsKey(l_hTempHeadset1.m_hStrModel))
                                    {
                                        if (m_hFWUCollection.m_hlstDownloadedProductConfigs[l_hTempHeadset1.m_hStrModel])
                                        {
                                            l_boResult = true;
                                        }
                                        else
                                        {
                                            l_boResult = false;
                                        }
                                    }
                                    else
                                    {
                                        l_boResult = false;
                                    }
                                }

                                // Not ready: the check runs now with false and does not wait for
                                // the config.
                                if (false == l_boResult)
                                {
                                    //not resorting to view state normal case waiting for notification to call back
                                    checkUpdatesAvailable(false);
                                }

                                // Ready, and the app config was already read (or a local server is
                                // used): the pending config flags are dropped and the update check
                                // runs. The app config case below does this itself only when no
                                // headsets, or only DFU-mode ones, are connected, so either
                                // download may arrive first.
                                if ((l_boResult && m_boAppConfigFileDownloaded) || (m_boConnectedToLocalServer && l_boResult))
                                {
                                    foreach (RenneNex.CHeadsetInfo l_hTempHeadset2 in m_hlstHSList)
                                    {
                                        if (m_hFWUCollection.m_hlstDownloadedProductConfigs.ContainsKey(l_hTempHeadset2.m_hStrModel))
                                        {
                                            m_hFWUCollection.m_hlstDownloadedProductConfigs[l_hTempHeadset2.m_hStrModel] = false;
                                            // Clearing the whole dictionary on the first hit means
                                            // later headsets find no key; the line above it has no
                                            // effect after the Clear.
                                            m_hFWUCollection.m_hlstDownloadedProductConfigs.Clear();
                                        }
                                    }
                                    checkUpdatesAvailable(false);
                                    l_boResult = false;
                                }
                            }
                        }

                        // Each connected model is pushed to the local server only when no
                        // local-server update has started, no local server is in use and the call
                        // is not from an external app.
                        if ((!m_boUpdateLocalServerStart) && (!m_boConnectedToLocalServer) && (!isCalledFromExternalApp()))
                        {
                            foreach (RenneNex.CHeadsetInfo l_hKnownHeadSet in m_hlstHSList)
                            {
                                updateLocalServer(l_hKnownHeadSet.m_hStrModel);
                            }
                        }
                        writeToLog("m_boUpdateAvailableMessageShown:", m_boUpdateAvailableMessageShown.ToString());

                        // For background-app and window-message checks the list of updatable
                        // headsets is shown once the version display has run exactly as often as
                        // there are DWO devices. With no DWO devices it is shown at once. Example:
                        // 2 DWO devices and a count of 1 shows nothing; a count of 2 shows it.
                        if (!m_boUpdateAvailableMessageShown)
                        {
                            writeToLog("m_boCalledFromBGAppForCheckForUpdates:", m_boCalledFromBGAppForCheckForUpdates.ToString());
                            writeToLog("m_boCalledFromWinMsgForCheckForUpdates:", m_boCalledFromWinMsgForCheckForUpdates.ToString());

                            if (m_boCalledFromBGAppForCheckForUpdates || m_boCalledFromWinMsgForCheckForUpdates)
                            {
                                Boolean l_boShowList = false;
                                if (m_nCountOfDWODevices > 0)
                                {
                                    writeToLog("m_nCountOfDWODevices:", m_nCountOfDWODevices.ToString());
                                    writeToLog("m_nCountShowVerCalled:", m_nCountShowVerCalled.ToString());
                                    if (m_nCountOfDWODevices == m_nCountShowVerCalled)
                                    {
                                        l_boShowList = true;
                                    }
                                }
                                else
                                {
                                    l_boShowList = true;
                                }
                                writeToLog("l_boShowList:", l_boShowList.ToString());
                                if (l_boShowList)
                                {
                                    writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Calling show list");
                                    showListOFUpdatesAvailableHeadsets();
                                }
                            }
                        }
                        // Runs on every product config download, after the notification decisions
                        // above.
                        m_hFWUCollection.checkAndUpdateConfigFiles();

                        // Set only with headsets connected, marking that version headers were read
                        // from the new file.
                        if (m_hlstHSList.Count > 0)
                        {
                            m_boFrmUpdateFileRead = true; // Flag to indicate that new(possibly) SDFUpdate_fu_version.xml was downloaded and headers were read from it
                        }

                        // Neither a manual check nor a background-app run raises the
                        // config-updated event.
                        if (!m_boManuallyCheckForUpdate && !m_boIsCallFromBGApp)
                        {
                            handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_CONFIG_FILE_UPDTED);
                        }


                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Product config file downloaded");
                        break;
                    case NorreTro.DownloadFileType.PELTEZA_SETUP_FILE:
                        // The downloaded setup file is handed on for the steps that follow its
                        // download.
                        doPostDownloadActivities();
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Pelteza setup downloaded");
                        break;

                    case NorreTro.DownloadFileType.FW_VERSION_FILE:
                        // The download ID is passed on so the matching firmware binary can be
                        // identified.
                        fwBinariesDownloaded(f_nDownloadID);
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "FW Version file downloaded");
                        break;
                    case NorreTro.DownloadFileType.RELEASE_NOTES_FILE:
                        // The UI refreshes its version display with the current app info, headset
                        // list and firmware collection.
                        l_hnFileType = NorreTro.DownloadFileType.UNKNOWN_FILE;
                        l_hpSDFUUIMgr.refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Release Note downloaded");
                        break;
                    case NorreTro.DownloadFileType.IMAGE_FILE:
                        hsImageFileDownloaded();
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Image file downloaded");
                        break;
                    case NorreTro.DownloadFileType.DFUINFO_FILE:
                        fwuInfoFileDownloaded();
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "DFU file downloaded");

                        break;
                    case NorreTro.DownloadFileType.CONFG_DLL_DAT:
                        // A break inside this try leaves the whole switch, so the missing-config
                        // check below is skipped whenever one of the early breaks is taken.
                        try
                        {
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Config.dat downloaded");
                        informDllAndDriverDownloaded(NorreTro.DownloadFileType.CONFG_DLL_DAT);
                        showCurrentVersionOfDownloadedConfig();
                        // The download ID maps to a device model; both the local and the
                        // downloaded config path must be non-empty and the local file must exist,
                        // or the case ends here.
                        if (true == m_hlstConfig.ContainsKey(f_nDownloadID))
                        {
                            String l_StrDeviceModel = m_hlstConfig[f_nDownloadID];
                            String l_StrLocalConfig = CCommonUtilities.getConfigFileForHS(l_StrDeviceModel);
                            String l_StrDownloadedConfigPath = CCommonUtilities.getHeadsetConfigFile(l_StrDeviceModel);
                            if ((string.IsNullOrEmpty(l_StrLocalConfig)) || (string.IsNullOrEmpty(l_StrDownloadedConfigPath)))
                                {
                                    break;
                                }

                            if (false == System.IO.File.Exists(l_StrLocalConfig))
                                {
                                    break;
                                }

                            // The local file exists at this point, so this runs when the
                            // downloaded copy is absent. The test below looks at the file system
                            // again and sees whatever this call left behind.
                            if (!System.IO.File.Exists(l_StrDownloadedConfigPath) 
                                && System.IO.File.Exists(l_StrLocalConfig))
                                {
                                    replaceFile(l_StrLocalConfig, l_StrDownloadedConfigPath);
                                }

                            if (System.IO.File.Exists(l_StrDownloadedConfigPath)
                                && System.IO.File.Exists(l_StrLocalConfig))
                                {
                                    replaceFile(l_StrLocalConfig, l_StrDownloadedConfigPath);
                                }

                            }

                            //Added to check the download completion of the config missing file from the downloaded server
                            if (true == m_hlstConfigMissing.ContainsKey(f_nDownloadID))
                            {
                                // An ID recorded for a missing config leads on to downloading the
                                // product version files for that config path, with false as the
                                // second argument.
                                String l_StrConfigPath = m_hlstConfigMissing[f_nDownloadID];                                
                                writeToLog("BelmeTro::CSDFUCore::downloadStatus", "------>file downloaded: " + l_StrConfigPath + "ID: " + f_nDownloadID);
                                downloadProductVersionFilesforDownloadedConfig(l_StrConfigPath,false);
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception in this case leads to installing the DFU-mode driver,
                            // the same step the driver file cases take.
                            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "caught in download of config file");
                            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Driver files downloaded");
                            installDFUModeDriver();
                        }
                        break;
                    // Either driver file completing triggers the driver installation; it is not
                    // deferred until both are present.
                    case NorreTro.DownloadFileType.USBCX_DRIVER1_FILE:
                    case NorreTro.DownloadFileType.USBCX_DRIVER2_FILE:
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Driver files downloaded");
                        installDFUModeDriver();
                        break;
                    case NorreTro.DownloadFileType.SECOMPARSER_DLL:
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Secomparser.dll downloaded");
                        informDllAndDriverDownloaded(NorreTro.DownloadFileType.SECOMPARSER_DLL);
                        break;
                    // Nothing is done for this type.
                    case NorreTro.DownloadFileType.SDU_DL:
                        break;
                    case NorreTro.DownloadFileType.APP_CONFIG_FILE:
                        // Reads the app version file and sets the flags the product config case
                        // checks. A manual check continues from here only with no headsets or only
                        // DFU-mode ones; otherwise the product config download continues it.
                        m_hUpdateVersionInfo.readAppVersionFile();
                        m_boCheckedUpdateAtStart = true;
                        m_boAppConfigFileDownloaded = true;
                        l_hpSDFUUIMgr.refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                        m_boAppUpdateFileRead = true;
                        if (m_boManuallyCheckForUpdate)
                        {
                            if ((m_hlstHSList.Count <= 0) || (false == isAnyNoNDFUDevicePresent()))
                            {
                                checkUpdatesAvailable(true);
                            }
                        }
                        downloadReleaseNotes();
                        // Like the config case, the updated event goes only to checks not started
                        // manually.
                        if (!m_boManuallyCheckForUpdate)
                        {
                            handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_CONFIG_FILE_UPDTED);
                        }
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "App config file downloaded");
                        break;
                    case NorreTro.DownloadFileType.TE_DLL:
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "TestEngine.dll downloaded");
                        informDllAndDriverDownloaded(NorreTro.DownloadFileType.TE_DLL);
                        break;

                    case NorreTro.DownloadFileType.FW_BIN_FILES:
                        try
                        { 
                        // Only IDs registered with a config name are marked finished and followed
                        // up. That follow-up downloads the product version files (argument true),
                        // the release note and the local config for that config name.
                        if (true == m_hDictConfigsToBeUpdated.ContainsKey(f_nDownloadID))
                        {
                            if (m_hDictLocalFWBinDownloadStatus.ContainsKey(f_nDownloadID))
                            {
                                m_hDictLocalFWBinDownloadStatus[f_nDownloadID] = true;
                            }

                            String l_StrConfigFileName = m_hDictConfigsToBeUpdated[f_nDownloadID];
                            downloadProductVersionFilesforDownloadedConfig(l_StrConfigFileName,true);
                            downloadReleaseNoteForThisModel(l_StrConfigFileName);
                            downloadLocalConfigFileForThisModel(l_StrConfigFileName);
                        }

                        // if all the binaries are downloaded
                        if (false == m_hDictLocalFWBinDownloadStatus.ContainsValue(false))
                        {
                            // When no tracked binary is still pending, the waiting form closes and
                            // the busy flag clears.
                            l_hpSDFUUIMgr.closeWaitingForLocalFirmwareUpdateForm();
                            setSDFUBusyStatus(false);

                            // Same forced-upgrade scan as for the product config, but with no DWO
                            // gating: every headset with the option on, a required forced upgrade
                            // and an available update counts.
                            Boolean l_boShow = false;
                            foreach (RenneNex.CHeadsetInfo l_hpTempHeadset in m_hlstHSList)
                            {
                                l_hStrFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + 
                                    TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + 
                                    "sdfu_fu_options.xml";
                                l_StrKeyAppUpdtCheckInterval = CCommonUtilities.readConfigFile(l_hStrFilePath,
                                    "ForcedUpgrade");
                                if (!string.IsNullOrEmpty(l_StrKeyAppUpdtCheckInterval))
                                {
                                    if (0 == string.Compare("true", l_StrKeyAppUpdtCheckInterval, true))
                                    {
                                        if (isForcedUpgradeRequirdForThisHS(l_hpTempHeadset.m_hStrModel))
                                        {
                                            if (isUpdateAvailable(l_hpTempHeadset))
                                            {
                                                if (false == isElementWithThisKeyValuePresent(SylaZo.CAppUpdateStrings.XMLTAG_PATH, l_hpTempHeadset.m_hStrUSBHSPath))
                                                {
                                                    writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Writing device path in file");
                                                    writeDeviceModelAndPath(l_hpTempHeadset.m_hStrModel, l_hpTempHeadset.m_hStrUSBHSPath);
                                                    l_boShow = true;
                                                }
                                                else
                                                {
                                                    l_boShow = true;
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                            if (true == l_boShow)
                            {
                                writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Calling startNotificationApp 5");
                                startNotificationApp();
                            }
                        }

                        // Runs after each binary completes, not only the last, with the same DWO
                        // count rule as the product config case.
                        if (!m_boUpdateAvailableMessageShown)
                        {
                            if (m_boCalledFromWinMsgForCheckForUpdates || m_boCalledFromBGAppForCheckForUpdates)
                            {
                                Boolean l_boShowList = false;
                                if (m_nCountOfDWODevices > 0)
                                {
                                    if (m_nCountOfDWODevices == m_nCountShowVerCalled)
                                    {
                                        l_boShowList = true;
                                    }
                                }
                                else
                                {
                                    l_boShowList = true;
                                }
                                if (l_boShowList)
                                {
                                    writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Calling show list2");
                                    showListOFUpdatesAvailableHeadsets();
                                }
                            }
                        }
                        writeToLog("BelmeTro::CSDFUCore::downloadStatus", "FW binary file downloaded");
                        break;
                        }
                        catch (Exception)
                            {
                            // An exception anywhere in this case is handled by treating the
                            // download as the headset image file.
                            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Exception in download of local firmware binaries");
                            hsImageFileDownloaded();
                            writeToLog("BelmeTro::CSDFUCore::downloadStatus", "Image file downloaded");
                            break;
                            }
                    // Also reached by a type no case names, such as a value cast from an undefined
                    // integer.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// called when the size of the file to be downloaded is available.
        /// </summary>
        /// <param name="f_boResponseState">Specify the status of the response.
        /// TRUE--> Download was success
        /// FALSE--> Download failed</param>
        /// <param name="f_hStrFileName">Name of the file whose size is requested</param>
        /// <param name="f_LDownloadSize">Size of the file</param>
        /// <param name="f_hStrExcepn">Description of Exception, if any</param>
        private void getDownloadSize([MarshalAs(UnmanagedType.U1)] Boolean f_boResponseState, string f_hStrFileName, long f_LDownloadSize, string f_hStrExcepn)
        {
            // Stores the reported size on success and 0 on failure; a failure also returns the
            // update state to IDLE.
            string l_hStrExcpn = null;

            writeToLog("BelmeTro::CSDFUCore::getDownloadSize", "Start");

            l_hStrExcpn = string.Empty;
            Boolean l_boSetCursor = false;

            if (true == f_boResponseState)
            {
                // Sizes above 2,147,483,647 do not fit an int; in the default unchecked context
                // the cast keeps the low 32 bits, so 3,000,000,000 becomes -1,294,967,296.
                m_LFileSize = (int)f_LDownloadSize;
            }
            else
            {
                m_LFileSize = 0;
                setSDFUUpdateState(SylaZo.AUState.IDLE);

            }


            writeToLog("BelmeTro::CSDFUCore::getDownloadSize", string.Format(" File Size : {0}", m_LFileSize));
            // The setup file size is announced only for checks not started manually.
            if (!m_boManuallyCheckForUpdate)
            {
                informSetupFileSize();
            }
            // store the exception message
            if (false == string.IsNullOrEmpty(f_hStrExcepn))
            {
                // The message is copied into a local and logged as present.
                l_hStrExcpn = f_hStrExcepn;
                writeToLog("BelmeTro::CSDFUCore::getDownloadSize", "Exception object created");
            }

            writeToLog("BelmeTro::CSDFUCore::getDownloadSize", "End");
        }

        /// <summary>
        /// Read the Head setup Software version from the file: lorneDexe_info.xml 
        /// </summary>
        private void readHSUVersionFile()
        {
            // Parses the update-info XML in the configurables folder and sends each known section
            // to its handler: headset firmware data to the firmware collection, app update data to
            // the app version info, and the DFU info URL to the DFU file downloader. A missing
            // file is only logged; a parse failure raises the unable-to-check event.
            XmlTextReader l_hXmlReader = null;
            Boolean l_boRetVal = true;
            string l_StrFilePath = null;
            String l_hStrDownloadURL = null;
            System.Exception l_hException = null;
            System.IO.DirectoryNotFoundException l_hDirNotFoundException = null;
            System.IO.FileNotFoundException l_hFileNotFoundException = null;
            System.InvalidOperationException l_hInvalidOperationException = null;
            System.Xml.XmlException l_hXmlException = null;
            System.Collections.Generic.KeyNotFoundException l_hKeyNotFoundException = null;

            writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "Start");

            // Path is the configurables folder followed by the info file name, joined with no
            // separator added.
            l_StrFilePath = string.Format("{0}{1}", CCommonUtilities.getConfigurablesFolder(), SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML);

            if (((string)null != l_StrFilePath) && (false == System.IO.File.Exists(l_StrFilePath)))
            {
                writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "HeadSetupVersionInfo.xml file not present.");
            }
            else
            {
                l_hXmlReader = new XmlTextReader(l_StrFilePath);
                // With no resolver, external resources that the document refers to are not
                // fetched.
                l_hXmlReader.XmlResolver = null;
                l_hStrDownloadURL = "";

                try
                {
                    // The loop ends at the end of the document or as soon as a handler reports
                    // failure.
                    while (l_hXmlReader.Read() && l_boRetVal)
                    {
                        // Only element nodes matter; the root element and elements with an empty
                        // name are passed over so their children are read in turn.
                        if (XmlNodeType.Element != l_hXmlReader.NodeType)
                        {
                            continue;
                        }

                        if (SylaZo.CPDSDataStrings.XMLTAG_PELTEZA_ROOT_NODE == l_hXmlReader.Name)
                        {
                            continue;
                        }

                        if (0 == l_hXmlReader.Name.CompareTo(SylaZo.CPDSDataStrings.EMPTY_STRING))
                        {
                            continue;
                        }

                        if (0 == l_hXmlReader.Name.CompareTo(TortaDex.CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_DATA))
                        {
                            // The firmware collection reads the subtree of this element; a false
                            // result stops the loop and later raises the unable-to-check event.
                            l_boRetVal = m_hFWUCollection.readHSFWUInformation(l_hXmlReader.ReadSubtree());
                            continue;
                        }

                        if (0 == l_hXmlReader.Name.CompareTo(SylaZo.CAppUpdateStrings.XMLTAG_APP_UPDATE_DATA))
                        {
                            m_hUpdateVersionInfo.setAppVersionInfo(l_hXmlReader.ReadSubtree());
                            continue;
                        }
                        if (0 == l_hXmlReader.Name.CompareTo(TortaDex.CPeltezaStrings.XMLTAG_FW_UPDATE_DFU_INFO_FILE_URL))
                        {
                            // The element's text is the URL. The DFU downloader instance is
                            // fetched only the first time it is needed and then reused.
                            l_hStrDownloadURL = l_hXmlReader.ReadString();
                            if (null == m_hFWUFiles)
                            {
                                m_hFWUFiles = WelbeBex.CDownloadDFUFiles.getInstance(m_hLogManager);
                            }
                            m_hFWUFiles.setDFUFileURL(l_hStrDownloadURL);
                            continue;
                        }
                    }
                }
                catch (System.Collections.Generic.KeyNotFoundException e)
                {
                    // A missing key is logged but leaves l_boRetVal true, so no unable-to-check
                    // event follows; every other caught exception sets it false.
                    l_hKeyNotFoundException = e;
                    l_hXmlReader.Close();
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "Exception : " + l_hKeyNotFoundException.Message);
                }
                catch (System.Xml.XmlException e)
                {
                    l_hXmlException = e;
                    l_hXmlReader.Close();
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "Exception : " + l_hXmlException.Message);
                    l_boRetVal = false;
                }
                catch (System.InvalidOperationException e)
                {
                    l_hInvalidOperationException = e;
                    l_hXmlReader.Close();
                    l_boRetVal = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "Exception : " + l_hInvalidOperationException.Message);
                }
                catch (System.IO.FileNotFoundException e)
                {
                    l_hFileNotFoundException = e;
                    l_hXmlReader.Close();
                    l_boRetVal = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "Exception : " + l_hFileNotFoundException.Message);
                }
                catch (System.IO.DirectoryNotFoundException e)
                {
                    l_hDirNotFoundException = e;
                    l_hXmlReader.Close();
                    l_boRetVal = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "Exception : " + l_hDirNotFoundException.Message);
                }
                catch (System.Exception e)
                {
                    l_hException = e;
                    l_hXmlReader.Close();
                    l_boRetVal = false;
                    writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "Exception : " + l_hException.Message);
                }
                finally
                {
                    // Closes the reader on every path, including normal completion.
                    if (null != l_hXmlReader)
                    {
                        l_hXmlReader.Close();
                    }
                }
                // Any failure other than a missing key is reported as unable to check for updates.
                if (false == l_boRetVal)
                {
                    handleAppUpdateEvents(SylaZo.AUEvents.AUEVT_UNABLE_TO_CHECK_FOR_UPDATE);
                }

                writeToLog("BelmeTro::CSDFUCore::readHSUVersionFile", "End");
            }
        }
    }
}
