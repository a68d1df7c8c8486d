/*
 * Connects a firmware-update engine and HID feature reports for a base station and its headset to
 * the IFWUInterface contract, and passes progress, status, completion and timeouts to an
 * IFWUEventListener. Device callbacks and helpers mostly post window messages to m_hWnd. WndProc
 * turns each message into a call such as updateFeature, updateComplete or a timer start or clear,
 * so that follow-up work runs on the window's message loop. Once the firmware part is done,
 * updateFeature moves on to an AC step, a DECT step or completion, and each step wakes a worker by
 * releasing the semaphore that belongs to it. Per-device state such as versions, paired status and
 * the selected path sits in maps keyed by USB path, mostly lowercased; the parameterless overloads
 * act on m_hCurrentDevicePath. stop ends a session, and Dispose frees what is left and aborts the
 * worker threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.IO;

using RalteRia;
using FeatureUpdate;
using FWUInterface;
using DWAdapterDefs;
using NorreTro;


namespace DWAdapterImpl
{
    //! Main Feature Update base station class.
    public unsafe partial class CDWAdapterImpl : DWEventListener, IFWUInterface, IFEUEventListener
    {

        #region Internal variables.

        //! Window handle receiving the adapter messages.
        public static HWND__* m_hWnd;
        
        /// <summary>
        /// Firmware-update engine object. stop and deviceAbsent both dispose it and set it to null,
        /// so any code that uses it must expect null after a disconnect or a stop.
        /// </summary>
        private FwuApi.CFwuClass m_hFWUClass;

        // Instance pointer.
        private static CDWAdapterImpl m_hActiveInstance;

        //! Logging utility
        private CLogManager m_hLogManager;

        /// <summary>
        /// Describes the running update. m_ePart chooses which parts manageStateOnUptodate waits
        /// for, and m_hArrayPIN and m_hArrayRegion choose whether an AC step or a DECT step follows
        /// the firmware step.
        /// </summary>
        private CDWOFWUInfo m_hUpdateInfo;

        
        /// <summary>
        /// Receives every FWU event and every change of the running progress bar. sendEvent and the
        /// update helpers copy it to a local and skip the call when that local is null.
        /// </summary>
        private IFWUEventListener m_hListener;

        /// <summary>
        /// Static, so it is shared by every instance, like the base-station path below; stop sets
        /// both file paths back to null.
        /// </summary>
        private static String m_hStrHeadsetFile;

        private static String m_hStrBaseStationFile;

        /// <summary>
        /// HID feature-report access; both pairing checks read the DECT status report through it.
        /// </summary>
        private CFeatureUpdateImpl m_hFeatureUpdate;

        /// <summary>
        /// Timer for the whole update. stop, updateComplete, timerEventProcessor and the
        /// MSG_DEVICE_UPGRADE_TIMEOUT case all stop it.
        /// </summary>
        private System.Windows.Forms.Timer m_hUpdateTimer;

        /// <summary>
        /// Set per device index by manageStateOnUptodate; together with m_hUpdateInfo.m_ePart these
        /// flags decide when the feature step begins.
        /// </summary>
        private Boolean m_boHeadsetUpToDate;

        private Boolean m_boBaseUpToDate;


        /// <summary>
        /// Gate for m_hFWVersionLock. The release calls in initiateReadFWVersion and updateComplete
        /// run only while this is true, and the manual upgrade check polls until it becomes true.
        /// </summary>
        private Boolean m_boFWVersionLocked;

        /// <summary>
        /// Only when this is set does initiateReadFWVersion consider releasing the version
        /// semaphore.
        /// </summary>
        private Boolean m_boFEDevicePresent;

		/// <summary>
		/// Fallback version map. Both getFWVersion overloads return it when no per-path entry is
		/// found.
		/// </summary>
		private Dictionary<String,String> m_hFWVersion;

        /// <summary>
        /// Handed out as it is by getPIN.
        /// </summary>
        private Byte[] m_hPIN;

        private Boolean m_boReadFWVersion;

        /// <summary>
        /// Passed as the first argument of every handleFWUEvents call, so the listener can tell
        /// which adapter raised the event.
        /// </summary>
        private FWUAdapter m_eAdapterID;

        private Version m_hHeadsetVersion;

        private Version m_hBaseStationVersion;

        /// <summary>
        /// Set through setCanDowngrade. It lets getUpgradeFile choose a file that is not newer than
        /// the firmware on the device.
        /// </summary>
        private Boolean m_boCanDowngrade;

        /// <summary>
        /// Last step number worked out by upgradeProgress. upgradeStatus compares it with
        /// STEP_UPDATE_FINISHED so that it does not start the undocked check after the headset has
        /// been verified.
        /// </summary>
        private Int32 m_nUpgradeProgressStep;

        private Boolean m_boRDMode;
        private Boolean m_boSimpleMode;

        /// <summary>
        /// Both flags are set together by setFWFileExistInRD.
        /// </summary>
        private Boolean m_boHSFileExist;
        private Boolean m_boBSFileExist;

        private Boolean m_boSimpleUpdateMode;
        private Boolean m_boHeadsetPaired;

        /// <summary>
        /// Paired flag per device path, keyed by the lowercased path. A missing key counts as not
        /// paired in getNumOfFWUSteps and checkIfHeadsetPaired.
        /// </summary>
        private Dictionary<String, Boolean> m_hDictOfPairedStatus;
        #endregion

        #region Constants.

        /// <summary>
        /// Device numbers that the firmware-update callbacks pass to upgradeProgress and
        /// upgradeStatus.
        /// </summary>
        private const UInt32 BASE_STATION_INDEX = 0;
        private const UInt32 HEADSET_INDEX = 1;

        /// <summary>
        /// Step numbers reported to the listener. Steps 3 and 6 appear when verify reaches 100 %:
        /// upgradeProgress adds one to STEP_VERIFY_BASE (2 → 3) or to STEP_VERIFY_HEADSET (5 → 6).
        /// </summary>
        private const Int32 STEP_WRITE_BASE = 1;
        private const Int32 STEP_VERIFY_BASE = 2;
        private const Int32 STEP_WRITE_HEADSET = 4;
        private const Int32 STEP_VERIFY_HEADSET = 5;
        private const Int32 STEP_UPDATE_FINISHED = 6;

        /// <summary>
        /// Interval of the headset-undocked check in milliseconds, since System.Windows.Forms.Timer
        /// counts in milliseconds; 180000 is three minutes.
        /// </summary>
        private const Int32 HS_UNDOCKED_CHECK_INTERVAL = 180000;

        /// <summary>
        /// ID and byte length of the HID feature report that both pairing checks read; only bytes 2
        /// and 3 of it are used.
        /// </summary>
        private const UInt16 DECT_STATUS_FEATURE_ID = 0xFF40;
        private const Byte DECT_STATUS_LENGTH = 8;
        #endregion

        #region New Variables for Multiple FWU Case.

        /// <summary>
        /// Device that the parameterless methods act on. initiateReadFWVersion stores it
        /// lowercased, which matches the lowercased keys of the per-path maps.
        /// </summary>
        private String m_hCurrentDevicePath;
        /// <summary>
        /// USB paths of the attached devices. addDevicePath and removeDevicePath take the list's
        /// monitor while they change it.
        /// </summary>
        private List<String> m_hlstDevicePaths;
        /// <summary>
        /// Version map per lowercased device path; getFWVersion looks entries up here.
        /// </summary>
        private Dictionary<String, Dictionary<String, String>> m_hDictOfProductVersions;
        private Dictionary<String, Version> m_hDictHsVersions;
        private Dictionary<String, Version> m_hDictBaseStnVersions;
        /// <summary>
        /// Set by getUpgradeFile when a candidate file carries exactly the device's version; it
        /// decides whether downgrade mode skips or takes the next file.
        /// </summary>
        private Boolean m_boIsSameFirmwareVersionFileProvided;
        private Int32 m_nReadFWVersionAferThisTime;

        /// <summary>
        /// Last status reported for each device. The headset DCS_BLOCKED case reads both of them to
        /// decide whether the headset is undocked.
        /// </summary>
        private FwuApi.DeviceStatusType m_eBaseStationUpgrdStatus;
        private FwuApi.DeviceStatusType m_eHeadsetUpgrdStatus;

        /// <summary>
        /// Set once the headset is judged undocked. updateComplete then sends
        /// FWU_COMPLETED_UNDOCKED instead of FWU_COMPLETED.
        /// </summary>
        private Boolean m_boIsHsDetectedUndocked;
        /// <summary>
        /// Three-minute check, created again on every MSG_FWU_TIMER_START. If it ticks, the update
        /// finishes as undocked.
        /// </summary>
        private System.Windows.Forms.Timer m_hHsUnDockedCheckTimer;
        /// <summary>
        /// True from a timer start until MSG_FWU_TIMER_CLEAR disables the timer. upgradeProgress
        /// reads it to clear the timer once headset writing begins.
        /// </summary>
        private Boolean m_boHsUnDockedCheckTimerStarted;
        #endregion

        #region Threads and Semaphores
        /// <summary>
        /// Worker threads for the AC, DECT and version-reading steps; unManagedDispose aborts all
        /// three.
        /// </summary>
        private Thread m_hACUpdateThread;
        private Thread m_hDECTUpdateThread;
        private Thread m_hFWVersionThread;

        /// <summary>
        /// Semaphores the workers wait on. updateAC, updateDECT and the version methods release
        /// them only while the matching Locked flag is set.
        /// </summary>
        private System.Threading.Semaphore m_hACUpdateLock;
        private System.Threading.Semaphore m_hDECTUpdateLock;
        private System.Threading.Semaphore m_hFWVersionLock;

        private Boolean m_boACUpdateLocked;
        private Boolean m_boDECTUpdateLocked;
        #endregion


        /// <summary>
        /// Version parsed from the file name getUpgradeFile checked last.
        /// </summary>
        private Version m_hVersion; 
        /// <summary>
        /// True from the first headset write above 0 % until headset verify reaches 100 % or stop
        /// runs. While it is set, base-station status does not start the undocked check.
        /// </summary>
        private Boolean m_boHeadsetWritingStarted;
        #region DISPOSE INTERFACE.
        //! Privately implemented dispose interface method.
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(Boolean disposing)
        {
            // Both branches end up in unManagedDispose, the managed one by way of managedDispose.
            // The finally blocks make sure the base class is disposed even when freeing throws.
            if (disposing)
            {
                try
                {
                    managedDispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    unManagedDispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }


        //! Destroys an instance of the aync object.
        private void managedDispose()
        {

            // There is no managed-only work here. Forwarding to unManagedDispose makes both
            // dispose paths free the same resources.
            unManagedDispose();

        }

        //! Frees all resources.
        private void unManagedDispose()
        {
            if (null != m_hLogManager)
            {
                ((IDisposable)m_hLogManager).Dispose();
            }

            if (null != m_hUpdateInfo)
            {
                m_hUpdateInfo.Dispose();
            }

            if (null != m_hFeatureUpdate)
            {
                ((IDisposable)m_hFeatureUpdate).Dispose();
            }

            // Drops the references to the per-device maps, the current path and the path list.
            if (null != m_hDictOfProductVersions)
            {
                m_hDictOfProductVersions = null;
            }

            if (null != m_hDictHsVersions)
            {
                m_hDictHsVersions = null;
            }

            if (null != m_hDictBaseStnVersions)
            {
                m_hDictBaseStnVersions = null;
            }

            if (null != m_hCurrentDevicePath)
            {
                m_hCurrentDevicePath = null;
            }

            if (null != m_hlstDevicePaths)
            {
                m_hlstDevicePaths = null;
            }

            // The native path string is freed with the C runtime free and then set to null, so a
            // second dispose skips it.
            if (null != Module1.pchDevicePathSelectedForUpgrade)
            {
                Module1.free(Module1.pchDevicePathSelectedForUpgrade);
                Module1.pchDevicePathSelectedForUpgrade = null;
            }

            // The three worker threads are aborted last, after the objects they use have been
            // disposed.
            m_hACUpdateThread.Abort();
            m_hDECTUpdateThread.Abort();
            m_hFWVersionThread.Abort();
        }

        #endregion DISPOSE INTERFACE.


        #region Public function definitions.

        //! Provides an instance of this class.
        public static CDWAdapterImpl getInstance(Object f_hListener)
        {

            // Lazy singleton. f_hListener is used only when the first instance is created; later
            // calls return that instance and ignore the argument.
            if (null == CDWAdapterImpl.m_hActiveInstance)
            {
                CDWAdapterImpl.m_hActiveInstance = new CDWAdapterImpl(f_hListener);
            }

            return CDWAdapterImpl.m_hActiveInstance;
        }

        //! Stops FWU Proccess.
        public virtual Boolean stop()
        {
            // Every path through stop returns this value, so the result is always true.
            const Boolean l_boRetVal = true;

            writeToLog("DWAdapterImpl::CDWAdapterImpl::stop");

            // Stops the whole-update timer directly. It then posts MSG_FWU_TIMER_CLEAR so that
            // WndProc disables the undocked check on the window's thread.
            m_hUpdateTimer.Stop();

            DWAdapterImpl.Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_TIMER_CLEAR, 0, 0);
            // Clears the dual-SP flag for the next session.
            DWAdapterImpl.Module1.m_boIsDualSPSupportedFirmware = false;

            // The engine is released through IDisposable only if it implements that interface. The
            // field is set to null either way, so later code sees no engine.
            if (null != m_hFWUClass)
            {
              writeToLog("Deinitialize FWU COM server");

              IDisposable l_hDispose = m_hFWUClass as IDisposable;
              if (null != l_hDispose)
              {
                  l_hDispose.Dispose();
              }

              m_hFWUClass = null;
            }


            if (null != m_hStrHeadsetFile)
            {
              m_hStrHeadsetFile = null;
            }

            if (null != m_hStrBaseStationFile)
            {
              m_hStrBaseStationFile = null;
            }


            if (null != m_hUpdateInfo)
            {
              m_hUpdateInfo.Dispose();
              m_hUpdateInfo = null;
            }


            // HID IO is closed and Module1.pz is reset before notification handling ends. After
            // that, any leftover FwuApi process is killed.
            writeToLog("Terminate HID IO and Notify");
            DWAdapterImpl.Module1.HidIoTerminate(DWAdapterImpl.Module1.pz);
            DWAdapterImpl.Module1.pz = 0;
            DWAdapterImpl.Module1.HidNotifyTerminate();

            killFWUApiProcess();

            if (true == m_boHeadsetWritingStarted)
            {
                m_boHeadsetWritingStarted = false;
            }

            return l_boRetVal;
        }

        
        //! Returns the FW version.
        public virtual Dictionary<String,String> getFWVersion(String f_hStrDevicePath)
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: Begin");
            writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersionf_hStrDevicePath Jordan :" + f_hStrDevicePath);
            // Looks up the lowercased path, so callers may pass any letter case. A missing map, a
            // null path or an unknown path all fall back to m_hFWVersion.
            if (null != m_hDictOfProductVersions)
            {
              if (null != f_hStrDevicePath)
              {
                  if (true == m_hDictOfProductVersions.ContainsKey(f_hStrDevicePath.ToLower()))
                  {
                      writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: end1");
                      return m_hDictOfProductVersions[f_hStrDevicePath.ToLower()];
                  }
                  else
                  {
                      writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: end11");
                      return m_hFWVersion;
                  }
              }
              else
              {
                  writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: end11");
              
                  return m_hFWVersion;
              }
            }

            writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: end2");
            return m_hFWVersion;
        }

        //! Returns the FW version.
        public virtual Dictionary<String, String> getFWVersion()
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: Begin");
            if (null != m_hDictOfProductVersions)
            {
                // Uses m_hCurrentDevicePath as it is stored, already lowercased by
                // initiateReadFWVersion. With no current device, the fallback map is returned.
                if ((null != m_hCurrentDevicePath) && (true == m_hDictOfProductVersions.ContainsKey(m_hCurrentDevicePath)))
                {
                    writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: end1");
                    return m_hDictOfProductVersions[m_hCurrentDevicePath];
                }
                else
                {
                    writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: end11");
                    return m_hFWVersion;
                }
            }

            writeToLog("DWAdapterImpl::CDWAdapterImpl::getFWVersion: end2");
             return m_hFWVersion;
        }

        //! Returns the 4 byte ASCII PIN code.
        public virtual Byte[] getPIN()
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::getPIN");
            return m_hPIN;
        }


        //! Initiates the read for FW versions.
        public virtual Boolean initiateReadFWVersion(List<String> f_hlstDevicePaths)
        {
            Int32 l_nTotalConnectedDevices=0,l_nDevicePathListCount;
            Boolean l_boRetVal=false;

            writeToLog("Initiate Read");
            l_nTotalConnectedDevices = f_hlstDevicePaths.Count;
            l_nDevicePathListCount = m_hlstDevicePaths.Count;

            // The version semaphore is released only when the device supports feature reports and
            // m_boFWVersionLocked is set. That is the only case in which the method returns true.
            if (true == m_boFEDevicePresent)
            {
              writeToLog("Device supports features");

              if (true == m_boFWVersionLocked)
              {
                writeToLog("Release FW version semaphore");
                m_hFWVersionLock.Release();
                l_boRetVal = true;
              }
            }


            // The last path in the list becomes the current device: for the list [p1, P2] it
            // becomes "p2". An empty list leaves the previous current device in place.
            if (l_nTotalConnectedDevices > 0)
            {
                if (null != m_hCurrentDevicePath)
                    m_hCurrentDevicePath = null;
              m_hCurrentDevicePath = f_hlstDevicePaths[l_nTotalConnectedDevices - 1].ToLower();
            }


            return l_boRetVal;
        }

        //! Initiates the read for FW versions for Mnaully cheking for upgrade scenario.
        public Boolean initiateReadFWVersionForMnuallyCheckForUpgrade(List<String> f_hlstDevicePaths)
        {
            Int32 l_nTotalConnectedDevices = 0, l_nDevicePathListCount, l_nSleepCount;
            Boolean l_boRetVal = false;

            writeToLog("Initiate Read");
            l_nTotalConnectedDevices = f_hlstDevicePaths.Count;
            l_nDevicePathListCount = m_hlstDevicePaths.Count;
            // Batch case: more than one device is tracked and the caller passes at least as many
            // paths. Two tracked and two given takes this branch; one tracked and three given
            // falls through to the single-device branch below.
            if (l_nDevicePathListCount > 1 && l_nTotalConnectedDevices >= l_nDevicePathListCount)
            {
                l_nSleepCount = 0;
                // Polls once per second until the version thread has set m_boFWVersionLocked. The
                // number of waits is only logged.
                while (false == m_boFWVersionLocked)
                {
                    Module1.Sleep(1000);
                    l_nSleepCount++;
                }

                writeToLog("l_nSleepCount = " + l_nSleepCount);
            
                // Reads each tracked path's version directly on this thread instead of releasing
                // the semaphore, so this branch returns false.
                foreach(String l_hDevicePath in m_hlstDevicePaths)
                {
                    readFWVersion(l_hDevicePath);
                }
            }
            else
            {
                // Same single-device handling as initiateReadFWVersion: a conditional semaphore
                // release, then the last given path becomes current.
                if (true == m_boFEDevicePresent)
                {
                    writeToLog("Device supports features");

                    if (true == m_boFWVersionLocked)
                    {
                        writeToLog("Release FW version semaphore");
                        m_hFWVersionLock.Release();
                        l_boRetVal = true;
                    }
                }


                if (l_nTotalConnectedDevices > 0)
                {
                    if (null != m_hCurrentDevicePath)
                        m_hCurrentDevicePath = null;
                    m_hCurrentDevicePath = f_hlstDevicePaths[l_nTotalConnectedDevices - 1].ToLower();
                }

            }
            return l_boRetVal;
        }

        //! Enables reading of FW versions.
        public virtual void enableReadFWVersion()
        {
            m_boReadFWVersion = true;
        }

        //! Disables reading of FW versions.
        public virtual void disableReadFWVersion()
        {
            m_boReadFWVersion = false;
		}
		
		//! Returns the number of steps involved for FWU.
        public virtual Int32 getNumOfFWUSteps(String f_hStrUSBPath)
        {
            const Boolean l_boTrue = true;
            // Three steps by default, and a paired headset adds three more. A path mapped to true
            // gives 6; an unknown path or one mapped to false gives 3. The path is lowercased to
            // match the keys.
            Int32 l_nNumOfSteps = 3;

            if (l_boTrue == m_hDictOfPairedStatus.ContainsKey(f_hStrUSBPath.ToLower()))
            {
                if (l_boTrue == m_hDictOfPairedStatus[f_hStrUSBPath.ToLower()])
                {
                    // 3 More steps for IR In pairing.
                    l_nNumOfSteps = 3 + 3;
                }
            }

            return l_nNumOfSteps;
        }


        public virtual Int32 getNumOfFWUSteps()
        {
            // Same count for m_hCurrentDevicePath, which is already lowercase.
            const Boolean l_boTrue = true;
            Int32 l_nNumOfSteps = 3; 

            if (l_boTrue == m_hDictOfPairedStatus.ContainsKey(m_hCurrentDevicePath))
            {
                if (l_boTrue == m_hDictOfPairedStatus[m_hCurrentDevicePath])
                {
                    // 3 More steps for IR In pairing.
                    l_nNumOfSteps = 3 + 3;
                }
            }

            return l_nNumOfSteps;
        }


        //! Check for the version of connected headset. 
        //! Only on demand from user through FWU Tool 
        public virtual Boolean pingHeadsetForFirmwareVersion(List<String> f_hlstDevicePaths)
        {
          Boolean l_boRetVal = false;
        
          // Returns true only when initiateReadFWVersion released the version semaphore.
          l_boRetVal = initiateReadFWVersion(f_hlstDevicePaths);
          
          return l_boRetVal;
        }
		
		//! Sets the status to allow downgrade.
        public virtual void setCanDowngrade(Boolean f_boDowngradeAccess)
        {
			m_boCanDowngrade = f_boDowngradeAccess;
        }

        //! Checks if the device is B2 or B3.
        public virtual Boolean isBTROMDevice(String f_hStrDevicePath)
        {
            // Always false; the path is not examined.
            Boolean l_boRetVal = false;
            return l_boRetVal;   
        }

        public virtual String getPathOfDevice()
        {
            const String l_hEmptyString = "";

            return l_hEmptyString;
        }

        public virtual String getNameOfDevice()
        {
            const String l_hEmptyString = "";

            return l_hEmptyString;
        }

        //! Returns the name of the headset.
        public virtual String getNameOfHeadset()
        {
            const String l_hEmptyString = "";

            return l_hEmptyString;
        }

        //! Writes the given message into the log file.
        public void writeToLog(String f_hStrMessage)
        {
            // Drops the message when there is no log manager or the text is null, so callers need
            // no checks of their own.
            if ((null != m_hLogManager) && (null != f_hStrMessage))
            {
                m_hLogManager.writeLog(LogTypes.LOG_TYPE_INFO, f_hStrMessage);
            }
        }

        //! Notify the application on occurrence of a FW update event
        public void sendEvent(FWUEvents f_eEvent, Int32 f_nCurrentStepNum, UInt32 f_unPercentComplete)
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::sendEvent");

            // Copies the listener to a local before the null check, so the call uses the same
            // reference that was checked.
            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
              l_hListener.handleFWUEvents(m_eAdapterID, f_eEvent, f_nCurrentStepNum, f_unPercentComplete);
            }
        }

        public void manageStateOnUptodate(UInt32 f_nDevice)
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::manageStateOnUptodate");
            //  Check for Up to date case.
            if (f_nDevice == BASE_STATION_INDEX)
            {
                m_boBaseUpToDate = true;
            }
            else if (f_nDevice == HEADSET_INDEX)
            {
                m_boHeadsetUpToDate = true;
            }
            

            // Posts MSG_DEVICE_UPDATE_FEATURE once every part named by m_ePart is up to date, and
            // WndProc then calls updateFeature. With BOTH_PARTS and only the base done, nothing is
            // posted until the headset also reports up to date.
            if ((true == m_boBaseUpToDate) && (m_hUpdateInfo.m_ePart == FWUPart.FEATURE_UPDATE_FIRMWARE_PART_BASE_STATION))
            {
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPDATE_FEATURE, 0, 0);
            }
            else if ((true == m_boHeadsetUpToDate) && (m_hUpdateInfo.m_ePart == FWUPart.FEATURE_UPDATE_FIRMWARE_PART_HEADSET))
            {
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPDATE_FEATURE, 0, 0);
            }
            else if ((true == m_boBaseUpToDate) && (true == m_boHeadsetUpToDate) &&
                     (m_hUpdateInfo.m_ePart == FWUPart.FEATURE_UPDATE_FIRMWARE_BOTH_PARTS))
            {
                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_DEVICE_UPDATE_FEATURE, 0, 0);
            }
        }

        public void manageStateWhenHsNotDockedOnBaseStation()
        {
            // Clears the undocked check, then sets m_boIsHsDetectedUndocked before posting
            // MSG_FWU_COMPLETE. That order means the updateComplete run by WndProc reports
            // FWU_COMPLETED_UNDOCKED.
            writeToLog("stopping timer which was started to check headset is docked or not");
            Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_TIMER_CLEAR, 0, 0);
            m_boIsHsDetectedUndocked = true;
            Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_COMPLETE, 0, 0);
        }

        //! Adds a device.
        public virtual void addDevicePath(String f_hStrDevicePath)
        {
          // Null paths are ignored. The path is stored exactly as given, without lowercasing.
          if (null == f_hStrDevicePath)
          {
            return;
          }

          List<String> l_hlstDevicePath = m_hlstDevicePaths;
          if (null != l_hlstDevicePath)
          {
              // The list's monitor guards the add against a concurrent removeDevicePath.
              Monitor.Enter(l_hlstDevicePath);
              
              m_hlstDevicePaths.Add(f_hStrDevicePath);

              Monitor.Exit(m_hlstDevicePaths);
          }
        }

        //! Removes a device.
        public virtual void removeDevicePath(String f_hStrDevicePath)
        {
          if (null == f_hStrDevicePath)
          {
            return;
          }

          List<String> l_hlstDevicePath = m_hlstDevicePaths;
          if (null != l_hlstDevicePath)
          {
              Monitor.Enter(l_hlstDevicePath);
              
              // Removes the exact string from the list and the version maps, but the lowercased
              // form from the paired-status map, matching how each one is keyed.
              m_hlstDevicePaths.Remove(f_hStrDevicePath);

              Monitor.Exit(m_hlstDevicePaths);

              // Each map is locked on its own object and released before the next one is taken, so
              // only one lock is held at a time.
              Monitor.Enter(m_hDictBaseStnVersions);
              m_hDictBaseStnVersions.Remove(f_hStrDevicePath);
              Monitor.Exit(m_hDictBaseStnVersions);

              Monitor.Enter(m_hDictHsVersions);
              m_hDictHsVersions.Remove(f_hStrDevicePath);
              Monitor.Exit(m_hDictHsVersions);

              Monitor.Enter(m_hDictOfPairedStatus);
              m_hDictOfPairedStatus.Remove(f_hStrDevicePath.ToLower());
              Monitor.Exit(m_hDictOfPairedStatus);
          }
        }

        //! Not used.
        public virtual void removeHeadsetAtThisPath(String f_hStrPath)
        {
        }

        //! Not used.
        public virtual void retrieveUSBPathOfImmediateDevice(String f_hStrPath)
        {
        }

        public void setRDModeValue(Boolean f_boRDModeState)
        {
            m_boRDMode = f_boRDModeState;
        }

        public void setFWFileExistInRD( Boolean f_boHSFileExist, Boolean f_boBSFileExist )
        {
            m_boHSFileExist = f_boHSFileExist;
            m_boBSFileExist = f_boBSFileExist;
        }

        public Boolean checkIfHeadsetPaired()
        {
            // A missing entry counts as not paired.
            if (true == m_hDictOfPairedStatus.ContainsKey(m_hCurrentDevicePath))
            {
                return m_hDictOfPairedStatus[m_hCurrentDevicePath];
            }
            return false;
        }

        public void setSimpleModeFlag(Boolean f_boSimpleUpdateMode)
        {
            m_boSimpleUpdateMode = f_boSimpleUpdateMode;
        }
        #endregion

        #region Device Event Handlers
        //! Upgrade progress event processor.
        private void upgradeProgress(UInt32 f_nDevice, FwuApi.DeviceProgressType f_eProgress, UInt32 f_nPercentage)
        {
            // The step stays 0 for check progress, for unknown progress kinds and for unknown
            // device numbers, and that 0 is what m_nUpgradeProgressStep holds afterwards.
            Int32 l_nStep = 0;
            const Boolean l_boTrue = true;

            String l_hStrString;


            switch (f_eProgress)
            {
                case FwuApi.DeviceProgressType.DCHECK:
                    l_hStrString = String.Format("Device {0} : Checking {1} %", f_nDevice, f_nPercentage.ToString());
                    break;

                case FwuApi.DeviceProgressType.DWRITE:
                    l_hStrString = String.Format("Device {0} : Writing {1} %", f_nDevice, f_nPercentage.ToString());

                    // Writing reports step 1 for the base station and step 4 for the headset. Any
                    // other device number leaves the switch at the break below, and no event is
                    // sent.
                    if (f_nDevice == BASE_STATION_INDEX)
                    {
                        l_nStep = STEP_WRITE_BASE;
                    }
                    else if (f_nDevice == HEADSET_INDEX)
                    {
                        // Running progressbar is switched off when headset writing begins
                        if (f_nPercentage == 0)
                        {
                            IFWUEventListener l_hListener = m_hListener;
                            if (null != l_hListener)
                            {
                                l_hListener.manageRunningProgBarInFWUDisp(false);
                            }
                        }
                        l_nStep = STEP_WRITE_HEADSET;
                        // Any headset write above 0 % clears the undocked check if it is running.
                        // It also sets m_boHeadsetWritingStarted, which stops upgradeStatus from
                        // starting the check again.
                        if (f_nPercentage > 0)
                        {
                            if(l_boTrue == m_boHsUnDockedCheckTimerStarted)
                            {
                                writeToLog("upgradeProcess: stopping timer as writing into headset is started");
                                Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_TIMER_CLEAR, 0, 0);
                            }
                            m_boHeadsetWritingStarted = true;
                        }
                    }
                    else
                    {
                        break;
                    }
                    sendEvent(FWUEvents.FWU_PROGRESS_MESSAGE, l_nStep, f_nPercentage);
                    break;

                case FwuApi.DeviceProgressType.DVERIFY:
                    l_hStrString = String.Format("Device {0} : Verifying {1} %", f_nDevice, f_nPercentage.ToString());

                    if (f_nDevice == BASE_STATION_INDEX)
                    {
                        l_nStep = STEP_VERIFY_BASE;
                    }
                    else if (f_nDevice == HEADSET_INDEX)
                    {
                        l_nStep = STEP_VERIFY_HEADSET;
                    }
                    else
                    {
                        break;
                    }

                    // Verify progress goes out with step 2 for the base and step 5 for the
                    // headset.
                    sendEvent(FWUEvents.FWU_VERIFY_MESSAGE, l_nStep, f_nPercentage);
                    // Running progressbar is switched on once verify is finished
                    if (f_nPercentage == 100)
                    {
                        // At 100 % the step moves on, base 2 → 3 and headset 5 → 6
                        // (STEP_UPDATE_FINISHED), and FWU_COMPLETED_PERCENTAGE_UPDATE is sent with
                        // that step and the value 1. Finishing the headset clears
                        // m_boHeadsetWritingStarted.
                        l_nStep = l_nStep + 1;
                        IFWUEventListener l_hVerifyListener = m_hListener;
                        if (null != l_hVerifyListener)
                        {
                            l_hVerifyListener.manageRunningProgBarInFWUDisp(l_boTrue);
                        }
                        sendEvent(FWUEvents.FWU_COMPLETED_PERCENTAGE_UPDATE, l_nStep, 1);
                        if (f_nDevice == HEADSET_INDEX)
                        {
                            m_boHeadsetWritingStarted = false;
                        }
                    }
                    break;

                default:
                    l_hStrString = String.Format("Device {0} : Unknown: {1}", f_nDevice, f_eProgress.ToString());

                    break;
            }

            // Stored after the switch, so after a headset verify at 100 % this holds 6, and later
            // base-station status does not start the undocked check.
            m_nUpgradeProgressStep = l_nStep;
            writeToLog("upgradeProgress: " + l_hStrString);
        }

        //! Upgrade status event handler.
        private void upgradeStatus(UInt32 f_nDevice, FwuApi.DeviceStatusType f_eStatus)
        {
            String l_hStrString;

            // For most statuses the switch only builds the log text. DCS_UPTODATE moves the update
            // state on, and a headset DCS_BLOCKED may end the update as undocked.
            switch (f_eStatus)
            {
                case FwuApi.DeviceStatusType.DCS_UPTODATE:
                    l_hStrString = String.Format("Device {0} : Up to date", f_nDevice);

                    manageStateOnUptodate(f_nDevice);
                    break;

                case FwuApi.DeviceStatusType.DCS_NO_FILES_FOUND:
                    l_hStrString = String.Format("Device {0} : No files found", f_nDevice);
                    break;

                case FwuApi.DeviceStatusType.DCS_NO_FILES_MATCHING:
                    l_hStrString = String.Format("Device {0} : No files matching", f_nDevice);
                    break;

                case FwuApi.DeviceStatusType.DCS_UPDATE_PENDING:
                    l_hStrString = String.Format("Device {0} : Update pending", f_nDevice);
                    if (f_nDevice == HEADSET_INDEX)
                        l_hStrString = l_hStrString + " Base station upgrde status = " + m_eBaseStationUpgrdStatus.ToString();
                    break;

                case FwuApi.DeviceStatusType.DCS_UPDATE_IN_PROGRESS:
                    l_hStrString = String.Format("Device {0} : Update in progress", f_nDevice);
                    break;

                case FwuApi.DeviceStatusType.DCS_NO_DEVICE:
                    l_hStrString = String.Format("Device {0} : No Device", f_nDevice);
                    break;

                case FwuApi.DeviceStatusType.DCS_NO_RESPONSE:
                    l_hStrString = String.Format("Device {0} : No response", f_nDevice);
                    break;

                case FwuApi.DeviceStatusType.DCS_UNKNOWN:
                    l_hStrString = String.Format("Device {0} : DCS Unknown", f_nDevice);
                    if (f_nDevice == HEADSET_INDEX)
                        l_hStrString = l_hStrString + " Base station upgrde status = " + m_eBaseStationUpgrdStatus.ToString();
                    break;

                case FwuApi.DeviceStatusType.DCS_NO_CAPABILITY:
                    l_hStrString = String.Format("upgradeStatus: Device {0} : No capability", f_nDevice);
                    break;

                case FwuApi.DeviceStatusType.DCS_BLOCKED:
                    l_hStrString = String.Format("Device {0} : DCS_BLOCKED", f_nDevice);
                    if (f_nDevice == HEADSET_INDEX)
                    {
                        l_hStrString = l_hStrString + " Base station upgrde status = " + m_eBaseStationUpgrdStatus.ToString();
                        // A blocked headset counts as undocked when the base is already up to
                        // date, or when no base file matched and the previous headset status is
                        // DCS_MAX. m_eHeadsetUpgrdStatus still holds the previous headset report
                        // here, because it is updated after the switch.
                        if ((m_eBaseStationUpgrdStatus == FwuApi.DeviceStatusType.DCS_UPTODATE) ||
                            ((m_eBaseStationUpgrdStatus == FwuApi.DeviceStatusType.DCS_NO_FILES_MATCHING) && (m_eHeadsetUpgrdStatus == FwuApi.DeviceStatusType.DCS_MAX)))
                        {
                            writeToLog("upgradeStatus: calling manageStateWhenHsNotDockedOnBaseStation() on particular condition");
                            writeToLog("\nupgradeStatus: BS upgrade status : " + m_eBaseStationUpgrdStatus.ToString());
                            writeToLog("\nupgradeStatus: HS upgrade status : " + m_eHeadsetUpgrdStatus.ToString());
                            // The listener is told first, and then the update is closed through
                            // manageStateWhenHsNotDockedOnBaseStation.
                            m_hListener.setUndockedStatusOfDWOHeadset(true);
                            manageStateWhenHsNotDockedOnBaseStation();
                        }
                    }
                    break;

                case FwuApi.DeviceStatusType.DCS_MAX:
                    l_hStrString = String.Format("Device {0} : DCS_MAX", f_nDevice);
                    if (f_nDevice == HEADSET_INDEX)
                        l_hStrString = l_hStrString + " Base station upgrde status = " + m_eBaseStationUpgrdStatus.ToString();
                    break;

                default:
                    l_hStrString = String.Format("Device {0} : Unknown DCS value", f_nDevice);
                    if (f_nDevice == HEADSET_INDEX)
                        l_hStrString = l_hStrString + " Base station upgrde status = " + m_eBaseStationUpgrdStatus.ToString();
                    break;
            }

            // Statuses are stored only after the switch, so the checks above see the values from
            // earlier callbacks.
            if (f_nDevice == BASE_STATION_INDEX)
            {
                m_eBaseStationUpgrdStatus = f_eStatus;

                // Starts the three-minute undocked check when the base has nothing to write,
                // either because no file matched or because it is up to date. This happens only if
                // headset writing has not begun and the update is not finished: base DCS_UPTODATE
                // at step 0 starts it, and the same status at step 6 does not.
                if ((false == m_boHeadsetWritingStarted) &&
                    (STEP_UPDATE_FINISHED != m_nUpgradeProgressStep))
                {
                    if (FwuApi.DeviceStatusType.DCS_NO_FILES_MATCHING == f_eStatus)
                    {
                        writeToLog("upgradeStatus: starting timer as DCS_NO_FILES_MATCHING found for base-station");
                        Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_TIMER_START, 0, 0);
                    }
                    else if (FwuApi.DeviceStatusType.DCS_UPTODATE == f_eStatus)
                    {
                        writeToLog("upgradeStatus: starting timer as DCS_UP_TO_DATE found for base-station");
                        Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_TIMER_START, 0, 0);
                    }
                }
            }
            else if (f_nDevice == HEADSET_INDEX)
            {
                m_eHeadsetUpgrdStatus = f_eStatus;
                // A headset reported as up to date ends the undocked check.
                if (FwuApi.DeviceStatusType.DCS_UPTODATE == f_eStatus)
                {
                    writeToLog("upgradeStatus: stopping timer as DCS_UP_TO_DATE found for headset");
                    Module1.PostMessageW(m_hWnd, (UInt32)DWAdapterDefs.MessageType.MSG_FWU_TIMER_CLEAR, 0, 0);
                }
            }
            writeToLog("upgradeStatus : " + l_hStrString);
        }
        #endregion

        #region Device and update handlers
        //! Transmit report.
        private void transmitReport(Object f_oVariant)
        {
        }



        //! Device absent event handler.
        private unsafe void deviceAbsent(void* f_hHandle)
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::deviceAbsent");

            // Acts only while Module1.oy is nonzero and decrements it, so a repeated removal
            // message after it reaches 0 does nothing.
            if (0 != Module1.oy)
            {
                writeToLog("Device disconnected");

                Module1.oy--;

                // Closes HID IO, resets Module1.pz, sets Module1.DeviceHandle to -1 and marks the
                // headset as not paired before releasing the engine.
                Module1.HidIoTerminate(Module1.pz);
                Module1.pz = 0;

                Module1.DeviceHandle = -1;

                m_boHeadsetPaired = false;

                if (null != m_hFWUClass)
                {
                    IDisposable l_hDispose = m_hFWUClass as IDisposable;
                    if (null != l_hDispose)
                    {
                        l_hDispose.Dispose();
                    }
               
                    m_hFWUClass = null;
                }
            }

            return;
        }

        //! Find a file in a folder that has a substring in its the filename.
        private String findFile(String f_hStrPrefix, String f_hStrDir)
        {
            // Matches "<prefix>*.fwu" in the folder itself, without subfolders, and returns the
            // first entry GetFiles yields, or null if there is none. GetFiles promises no order,
            // so with several matches it is not fixed which one comes back; exceptions for a
            // missing folder reach the caller.
            DirectoryInfo l_hDir = new DirectoryInfo(f_hStrDir);
            String l_hStrSearchString = String.Format("{0}*.fwu", f_hStrPrefix);

            FileInfo[] l_hFileArray = l_hDir.GetFiles(l_hStrSearchString);
            foreach (FileInfo l_hFile in l_hFileArray)
            {
                return l_hFile.FullName;
            }

            return null;
        }

        //! Find list of files in a folder that has a substring in its the filename.
        private List<String> findFiles(String f_hStrPrefix, String f_hStrDir)
        {
            // Same pattern, but every full path is collected; the list is empty when nothing
            // matches.
            List<String> l_hList = new List<String>();
            DirectoryInfo l_hDir = new DirectoryInfo(f_hStrDir);
            String l_hStrSearchString = String.Format("{0}*.fwu", f_hStrPrefix);

            FileInfo[] l_hFileArray = l_hDir.GetFiles(l_hStrSearchString);
            foreach (FileInfo l_hFile in l_hFileArray)
            {
                l_hList.Add(l_hFile.FullName);
            }

            return l_hList;
        }

        //! Continues with the feature update once the firmware update is done:
        //! AC update if a PIN is given, else DECT update if a region is given, else completion.
        private void updateFeature()
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::updateFeature");

            // The PIN takes priority over the region. A region can still be handled after the AC
            // step, because WndProc checks it again when MSG_DEVICE_UPGRADE_COMPLETE arrives.
            CDWOFWUInfo l_hInfo = m_hUpdateInfo;
            if (null != l_hInfo.m_hArrayPIN)
            {
                updateAC();
            }
            else if (null != l_hInfo.m_hArrayRegion)
            {
                updateDECT();
            }
            else
            {
                updateComplete();
            }
        }

        //! Releases the thread waiting for the AC update process.
        private void updateAC()
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::updateAC");

            // Turns the running progress bar on and sends FWU_AC_START before releasing the AC
            // semaphore, so the listener gets the start event before the AC worker is let go.
            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
                l_hListener.manageRunningProgBarInFWUDisp(true);
            }
            sendEvent(FWUEvents.FWU_AC_START, 0, 0);    

            // The release happens only while m_boACUpdateLocked is set; otherwise the semaphore
            // count is left alone.
            if (true == m_boACUpdateLocked)
            {
                m_hACUpdateLock.Release();
            }
        }

        //! Releases the thread waiting for the DECT update process.
        private void updateDECT()
        {
            writeToLog("DWAdapterImpl::CDWAdapterImpl::updateDECT");

            // Same sequence as updateAC, but for the DECT semaphore; it sends the same
            // FWU_AC_START event.
            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
                l_hListener.manageRunningProgBarInFWUDisp(true); 
            }
            sendEvent(FWUEvents.FWU_AC_START, 0, 0);        
            
            if (true == m_boDECTUpdateLocked)
            {
                m_hDECTUpdateLock.Release();
            }
        }

        //! Notifies the application that FW upgrade is complete.
        private void updateComplete()
        {
            // Stops the whole-update timer first, so no timeout tick can follow the completion
            // event.
            m_hUpdateTimer.Stop();
            

            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
                l_hListener.manageRunningProgBarInFWUDisp(false);
            }

            // Reports FWU_COMPLETED_UNDOCKED when manageStateWhenHsNotDockedOnBaseStation marked
            // the headset as undocked, and FWU_COMPLETED otherwise; both carry 100.
            if (m_boIsHsDetectedUndocked)
            {
                sendEvent(FWUEvents.FWU_COMPLETED_UNDOCKED, 0, 100);
            }
            else
            {
                sendEvent(FWUEvents.FWU_COMPLETED, 0, 100);
            }


            // The log line is written in every case, but m_hFWVersionLock is released only while
            // m_boFWVersionLocked is set.
            writeToLog("Release FW version semaphore");
            if (m_boFWVersionLocked)
            {
                m_hFWVersionLock.Release();
            }
        }

        //! Handles the update timer.
        private void timerEventProcessor(Object f_hObject, EventArgs f_hEventArgs)
        {
            // Handles a whole-update timeout. It stops the timer so it fires once, turns the
            // running bar off and reports FWU_TIMEDOUT with 100, the same sequence WndProc runs
            // for MSG_DEVICE_UPGRADE_TIMEOUT.
            m_hUpdateTimer.Stop();
            writeToLog("Timer expired");

        
            IFWUEventListener l_hListener = m_hListener;
            if (null != l_hListener)
            {
                l_hListener.manageRunningProgBarInFWUDisp(false);
            }

            sendEvent(FWUEvents.FWU_TIMEDOUT, 0, 100);
        }

        //! Kills FWUApi.exe process.
        private void killFWUApiProcess()
        {
          Int32 l_nCount;
          Process[] l_aProcs = null;
          Process l_hProc = null;
          Exception l_hExcp = null;

          writeToLog("Killing FwuApi.exe");

          try
          {
              // Kills every process with the FwuApi name. An exception from any lookup or Kill
              // ends the loop and is logged, not rethrown, so stop carries on.
              l_aProcs = Process.GetProcessesByName(CFWUpdateStrings.FWU_API_PROCESS_NAME);

              for(l_nCount=0; l_nCount < l_aProcs.Length; l_nCount++)
              {
                l_hProc = l_aProcs[l_nCount];

                l_hProc.Kill();
              }
          }
          catch(Exception l_hException)
          {
            l_hExcp = l_hException;
            writeToLog("Exception: " + l_hExcp.Message);
          }
        }

        //! Gets the upgrade file having higher version
        //! than the firmware version of the connected device
        //! Used when multiple firmware files can be provided.
        private String getUpgradeFile(String f_hStrPrefix, String f_hStrDir, Version l_hOldVersion)
        {

            Version l_hNewVersion;
            String l_hStrVersion;
            Int32 l_nVersionIndex;
            String l_hStrUpgradeFile = String.Empty;

            String FWU_FILE_VERSION_INFORMATION_LIMITER = CFWUpdateStrings.FWU_FILE_VERSION_INFORMATION_LIMITER;
            // Returns null when no "<prefix>*.fwu" file exists, and an empty string when files
            // exist but none of them qualifies.
            List<String> l_hLstFiles = findFiles(f_hStrPrefix, f_hStrDir);

            if (l_hLstFiles.Count == 0)
            {
              return null;
            }

            foreach (String l_hStrFile in l_hLstFiles)
            {
                String l_hStrFilename = Path.GetFileNameWithoutExtension(l_hStrFile);

                writeToLog(String.Format("getUpgradeFile::Checking {0}", l_hStrFile));

                // The version is looked for in the name without its extension. Files whose name
                // lacks the limiter are skipped; otherwise the version text is everything after
                // the first occurrence of the limiter.
                l_nVersionIndex = l_hStrFilename.IndexOf(FWU_FILE_VERSION_INFORMATION_LIMITER);
                if (0 <= l_nVersionIndex)
                {
                    l_nVersionIndex = FWU_FILE_VERSION_INFORMATION_LIMITER.Length + l_nVersionIndex;

                    l_hStrVersion = l_hStrFilename.Substring(l_nVersionIndex);
                    writeToLog(String.Format("getUpgradeFile::Version {0}", l_hStrVersion));
                    

                #region VERSIONING

                    Int32 l_nFirstDecimal =
                    l_hStrVersion.IndexOf('.');

                    Int32 l_nLastDecimal =
                    l_hStrVersion.LastIndexOf('.');

                    // Brings the text into a form System.Version accepts: "1.5" → "1.5.0", "1.5.2"
                    // stays as it is, "15" → "0.15.0". Each parsed value is also kept in
                    // m_hVersion.
                    if (l_nFirstDecimal > 0)
                    {
                        if (l_nFirstDecimal == l_nLastDecimal)
                        {
                            l_hNewVersion = new Version(String.Format("{0}.0", l_hStrVersion));
                            m_hVersion = l_hNewVersion;

                        }
                        else
                        {
                            l_hNewVersion = new Version(String.Format("{0}", l_hStrVersion));
                            m_hVersion = l_hNewVersion;

                        }
                    }
                    else
                    {
                        l_hNewVersion = new Version(String.Format("0.{0}.0", l_hStrVersion));
                        m_hVersion = l_hNewVersion;

                    }

                #endregion

                    // With a device version of 1.2.0 and no downgrade, files ending in 1.1 and 1.3
                    // give 1.1.0, which is skipped, and 1.3.0, which is chosen. With downgrade
                    // allowed, any file is chosen while the same-version flag is clear, older or
                    // newer alike. A same-version file clears the flag and is skipped when there
                    // are several candidates; a single same-version file gives no choice, and the
                    // flag stays set.
                    if (l_hNewVersion.CompareTo(l_hOldVersion) == 0)
                    {
                        m_boIsSameFirmwareVersionFileProvided = true;
                    }

                    if (true == m_boCanDowngrade && true == m_boIsSameFirmwareVersionFileProvided && l_hLstFiles.Count > 1)
                    {
                       m_boIsSameFirmwareVersionFileProvided = false;
                       continue;
                    }
                    else if (true == m_boCanDowngrade && false == m_boIsSameFirmwareVersionFileProvided)
                    {
                        l_hStrUpgradeFile = l_hStrFile;
                    }
                    else if (l_hNewVersion.CompareTo(l_hOldVersion) > 0)
                    {
                        l_hStrUpgradeFile = l_hStrFile;
                        writeToLog("getUpgradeFile::Update available");
                    }

                    // Stops at the first chosen file, so earlier files in GetFiles order win.
                    if (!(String.IsNullOrEmpty(l_hStrUpgradeFile)))
                    {
                        break;
                    }
                }
            }
            return l_hStrUpgradeFile;
        }

        //! Checks if the headset is paired.
        //! 0x00 - Not Paired, 0x01 - Paired.
        private unsafe void checkAndUpdateHeadsetConnectedStatus(String f_hStrUSBPath)
        {
            Byte *l_hData;
            Byte l_byHighByte = 0;
            Byte l_byLowByte = 0;

            // Reads the eight-byte DECT status feature report through m_hFeatureUpdate into a
            // buffer obtained from Module1.aeb.
            l_hData = (Byte*) Module1.aeb( DECT_STATUS_LENGTH );
            if (m_hFeatureUpdate.GetFeature(DECT_STATUS_FEATURE_ID, DECT_STATUS_LENGTH, l_hData) == true)
            {
                // Bytes 3 and 2 are printed as four hex digits, high byte first, and atoi then
                // reads that text as a decimal number. Byte 3 = 0x01 and byte 2 = 0x00 give
                // "0100", which is 100, so the headset counts as paired; both bytes zero give
                // "0000", which is 0.
                l_byHighByte = *(Byte*)(l_hData + 3);
        
                l_byLowByte = *(Byte*)(l_hData + 2);
 
                IntPtr l_pHandle = Marshal.StringToHGlobalAnsi(String.Format("{0:X2}{1:X2}", l_byHighByte, l_byLowByte));
                Int32 l_PairingStatus = Module1.atoi((SByte*)l_pHandle.ToPointer());
                Marshal.FreeHGlobal(l_pHandle);

                // Only ever stores true, and it stores it for m_hCurrentDevicePath rather than for
                // the argument. A zero result or a failed read leaves the stored entry as it was.
                if (l_PairingStatus > 0)
                {
                    m_hDictOfPairedStatus[m_hCurrentDevicePath] = true;
                }
            }
        }

        //! Checks if the given headset/AGTerm is connected.
        //! 0x00 - Disconnected 0x01 - Connected
        private unsafe Boolean isHeadsetAtThisPathConnected(String f_hStrUSBPath)
        {

            const Boolean l_boTrue = true;
            Byte *l_hData;
            Byte l_byHighByte = 0;
            Byte l_byLowByte = 0;

            l_hData = (Byte*) Module1.aeb( DECT_STATUS_LENGTH );
            // Decodes the report the same way as checkAndUpdateHeadsetConnectedStatus, but reads
            // it from the given path and returns the result instead of storing it; a failed read
            // returns false.
            if (m_hFeatureUpdate.GetFeature(f_hStrUSBPath, DECT_STATUS_FEATURE_ID, DECT_STATUS_LENGTH, l_hData) == true)
            {
                l_byHighByte = *(Byte*)(l_hData + 3);
        
                l_byLowByte = *(Byte*)(l_hData + 2);
 
                IntPtr l_pHandle = Marshal.StringToHGlobalAnsi(String.Format("{0:X2}{1:X2}", l_byHighByte, l_byLowByte));
                Int32 l_Pairingstatus = Module1.atoi((SByte*)l_pHandle.ToPointer());
                Marshal.FreeHGlobal(l_pHandle);

                if (l_Pairingstatus > 0)
                {                 	
                    return l_boTrue;                    
                }                
            }            
            return !(l_boTrue);
        }
        #endregion
        
        #region MESSAGE HANDLER
        //! Message handler.
        protected override void WndProc(ref Message f_mMsg)
        {
            DWAdapterDefs.MessageType l_eMessageType;
            IntPtr l_pW = f_mMsg.WParam;

            // For the device and report messages, wParam is passed on as a pointer and lParam as a
            // UInt32; the other messages ignore both.
            UInt32 l_nW = (UInt32)l_pW.ToInt32();
            IntPtr l_pL = f_mMsg.LParam;

            Int32 l_nL = (Int32)l_pL.ToInt32();
            l_eMessageType = (DWAdapterDefs.MessageType)(f_mMsg.Msg);


            switch (l_eMessageType)
            {
                case MessageType.MSG_DEVICE_REMOVED:
                    writeToLog("DWAdapter : WndProc : DEVICE Absent");
                    deviceAbsent((void*)l_nW);
                    break;

                case MessageType.MSG_DEVICE_ARRIVED:
                    writeToLog("DWAdapter : WndProc : DEVICE Present");
                    devicePresent((void*)l_nW, (UInt32)l_nL);
                    break;

                case MessageType.MSG_RX_REPORT:
                    RxReport((void*)l_nW, (UInt32)l_nL);
                    break;
                    
                // Posted by manageStateOnUptodate once the requested parts are up to date.
                case MessageType.MSG_DEVICE_UPDATE_FEATURE:
                    updateFeature();
                    break;
                    
                case MessageType.MSG_DEVICE_UPGRADE_STARTED:
                    sendEvent(FWUEvents.FWU_PROGRESS_MESSAGE, 0, 100);
                    break;
                    
                case MessageType.MSG_DEVICE_UPGRADE_PROGRESS:
                    sendEvent(FWUEvents.FWU_VERIFY_MESSAGE, 0, 100);
                    break;
                    
                case MessageType.MSG_DEVICE_UPGRADE_TIMEOUT:
                    m_hUpdateTimer.Stop();

                    IFWUEventListener l_hListener1 = m_hListener;
                    if (null != l_hListener1)
                    {
                        l_hListener1.manageRunningProgBarInFWUDisp(false);
                    }

                    sendEvent(FWUEvents.FWU_TIMEDOUT, 0, 100);

                    break;

                // After this message only the DECT step can follow; without a region the update
                // completes.
                case MessageType.MSG_DEVICE_UPGRADE_COMPLETE:
                    {
                        if (null != m_hUpdateInfo.m_hArrayRegion)
                        {
                            updateDECT();
                        }
                        else
                        {
                            updateComplete();
                        }
                        break;
                    }


                case MessageType.MSG_FWU_COMPLETE:
                    updateComplete();
                    break;

                case MessageType.MSG_FWU_ERROR:
                    sendEvent(FWUEvents.FWU_ERROR, 0, 0);
                    break;

                // Disposes any existing check timer and creates a new one, so every start restarts
                // the full three-minute wait. A Windows Forms timer ticks on the thread whose
                // message loop created it, which here is this window's thread.
                case MessageType.MSG_FWU_TIMER_START:
                    if (null != m_hHsUnDockedCheckTimer)
                    {
                        m_hHsUnDockedCheckTimer.Dispose();
                        m_hHsUnDockedCheckTimer = null;
                    }
                    m_hHsUnDockedCheckTimer = new System.Windows.Forms.Timer();
                    m_hHsUnDockedCheckTimer.Interval = HS_UNDOCKED_CHECK_INTERVAL;
                    m_hHsUnDockedCheckTimer.Tick += new EventHandler(hsUnDockedTimer_Tick);
                    m_hHsUnDockedCheckTimer.Start();
                    m_boHsUnDockedCheckTimerStarted = true;
                    break;

                // Only disables the timer and clears the started flag; the timer object stays
                // until the next start replaces it.
                case MessageType.MSG_FWU_TIMER_CLEAR:
                    if ((null != m_hHsUnDockedCheckTimer) && (true == m_hHsUnDockedCheckTimer.Enabled))
                    {
                        m_hHsUnDockedCheckTimer.Enabled = false;
                        m_boHsUnDockedCheckTimerStarted = false;
                    }
                    break;
                    
                case MessageType.MSG_FWU_COMPLETE_HS_UNDOCKED:
                    sendEvent(FWUEvents.FWU_HS_DETECTED_UNDOCKED, 0, 0);
                    break;

                default:
                    {
                        // Messages not handled above go to the base window procedure.
                        base.WndProc(ref f_mMsg);
                            break;
                    }
            }
        }
        #endregion

        #region NEW THREAD
        //! Calls the function to wait till headset gets docked.
        private unsafe void hsUnDockedTimer_Tick(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
           
            // The timer is not stopped here. manageStateWhenHsNotDockedOnBaseStation posts
            // MSG_FWU_TIMER_CLEAR, which disables the timer before its next three-minute tick.
            writeToLog("hsUnDockedTimer_Tick: " + "calling manageStateWhenHsNotDockedOnBaseStation() on timer hit");
            manageStateWhenHsNotDockedOnBaseStation();
            
        }
            #endregion NEW THREAD

        #region NEW METHODS
        private Version getDualSPSupportedVersion()
        {
            // A fixed version string that goes through the same normalisation as firmware file
            // names, so it compares on equal terms with versions parsed from those names.
            const String l_hStrDualSPSupportVersion = "0141";
            Version l_hDualSPVersion;
            Int32 l_nFirstDecimal =  l_hStrDualSPSupportVersion.IndexOf('.');

            Int32 l_nLastDecimal =  l_hStrDualSPSupportVersion.LastIndexOf('.');

            if (l_nFirstDecimal > 0)
            {
                if (l_nFirstDecimal == l_nLastDecimal)
                {
                    l_hDualSPVersion = new Version(String.Format("{0}.0", l_hStrDualSPSupportVersion));
                }
                else
                {
                    l_hDualSPVersion = new Version(String.Format("{0}", l_hStrDualSPSupportVersion));
                }
            }
            else
            {
                l_hDualSPVersion = new Version(String.Format("0.{0}.0", l_hStrDualSPSupportVersion));
            }
            
            return l_hDualSPVersion;
        }

        private void getVersionFromFirmwareUpgradeFile(String f_hStrFileName, ref Version f_hVersion)
        {
            String l_hStrVersion;
            Int32 l_nVersionIndex, l_nFirstDecimal;

            // Parses the same way as getUpgradeFile but writes the result to f_hVersion. Pass the
            // name without its extension, because everything after the first occurrence of the
            // limiter becomes the version text.
            String FWU_FILE_VERSION_INFORMATION_LIMITER = CFWUpdateStrings.FWU_FILE_VERSION_INFORMATION_LIMITER;

            l_nVersionIndex = f_hStrFileName.IndexOf(FWU_FILE_VERSION_INFORMATION_LIMITER);
                                
            l_nVersionIndex = FWU_FILE_VERSION_INFORMATION_LIMITER.Length + l_nVersionIndex;

            l_hStrVersion = f_hStrFileName.Substring(l_nVersionIndex);
            writeToLog(String.Format("getUpgradeFile::Version {0}", l_hStrVersion));
                    

            #region VERSIONING

            l_nFirstDecimal = l_hStrVersion.IndexOf('.');

            Int32 l_nLastDecimal =
            l_hStrVersion.LastIndexOf('.');

            // Same normalisation as in getUpgradeFile: "2.7" → "2.7.0", "2.7.1" stays as it is,
            // "27" → "0.27.0".
            if (l_nFirstDecimal > 0)
            {
                if (l_nFirstDecimal == l_nLastDecimal)
                {
                    f_hVersion = new Version(String.Format("{0}.0", l_hStrVersion));
                }
                else
                {
                    f_hVersion = new Version(String.Format("{0}", l_hStrVersion));
                }
            }
            else
            {
                f_hVersion = new Version(String.Format("0.{0}.0", l_hStrVersion));
            }

            #endregion
        }
        #endregion NEW METHODS
    }
}
