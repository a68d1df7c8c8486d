/*
 * Drives a firmware update of a DECT base station and headset through the FWU COM server, and
 * reads their firmware versions. The constructor creates the window handle, the version maps, the
 * update timer and three background threads, each blocked on its own semaphore. On a device
 * arrival, devicePresent picks the current device path and wakes the version thread. That thread
 * waits, copies the device path list and calls readFWVersion for each path, which stores the
 * versions per path and hands them to the listener. start takes its files from the caller or from
 * isValidUpgradeFileAvailable, which compares the current device's stored version with the files
 * in the folder, then opens the device, sets the files and begins the upgrade.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using RalteRia;
using FeatureUpdate;
using FWUInterface;
using DWAdapterDefs;
using NorreTro;


namespace DWAdapterImpl
{
    public unsafe partial class CDWAdapterImpl
    {
        #region Constructor
        //! Creates the adapter window, the worker threads and the device notification.
        private CDWAdapterImpl(Object f_hListener)
        {
            // The log manager is created first because every later step, starting with the next
            // line, writes to it through writeToLog.
            m_hLogManager = new CLogManager("DWAdapterImpl");
            writeToLog("DWAdapterImpl::CDWAdapterImpl::CDWAdapterImpl");

            // The as cast leaves m_hListener null when the object passed in is not an
            // IFWUEventListener. Each later use copies the field to a local and checks it for null
            // before calling it.
            m_hListener = f_hListener as IFWUEventListener;
            m_eAdapterID = FWUAdapter.FWU_ADAPTER_DWO;
            // Reading Handle creates the window that receives the adapter messages.
            m_hWnd = (HWND__*)Handle.ToPointer();

            m_hFWVersion = new Dictionary<String, String>();
            m_hlstDevicePaths = new List<String>();
            m_hDictOfProductVersions = new Dictionary<String, Dictionary<String, String>>();
            m_hDictHsVersions = new Dictionary<String, Version>();
            m_hDictBaseStnVersions = new Dictionary<String, Version>();
            m_hDictOfPairedStatus = new Dictionary<String, Boolean>();
            // Seconds to wait before a read when the listener names no time.
            m_nReadFWVersionAferThisTime = 2;

            // A Windows Forms timer raises Tick on the thread that runs the form's message loop,
            // so timerEventProcessor runs there and not on a worker thread.
            m_hUpdateTimer = new System.Windows.Forms.Timer();
            m_hUpdateTimer.Tick += new EventHandler(timerEventProcessor);

            // Each semaphore starts with a count of 0, so its thread blocks in WaitOne until some
            // code calls Release.
            m_hACUpdateLock = new Semaphore(0, Int32.MaxValue);
            m_hDECTUpdateLock = new Semaphore(0, Int32.MaxValue);
            m_hFWVersionLock = new Semaphore(0, Int32.MaxValue);
            // The threads start only after all three semaphores exist, because each thread
            // procedure calls WaitOne on its semaphore as soon as it runs.
            m_hACUpdateThread = startThread(acUpdateThreadProc);
            m_hDECTUpdateThread = startThread(dectUpdateThreadProc);
            m_hFWVersionThread = startThread(fwVersionThreadProc);

            // The feature update part reports device arrivals and removals to this window.
            m_hFeatureUpdate = CFeatureUpdateImpl.getInstance();
            // The listener and the window handle must be set before initHidNotify.
            // hidNotifyCallback posts every arrival and removal to CFeatureUpdateImpl.m_hWnd, and
            // the devices already connected are reported as soon as notification starts.
            m_hFeatureUpdate.m_hListener = this;
            CFeatureUpdateImpl.m_hWnd = m_hWnd;
            m_hFeatureUpdate.initHidNotify();
        }
        #endregion

        #region IFWUInterface and IFEUEventListener
        //! Starts the update of the device at the path with the files handed over, else with those
        //! isValidUpgradeFileAvailable finds in the firmware folder.
        public virtual Boolean start(IDictionary<String, String> f_hUpdateElements, IDictionary<String, String> f_hlstFWFiles,
                                     Boolean f_boTechUserMode, String f_hStrDevicePath)
        {
            String l_hStrValue = null;
            FwuApi.CFwuClass l_hFWUClass = null;

            writeToLog("DWAdapterImpl::CDWAdapterImpl::start " + f_hStrDevicePath);

            // f_hStrDevicePath must not be null, since ToLower is called on it. The lower-case
            // path becomes both the current device path and the path in the update info.
            m_hCurrentDevicePath = f_hStrDevicePath.ToLower();
            // These flags and statuses are reset so that results from an earlier run do not carry
            // into this one.
            m_boBaseUpToDate = false;
            m_boHeadsetUpToDate = false;
            m_boIsHsDetectedUndocked = false;
            m_nUpgradeProgressStep = 0;
            m_eBaseStationUpgrdStatus = FwuApi.DeviceStatusType.DCS_MAX;
            m_eHeadsetUpgrdStatus = FwuApi.DeviceStatusType.DCS_MAX;

            m_hUpdateInfo = new CDWOFWUInfo();
            m_hUpdateInfo.m_hStrPath = m_hCurrentDevicePath;
            if (f_hUpdateElements.TryGetValue(CFWUpdateStrings.FWU_HEADSET_PREFIX, out l_hStrValue))
            {
                m_hUpdateInfo.m_hStrHeadsetPrefix = l_hStrValue;
            }
            if (f_hUpdateElements.TryGetValue(CFWUpdateStrings.FWU_BASESTATION_PREFIX, out l_hStrValue))
            {
                m_hUpdateInfo.m_hStrBaseStationPrefix = l_hStrValue;
            }
            if (f_hUpdateElements.TryGetValue(CFWUpdateStrings.FWU_UPGRADE_TIMEOUT, out l_hStrValue))
            {
                // The timeout is in seconds. Convert.ToInt32 gives 0 for a null value and throws
                // for text that is not a number.
                m_hUpdateInfo.m_nTimer = Convert.ToInt32(l_hStrValue);
            }
            if (f_hUpdateElements.TryGetValue(CFWUpdateStrings.FWU_AUTHENTICATION_CODE, out l_hStrValue))
            {
                // The PIN is kept in the update info because acUpdateThreadProc sends
                // m_hUpdateInfo.m_hArrayPIN. dectUpdateThreadProc sends the region set just below
                // in the same way.
                m_hPIN = Encoding.ASCII.GetBytes(l_hStrValue);
                m_hUpdateInfo.m_hArrayPIN = m_hPIN;
            }
            if (f_hUpdateElements.TryGetValue(CFWUpdateStrings.FWU_REGION, out l_hStrValue))
            {
                m_hUpdateInfo.m_hArrayRegion = Encoding.ASCII.GetBytes(l_hStrValue);
            }

            // A file handed in by the caller is used as it is, and an empty string counts as no
            // file. The folder search below runs only when neither part has a file.
            if (f_hlstFWFiles.TryGetValue(CFWUpdateStrings.FWU_VERSION_INFO_HS_FW_FILE, out l_hStrValue) && !String.IsNullOrEmpty(l_hStrValue))
            {
                m_hStrHeadsetFile = l_hStrValue;
            }
            if (f_hlstFWFiles.TryGetValue(CFWUpdateStrings.FWU_VERSION_INFO_BASESTATION_FW_FILE, out l_hStrValue) && !String.IsNullOrEmpty(l_hStrValue))
            {
                m_hStrBaseStationFile = l_hStrValue;
            }
            if (String.IsNullOrEmpty(m_hStrHeadsetFile) && String.IsNullOrEmpty(m_hStrBaseStationFile)
                && f_hUpdateElements.ContainsKey(CFWUpdateStrings.FWU_DIRECTORY))
            {
                // The returned error code is not used here. The search works only through
                // m_hStrHeadsetFile and m_hStrBaseStationFile, which it sets to null first and
                // then fills.
                isValidUpgradeFileAvailable(f_hUpdateElements);
            }

            // The files decide the part. For example, headset file "a" with an empty base station
            // file gives FEATURE_UPDATE_FIRMWARE_PART_HEADSET. With no file at all, start returns
            // false, which is its only false result.
            if (!String.IsNullOrEmpty(m_hStrHeadsetFile) && !String.IsNullOrEmpty(m_hStrBaseStationFile))
            {
                m_hUpdateInfo.m_ePart = FWUPart.FEATURE_UPDATE_FIRMWARE_BOTH_PARTS;
            }
            else if (!String.IsNullOrEmpty(m_hStrHeadsetFile))
            {
                m_hUpdateInfo.m_ePart = FWUPart.FEATURE_UPDATE_FIRMWARE_PART_HEADSET;
            }
            else if (!String.IsNullOrEmpty(m_hStrBaseStationFile))
            {
                m_hUpdateInfo.m_ePart = FWUPart.FEATURE_UPDATE_FIRMWARE_PART_BASE_STATION;
            }
            else
            {
                writeToLog("DWAdapterImpl::CDWAdapterImpl::start: no firmware file");
                return false;
            }

            // A device that is gone or a file that is missing or no firmware ends in FWU_ERROR.
            l_hFWUClass = getFWUClass();
            // The checks short-circuit: Open runs first, then SetFile for the base station, then
            // for the headset, and the first nonzero result skips the rest. The method still
            // returns true, because the failure is reported through the posted MSG_FWU_ERROR.
            if ((0 != l_hFWUClass.Open(m_hCurrentDevicePath))
                || (!String.IsNullOrEmpty(m_hStrBaseStationFile) && (0 != l_hFWUClass.SetFile(BASE_STATION_INDEX, m_hStrBaseStationFile)))
                || (!String.IsNullOrEmpty(m_hStrHeadsetFile) && (0 != l_hFWUClass.SetFile(HEADSET_INDEX, m_hStrHeadsetFile))))
            {
                writeToLog("DWAdapterImpl::CDWAdapterImpl::start: device or firmware file not valid");
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_ERROR, 0, 0);
                return true;
            }

            // The timer runs only for a positive timeout. For example, "90" gives an interval of
            // 90 × 1000 = 90000 ms.
            if (0 < m_hUpdateInfo.m_nTimer)
            {
                m_hUpdateTimer.Interval = m_hUpdateInfo.m_nTimer * 1000;
                m_hUpdateTimer.Start();
            }

            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
                l_hListener.manageRunningProgBarInFWUDisp(true);
            }

            // The outcome of the upgrade arrives through the UpgradeProgress and UpgradeStatus
            // handlers subscribed in getFWUClass.
            l_hFWUClass.Upgrade();
            return true;
        }

        //! Finds in the firmware folder the file of each chosen part that may replace the device's version.
        public virtual FWUUpdateErrors isValidUpgradeFileAvailable(IDictionary<String, String> f_hUpdateElements)
        {
            FWUUpdateErrors l_eError = FWUUpdateErrors.FWUERROR_NONE;
            String l_hStrDir = f_hUpdateElements[CFWUpdateStrings.FWU_DIRECTORY];
            Boolean l_boHeadset = f_hUpdateElements.ContainsKey(CFWUpdateStrings.FWU_HEADSET);
            Boolean l_boBaseStation = f_hUpdateElements.ContainsKey(CFWUpdateStrings.FWU_BASESTATION);

            writeToLog("DWAdapterImpl::CDWAdapterImpl::isValidUpgradeFileAvailable " + l_hStrDir);
            m_hStrHeadsetFile = null;
            m_hStrBaseStationFile = null;

            if ((false == l_boHeadset) && (false == l_boBaseStation))
            {
                return FWUUpdateErrors.FWUERROR_INVALID_FILE;
            }

            // The base station is searched first. The headset is searched only if the base station
            // search returned FWUERROR_NONE, so the first error is returned. For example, when
            // both parts are asked for and the base station already has the folder's version, the
            // result is FWUERROR_CURRENT_FIRMWARE_VERSION and m_hStrHeadsetFile stays null.
            if (true == l_boBaseStation)
            {
                // The version compared is the one readFWVersion stored for m_hCurrentDevicePath,
                // or 0.0 when no version has been stored for that path.
                m_hBaseStationVersion = getCurrentVersion(m_hDictBaseStnVersions);
                l_eError = findUpgradeFile(f_hUpdateElements[CFWUpdateStrings.FWU_BASESTATION_PREFIX], l_hStrDir,
                                           m_hBaseStationVersion, ref m_hStrBaseStationFile);
            }

            if ((FWUUpdateErrors.FWUERROR_NONE == l_eError) && (true == l_boHeadset))
            {
                m_hHeadsetVersion = getCurrentVersion(m_hDictHsVersions);
                l_eError = findUpgradeFile(f_hUpdateElements[CFWUpdateStrings.FWU_HEADSET_PREFIX], l_hStrDir,
                                           m_hHeadsetVersion, ref m_hStrHeadsetFile);
            }

            return l_eError;
        }

        //! Copies the versions of the current device into the product configuration.
        public virtual Boolean getProductConfigurn(ref IDictionary<String, String> f_hProductConfig)
        {
            Dictionary<String, String> l_hVersions = getFWVersion();

            // Returns false, and changes nothing, when the target is null or when getFWVersion
            // gives null or an empty map.
            if ((null == f_hProductConfig) || (null == l_hVersions) || (0 == l_hVersions.Count))
            {
                return false;
            }

            foreach (KeyValuePair<String, String> l_hEntry in l_hVersions)
            {
                // The indexer adds keys that are new and overwrites values already present in the
                // caller's map.
                f_hProductConfig[l_hEntry.Key] = l_hEntry.Value;
            }
            return true;
        }

        //! Sends the new GAP code to the device.
        public virtual Boolean modifyGAPCode(IDictionary<String, String> f_hUpdateElements, String f_hStrNewGAPCode)
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::modifyGAPCode " + f_hStrNewGAPCode);

            // m_boFEDevicePresent is set by devicePresent. The code is sent as its ASCII bytes.
            if ((false == m_boFEDevicePresent) || (null == f_hStrNewGAPCode))
            {
                return false;
            }

            transmitReport(Encoding.ASCII.GetBytes(f_hStrNewGAPCode));
            return true;
        }

        //! Not used: the DW adapter loads no downloaded files.
        public virtual Boolean startUsingFile(DownloadFileType f_eFileType)
        {
            return false;
        }

        //! Not used: the DW adapter loads no downloaded files.
        public virtual Boolean stopUsingFile(DownloadFileType f_eFileType)
        {
            return false;
        }

        //! Feature update events.
        public void handleFEUEvents(FEUEvents f_eFEUEvents)
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::handleFEUEvents " + f_eFEUEvents.ToString());
        }
        #endregion

        #region Device handlers
        //! Device arrival: counts the device and makes it, the path added last, the current device.
        private unsafe void devicePresent(void* f_hHandle, UInt32 f_nVidPid)
        {
            writeToLog(String.Format("DWAdapterImpl::CDWAdapterImpl::devicePresent VID/PID {0:X8}", f_nVidPid));

            Module1.oy++;
            // The handle pointer is stored as an Int32 in Module1.DeviceHandle.
            Module1.DeviceHandle = (Int32)f_hHandle;
            m_boFEDevicePresent = true;

            // The lock object is the same list that fwVersionThreadProc locks while it copies the
            // paths. If the list is empty, the previous current path stays.
            Monitor.Enter(m_hlstDevicePaths);
            if (m_hlstDevicePaths.Count > 0)
            {
                m_hCurrentDevicePath = m_hlstDevicePaths[m_hlstDevicePaths.Count - 1].ToLower();
            }
            Monitor.Exit(m_hlstDevicePaths);

            if (null != m_hCurrentDevicePath)
            {
                checkAndUpdateHeadsetConnectedStatus(m_hCurrentDevicePath);
            }

            // The versions of a device that arrives are read (after readVersionAfterThisDuration).
            if (m_boFWVersionLocked)
            {
                m_hFWVersionLock.Release();
            }
        }

        //! Input report from the device. No request this adapter sends is answered by report.
        private unsafe void RxReport(void* f_hHandle, UInt32 f_nLength)
        {
            // The handle is logged as an Int32 for the log line only.
            writeToLog(String.Format("DWAdapterImpl::CDWAdapterImpl::RxReport {0} bytes from device {1}", f_nLength, (Int32)f_hHandle));
        }

        //! Reads the base station's version and, when its headset is connected, the headset's,
        //! and tells the listener.
        private void readFWVersion(String f_hStrDevicePath)
        {
            Dictionary<String, String> l_hVersions = new Dictionary<String, String>();
            String l_hStrVersion;

            writeToLog("DWAdapterImpl::CDWAdapterImpl::readFWVersion " + f_hStrDevicePath);

            FwuApi.CFwuClass l_hFWUClass = getFWUClass();
            // When the device cannot be opened, nothing is stored and the listener is not told.
            if (0 != l_hFWUClass.Open(f_hStrDevicePath))
            {
                writeToLog("DWAdapterImpl::CDWAdapterImpl::readFWVersion: no device");
                return;
            }

            // The base station version is always read. The headset version is read only when
            // isHeadsetAtThisPathConnected is true, so the map passed to the listener may lack the
            // headset key.
            l_hStrVersion = l_hFWUClass.GetVersion(BASE_STATION_INDEX);
            l_hVersions.Add(CFWUpdateStrings.FWU_BASESTATIONVERSION, l_hStrVersion);
            lock (m_hDictBaseStnVersions)
            {
                // Each version map is locked because getCurrentVersion reads it from the thread
                // that calls start.
                m_hDictBaseStnVersions[f_hStrDevicePath] = convertToVersion(l_hStrVersion);
            }

            if (true == isHeadsetAtThisPathConnected(f_hStrDevicePath))
            {
                l_hStrVersion = l_hFWUClass.GetVersion(HEADSET_INDEX);
                l_hVersions.Add(CFWUpdateStrings.FWU_HEADSETVERSION, l_hStrVersion);
                lock (m_hDictHsVersions)
                {
                    m_hDictHsVersions[f_hStrDevicePath] = convertToVersion(l_hStrVersion);
                }
            }

            // This map is keyed by the lower-case path, the form m_hCurrentDevicePath takes.
            m_hDictOfProductVersions[f_hStrDevicePath.ToLower()] = l_hVersions;

            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
                l_hListener.headsetFWVersionRead(m_eAdapterID, f_hStrDevicePath, l_hVersions);
            }
        }
        #endregion

        #region Threads
        private Thread startThread(ThreadStart f_hThreadProc)
        {
            Thread l_hThread = new Thread(f_hThreadProc);
            // Background threads do not keep the process alive when the last foreground thread
            // ends.
            l_hThread.IsBackground = true;
            l_hThread.Start();
            return l_hThread;
        }

        //! Waits until updateAC releases it, then sends the PIN to the device.
        private void acUpdateThreadProc()
        {
            while (true)
            {
                // The flag is true only while the thread sits in WaitOne. Code outside this thread
                // checks it to decide whether a Release would wake the thread.
                m_boACUpdateLocked = true;
                m_hACUpdateLock.WaitOne();
                m_boACUpdateLocked = false;

                // PostMessageW queues the messages without waiting, so the window handles STARTED,
                // PROGRESS and COMPLETE in that order after the report has been sent. The PIN is
                // the one the last call to start stored.
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPGRADE_STARTED, 0, 0);
                transmitReport(m_hUpdateInfo.m_hArrayPIN);
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPGRADE_PROGRESS, 0, 0);
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPGRADE_COMPLETE, 0, 0);
            }
        }

        //! Waits until updateDECT releases it, then sends the region to the device.
        private void dectUpdateThreadProc()
        {
            while (true)
            {
                m_boDECTUpdateLocked = true;
                m_hDECTUpdateLock.WaitOne();
                m_boDECTUpdateLocked = false;

                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPGRADE_STARTED, 0, 0);
                transmitReport(m_hUpdateInfo.m_hArrayRegion);
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPGRADE_PROGRESS, 0, 0);
                // Unlike the AC thread, this thread ends with MSG_FWU_COMPLETE and not
                // MSG_DEVICE_UPGRADE_COMPLETE.
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_COMPLETE, 0, 0);
            }
        }

        //! Waits until a read is asked for, then reads the versions of every device.
        private void fwVersionThreadProc()
        {
            List<String> l_hlstDevicePaths;
            Int32 l_nWaitTime;

            while (true)
            {
                m_boFWVersionLocked = true;
                m_hFWVersionLock.WaitOne();
                m_boFWVersionLocked = false;

                IFWUEventListener l_hListener = m_hListener;
                l_nWaitTime = (null != l_hListener) ? l_hListener.readVersionAfterThisDuration(m_eAdapterID) : -1;
                // A negative time, or no listener, falls back to m_nReadFWVersionAferThisTime. For
                // example, a listener result of 5 sleeps 5000 ms, while -1 sleeps 2 × 1000 = 2000
                // ms.
                Thread.Sleep(1000 * ((0 <= l_nWaitTime) ? l_nWaitTime : m_nReadFWVersionAferThisTime));

                // When reading is switched off, the wake-up is used up and the thread goes back to
                // waiting.
                if (false == m_boReadFWVersion)
                {
                    continue;
                }

                // The dispose clears the list before it aborts this thread: the thread then ends.
                List<String> l_hlstPaths = m_hlstDevicePaths;
                // The field is read once into a local, so the null check and the lock act on the
                // same object.
                if (null == l_hlstPaths)
                {
                    return;
                }
                Monitor.Enter(l_hlstPaths);
                // The paths are copied under the lock so that the slow readFWVersion calls run
                // without holding it. devicePresent can then take the lock while a read is in
                // progress.
                l_hlstDevicePaths = new List<String>(l_hlstPaths);
                Monitor.Exit(l_hlstPaths);

                foreach (String l_hStrDevicePath in l_hlstDevicePaths)
                {
                    readFWVersion(l_hStrDevicePath);
                }
            }
        }
        #endregion

        #region Helpers
        //! Creates the FWU COM server on first use and subscribes to its progress and status.
        private FwuApi.CFwuClass getFWUClass()
        {
            // One COM object is created and kept for both start and readFWVersion. The event
            // handlers are attached only when it is created, so each handler is subscribed once.
            if (null == m_hFWUClass)
            {
                writeToLog("Initialize FWU COM server");
                m_hFWUClass = new FwuApi.CFwuClass();
                m_hFWUClass.UpgradeProgress += new FwuApi.UpgradeProgressEventHandler(upgradeProgress);
                m_hFWUClass.UpgradeStatus += new FwuApi.UpgradeStatusEventHandler(upgradeStatus);
            }
            return m_hFWUClass;
        }

        //! Gives the file getUpgradeFile takes for the prefix, or why there is none.
        private FWUUpdateErrors findUpgradeFile(String f_hStrPrefix, String f_hStrDir, Version f_hCurrentVersion, ref String f_hStrFile)
        {
            // The flag is cleared before the search so that only this search can make an empty
            // result mean "same version" rather than "older version".
            m_boIsSameFirmwareVersionFileProvided = false;
            f_hStrFile = getUpgradeFile(f_hStrPrefix, f_hStrDir, f_hCurrentVersion);

            // null means no file with the prefix was found. An empty string means a file was
            // found, but its version does not replace the current one.
            if (null == f_hStrFile)
            {
                return FWUUpdateErrors.FWUERROR_FILE_NOT_FOUND;
            }
            if (0 == f_hStrFile.Length)
            {
                return (true == m_boIsSameFirmwareVersionFileProvided) ? FWUUpdateErrors.FWUERROR_CURRENT_FIRMWARE_VERSION
                                                                       : FWUUpdateErrors.FWUERROR_DOWNGRADE_NOT_APPLICABLE;
            }
            return FWUUpdateErrors.FWUERROR_NONE;
        }

        //! Version read last from the current device, 0.0 when none was read.
        private Version getCurrentVersion(Dictionary<String, Version> f_hDictVersions)
        {
            lock (f_hDictVersions)
            {
                // m_hCurrentDevicePath is null until start or devicePresent sets it. In that case,
                // or for a path with no stored version, the result is 0.0.
                if ((null != m_hCurrentDevicePath) && (true == f_hDictVersions.ContainsKey(m_hCurrentDevicePath)))
                {
                    return f_hDictVersions[m_hCurrentDevicePath];
                }
            }
            return new Version(0, 0);
        }

        //! Normalises a version read from the device as getUpgradeFile normalises a file's.
        private Version convertToVersion(String f_hStrVersion)
        {
            Version l_hVersion = new Version(0, 0);

            if (false == String.IsNullOrEmpty(f_hStrVersion))
            {
                // The limiter is put in front so that the device's version string is parsed the
                // same way as the version part of a file name. A null or empty string gives 0.0.
                getVersionFromFirmwareUpgradeFile(CFWUpdateStrings.FWU_FILE_VERSION_INFORMATION_LIMITER + f_hStrVersion, ref l_hVersion);
            }
            return l_hVersion;
        }
        #endregion
    }
}
