/*
 * A Windows Forms window serves as a firmware update adapter for an audio HID device and reports
 * every step to an IFWUEventListener. getInstance creates one shared instance. Its constructor
 * stores the window handle in NativeMethods.ms_hAdapterWindow, so other threads can post messages
 * that WndProc turns into listener events on the window's thread. verifyUpdate copies the update
 * file path into a native buffer and checks the file with the SDK. It then posts START_UPDATE,
 * which starts the upgrade thread, or UPDATE_IS_IN_PROGRESS. Download progress goes through
 * callbackAction as step-2 percentages. After success or failure a version read is started again,
 * but only while enableReadFWVersion is in effect.
 */
using System;
using RalteRia;
using System.Collections.Generic;
using NorreTro;
using System.IO;
using USBCXDefines;
using System.Threading;
using System.Runtime.InteropServices;
using FWUInterface;
using TortaDex;
using System.Windows.Forms;
using System.Drawing;

namespace USBCXAdapter
{
    public partial class CUSBCXAdapter : Form, IFWUInterface
    {
        /// <summary>
        /// Worker that runs getFirmwareVersion. initiateReadFWVersion replaces it only when it is
        /// null or no longer alive.
        /// </summary>
        private Thread m_hGetVersionThread;
        Thread m_hDeviceUpdateThread;
        Thread m_hVerifyUpdateThread;
        /// <summary>
        /// Set by the first getInstance call and kept from then on.
        /// </summary>
        static CUSBCXAdapter ms_hActiveInstance;

        /// <summary>
        /// setCanDowngrade forces this to true while RD mode is on.
        /// </summary>
        private bool m_boDowngradeAccess = false;

        /// <summary>
        /// Starts null. Both getFWVersion overloads return this same reference and ignore any
        /// device path.
        /// </summary>
        private Dictionary<string, string> m_hProductVersion = null;
        private CLogManager m_hLogManager = null;
        private IFWUEventListener m_hListener = null;

        private FWUAdapter          m_eAdapterID;
        /// <summary>
        /// Native struct filled by CxMemoryPatchCheckFile. callbackAction divides by its Bytes and
        /// logs its Records, so it must be valid before any progress arrives.
        /// </summary>
        private unsafe __S37_FILE*   m_S37File;
        private bool                m_boIsValidS37File = false;
        private bool                m_boIsConnected = false;
        private bool                m_boExitApplication = false;
        private bool                m_boOperationInProgress = false;
        private bool                m_boShouldReboot = false;
        private unsafe ICxAudioHidDev* m_pHidDev;
        private unsafe _HID_DEV_INFO* m_DevInfo;
        private unsafe __CXHID_EEPROM_CUSTOM_INFO* m_EepromCustomInfo;
        private uint                m_EepromSize;
        private string              m_hStrPatchFileName = null;
        private unsafe void* m_hAppMutex;
        /// <summary>
        /// Count of callbackAction calls, one per record. The game-booster path can overwrite it.
        /// </summary>
        private int                 m_nNumOfHandledRecords = 0;
        /// <summary>
        /// Record count at the last progress report. callbackAction uses it both for the 100-record
        /// reporting step and as the threshold for a falling byte count.
        /// </summary>
        private int                 m_nOldNumOfHandledRecords = 0;
        /// <summary>
        /// Byte offset used only for the game-booster device. The constructor sets it to 0, which
        /// marks it as not yet taken.
        /// </summary>
        private uint                m_dwReferenceNumOfBytes = 0;
        /// <summary>
        /// Percent sent at the last report. Once it reaches 100, callbackAction hides the running
        /// progress bar.
        /// </summary>
        private int                  m_nOldPerCent = 0;
        private int                 m_nNumOfFailedBytes = 0;
        private patchCallbackDelegate m_hpatchCallback;
        /// <summary>
        /// Wide-character buffer that verifyUpdate fills with up to 300 characters of the update
        /// file path, and that is passed to CxMemoryPatchCheckFile.
        /// </summary>
        private unsafe char* m_chPatchFileName;
        /// <summary>
        /// Gate for initiateReadFWVersion: true after enableReadFWVersion, false after
        /// disableReadFWVersion.
        /// </summary>
        private bool m_boReadFWVersion = false;
        private string m_hStrUpdateFile = null;
        /// <summary>
        /// The constructor sets this to empty rather than null, because callbackAction and
        /// verifyUpdate call ToLower on it and search it for the game-booster name constant.
        /// </summary>
        private string m_hStrDeviceName = null;
        private System.ComponentModel.Container components;
        private bool m_boRDMode = false;
        private bool m_boIsSameFirmwareVersionFileProvided = false;

