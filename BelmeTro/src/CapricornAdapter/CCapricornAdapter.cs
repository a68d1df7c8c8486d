using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DeviceStandIn;
using DfuEngine;
using FWUInterface;
using NorreTro;
using RalteRia;

namespace CapricornAdapter
{
    /// <summary>
    /// Firmware update of the Capricorn Bluetooth dongles, and of a paired headset through its
    /// dongle, with the DFU engine: reads the dongle versions and downloads a firmware file on an
    /// update thread, reporting progress (one step) and then success or failure to the listener.
    /// The Bluetooth headset paired with a dongle is reported to the listener when it is found,
    /// when its version changes and when it goes (unpaired, or the dongle unplugged).
    /// </summary>
    public class CCapricornAdapter : IFWUInterface, IDisposable
    {
        private static CCapricornAdapter ms_hActiveInstance;

        protected IFWUEventListener m_hListener;
        protected CLogManager m_hLogManager;
        protected FWUAdapter m_eAdapterID;
        // Adapter kind of the devices, as the DFU engine names it.
        protected String m_hStrDeviceKind;
        protected String m_hStrCurrentDevicePath;
        protected Dictionary<String, Dictionary<String, String>> m_hDictOfVersions;
        // Name and version of the Bluetooth headset reported as paired with the dongle at each path.
        private Dictionary<String, String> m_hDictOfPairedHeadsets;

        private Boolean m_boReadFWVersion;
        private Boolean m_boCanDowngrade;
        private Boolean m_boRDMode;
        private Boolean m_boPairedHsUpgrade;
        // False while the engine's files are being replaced.
        private Boolean m_boEngineFilesInUse;
        private String m_hStrUpdateFile;

        public static CCapricornAdapter getInstance(IFWUEventListener f_hListener)
        {
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CCapricornAdapter(f_hListener, FWUAdapter.FWU_ADAPTER_CAPRICORN, CDfuEngine.CAPRICORN);
            }
            return ms_hActiveInstance;
        }

        protected CCapricornAdapter(IFWUEventListener f_hListener, FWUAdapter f_eAdapterID, String f_hStrDeviceKind)
        {
            m_hLogManager = new CLogManager(f_eAdapterID.ToString());
            m_hListener = f_hListener;
            m_eAdapterID = f_eAdapterID;
            m_hStrDeviceKind = f_hStrDeviceKind;
            m_boEngineFilesInUse = true;
            m_hDictOfVersions = new Dictionary<String, Dictionary<String, String>>();
            m_hDictOfPairedHeadsets = new Dictionary<String, String>();
            // the dongles' Bluetooth link events: a change of the device file
            CDeviceFile.changed += checkPairedHeadsets;
        }

        public void setRDModeValue(Boolean f_boRDModeState)
        {
            m_boRDMode = f_boRDModeState;
        }

        //! While set, the paired Bluetooth headset is updated through the dongle instead of the dongle.
        public void setPairedHsUpgrade(Boolean f_boPairedHsUpgrade)
        {
            m_boPairedHsUpgrade = f_boPairedHsUpgrade;
        }

        //! Each ping is a single read, so no ping is left running.
        public Boolean stopPingingMeForFirmwareVersion()
        {
            writeToLog("stopPingingMeForFirmwareVersion");
            return true;
        }

        #region IFWUInterface
        //! Takes the firmware file handed over, else the one isValidUpgradeFileAvailable finds in the
        //! firmware folder, and downloads it on the update thread.
        public virtual Boolean start(IDictionary<String, String> f_hUpdateElements, IDictionary<String, String> f_hlstFWFiles,
                                     Boolean f_boTechUserMode, String f_hStrDevicePath)
        {
            String l_hStrFile = null;
            writeToLog("start " + f_hStrDevicePath);

            if (false == m_boEngineFilesInUse)
            {
                writeToLog("start: the engine files are being replaced");
                return false;
            }

            // A paired Bluetooth headset is reached through its dongle, whose path follows the prefix.
            m_hStrCurrentDevicePath = f_hStrDevicePath.Replace(CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX, String.Empty).ToLower();
            m_hStrUpdateFile = null;
            if ((f_hlstFWFiles.TryGetValue(CFWUpdateStrings.FWU_DONGLE_PREFIX, out l_hStrFile) && !String.IsNullOrEmpty(l_hStrFile))
                || (f_hlstFWFiles.TryGetValue(CFWUpdateStrings.FWU_HEADSET_PREFIX, out l_hStrFile) && !String.IsNullOrEmpty(l_hStrFile)))
            {
                m_hStrUpdateFile = l_hStrFile;
            }
            else if (f_hUpdateElements.ContainsKey(CFWUpdateStrings.FWU_DIRECTORY))
            {
                isValidUpgradeFileAvailable(f_hUpdateElements);
            }

            Thread l_hUpgradeThread = new Thread(upgrade);
            l_hUpgradeThread.IsBackground = true;
            l_hUpgradeThread.Start();
            return true;
        }

