using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using NorreTro;
using USBCXDefines;

namespace USBCXAdapter
{
    public partial class CUSBCXAdapter
    {
        /// <summary>
        /// Takes the patch file handed over, else the newest one isValidUpgradeFileAvailable finds in
        /// the firmware folder, and checks it on the verify thread; the outcome arrives as window
        /// messages.
        /// </summary>
        public virtual bool start(IDictionary<string, string> f_hUpdateElements, IDictionary<string, string> f_hlstFWFiles,
                                  bool f_boTechUserMode, string f_hStrDevicePath)
        {
            string hStrFile = null;
            writeToLog("USBCXAdapter::CUSBCXAdapter::start", "Start");

            m_hStrUpdateFile = null;
            if (f_hlstFWFiles.TryGetValue(CFWUpdateStrings.FWU_HEADSET_PREFIX, out hStrFile) && !string.IsNullOrEmpty(hStrFile))
            {
                m_hStrUpdateFile = hStrFile;
            }
            else if (f_hUpdateElements.ContainsKey(CFWUpdateStrings.FWU_DIRECTORY))
            {
                isValidUpgradeFileAvailable(f_hUpdateElements);
            }

            Thread hVerifyUpdateThread = new Thread(verifyUpdate);
            m_hVerifyUpdateThread = hVerifyUpdateThread;
            hVerifyUpdateThread.IsBackground = true;
            hVerifyUpdateThread.Start();
            writeToLog("USBCXAdapter::CUSBCXAdapter::start", "End");
            return true;
        }

        /// <summary>
        /// Keeps the newest patch file of the headset prefix in the firmware folder. Its version
        /// (hex, after "_v") must differ from the headset's, and be newer unless downgrade is allowed.
        /// </summary>
        public virtual FWUUpdateErrors isValidUpgradeFileAvailable(IDictionary<string, string> f_hUpdateElements)
        {
            string hStrCurrentVersion = null;
            Dictionary<string, string> hProductVersion = m_hProductVersion;

            m_hStrUpdateFile = null;
            m_boIsSameFirmwareVersionFileProvided = false;
            List<string> hlstFiles = sortFiles(findFiles(f_hUpdateElements[CFWUpdateStrings.FWU_HEADSET_PREFIX],
                                                         f_hUpdateElements[CFWUpdateStrings.FWU_DIRECTORY]));
            if (0 == hlstFiles.Count)
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::isValidUpgradeFileAvailable", "No file found");
                return FWUUpdateErrors.FWUERROR_FILE_NOT_FOUND;
            }

            string hStrName = Path.GetFileNameWithoutExtension(hlstFiles[0]);
            Version hNewVersion = convertHexToVersion(hStrName.Substring(hStrName.IndexOf(CFWUpdateStrings.FWU_FILE_VERSION_INFORMATION_LIMITER)
                                                                         + CFWUpdateStrings.FWU_FILE_VERSION_INFORMATION_LIMITER.Length));
            if ((null != hProductVersion) && hProductVersion.TryGetValue(CFWUpdateStrings.FWU_HEADSETVERSION, out hStrCurrentVersion))
            {
                Version hCurrentVersion = convertHexToVersion(hStrCurrentVersion);
                if (hNewVersion == hCurrentVersion)
                {
                    m_boIsSameFirmwareVersionFileProvided = true;
                    return FWUUpdateErrors.FWUERROR_CURRENT_FIRMWARE_VERSION;
                }
                if ((hNewVersion < hCurrentVersion) && (false == m_boDowngradeAccess))
                {
                    return FWUUpdateErrors.FWUERROR_DOWNGRADE_NOT_APPLICABLE;
                }
            }

            m_hStrUpdateFile = hlstFiles[0];
            writeToLog("USBCXAdapter::CUSBCXAdapter::isValidUpgradeFileAvailable", "File: " + m_hStrUpdateFile);
            return FWUUpdateErrors.FWUERROR_NONE;
        }

        /// <summary>
        /// Not used: the USB-CX adapter loads no downloaded files.
        /// </summary>
        public virtual bool startUsingFile(DownloadFileType f_eFileType)
        {
            return false;
        }

        public virtual bool stopUsingFile(DownloadFileType f_eFileType)
        {
            return false;
        }

        /// <summary>
        /// Allocates the SDK blocks the adapter hands over: the S37 file information (52 bytes),
        /// the 300-char patch file name and the device information.
        /// </summary>
        private unsafe void initializeVariables()
        {
            m_eAdapterID = FWUAdapter.FWU_ADAPTER_BOSTON;
            m_S37File = (__S37_FILE*)Marshal.AllocHGlobal(sizeof(__S37_FILE));
            m_S37File->cbSize = (uint)sizeof(__S37_FILE);
            m_chPatchFileName = (char*)Marshal.AllocHGlobal(300 * sizeof(char));
            m_chPatchFileName[0] = '\0';
            m_DevInfo = (_HID_DEV_INFO*)Marshal.AllocHGlobal(sizeof(_HID_DEV_INFO));
            m_pHidDev = null;
            m_hpatchCallback = new patchCallbackDelegate(patchCallback);
        }