        /// <summary>
        /// On later calls f_hListener is ignored. A second call with another listener still returns
        /// the first instance, which reports to the first listener.
        /// </summary>
        public static CUSBCXAdapter getInstance(IFWUEventListener f_hListener)
        {
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CUSBCXAdapter(f_hListener);
            }

            return ms_hActiveInstance;
        }

        /// <summary>
        /// This does not change the downgrade flag now. RD mode only takes effect at the next
        /// setCanDowngrade call.
        /// </summary>
        public void setRDModeValue(bool f_boRDModeState)
        {
            m_boRDMode = f_boRDModeState;
        }

        #region IFWUInterface
        /// <summary>
        /// Always reports success, whatever disconnectDevice does.
        /// </summary>
        public virtual bool stop()
        {
            disconnectDevice();
            return true;
        }

        public virtual Dictionary<string, string> getFWVersion(String f_hStrDevicePath)
        {
            return m_hProductVersion;
        }
        public virtual Dictionary<string, string> getFWVersion()
        {
            return m_hProductVersion;
        }

        public virtual byte[] getPIN()
        {
            return null;
        }

        /// <summary>
        /// Returns false only when reading is disabled. It returns true both when a read is already
        /// running, without starting another, and when it starts a new one. The path list is not
        /// used, so WndProc can pass null.
        /// </summary>
        public virtual bool initiateReadFWVersion(List<string> f_hlstDevicePaths)
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::initiateReadFWVersion", "Start");
            if (!m_boReadFWVersion)
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::initiateReadFWVersion", "Returning as cant read version");
                return false;
            }
            // A local copy is checked, so the null test and IsAlive see the same thread object.
            Thread hGetVersionThread = m_hGetVersionThread;
            if ((null != hGetVersionThread) && (hGetVersionThread.IsAlive))
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::initiateReadFWVersion", "Ending as thread is alive");
                return true;
            }
            if (null != m_hGetVersionThread)
            {
                m_hGetVersionThread = null;
            }
            writeToLog("USBCXAdapter::CUSBCXAdapter::initiateReadFWVersion", "Initiate read");
            // The new thread is stored before it starts, so a call that comes in right away sees
            // it as alive and does not start a second one.
            Thread hGetVersionThread1 = new Thread(getFirmwareVersion);
            m_hGetVersionThread = hGetVersionThread1;
            hGetVersionThread1.Start();
            writeToLog("USBCXAdapter::CUSBCXAdapter::initiateReadFWVersion", "End");
            return true;
        }

        public virtual void enableReadFWVersion()
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::enableReadFWVersion", " ");
            m_boReadFWVersion = true;
        }

        public virtual void disableReadFWVersion()
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::disableReadFWVersion", " ");
            m_boReadFWVersion = false;
        }

        /// <summary>
        /// Two steps, matching the step numbers reported: 1 for verification in verifyUpdate and 2
        /// for the download in callbackAction and startUpdateAsValidFile.
        /// </summary>
        public virtual int getNumOfFWUSteps(String f_hStrUSBPath)
        {
            return 2;
        }

        public virtual int getNumOfFWUSteps()
        {
            return 2;
        }

        /// <summary>
        /// Always false, and f_hProductConfig is left unchanged.
        /// </summary>
        public virtual bool getProductConfigurn(ref IDictionary<string, string> f_hProductConfig)
        {
            return false;
        }

        /// <summary>
        /// Always false, and no element is changed.
        /// </summary>
        public virtual bool modifyGAPCode(IDictionary<string, string> f_hUpdateElements,
            string f_hStrNewGAPCode)
        {
            return false;
        }

        public virtual bool pingHeadsetForFirmwareVersion(List<String> f_hlstDevicePaths)
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::pingHeadsetForFirmwareVersion", " ");
            return initiateReadFWVersion(f_hlstDevicePaths);
        }

        /// <summary>
        /// In RD mode the argument is ignored and downgrade is allowed. Otherwise the argument is
        /// stored as given.
        /// </summary>
        public virtual void setCanDowngrade(bool f_boDowngradeAccess)
        {
            if (m_boRDMode == true)
            {
                m_boDowngradeAccess = true;
            }
            else
            {
                m_boDowngradeAccess = f_boDowngradeAccess;
            }
        }

        public virtual bool isBTROMDevice(string f_hStrDevicePath)
        {
            return false;
        }

        public virtual string getPathOfDevice()
        {
            return string.Empty;
        }

        public virtual string getNameOfDevice()
        {
            return string.Empty;
        }

        public virtual string getNameOfHeadset()
        {
            return string.Empty;
        }

        public virtual void removeHeadsetAtThisPath(string f_hStrPath)
        {
        }

        public virtual void retrieveUSBPathOfImmediateDevice(string f_hStrPath)
        {
        }
        #endregion

        /// <summary>
        /// Runs on the window's own thread and handles the messages posted by sendMessageToSelf, so
        /// listener events raised here come from that thread.
        /// </summary>
        protected override unsafe void WndProc(ref Message f_mMsg)
        {
            switch ((eComFWUpdateWindowMessages)f_mMsg.Msg)
            {
                case eComFWUpdateWindowMessages.CODE_CXADAPTER_DOWNLOADPROGRESS:
                    {
                        // The byte count travels in LParam. It is passed to callbackAction with
                        // null window and feedback pointers.
                        int nBytes = (int)f_mMsg.LParam;
                        callbackAction((void*)0, (uint)nBytes, (void*)0);
                    }
                    break;
                case eComFWUpdateWindowMessages.CODE_CXADAPTER_VERIFY_ERROR_HANDLING_PATCH_IN_PROG:
                    {
                        informSDFUCore( FWUEvents.FW_UPDATE_ERROR_IN_FILE ,0, 0);
                    }
                    break;
                case eComFWUpdateWindowMessages.CODE_CXADAPTER_START_UPDATE:
                    {
                        // verifyUpdate posts this message after a successful file check. The
                        // upgrade thread is started from here.
                        startUpdateAsValidFile();
                    }
                    break;
                case eComFWUpdateWindowMessages.CODE_CXADAPTER_UPDATE_IS_IN_PROGRESS:
                    {
                        // verifyUpdate posts this message when the file check fails. The listener
                        // receives FW_UPDATE_IN_PROGRESS with step 0 and 0%.
                        informSDFUCore(FWUEvents.FW_UPDATE_IN_PROGRESS, (int)0, Convert.ToUInt32(0));
                    }
                    break;
                case eComFWUpdateWindowMessages.CODE_CXADAPTER_UPDATE_SUCCESSFUL:
                    {
                        informSDFUCore(FWUEvents.FW_UPDATE_SUCCESSFUL, (int)0, Convert.ToUInt32(0));
                        // The headset restarted with the new firmware: its version is read again.
                        initiateReadFWVersion(null);
                    }
                    break;
                case eComFWUpdateWindowMessages.CODE_CXADAPTER_UPDATE_FAILED:
                    {
                        informSDFUCore(FWUEvents.FW_UPDATE_FAILED, (int)0, Convert.ToUInt32(0));
                        // As after success, this restarts the version read, which does nothing
                        // unless reading is enabled.
                        initiateReadFWVersion(null);
                    }
                    break;

                default:
                    {
                        // Every other message goes to the standard Form handling.
                        base.WndProc(ref f_mMsg);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called from both Dispose paths, so releaseAllResources runs whether the form is disposed
        /// explicitly or finalized.
        /// </summary>
        private void finalizeAdapter()
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::!CUSBCXAdapter", "Start");
            releaseAllResources();
            writeToLog("USBCXAdapter::CUSBCXAdapter::!CUSBCXAdapter", "End");
        }

        /// <summary>
        /// If any step throws, the finally block disposes the base form and the exception goes on
        /// to getInstance, whose assignment is then skipped. ms_hActiveInstance stays null and the
        /// next call tries again.
        /// </summary>
        private unsafe CUSBCXAdapter(IFWUEventListener f_hListener)
        {
            m_dwReferenceNumOfBytes = 0;
            bool initialized = false;
            try
            {
                InitializeComponent();
                // Created before the first writeToLog, because writeToLog silently does nothing
                // while this is null.
                m_hLogManager = new CLogManager("USBCXAdapter");
                writeToLog("USBCXAdapter::CUSBCXAdapter::CUSBCXAdapter", "Start");
                // Reading Handle creates the window handle if it does not exist yet, so a valid
                // handle is stored before any thread can post to it.
                var appMutexHandle = Handle;
                NativeMethods.ms_hAdapterWindow = (IntPtr)appMutexHandle.ToPointer();
                m_hListener = f_hListener;
                m_hStrDeviceName = "";
                initializeVariables();
                writeToLog("USBCXAdapter::CUSBCXAdapter::CUSBCXAdapter", "End");
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Writes one info entry formatted as "function: message", for example
        /// "USBCXAdapter::CUSBCXAdapter::verifyUpdate: End".
        /// </summary>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            if (null != m_hLogManager)
            {
                m_hLogManager.writeLog(LogTypes.e_LogTypeInfo,
                                                string.Format("{0}: {1}",
                                                f_hStrFuncnName,
                                                f_hStrMessage));
            }
        }

        /******************************
         * Callback handler for CxAudioSDK
         * Parameters
         *  [IN]    void* pWindow
         *  [IN]    uint bytesTransferred - Number of bytes transferred
         *  [IN]    void* pFeedback
         * *******************************/
        private unsafe int callbackAction(void* f_pWindow, uint f_nBytes, void* f_pFeedback)
        {
            // Each callback counts as one handled record, whatever byte count it carries.
            m_nNumOfHandledRecords++;
            // For the game-booster device, a byte count below the last reported record count makes
            // the record count an offset plus the bytes; otherwise the offset follows the bytes.
            // For example, one call with 200 bytes (at least 150 old records) sets the offset to
            // 200; a later call with 30 bytes sets the records to 230.
            if (m_hStrDeviceName.ToLower().Contains(CPeltezaStrings.PELTEZA_GAMEBOOSTER_DEVICE_NAME_STRING_LOWERCASE))
            {
                if(f_nBytes < (uint)m_nOldNumOfHandledRecords)
                {
                    if(0 == m_dwReferenceNumOfBytes)
                    {
                        m_dwReferenceNumOfBytes = (uint)m_nNumOfHandledRecords;
                    }
                    m_nNumOfHandledRecords = (int)(m_dwReferenceNumOfBytes + f_nBytes);
                }
                else
                {
                    m_dwReferenceNumOfBytes = f_nBytes;
                }
            }
            // Blocks the calling thread for 5 ms on every callback, so 1,000 records add at least
            // 5 seconds.
            NativeMethods.Sleep(5);
            // Unsigned integer division truncates: 1,234 of 5,000 bytes gives 24. The product
            // f_nBytes*100 is uint, so more than 42,949,672 bytes wraps before the division, and a
            // Bytes of zero throws DivideByZeroException.
            var perCent = ((f_nBytes * 100) / (uint)m_S37File->Bytes);
            if(IntPtr.Zero != NativeMethods.ms_pPatchStatus)
            {
                // Checks the int at index 13 of the feedback block. When it is nonzero, the int at
                // index 6 of the shared patch status block is added to the error count.
                var boRecordFailed = (0 != ((int*)f_pFeedback)[13]);
                if (boRecordFailed)
                {
                    m_nNumOfFailedBytes+= ((int*)NativeMethods.ms_pPatchStatus.ToPointer())[6];
                }
            }
            // Reports only when the percent changes or 100 more records have been handled since
            // the last report. For example, records going from 300 to 400 at a steady 24% trigger
            // one report.
            if (((int)perCent != m_nOldPerCent) || ((m_nNumOfHandledRecords - m_nOldNumOfHandledRecords) >= 100))
            {
                string hStrLogFileconents = string.Format("Completed: {0}% ({1}/{2} bytes, {3}/{4} records), Errors: {5}",
                                                            perCent, f_nBytes, (uint)m_S37File->Bytes, m_nNumOfHandledRecords,
                                                            (uint)m_S37File->Records, m_nNumOfFailedBytes);
                writeToLog("USBCXAdapter::CUSBCXAdapter::callbackAction", hStrLogFileconents);
                m_nOldPerCent = (int)perCent;
                m_nOldNumOfHandledRecords = m_nNumOfHandledRecords;
                if (m_hStrDeviceName.ToLower().Contains(CPeltezaStrings.PELTEZA_GAMEBOOSTER_DEVICE_NAME_STRING_LOWERCASE))
                {
                    // For the game-booster device the percent is halved with a shift, so 37 is
                    // sent as 18 and a full download shows 50.
                    informSDFUCore(FWUEvents.FW_DownloadIsInProgress, 2, (uint)perCent >> 1);
                }
                else
                {
                    informSDFUCore(FWUEvents.FW_DownloadIsInProgress, 2, (uint)perCent);
                }
            }

            // m_nOldPerCent changes only inside the report block, so the bar is hidden once 100%
            // has been reported, and again on every later callback.
            if (m_nOldPerCent == 100)
            {
                manageProgBarInFWUDisp(false);
            }
            return 0;
        }

        /// <summary>
        /// Events are dropped when there is no listener. Each event is tagged with m_eAdapterID.
        /// </summary>
        private void informSDFUCore(FWUEvents f_eFWUEvents, int f_nCurrentStepNum, uint f_unPercentComplete)
        {
            if(null != m_hListener)
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::informSDFUCore", "Inform SDFU core");
                m_hListener.handleFWUEvents(m_eAdapterID, f_eFWUEvents, f_nCurrentStepNum, f_unPercentComplete);
            }
        }

        private unsafe void verifyUpdate()
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "Start");
            // Shows the running progress bar and reports step 1 at 0%, then waits 2 seconds before
            // checking the file.
            manageProgBarInFWUDisp(true);
            informSDFUCore(FWUEvents.FW_VerificationIsGoingOn, 1, Convert.ToUInt32(0));
            NativeMethods.Sleep(2000);

            IntPtr hGlobal = default(IntPtr);
            bool boConversionSuccess = false;
            // The file fails when the name is empty, when the file does not exist, or when a
            // device other than the game-booster has ".sfs" in the path. Contains matches
            // anywhere, so a path like "C:\fw.sfs\x.bin" counts as well.
            if (string.IsNullOrEmpty(m_hStrUpdateFile))
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "File name is empty. So fail");
            }
            else if(false == File.Exists(m_hStrUpdateFile))
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "File doesnt exist. Fail the process");
            }
            else if (false == (m_hStrDeviceName.ToLower().Contains(CPeltezaStrings.PELTEZA_GAMEBOOSTER_DEVICE_NAME_STRING_LOWERCASE))
                    && m_hStrUpdateFile.Contains(".sfs"))
            {
                writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "File extension not proper. Fail the process");
            }
            else
            {
                // A game-booster device with an ".sfs" file succeeds as soon as the name is
                // copied. CxMemoryPatchCheckFile is not called, so m_S37File is not filled on this
                // path.
                if (true == (m_hStrDeviceName.ToLower().Contains(CPeltezaStrings.PELTEZA_GAMEBOOSTER_DEVICE_NAME_STRING_LOWERCASE)
                    && m_hStrUpdateFile.Contains(".sfs")))
                {
                    writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "File exists and is valid. Proceed further");
                    try
                    {

                        var hFileName = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(m_hStrUpdateFile); // wide, as wcscpy_s reads (Auto is ANSI under Mono)
                        var hTmpFileName = hFileName;
                        hGlobal = hFileName;
                        // Copies at most 300 wide chars into m_chPatchFileName, which must hold
                        // that many; the HGlobal from StringToHGlobalUni is not freed in this
                        // method.
                        NativeMethods.wcscpy_s(m_chPatchFileName,
                                                                                (uint)300, (char*)hGlobal.ToPointer());
                        boConversionSuccess = true;
                    }
                    catch(Exception hexp)
                    {
                        writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", string.Format("Filename conversion failed. Error: {0}", hexp.Message));
                    }
                }
                else
                {
                    writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "File exists and is valid. Proceed further");
                    try
                    {
                        // On this path a failed copy still goes on to the SDK check, whose result
                        // overwrites boConversionSuccess.
                        var hFileName = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(m_hStrUpdateFile);
                        var hTmpFileName = hFileName;
                        hGlobal = hFileName;
                        NativeMethods.wcscpy_s(m_chPatchFileName,
                                                                                (uint)300, (char*)hGlobal.ToPointer());
                        boConversionSuccess = true;
                    }
                    catch (Exception hexp)
                    {
                        writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", string.Format("Filename conversion failed. Error: {0}", hexp.Message));
                    }
                    m_S37File->cbSize = 52;
                    writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "Validate the file");
                    // Only CX_STATUS_OK counts as valid. On success the SDK has filled Bytes and
                    // Records, which callbackAction later uses as the totals.
                    if (NativeMethods.CxMemoryPatchCheckFile(m_chPatchFileName, m_S37File) == _CXDEV_STATUS.CX_STATUS_OK)
                    {
                        writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "File is valid");
                        var hS37File = m_S37File;
                        writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", String.Format("File information: Bytes:{0}, Records: {1}",
                            (uint)hS37File->Bytes, (uint)hS37File->Records));
                        boConversionSuccess = true;
                    }
                    else
                    {
                        writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "File is not valid");
                        boConversionSuccess = false;
                    }
                }
            }

            // Posting rather than calling directly makes the next step run on the window's thread
            // through WndProc.
            if(boConversionSuccess)
            {
                m_boIsValidS37File = true;
                sendMessageToSelf((int)eComFWUpdateWindowMessages.CODE_CXADAPTER_START_UPDATE, 0, 0);
            }
            else
            {
                m_boIsValidS37File = false;
                sendMessageToSelf((int)eComFWUpdateWindowMessages.CODE_CXADAPTER_UPDATE_IS_IN_PROGRESS, 0, 0);
            }
            writeToLog("USBCXAdapter::CUSBCXAdapter::verifyUpdate", "End");
        }

        /// <summary>
        /// Posts without waiting for the message to be handled. Nothing is sent while the window
        /// handle is zero or when the message code is 0 or negative.
        /// </summary>
        private void sendMessageToSelf(int f_nMessage, int f_nWParam, int f_nLParam)
        {
            if(IntPtr.Zero != NativeMethods.ms_hAdapterWindow &&
                0 < f_nMessage)
            {
                NativeMethods.PostMessageW(NativeMethods.ms_hAdapterWindow,
                                                            (uint)f_nMessage, new UIntPtr((uint)f_nWParam), new IntPtr(f_nLParam));
            }
        }

        /// <summary>
        /// Each ';'-separated part of f_hStrPrefix is a search pattern for the top level of
        /// f_hStrDir. For example, "HS*;BS*" returns the HS matches first and then the BS matches.
        /// A file matched by two patterns is listed twice, and a missing directory throws
        /// DirectoryNotFoundException.
        /// </summary>
        private List<string> findFiles(string f_hStrPrefix, string f_hStrDir)
        {
            var hPrefixArr = f_hStrPrefix.Split(';');
            var hlstFilePaths = new List<string>();
            for (int nIndex = 0; nIndex < hPrefixArr.Length; nIndex++)
            {
                var hFilePaths = Directory.GetFiles(f_hStrDir, hPrefixArr[nIndex]);
                for (int nFileIndex = 0; nFileIndex < hFilePaths.Length; nFileIndex++)
                {
                    hlstFilePaths.Add(hFilePaths[nFileIndex]);
                }
            }
            return hlstFilePaths;
        }

        /// <summary>
        /// Orders file paths from highest to lowest version, reading the text after "_v" as
        /// dot-separated hex numbers. Files without the marker are left out of the result. Each
        /// round, when the first remaining entry has four parts, it finds the smallest version;
        /// when it has five parts, it takes that entry as it is. Each result is then mapped back to
        /// the first input path that contains the version text.
        /// </summary>
        private List<string> sortFiles(List<string> f_hlstFiles)
        {
            var hlstListOfSortedFWFiles = new List<string>();
            var hlstListOfSortedFiles = new List<string>();
            var hlstListOfCompleteFileNames = new List<String>();
            var hStrSearchString = CFWUpdateStrings.FWU_FILE_VERSION_INFORMATION_LIMITER;
            foreach (string hStrFilePath in f_hlstFiles)
            {
                hlstListOfCompleteFileNames.Add(hStrFilePath);
                string hStrFileName = Path.GetFileNameWithoutExtension(hStrFilePath);
                int nIndex = hStrFileName.IndexOf(hStrSearchString);
                if (nIndex >= 0)
                {
                    nIndex += hStrSearchString.Length;
                    var hStrSortedFile = hStrFileName.Substring(nIndex);
                    hlstListOfSortedFWFiles.Add(hStrSortedFile);
                }
            }
            hlstListOfSortedFWFiles.Sort();

            string[] regionTwoStringArray = null;
            Version regionOneVersion = null;
            Version regionTwoVersion = null;
            List<string> sortedFileNamesList = new List<string>();
            if (hlstListOfSortedFWFiles.Count > 0)
            {
                do
                {
                    IEnumerator<string> ilist = hlstListOfSortedFWFiles.GetEnumerator();
                    ilist.Reset();
                    ilist.MoveNext();
                    String currentSortedFileName = ilist.Current;
                    var splitedVersion = currentSortedFileName.Split('.');
                    int numOfParts = splitedVersion.Length;
                    // A part that is not hex throws FormatException. An entry whose part count is
                    // neither 4 nor 5 is dropped, and continue goes straight to the loop test.
                    switch (numOfParts)
                    {
                        case 4:
                            {
                                regionOneVersion = new Version(Convert.ToInt32(splitedVersion[0], 16),
                                                                Convert.ToInt32(splitedVersion[1], 16),
                                                                Convert.ToInt32(splitedVersion[2], 16),
                                                                Convert.ToInt32(splitedVersion[3], 16));
                            }
                            break;
                        case 5:
                            {
                                // With five parts, the fourth part (index 3) is skipped when
                                // building the Version.
                                regionOneVersion = new Version(Convert.ToInt32(splitedVersion[0], 16),
                                                                    Convert.ToInt32(splitedVersion[1], 16),
                                                                    Convert.ToInt32(splitedVersion[2], 16),
                                                                    Convert.ToInt32(splitedVersion[4], 16));
                            }
                            break;
                        default:
                            {
                                hlstListOfSortedFWFiles.Remove(currentSortedFileName);
                                continue;
                            }
                    }

                    while (ilist.MoveNext())
                    {
                        String firstRegionfileName = ilist.Current;

                        // The part count of the first entry decides the comparison. Later entries
                        // are split into four hex parts, so one with fewer parts throws and a
                        // fifth part is ignored.
                        switch (numOfParts)
                        {
                            case 4:
                                {
                                    regionTwoStringArray = firstRegionfileName.Split('.');
                                    regionTwoVersion = new Version(Convert.ToInt32(regionTwoStringArray[0], 16),
                                                                    Convert.ToInt32(regionTwoStringArray[1], 16),
                                                                    Convert.ToInt32(regionTwoStringArray[2], 16),
                                                                    Convert.ToInt32(regionTwoStringArray[3], 16));
                                    if (regionOneVersion > regionTwoVersion ||
                                        (regionOneVersion == null))
                                    {
                                        regionOneVersion = regionTwoVersion;
                                        currentSortedFileName = firstRegionfileName;
                                    }
                                }
                                break;
                            case 5:
                                break;
                            default: break;
                        }

                    }
                    // Removing the chosen minimum shrinks the list by one each round, so the loop
                    // ends. Remove deletes only the first of any duplicate texts.
                    sortedFileNamesList.Add(currentSortedFileName);
                    hlstListOfSortedFWFiles.Remove(currentSortedFileName);
                    continue;
                } while (hlstListOfSortedFWFiles.Count > 0);
            }
            sortedFileNamesList.Reverse();
            for (int sortedFilesIterator = 0; sortedFilesIterator < sortedFileNamesList.Count; sortedFilesIterator++)
            {
                string sortedFileVersion = sortedFileNamesList[sortedFilesIterator];
                foreach (string hStrFilePath in hlstListOfCompleteFileNames)
                {
                    if (true == hStrFilePath.Contains(sortedFileVersion))
                    {
                        hlstListOfSortedFiles.Add(hStrFilePath);
                        break;
                    }
                }
            }
            return hlstListOfSortedFiles;
        }

        /// <summary>
        /// Forwards to the listener through a local copy, so the null check and the call use the
        /// same reference.
        /// </summary>
        private void manageProgBarInFWUDisp(bool f_boDispRunningProgBar)
        {
            writeToLog("USBCXAdapter::CUSBCXAdapter::manageProgBarInFWUDisp", " ");
            IFWUEventListener hListener = m_hListener;
            if(null != hListener)
            {
                hListener.manageRunningProgBarInFWUDisp(f_boDispRunningProgBar);
            }
        }

        /// <summary>
        /// Runs on the window's thread after START_UPDATE. It hides the running bar, reports step 2
        /// at 0% and starts startUpgrade on its own stored thread.
        /// </summary>
        private void startUpdateAsValidFile()
        {
            manageProgBarInFWUDisp(false);
            informSDFUCore(FWUEvents.FW_DownloadIsInProgress, 2, Convert.ToUInt32(0));
            Thread hDeviceUpdateThread  = new Thread(startUpgrade);
            m_hDeviceUpdateThread = hDeviceUpdateThread;
            hDeviceUpdateThread.Start();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300, 300);
            this.Text = "CUSBCXAdapter";
            this.Padding = new Padding(0);
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// When disposing is true, components are disposed and then finalizeAdapter runs. When it
        /// is false, only finalizeAdapter runs. Either way the finally block makes base.Dispose run
        /// even if releasing throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    disposeComponents();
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
                    finalizeAdapter();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private void disposeComponents()
        {
            var hComponents = components;
            if (hComponents != null)
            {
                hComponents.Dispose();
            }
            finalizeAdapter();
        }
    }
}