        //! Aborts a running download; the listener has ended the update and hears no more of it.
        public virtual Boolean stop()
        {
            writeToLog("stop");
            CDfuEngine.abort(m_hStrCurrentDevicePath);
            return true;
        }

        public virtual Dictionary<String, String> getFWVersion(String f_hStrDevicePath)
        {
            lock (m_hDictOfVersions)
            {
                if ((null != f_hStrDevicePath) && m_hDictOfVersions.ContainsKey(f_hStrDevicePath.ToLower()))
                {
                    return m_hDictOfVersions[f_hStrDevicePath.ToLower()];
                }
            }
            return null;
        }

        //! Versions of the device read or updated last.
        public virtual Dictionary<String, String> getFWVersion()
        {
            return getFWVersion(m_hStrCurrentDevicePath);
        }

        public virtual Byte[] getPIN()
        {
            return null;
        }

        //! Reads the versions of the devices at the paths on a thread of its own.
        public virtual Boolean initiateReadFWVersion(List<String> f_hlstDevicePaths)
        {
            if ((false == m_boReadFWVersion) || (false == m_boEngineFilesInUse) || (null == f_hlstDevicePaths))
            {
                return false;
            }
            Thread l_hReadThread = new Thread(readFWVersions);
            l_hReadThread.IsBackground = true;
            l_hReadThread.Start(new List<String>(f_hlstDevicePaths));
            return true;
        }

        public virtual void enableReadFWVersion()
        {
            m_boReadFWVersion = true;
        }

        public virtual void disableReadFWVersion()
        {
            m_boReadFWVersion = false;
        }

        //! One step: the download.
        public virtual Int32 getNumOfFWUSteps(String f_hStrUSBPath)
        {
            return 1;
        }

        public virtual Int32 getNumOfFWUSteps()
        {
            return 1;
        }

        //! Forgets the versions read from the device at the path.
        public virtual void removeHeadsetAtThisPath(String f_hStrPath)
        {
            lock (m_hDictOfVersions)
            {
                m_hDictOfVersions.Remove(f_hStrPath.ToLower());
            }
        }

        //! A dongle is itself the USB device next to the hub.
        public virtual void retrieveUSBPathOfImmediateDevice(String f_hStrPath)
        {
            if (null != m_hListener)
            {
                m_hListener.setImmediateDevicePathOfUSBConnecteHeadset(f_hStrPath);
            }
        }

        public virtual Boolean getProductConfigurn(ref IDictionary<String, String> f_hProductConfig)
        {
            return false;
        }

        public virtual Boolean modifyGAPCode(IDictionary<String, String> f_hUpdateElements, String f_hStrNewGAPCode)
        {
            return false;
        }

        public virtual Boolean startUsingFile(DownloadFileType f_eFileType)
        {
            writeToLog("startUsingFile " + f_eFileType.ToString());
            m_boEngineFilesInUse = true;
            return true;
        }

        public virtual Boolean stopUsingFile(DownloadFileType f_eFileType)
        {
            writeToLog("stopUsingFile " + f_eFileType.ToString());
            m_boEngineFilesInUse = false;
            return true;
        }

        public virtual Boolean pingHeadsetForFirmwareVersion(List<String> f_hlstDevicePaths)
        {
            return initiateReadFWVersion(f_hlstDevicePaths);
        }