        /// <summary>
        /// Closes the opened headset; false when none was open.
        /// </summary>
        private unsafe bool disconnectDevice()
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::disconnectDevice", " ");
            if (null == m_pHidDev)
            {
                return false;
            }
            CxAudioHidDev.CxHidClose(m_pHidDev);
            m_pHidDev = null;
            m_boIsConnected = false;
            return true;
        }

        private unsafe void releaseAllResources()
        {
            m_boExitApplication = true;
            disconnectDevice();
            Marshal.FreeHGlobal((IntPtr)m_S37File);
            m_S37File = null;
            Marshal.FreeHGlobal((IntPtr)m_chPatchFileName);
            m_chPatchFileName = null;
            Marshal.FreeHGlobal((IntPtr)m_DevInfo);
            m_DevInfo = null;
        }

        /// <summary>
        /// Version thread: opens the first USB-CX headset, reads its name and version and tells the
        /// listener. With none connected the version becomes null. Skipped while a patch is written.
        /// </summary>
        private unsafe void getFirmwareVersion()
        {
            string hStrVersion = null;
            writeToLog("USBCXAdapter::CUSBCXAdapter::getFirmwareVersion", "Start");
            if (m_boExitApplication || m_boOperationInProgress)
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::getFirmwareVersion", "End as adapter busy or closing");
                return;
            }

            disconnectDevice();
            if (_CXDEV_STATUS.CX_STATUS_OK != CxAudioHidDev.CxHidEnumerate(m_DevInfo))
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::getFirmwareVersion", "End as no device found");
                m_hProductVersion = null;
                return;
            }

            m_pHidDev = CxAudioHidDev.CxHidOpen(m_DevInfo);
            m_boIsConnected = (_CXDEV_STATUS.CX_STATUS_OK == CxAudioHidDev.CxHidGetFirmwareVersion(m_pHidDev, out hStrVersion));
            if (m_boIsConnected)
            {
                Dictionary<string, string> hProductVersion = new Dictionary<string, string>();
                hProductVersion.Add(CFWUpdateStrings.FWU_HEADSETVERSION, hStrVersion);
                m_hStrDeviceName = new string(m_DevInfo->ProductName);
                m_hProductVersion = hProductVersion;
                writeToLog("USBCXAdapter::CUSBCXAdapter::getFirmwareVersion", m_hStrDeviceName + " version " + hStrVersion);
                if (null != m_hListener)
                {
                    m_hListener.headsetFWVersionRead(m_eAdapterID, new string(m_DevInfo->DevicePath), hProductVersion);
                }
            }
            writeToLog("USBCXAdapter::CUSBCXAdapter::getFirmwareVersion", "End");
        }

        /// <summary>
        /// Update thread: downloads the checked patch into the headset; progress and the outcome
        /// are posted to the window.
        /// </summary>
        private unsafe void startUpgrade()
        {
            _CXDEV_STATUS eStatus = _CXDEV_STATUS.CX_STATUS_NO_DEVICE;
            bool boStopped = false;
            writeToLog("USBCXAdapter::CUSBCXAdapter::startUpgrade", "Start");
            m_boOperationInProgress = true;
            m_nNumOfHandledRecords = 0;
            m_nOldNumOfHandledRecords = 0;
            m_nOldPerCent = 0;
            m_nNumOfFailedBytes = 0;
            m_dwReferenceNumOfBytes = 0;

            disconnectDevice();
            if (_CXDEV_STATUS.CX_STATUS_OK == CxAudioHidDev.CxHidEnumerate(m_DevInfo))
            {
                m_pHidDev = CxAudioHidDev.CxHidOpen(m_DevInfo);
                m_boIsConnected = true;
                eStatus = CxAudioHidDev.CxMemoryPatchDownload(m_pHidDev, m_S37File, m_hpatchCallback, (void*)NativeMethods.ms_hAdapterWindow);
                // Closed meanwhile by stop(): the core has ended the update and is told nothing more.
                boStopped = !m_boIsConnected;
            }
            // The headset restarts with the new firmware, so the handle is given up.
            disconnectDevice();
            m_boOperationInProgress = false;

            writeToLog("USBCXAdapter::CUSBCXAdapter::startUpgrade", "End with " + eStatus.ToString());
            if (boStopped)
            {
                return;
            }
            sendMessageToSelf((int)((_CXDEV_STATUS.CX_STATUS_OK == eStatus) ? eComFWUpdateWindowMessages.CODE_CXADAPTER_UPDATE_SUCCESSFUL
                                                                              : eComFWUpdateWindowMessages.CODE_CXADAPTER_UPDATE_FAILED), 0, 0);
        }

        /// <summary>
        /// SDK callback on the update thread: hands the bytes written to the window.
        /// </summary>
        private unsafe int patchCallback(void* f_pWindow, uint f_nBytes, void* f_pFeedback)
        {
            sendMessageToSelf((int)eComFWUpdateWindowMessages.CODE_CXADAPTER_DOWNLOADPROGRESS, 0, (int)f_nBytes);
            return 0;
        }

        private static Version convertHexToVersion(string f_hStrVersion)
        {
            string[] hParts = f_hStrVersion.Split('.');
            int[] nParts = new int[4];
            for (int nIndex = 0; (nIndex < hParts.Length) && (nIndex < 4); nIndex++)
            {
                nParts[nIndex] = Convert.ToInt32(hParts[nIndex], 16);
            }
            return new Version(nParts[0], nParts[1], nParts[2], nParts[3]);
        }
    }
}