        //! Keeps the newest firmware file (version after "_v") of the dongle prefix in the firmware
        //! folder; it must differ from the device's version, and be newer unless downgrade is allowed.
        public virtual FWUUpdateErrors isValidUpgradeFileAvailable(IDictionary<String, String> f_hUpdateElements)
        {
            String l_hStrLimiter = CFWUpdateStrings.FWU_FILE_VERSION_INFORMATION_LIMITER;
            String l_hStrCurrentVersion = null;
            Version l_hNewest = null;
            Version l_hVersion;

            m_hStrUpdateFile = null;
            foreach (String l_hStrFile in Directory.GetFiles(f_hUpdateElements[CFWUpdateStrings.FWU_DIRECTORY],
                                                             f_hUpdateElements[CFWUpdateStrings.FWU_DONGLE_PREFIX] + "*"))
            {
                String l_hStrName = Path.GetFileNameWithoutExtension(l_hStrFile);
                Int32 l_nIndex = l_hStrName.IndexOf(l_hStrLimiter);
                if ((0 <= l_nIndex) && Version.TryParse(l_hStrName.Substring(l_nIndex + l_hStrLimiter.Length), out l_hVersion)
                    && ((null == l_hNewest) || (l_hVersion > l_hNewest)))
                {
                    l_hNewest = l_hVersion;
                    m_hStrUpdateFile = l_hStrFile;
                }
            }

            if (null == l_hNewest)
            {
                return FWUUpdateErrors.FWUERROR_FILE_NOT_FOUND;
            }

            Dictionary<String, String> l_hCurrentVersion = getFWVersion();
            if ((null != l_hCurrentVersion) && l_hCurrentVersion.TryGetValue(CFWUpdateStrings.FWU_DONGLEVERSION, out l_hStrCurrentVersion)
                && Version.TryParse(l_hStrCurrentVersion, out l_hVersion))
            {
                if (l_hNewest == l_hVersion)
                {
                    m_hStrUpdateFile = null;
                    return FWUUpdateErrors.FWUERROR_CURRENT_FIRMWARE_VERSION;
                }
                if ((l_hNewest < l_hVersion) && (false == m_boCanDowngrade))
                {
                    m_hStrUpdateFile = null;
                    return FWUUpdateErrors.FWUERROR_DOWNGRADE_NOT_APPLICABLE;
                }
            }
            return FWUUpdateErrors.FWUERROR_NONE;
        }

        //! In RD mode downgrade is always allowed.
        public virtual void setCanDowngrade(Boolean f_boDowngradeAccess)
        {
            m_boCanDowngrade = m_boRDMode || f_boDowngradeAccess;
        }
        #endregion

        #region Threads
        //! Update thread: downloads the file into the dongle, or into the paired headset.
        private void upgrade()
        {
            String l_hStrPart = m_boPairedHsUpgrade ? "Headset" : "Dongle";

            sendEvent(FWUEvents.FWU_PROGRESS_MESSAGE, 1, 0);
            Int32 l_nResult = CDfuEngine.download(m_hStrCurrentDevicePath, l_hStrPart, m_hStrUpdateFile,
                                                  (l_nPercent) => sendEvent(FWUEvents.FWU_PROGRESS_MESSAGE, 1, l_nPercent));
            writeToLog(String.Format("upgrade of {0} ({1}) with {2}: {3}", m_hStrCurrentDevicePath, l_hStrPart, m_hStrUpdateFile, l_nResult));

            if (CDfuEngine.DFU_OK == l_nResult)
            {
                readFWVersions(new List<String> { m_hStrCurrentDevicePath });
                sendEvent(FWUEvents.FWU_COMPLETED, 1, 100);
            }
            else if (CDfuEngine.DFU_ABORTED != l_nResult)
            {
                sendEvent(FWUEvents.FWU_ERROR, 1, 0);
            }
        }

        //! Version thread: reads the dongle version of each device of this kind at the paths and
        //! tells the listener.
        private void readFWVersions(Object f_hObjDevicePaths)
        {
            foreach (String l_hStrPath in (List<String>)f_hObjDevicePaths)
            {
                CStandInDevice l_hDevice = CDfuEngine.findDevice(l_hStrPath, m_hStrDeviceKind);
                if (null == l_hDevice)
                {
                    continue;
                }
                Dictionary<String, String> l_hVersion = new Dictionary<String, String>();
                l_hVersion.Add(CFWUpdateStrings.FWU_DONGLEVERSION, l_hDevice.DongleVersion);
                lock (m_hDictOfVersions)
                {
                    m_hDictOfVersions[l_hStrPath.ToLower()] = l_hVersion;
                }
                m_hStrCurrentDevicePath = l_hStrPath.ToLower();
                if (null != m_hListener)
                {
                    m_hListener.headsetFWVersionRead(m_eAdapterID, l_hStrPath, l_hVersion);
                }
                reportPairedHeadset(l_hStrPath, l_hDevice);
            }
        }

        //! The dongles read before report their paired headsets anew; one unplugged is forgotten.
        private void checkPairedHeadsets()
        {
            List<String> l_hlstPaths;
            lock (m_hDictOfVersions)
            {
                l_hlstPaths = new List<String>(m_hDictOfVersions.Keys);
            }
            foreach (String l_hStrPath in l_hlstPaths)
            {
                CStandInDevice l_hDevice = CDfuEngine.findDevice(l_hStrPath, m_hStrDeviceKind);
                if (null == l_hDevice)
                {
                    removeHeadsetAtThisPath(l_hStrPath);
                }
                reportPairedHeadset(l_hStrPath, l_hDevice);
            }
        }

        //! Tells the listener of the Bluetooth headset paired with the dongle at the path (its
        //! version read from the dongle) when it is new or its version changed, and when it is gone
        //! or none is paired at the first look.
        private void reportPairedHeadset(String f_hStrPath, CStandInDevice f_hDevice)
        {
            String l_hStrPath = f_hStrPath.ToLower();
            String l_hStrHeadset = null, l_hStrReported = null;
            Dictionary<String, String> l_hVersion = new Dictionary<String, String>();

            if ((null != f_hDevice) && f_hDevice.Paired && !String.IsNullOrEmpty(f_hDevice.HeadsetName))
            {
                l_hStrHeadset = f_hDevice.HeadsetName + " " + f_hDevice.HeadsetVersion;
                l_hVersion.Add(CFWUpdateStrings.FWU_DONGLEVERSION, f_hDevice.HeadsetVersion);
            }
            lock (m_hDictOfPairedHeadsets)
            {
                // a dongle looked at the first time is answered for also when it has no headset
                if ((m_hDictOfPairedHeadsets.TryGetValue(l_hStrPath, out l_hStrReported) && (l_hStrReported == l_hStrHeadset)) || (null == m_hListener))
                {
                    return;
                }
                m_hDictOfPairedHeadsets.Remove(l_hStrPath);
                if (null != f_hDevice)
                {
                    m_hDictOfPairedHeadsets.Add(l_hStrPath, l_hStrHeadset);
                }
            }
            writeToLog(String.Format("paired headset of {0}: {1}", l_hStrPath, l_hStrHeadset));
            if (null == l_hStrHeadset)
            {
                m_hListener.removeThisBluetoothHeadsetFromList(l_hStrPath);
            }
            else
            {
                m_hListener.addThisBluetoothHeadsetInList(m_eAdapterID, f_hDevice.HeadsetName, l_hStrPath, l_hVersion);
            }
        }
        #endregion

        protected void sendEvent(FWUEvents f_eEvent, Int32 f_nCurrentStepNum, UInt32 f_unPercentComplete)
        {
            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
                l_hListener.handleFWUEvents(m_eAdapterID, f_eEvent, f_nCurrentStepNum, f_unPercentComplete);
            }
        }

        protected void writeToLog(String f_hStrMessage)
        {
            if (null != m_hLogManager)
            {
                m_hLogManager.writeLog(LogTypes.LOG_INFO, GetType().FullName + "::" + f_hStrMessage);
            }
        }

        public void Dispose()
        {
            writeToLog("Dispose");
            CDeviceFile.changed -= checkPairedHeadsets;
            if (null != m_hLogManager)
            {
                m_hLogManager.Dispose();
                m_hLogManager = null;
            }
        }
    }
}
