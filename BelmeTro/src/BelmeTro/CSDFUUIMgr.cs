/*
 * Connects a core that implements IUIEventListener to the application's WinForms windows. It is a
 * single shared instance that the core drives through several listener interfaces. Calls from the
 * core update the main, simple-mode and technical-mode windows, or open modal dialogs. Some of
 * these calls first move themselves onto the main window's thread through runOnUIThread. The
 * dialogs call back into this class, either to forward a user action to the core or to set button
 * flags that the blocking loops in updateFirmwareOfThisHeadset and cancelOngoingFirmwareUpgrade
 * read once ShowDialog returns. getInstance, setLogManagerInstance and getMainFormHandle must run
 * first, because most members quietly do nothing while the log manager or a form field is still
 * null.
 */
using AppUpdateInterface;
using RenneNex;
using RalteRia;
using PeltezaParserWrapper;
using SylaZo;
using NorreTro;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FeatureUpdate;
namespace BelmeTro
{
    /// <summary>
    /// Holds at most one open instance of each dialog in a field. A non-null m_hUpdateStatusWindow
    /// means a firmware-update dialog is up, so startUpgrade and updateFirmwareOfThisHeadset return
    /// at once instead of opening a second one.
    /// </summary>
    public class CSDFUUIMgr : ITechnicalUpdateListener, IFWUStatusEventListener, ISimpleUpdateListener, ISDFUDownloadEventListener, IFWUModeEventListener, IDisposable
    {
        /// <summary>
        /// Written only through setUpgradeProcessGoingOnStatus, which also passes the same value to
        /// the core as its busy status, so the two stay in step.
        /// </summary>
        public bool m_boIsUpgradeProcessStarted;

        /// <summary>
        /// Created on the first getInstance call and reused for the rest of the process.
        /// </summary>
        private static CSDFUUIMgr m_hActiveInstance;

        /// <summary>
        /// Language code passed to every dialog this class creates and used for string lookups. It
        /// stays null until makeChangesForThisLanguage sets it, or until the two-argument
        /// constructor does.
        /// </summary>
        private string m_hStrCurrentLanguage;

        private List<CHeadsetInfo> m_hlstHeadsets;

        private CAppVersionInfo m_hAppVersionInfo;

        /// <summary>
        /// Stored by setRDModeStatus. It reaches the technical-mode form only when
        /// getMainFormHandle creates that form, so a later change does not update an existing form
        /// through this field.
        /// </summary>
        private bool m_boRDMode;

        /// <summary>
        /// Recorded only while the technical-mode form exists; otherwise disableHeadsetChkBoxState
        /// leaves it unchanged.
        /// </summary>
        private bool m_boEnableHSChkBox;

        /// <summary>
        /// Set by SetOKbtnvariable and returned by getStatusOfOkBtn; nothing in this class sets it
        /// other than those calls.
        /// </summary>
        private bool m_boOkBtnOnFrmHeadsetsListClick;

        /// <summary>
        /// This flag and the next four are set by the instruction forms' button callbacks. The
        /// blocking loops in updateFirmwareOfThisHeadset read them to decide which form to show
        /// next.
        /// </summary>
        private bool m_boOkBtnOnFrmCapricornInstn;

        private bool m_boBackBtnOnFrmCapricornInstn;

        private bool m_boNextBtnOnFrmCapricornInstn;

        /// <summary>
        /// Cleared by updateFirmwareOfThisHeadset once it has acted on the cancel, so the next
        /// Bluetooth update starts without it.
        /// </summary>
        private bool m_boCancelBtnOnFirstCapricornForm;

        private bool m_boCancelBtnOnFrmCapricornInstn;

        /// <summary>
        /// True while the second instruction form is up. The OK and Cancel setters clear it; Back
        /// and Next leave it set.
        /// </summary>
        private bool m_boInstructionFormOpen;

        /// <summary>
        /// When true, refreshHeadsetVersions enables the update-selected button even if the core
        /// reports no marked headsets.
        /// </summary>
        private bool m_boIsApplicationSelectedForUpgrade;

        /// <summary>
        /// Last version info given to refreshHeadsetVersions; updateSDFUApplication reads its file
        /// path, so a refresh must have happened first.
        /// </summary>
        private CAppVersionInfo m_hVersionInfo;

        /// <summary>
        /// Set by the retry form through setVariableOfYesBtn and cleared only when
        /// cancelOngoingFirmwareUpgrade acts on it.
        /// </summary>
        private bool m_boYesBtnOnfrmRetryCancelledUpgradetClick;

        /// <summary>
        /// Counterpart of the Yes flag; cancelOngoingFirmwareUpgrade clears it when it cancels
        /// because of it.
        /// </summary>
        private bool m_boNoBtnOnfrmRetryCancelledUpgradeClick;

        /// <summary>
        /// Stays null until setLogManagerInstance runs. Until then writeToLog drops every entry,
        /// including those written by the constructor.
        /// </summary>
        private CLogManager m_hLogManager;

        /// <summary>
        /// Created only when getMainFormHandle is asked for both modes. Every method that forwards
        /// to it checks for null first.
        /// </summary>
        private FrmTechnicalModeFWU m_hTechnicalModeUI;

        private FrmSimpleModeFWU m_hSimpleModeUI;

        private FrmBelmeTroApp m_hMainForm;

        private IUIEventListener m_hListenerObj;

        /// <summary>
        /// Set for the length of an upgrade dialog; also closed and cleared by
        /// showDFUDeviceRecoverMessage when a single device needs recovery.
        /// </summary>
        private frmFWUpdateStatusWindow m_hUpdateStatusWindow;

        private frmSDFUDownloadStatus m_hSDFUDownloadStatus;

        private frmDisplayReleaseNote m_hfrmDisplayReleaseNote;

        /// <summary>
        /// Path of the device whose release notes were last shown successfully;
        /// setDisconnectedHSPath closes the notes window when that device goes away.
        /// </summary>
        private string m_hStrReleaseNotesComponentPath;

        private frmWaitForHSUMessage m_hfrmWaitForHSUMessage;

        private frmFWUpdateStatusWindow m_hfrmFWUpdateStatusWindow;

        private frmUpdatedHeadsetsList m_hfrmUpdatedHeadsetsList;

        private frmSelectedHeadsetList m_hfrmSelectedHeadsetList;

        private frmCapricornInstructions m_hfrmCapricornInstructions;

        private frmCapricornInstructions2 m_hfrmCapricornInstructions2;

        private frmWaitingForLocalFirmwareUpdate m_hfrmWaitingForLocalFirmwareUpdate;

        private frmRetryCancelledOngoingUpgrade m_hfrmRetryCancelledOngoingUpgrade;

        private frmRecoverDFUDevice m_hfrmRecoverDFUDevice;

        /// <summary>
        /// Set by the recovery form's Yes button through recoverDFUModeDevice.
        /// </summary>
        private bool m_boRecoverDFUDevice;

        /// <summary>
        /// Creates the instance on the first call only. Later calls return the same object and
        /// ignore their argument, so the first caller's listener is the one used for the life of
        /// the process.
        /// </summary>
        public static CSDFUUIMgr getInstance(IUIEventListener f_hListenerObj)
        {
            if (null == m_hActiveInstance)
            {
                m_hActiveInstance = new CSDFUUIMgr(f_hListenerObj);
            }
            return m_hActiveInstance;
        }

        /// <summary>
        /// Only writes a start and end log line; it releases no forms.
        /// </summary>
        private void releaseInstance()
        {
            writeToLog("BelmeTro::CSDFUUIMgr::~CSDFUUIMgr", "Start");
            writeToLog("BelmeTro::CSDFUUIMgr::~CSDFUUIMgr", "End");
        }

        /// <summary>
        /// Builds the windows lazily and once. A later call returns the existing main form and
        /// ignores the flags passed to it, so the technical-mode form exists only if the first call
        /// that reached here had f_boShowBothModes set.
        /// </summary>
        public FrmBelmeTroApp getMainFormHandle([MarshalAs(UnmanagedType.U1)] bool f_boDisplaySplashScreen, [MarshalAs(UnmanagedType.U1)] bool f_boManualStart, [MarshalAs(UnmanagedType.U1)] bool f_boShowBothModes, [MarshalAs(UnmanagedType.U1)] bool f_boCallFromNotifyApplication, int f_nCountOfDWODevices, string f_hStrLanguage)
        {
            Dictionary<string, string> dictionary = null;
            if (null == m_hTechnicalModeUI && f_boShowBothModes)
            {
                // Assigned before showFirmwareVersion is called below, because that method
                // forwards only when this field is non-null.
                m_hTechnicalModeUI = FrmTechnicalModeFWU.getInstance(this, m_hLogManager);
                dictionary = m_hListenerObj.getHeadsetFWVersion();
                if (null != dictionary)
                {
                    showFirmwareVersion(dictionary);
                }
                // The RD flag must have been set through setRDModeStatus before this call to reach
                // the new form.
                m_hTechnicalModeUI.setRDModeState(m_boRDMode);
            }
            if (null == m_hSimpleModeUI)
            {
                m_hSimpleModeUI = FrmSimpleModeFWU.getInstance(this, f_hStrLanguage, m_hLogManager);
            }
            if (null == m_hMainForm)
            {
                // May receive a null technical-mode form when only the simple mode is shown.
                m_hMainForm = new FrmBelmeTroApp(this, f_boDisplaySplashScreen, f_boManualStart, f_boCallFromNotifyApplication, f_nCountOfDWODevices, m_hTechnicalModeUI, m_hSimpleModeUI);
            }
            return m_hMainForm;
        }

        public void setLogManagerInstance(CLogManager f_hLogManager)
        {
            m_hLogManager = f_hLogManager;
        }

        /// <summary>
        /// Combines the looked-up message, the caller's text and the contact-administrator line,
        /// separated by newlines. For example, looked-up "A", caller text "B" and contact text "C"
        /// give "A\nB\nC". Returns 0 when there is no main form, so nothing is shown.
        /// </summary>
        public int showMessageBox(AppMessages f_eMessageID, string f_hStrMessage, MessageBoxType f_eMsgBoxType, MessageBoxButton f_eMsgBoxButton)
        {
            int result = 0;
            string hStrMessage = null;
            string hStrContactMessage = null;
            writeToLog("BelmeTro::CSDFUUIMgr::showMessageBox", "Start");
            // Starts both strings as empty, because getMessageStringFromID returns without filling
            // in a null string.
            hStrMessage = "";
            hStrContactMessage = "";
            getMessageStringFromID(f_eMessageID, ref hStrMessage);
            getMessageStringFromID(AppMessages.APPMSG_CONTACT_ADMINISTRATOR, ref hStrContactMessage);
            hStrMessage = hStrMessage + "\n" + f_hStrMessage + "\n" + hStrContactMessage;
            if (null != m_hMainForm)
            {
                result = m_hMainForm.showMessageBox(hStrMessage, f_eMsgBoxType, f_eMsgBoxButton);
            }
            writeToLog("BelmeTro::CSDFUUIMgr::showMessageBox", "End");
            return result;
        }

        /// <summary>
        /// Shows only the looked-up text, with no contact line. The result is 0 when the main form
        /// does not exist yet.
        /// </summary>
        public int showMessageBox(AppMessages f_eMessageID, MessageBoxType f_eMsgBoxType, MessageBoxButton f_eMsgBoxButton)
        {
            int result = 0;
            string f_hStrMessage = null;
            writeToLog("BelmeTro::CSDFUUIMgr::showMessageBox", "Start");
            f_hStrMessage = "";
            getMessageStringFromID(f_eMessageID, ref f_hStrMessage);
            if (null != m_hMainForm)
            {
                result = m_hMainForm.showMessageBox(f_hStrMessage, f_eMsgBoxType, f_eMsgBoxButton);
            }
            writeToLog("BelmeTro::CSDFUUIMgr::showMessageBox", "End");
            return result;
        }

        /// <summary>
        /// APPMSG_BEFORE_PAIRING maps to an empty text in getMessageStringFromID, so no box is
        /// shown for it before the main form is told to end.
        /// </summary>
        public void endApplication(AppMessages f_eAppMessageID)
        {
            string f_hStrMessage = null;
            writeToLog("BelmeTro::CSDFUUIMgr::endApplication", "Start");
            f_hStrMessage = "";
            if (AppMessages.APPMSG_BEFORE_PAIRING != f_eAppMessageID)
            {
                showMessageBox(f_eAppMessageID, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
            }
            if (null != m_hMainForm)
            {
                m_hMainForm.endApplication();
            }
            writeToLog("BelmeTro::CSDFUUIMgr::endApplication", "End");
        }

        /// <summary>
        /// Both showThisConfig overloads do nothing when only the simple mode was created.
        /// </summary>
        public void showThisConfig(FWUConfigType f_eConfigType, IDictionary<string, object> f_hlstDetail, List<CHeadsetInfo> f_hlstHSList)
        {
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.showThisConfig(f_eConfigType, f_hlstDetail, f_hlstHSList);
            }
        }

        public void showThisConfig(FWUConfigType f_eConfigType, List<CHeadsetInfo> f_hlstHSList)
        {
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.showThisConfig(f_eConfigType, f_hlstHSList);
            }
        }

        /// <summary>
        /// Passes the access setting on to the simple-mode form only, through
        /// manageHeadsetUpdateAccess.
        /// </summary>
        public void setStartUpgradeAccess([MarshalAs(UnmanagedType.U1)] bool f_boAccessState)
        {
            writeToLog("BelmeTro::CSDFUUIMgr::setStartUpgradeAccess", "");
            manageHeadsetUpdateAccess(f_boAccessState);
        }

        public void setRDModeStatus([MarshalAs(UnmanagedType.U1)] bool f_boRDModeStatus)
        {
            m_boRDMode = f_boRDModeStatus;
        }

        /// <summary>
        /// Does nothing at all, and keeps no state, when the technical-mode form is absent.
        /// </summary>
        public void disableHeadsetChkBoxState([MarshalAs(UnmanagedType.U1)] bool f_boEnableChkBox)
        {
            if (m_hTechnicalModeUI != null)
            {
                m_boEnableHSChkBox = f_boEnableChkBox;
                m_hTechnicalModeUI.disableHeadsetChkBox(f_boEnableChkBox);
            }
        }

        public void showListOfPairedHeadsets(List<CHeadsetInfo> f_hlstPairedHeadsetsList)
        {
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.displayPairedHeadsetsList(f_hlstPairedHeadsetsList);
            }
        }

        public void informHSConnectFailed()
        {
            writeToLog("BelmeTro::CSDFUUIMgr::informHSConnectFailed", "");
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.updateAsHSConnectFailed();
            }
        }

        /// <summary>
        /// Logs Start only for step 1 at 1 percent and End only for step 5 at 100 percent. For
        /// example, (3, 40) is forwarded without a log line. Every call made while no status window
        /// is open writes the "not present" line.
        /// </summary>
        public void showFirmwareUpdateStatus(FWUEvents f_eFWUEvent, int f_nCurrentStepNum, uint f_unPercentComplete)
        {
            if (1 == f_nCurrentStepNum && 1 == f_unPercentComplete)
            {
                writeToLog("BelmeTro::CSDFUUIMgr::showFirmwareUpdateStatus", "Start");
            }
            if (null != m_hUpdateStatusWindow)
            {
                m_hUpdateStatusWindow.showFirmwareUpdateStatus(f_eFWUEvent, f_nCurrentStepNum, f_unPercentComplete);
            }
            else
            {
                writeToLog("BelmeTro::CSDFUUIMgr::showFirmwareUpdateStatus", "Update Status window not present");
            }
            if (5 == f_nCurrentStepNum && 100 == f_unPercentComplete)
            {
                writeToLog("BelmeTro::CSDFUUIMgr::showFirmwareUpdateStatus", "End");
            }
        }

        /// <summary>
        /// Called during getMainFormHandle with the versions the core reports, once the technical
        /// form exists.
        /// </summary>
        public void showFirmwareVersion(Dictionary<string, string> f_hVersionInfo)
        {
            writeToLog("BelmeTro::CSDFUUIMgr::showFirmwareVersion", "");
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.showFirmwareVersion(f_hVersionInfo);
            }
        }

        public virtual void enableOrDisableUpdateSelectedButton([MarshalAs(UnmanagedType.U1)] bool f_boEnable)
        {
            if (null != m_hMainForm)
            {
                m_hMainForm.enableOrDisableUpdateSelectedButton(f_boEnable);
            }
        }

        public void showAsConnectedHeadset(CHeadsetInfo f_hConnectedHS)
        {
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.displayAsConnectedHeadset(f_hConnectedHS);
            }
        }

        public void clearInfoAbtHsFromTechMode()
        {
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.clearInfoAbtHsFromTechMode();
            }
        }

        /// <summary>
        /// A null language changes nothing. A blank or whitespace-only one falls back to the
        /// default language. The core is asked to redisplay everything before each open window gets
        /// the new language. For example, "  " becomes CPDSDataStrings.DEFAULTSTRING_LANGUAGE.
        /// </summary>
        public void makeChangesForThisLanguage(string f_hStrLanguage)
        {
            if (null == f_hStrLanguage)
            {
                return;
            }
            if (f_hStrLanguage.Trim().Length <= 0)
            {
                f_hStrLanguage = CPDSDataStrings.DEFAULTSTRING_LANGUAGE;
            }
            if (null != m_hStrCurrentLanguage)
            {
                m_hStrCurrentLanguage = null;
            }
            m_hStrCurrentLanguage = f_hStrLanguage;
            // Calls the core without a null check, so the instance must have been built with a
            // listener.
            displayAllUIComponents();
            if (null != m_hUpdateStatusWindow)
            {
                m_hUpdateStatusWindow.setAsCurrentLanguageAndUpdateUI(m_hStrCurrentLanguage);
            }
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.setAsCurrentLanguageAndUpdateUI(m_hStrCurrentLanguage);
            }
            if (null != m_hSimpleModeUI)
            {
                m_hSimpleModeUI.setAsCurrentLanguageAndUpdateUI(m_hStrCurrentLanguage);
            }
            if (null != m_hfrmWaitForHSUMessage)
            {
                m_hfrmWaitForHSUMessage.setAsCurrentLanguageAndUpdateUI(m_hStrCurrentLanguage);
            }
        }

        /// <summary>
        /// Called from other threads. When a hop is needed, the queued lambda calls this method
        /// again on the UI thread, where runOnUIThread returns false and the body runs.
        /// </summary>
        public void showUpdates(CAppVersionInfo f_hVersionInfo, List<CHeadsetInfo> f_hlstHeadsets, CFWUCollection f_hFirmwareInformation)
        {
            if (runOnUIThread(() => showUpdates(f_hVersionInfo, f_hlstHeadsets, f_hFirmwareInformation)))
            {
                return;
            }
            writeToLog("BelmeTro::CSDFUUIMgr::showUpdates", "");
            if (null != m_hSimpleModeUI)
            {
                // Locking a null list throws, so callers must pass a list.
                lock (f_hlstHeadsets)
                {
                    m_hSimpleModeUI.refreshDisplay(f_hVersionInfo, f_hlstHeadsets, f_hFirmwareInformation);
                }
            }
        }

        /// <summary>
        /// Refreshes the simple-mode view and then sets the update-selected button from the core's
        /// marked state or the application flag. The first connected headset is shown as the
        /// connected one. A null version info returns without changing anything, even the stored
        /// m_hVersionInfo.
        /// </summary>
        public void refreshHeadsetVersions(CAppVersionInfo f_hVersionInfo, List<CHeadsetInfo> f_hlstConnectedHS, CFWUCollection f_hFirmwareInformation)
        {
            bool boTrue = true;
            if (runOnUIThread(() => refreshHeadsetVersions(f_hVersionInfo, f_hlstConnectedHS, f_hFirmwareInformation)))
            {
                return;
            }
            writeToLog("CSDFUUIMgr::refreshHeadsetVersions()", "");
            if (null == f_hVersionInfo)
            {
                return;
            }
            // the core's list, which the device thread and the adapters change under its lock
            lock (f_hlstConnectedHS)
            {
                if (null != m_hSimpleModeUI)
                {
                    // Kept for updateSDFUApplication, and stored only when the simple-mode form
                    // exists.
                    m_hVersionInfo = f_hVersionInfo;
                    m_hSimpleModeUI.refreshDisplay(f_hVersionInfo, f_hlstConnectedHS, f_hFirmwareInformation);
                    // The button is enabled if either the core has marked headsets or the
                    // application is selected; for example, no marks but an application selection
                    // still enables it.
                    if (boTrue == m_hListenerObj.areHeadsetsMarkedForUpgrade() || boTrue == m_boIsApplicationSelectedForUpgrade)
                    {
                        enableOrDisableUpdateSelectedButton(true);
                    }
                    else
                    {
                        enableOrDisableUpdateSelectedButton(false);
                    }
                    // An empty list leaves the technical view's connected-headset display as it
                    // was.
                    if (null != f_hlstConnectedHS && f_hlstConnectedHS.Count > 0)
                    {
                        showAsConnectedHeadset(f_hlstConnectedHS[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the release-note window when the device whose notes it shows is unplugged. The
        /// comparison ignores case, so paths that differ only in letter case still match. A null
        /// argument with no stored path also compares equal, which disposes any open notes window.
        /// </summary>
        public void setDisconnectedHSPath(string f_hStrUSBPathOfDisConnectedHS)
        {
            if (runOnUIThread(() => setDisconnectedHSPath(f_hStrUSBPathOfDisConnectedHS)))
            {
                return;
            }
            if (0 == string.Compare(m_hStrReleaseNotesComponentPath, f_hStrUSBPathOfDisConnectedHS, ignoreCase: true))
            {
                // Cleared before the window is disposed, so a later disconnect of the same device
                // does nothing.
                m_hStrReleaseNotesComponentPath = null;
                releaseNoteWndClosed();
            }
        }

        /// <summary>
        /// The core calls in from device, adapter and download threads: such a call is handed to
        /// the main window's thread (queued, so a thread the window waits for is not blocked).
        /// </summary>
        internal bool runOnUIThread(Action f_hAction)
        {
            // Returns false when there is no main form, no window handle yet, or the caller is
            // already on the UI thread; the caller then runs its body inline.
            if ((null == m_hMainForm) || !m_hMainForm.IsHandleCreated || !m_hMainForm.InvokeRequired)
            {
                return false;
            }
            // The call is queued, not waited for, so it runs later; the caller gets true and must
            // return without doing the work itself.
            m_hMainForm.BeginInvoke(f_hAction);
            return true;
        }

        public void manageRunningProgBarInFWUDisp([MarshalAs(UnmanagedType.U1)] bool f_boDispRunningProgBar)
        {
            if (null != m_hUpdateStatusWindow)
            {
                m_hUpdateStatusWindow.manageRunningProgBarInFWUDisp(f_boDispRunningProgBar);
            }
        }

        /// <summary>
        /// Ignored unless the application download window is open.
        /// </summary>
        public void informDownloadFileSize(long f_LFileSize)
        {
            if (!(null == m_hSDFUDownloadStatus))
            {
                m_hSDFUDownloadStatus.setDownloadFileSize(f_LFileSize);
            }
        }

        /// <summary>
        /// Ignored unless a firmware status window is open. In that case any retry dialog still
        /// open is closed and released before the status window learns the download finished.
        /// </summary>
        public void informFWBinariesDownloaded(int f_nFwBinDonwnLoadID)
        {
            if (null == m_hUpdateStatusWindow)
            {
                return;
            }
            if (null != m_hfrmRetryCancelledOngoingUpgrade)
            {
                m_hfrmRetryCancelledOngoingUpgrade.Close();
                if (null != m_hfrmRetryCancelledOngoingUpgrade)
                {
                    m_hfrmRetryCancelledOngoingUpgrade.Dispose();
                }
                m_hfrmRetryCancelledOngoingUpgrade = null;
            }
            m_hUpdateStatusWindow.fwBinariesDownloaded(f_nFwBinDonwnLoadID);
        }

        /// <summary>
        /// Ignored unless a firmware status window is open.
        /// </summary>
        public void informFWBinariesSize(List<string> f_hlstFiles, long f_LFileSize)
        {
            if (null == m_hUpdateStatusWindow)
            {
                return;
            }
            m_hUpdateStatusWindow.setFWBinaryFileSize(f_hlstFiles, f_LFileSize);
        }

        /// <summary>
        /// Ignored unless the application download window is open.
        /// </summary>
        public void downloadCompleted()
        {
            writeToLog("CSDFUUIMgr::downloadCompleted()", "");
            if (null == m_hSDFUDownloadStatus)
            {
                return;
            }
            m_hSDFUDownloadStatus.downloadCompleted();
        }

        /// <summary>
        /// The application download window takes precedence: the firmware status window hears of
        /// the failure only when no application download window is open.
        /// </summary>
        public void downloadFailed(int f_nDonwloadId)
        {
            writeToLog("CSDFUUIMgr::downloadFailed()", "");
            if (null != m_hSDFUDownloadStatus)
            {
                m_hSDFUDownloadStatus.downloadFailed_HSU();
            }
            else if (null != m_hUpdateStatusWindow)
            {
                m_hUpdateStatusWindow.downloadFailed_FW(f_nDonwloadId);
            }
        }

        public void setCanDowngrade([MarshalAs(UnmanagedType.U1)] bool f_boDowngradeAccess)
        {
            if (null != m_hTechnicalModeUI)
            {
                m_hTechnicalModeUI.setCanDowngrade(f_boDowngradeAccess);
            }
        }

        /// <summary>
        /// Closing the wait box lets a blocked startCheckForUpdate return from its ShowDialog.
        /// </summary>
        public void stopCheckForUpdate()
        {
            writeToLog("CUIManager::stopCheckForUpdate()", "Start");
            if (null == m_hfrmWaitForHSUMessage)
            {
                return;
            }
            m_hfrmWaitForHSUMessage.Close();
            // A box still in its ShowDialog is disposed when that returns (Mono ends the next
            // modal box, e.g. the check's result, at once when it is disposed inside its loop).
            if (null != m_hfrmWaitForHSUMessage && !m_hfrmWaitForHSUMessage.Modal)
            {
                m_hfrmWaitForHSUMessage.Dispose();
            }
            // Clearing the field lets startCheckForUpdate open a new box. startCheckForUpdate
            // disposes its own copy when its dialog returns, which covers the modal case skipped
            // above.
            m_hfrmWaitForHSUMessage = null;
            writeToLog("CUIManager::stopCheckForUpdate()", "End");
        }

        /// <summary>
        /// Zero opacity hides the box but keeps its dialog running; stopCheckForUpdate is still
        /// needed to end it.
        /// </summary>
        public void hideCheckForUpdateWnd()
        {
            writeToLog("CUIManager::hideCheckForUpdateWnd()", "");
            if (null != m_hfrmWaitForHSUMessage)
            {
                m_hfrmWaitForHSUMessage.Opacity = 0.0;
            }
        }

        /// <summary>
        /// Has no null check, so getMainFormHandle must have run first.
        /// </summary>
        public void handleShow()
        {
            m_hMainForm.handleShow();
        }

        public void deselectOtherConexantHS(string f_hStrHeadsetName, string f_hStrDevicePath)
        {
            writeToLog("BelmeTro::CSDFUUIMgr::deselectOtherConexantHS", "Start: headset name: " + f_hStrHeadsetName);
            if (m_hSimpleModeUI != null)
            {
                writeToLog("BelmeTro::CSDFUUIMgr::deselectOtherConexantHS", "Simple mode form available!!");
                m_hSimpleModeUI.deselectOtherConexantHS(f_hStrHeadsetName, f_hStrDevicePath);
            }
            writeToLog("BelmeTro::CSDFUUIMgr::deselectOtherConexantHS", "End");
        }

        /// <summary>
        /// Unlike displayAllUIComponents, this checks for a missing listener first.
        /// </summary>
        public virtual void displayAllUI()
        {
            if (null != m_hListenerObj)
            {
                m_hListenerObj.displayAllUI();
            }
        }

        /// <summary>
        /// Runs one firmware upgrade in a blocking status dialog. It marks the class busy and opens
        /// the dialog, then cleans up after it closes: it deletes the copied RD files, shows any
        /// follow-up messages, disposes the dialog and clears the busy flag. A second call while
        /// the dialog is open returns early, after the cancel-button status has already been reset.
        /// </summary>
        public virtual void startUpgrade(IDictionary<string, object> f_hlstMessageDetails, string f_hStrCurrentHeadsetModel)
        {
            Exception ex = null;
            Exception exThrow = null;
            writeToLog("CSDFUUIMgr::startUpgrade()", "Start");
            m_hListenerObj.setUpgradeCancelButtonStatus(f_boStatus: false);
            if (null != m_hUpdateStatusWindow)
            {
                return;
            }
            m_hListenerObj.setUndockedStatusOfDWOHeadset(f_boDWOHeadsetUndocked: false);
            int numOfFWUSteps = m_hListenerObj.getNumOfFWUSteps();
            // The core's adapter value is cast to the enum here. Both the status window and the
            // reconnect check below depend on it.
            NorreTro.FWUAdapter fWUAdapter = (NorreTro.FWUAdapter)m_hListenerObj.getAdapterNameOfValidConfig();
            m_hListenerObj.setCurrentAdapter(fWUAdapter);
            m_hListenerObj.setNameAndAddressOfHeadsetBeingUpgraded("", "");
            setUpgradeProcessGoingOnStatus(f_boUpgradeProcessGoingOn: true);
            m_hListenerObj.setNameOfHeadsetForUpgraded(f_hStrCurrentHeadsetModel);
            // Uses the core's step count and timeout without a headset name, unlike
            // updateFirmwareOfThisHeadset, which looks both up per headset.
            m_hUpdateStatusWindow = new frmFWUpdateStatusWindow(this, f_hlstMessageDetails, f_boStartStatus: true, m_hLogManager, numOfFWUSteps, fWUAdapter, m_hListenerObj.getFirmwareUpdateTimeout());
            m_hUpdateStatusWindow.setCurrentModelName(f_hStrCurrentHeadsetModel);
            try
            {
                if (null != m_hUpdateStatusWindow)
                {
                    m_hUpdateStatusWindow.TopMost = true;
                    m_hUpdateStatusWindow.ShowDialog();
                }
            }
            catch (Exception hShowException)
            {
                exThrow = hShowException;
                writeToLog("Exception : ", exThrow.Message);
            }
            try
            {
                // Removes the folder that getHSFWFilenameRD and getBSFWFilenameRD copy into. The
                // RD text boxes are cleared only when that folder existed.
                if (Directory.Exists(CCommonUtilities.getDummyDirPath()))
                {
                    Directory.Delete(CCommonUtilities.getDummyDirPath(), recursive: true);
                    if (null != m_hTechnicalModeUI)
                    {
                        m_hTechnicalModeUI.m_htxtboxBSfileRD.Clear();
                        m_hTechnicalModeUI.m_hTxtboxHSfileRD.Clear();
                    }
                }
            }
            catch (Exception hDeleteException)
            {
                ex = hDeleteException;
                writeToLog("Exception while deleting dummy folder", ex.Message);
            }
            if (m_hListenerObj.isUpgradeReqForAssociatedHeadset())
            {
                showMessageBox(AppMessages.APPMSG_DWO_HEADSET_UNDOCKED, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
            }
            // Only these two adapters ask for a reconnect after this path;
            // updateFirmwareOfThisHeadset covers four.
            if (fWUAdapter == NorreTro.FWUAdapter.KALIMBA2 || fWUAdapter == NorreTro.FWUAdapter.RIO3)
            {
                showMessageBox(AppMessages.APPMSG_RECONNECT_HEADSET, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
            }
            if (null != m_hUpdateStatusWindow)
            {
                m_hUpdateStatusWindow.Dispose();
            }
            m_hUpdateStatusWindow = null;
            setUpgradeProcessGoingOnStatus(f_boUpgradeProcessGoingOn: false);
            writeToLog("CSDFUUIMgr::startUpgrade()", "End");
        }

        /// <summary>
        /// Disposes the main form without clearing the field, then tells the core to close.
        /// </summary>
        public virtual void closeApplication()
        {
            if (null != m_hMainForm)
            {
                if (null != m_hMainForm)
                {
                    m_hMainForm.Dispose();
                }
            }
            if (null != m_hListenerObj)
            {
                m_hListenerObj.closeApplication();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool getFirmwareFileSize()
        {
            return m_hListenerObj.getFirmwareFileSize();
        }

        /// <summary>
        /// Decides what a cancel request means. For event 9 or 10 with getFWUMode true, a retry
        /// dialog sets the Yes or No flag. In every other case with f_bShowAlertOnUI set, a yes/no
        /// box is shown instead. Yes retries the download and returns true. A box result of 3
        /// returns true without asking the core to cancel. No or a result of 2 cancels through the
        /// core. Without an alert the method cancels directly. For example, event 4 with no alert
        /// shows nothing, leaves the result at 0 and cancels.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool cancelOngoingFirmwareUpgrade([MarshalAs(UnmanagedType.U1)] bool f_boCancelAll, [MarshalAs(UnmanagedType.U1)] bool f_bShowAlertOnUI, int f_nFwBinDonwnLoadID, int f_eFWUpdateCurrentFWUEvent)
        {
            bool boTrue = true;
            bool boResult = false;
            int nDialogResult = 0;
            if (f_eFWUpdateCurrentFWUEvent == 9 || f_eFWUpdateCurrentFWUEvent == 10)
            {
                if (m_hListenerObj.getFWUMode())
                {
                    // An already open retry dialog is not shown again; the flags it has already
                    // set decide the outcome below.
                    if (null == m_hfrmRetryCancelledOngoingUpgrade)
                    {
                        m_hfrmRetryCancelledOngoingUpgrade = new frmRetryCancelledOngoingUpgrade(this, m_hStrCurrentLanguage);
                        m_hfrmRetryCancelledOngoingUpgrade.TopMost = true;
                        m_hfrmRetryCancelledOngoingUpgrade.ShowDialog();
                    }
                    // The dialog is released only once a choice was made, so one still waiting for
                    // an answer stays in the field.
                    if (m_boYesBtnOnfrmRetryCancelledUpgradetClick || m_boNoBtnOnfrmRetryCancelledUpgradeClick)
                    {
                        if (null != m_hfrmRetryCancelledOngoingUpgrade)
                        {
                            m_hfrmRetryCancelledOngoingUpgrade.Dispose();
                        }
                        m_hfrmRetryCancelledOngoingUpgrade = null;
                    }
                }
                else if (boTrue == f_bShowAlertOnUI)
                {
                    nDialogResult = showMessageBox(AppMessages.APPMSG_CANCEL_ONGOING_UPGARDE_WARNING, MessageBoxType.MSGBOX_QUES, MessageBoxButton.MSGBOX_YESNO);
                }
            }
            else if (boTrue == f_bShowAlertOnUI)
            {
                nDialogResult = showMessageBox(AppMessages.APPMSG_CANCEL_ONGOING_UPGARDE_WARNING, MessageBoxType.MSGBOX_QUES, MessageBoxButton.MSGBOX_YESNO);
            }
            // The flags are checked in every case, so one left set by an earlier dialog is acted
            // on here and then cleared.
            if (m_boYesBtnOnfrmRetryCancelledUpgradetClick)
            {
                m_boYesBtnOnfrmRetryCancelledUpgradetClick = false;
                m_hListenerObj.retryOngoingFirmwareUpgrade(f_nFwBinDonwnLoadID);
                boResult = true;
            }
            else if (3 == nDialogResult)
            {
                boResult = true;
            }
            else if (m_boNoBtnOnfrmRetryCancelledUpgradeClick || 2 == nDialogResult)
            {
                m_boNoBtnOnfrmRetryCancelledUpgradeClick = false;
                boResult = m_hListenerObj.cancelOngoingFirmwareUpgrade(f_boCancelAll, f_nFwBinDonwnLoadID);
            }
            else if (!f_bShowAlertOnUI)
            {
                boResult = m_hListenerObj.cancelOngoingFirmwareUpgrade(f_boCancelAll, f_nFwBinDonwnLoadID);
            }
            return boResult;
        }

        /// <summary>
        /// Has no null check, as do most of the forwarding members that follow, so they need a
        /// non-null listener.
        /// </summary>
        public virtual int getNoOfMarkedDevices()
        {
            return m_hListenerObj.getNoOfMarkedDevices();
        }

        public virtual int startDownladingFWBinaries()
        {
            return m_hListenerObj.startDownladingFWBinaries();
        }

        public virtual void stopFirmwareUpdate(int f_eAdapter)
        {
            m_hListenerObj.stopFirmwareUpdate(f_eAdapter);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool startFirmwareUpgrade()
        {
            return m_hListenerObj.startFirmwareUpgrade();
        }

        public virtual void informLanguageChanged(string f_hStrNewLanguage)
        {
            m_hListenerObj.informLanguageChanged(f_hStrNewLanguage);
        }

        public virtual void informAppLaunchOptionChanged([MarshalAs(UnmanagedType.U1)] bool f_boAppLaunchOption)
        {
            m_hListenerObj.informAppLaunchOptionChanged(f_boAppLaunchOption);
        }

        /// <summary>
        /// Returns the stored language. getMessageStringFromID switches it to English for a moment
        /// but always restores it before returning.
        /// </summary>
        public virtual void getCurrentLanguage(ref string f_hStrLanguage)
        {
            f_hStrLanguage = m_hStrCurrentLanguage;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool getAppLaunchOption()
        {
            return m_hListenerObj.getAppLaunchOption();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool getShowFWUMode()
        {
            return m_hListenerObj.getShowFWUMode();
        }

        public virtual void displayAllUIComponents()
        {
            m_hListenerObj.displayAllUI();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool canUpdateFirmware([MarshalAs(UnmanagedType.U1)] bool f_bIsCalledFromSimpleMode)
        {
            return m_hListenerObj.canUpdateFirmware(f_bIsCalledFromSimpleMode);
        }

        /// <summary>
        /// Updates one headset in a blocking status dialog. For a Bluetooth device path it first
        /// runs the instruction-form loop, where a cancel puts the headset on the core's failed
        /// list. After the dialog closes it shows or defers a reconnect message, then clears the
        /// headset the core is tracking. During a marked-headset batch it asks the core to continue
        /// with the next marked headset.
        /// </summary>
        public virtual void updateFirmwareOfThisHeadset(string f_hStrHSName, string f_hStrHSPath, [MarshalAs(UnmanagedType.U1)] bool f_boIsCallFromForcedUpgrade)
        {
            bool boTrue = true;
            Exception ex = null;
            string hStrFailedModelName = null;
            writeToLog("CUIManager::updateFirmwareOfThisHeadset()", " Start");
            if (null != m_hUpdateStatusWindow)
            {
                return;
            }
            // A single update outside a marked-headset batch first resets the batch "completed"
            // state to false, so the check further down does not return early, and the Cancel all
            // of an earlier batch, so its downloaded firmware is not dropped.
            if (!m_hListenerObj.isUpgradeOfMarkedHeadsetsGoingOn())
            {
                m_hListenerObj.markedHeadsetsUpgradeCompleted(f_boStatus: false);
                m_hListenerObj.setUpgradeCancelButtonStatus(f_boStatus: false);
            }
            // The name shown in the list is turned into a model name before the core records it as
            // the headset being upgraded.
            string modelOfThisHSName = getModelOfThisHSName(f_hStrHSName);
            m_hListenerObj.setNameAndAddressOfHeadsetBeingUpgraded(modelOfThisHSName, f_hStrHSPath);
            if (string.IsNullOrEmpty(f_hStrHSPath))
            {
                writeToLog("BelmeTro::CSDFUUIMgr::updateFirmwareOfThisHeadset", "HeadSet Name : " + modelOfThisHSName);
            }
            else
            {
                // The path is lowercased only in the log text; the core receives it unchanged.
                writeToLog("BelmeTro::CSDFUUIMgr::updateFirmwareOfThisHeadset", "HeadSet Name : " + modelOfThisHSName + ", Path : " + f_hStrHSPath.ToLower());
            }
            // A null or non-Bluetooth path skips all instruction forms and goes straight to the
            // batch check below.
            if (null != f_hStrHSPath && f_hStrHSPath.StartsWith(CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX))
            {
                m_hListenerObj.setPathOfBluetoothHeadsetBeingUpgraded(f_hStrHSPath);
                m_hListenerObj.setPairedHsUpgrade(b_PairedHSUpgradeInitiated: true);
                // Back on the second form shows the first one again.
                do
                {
                // Cleared on every pass, so a Back, OK or Next left from the previous pass does
                // not end the loops below at once.
                m_boBackBtnOnFrmCapricornInstn = false;
                m_boOkBtnOnFrmCapricornInstn = false;
                m_boNextBtnOnFrmCapricornInstn = false;
                // The first instruction form is skipped only for these three names. "Fenlanix
                // Presence" is matched case-sensitively; the two "MB 660" names ignore case. For
                // the skipped names, Next is set directly, so the second form is shown.
                if (0 != string.Compare(f_hStrHSName, "Fenlanix Presence") && 0 != string.Compare(f_hStrHSName, "Fenlanix MB 660", ignoreCase: true) && 0 != string.Compare(f_hStrHSName, "Fenlanix MB 660 MS", ignoreCase: true))
                {
                    m_hfrmCapricornInstructions = new frmCapricornInstructions(this, m_hStrCurrentLanguage);
                    // The dialog is shown again until its Cancel or Next callback sets a flag, so
                    // closing it any other way brings it back.
                    while (!m_boCancelBtnOnFirstCapricornForm && !m_boNextBtnOnFrmCapricornInstn)
                    {
                        m_hfrmCapricornInstructions.ShowDialog();
                    }
                    if (null != m_hfrmCapricornInstructions)
                    {
                        m_hfrmCapricornInstructions.Dispose();
                    }
                    m_hfrmCapricornInstructions = null;
                }
                else if (0 == string.Compare(f_hStrHSName, "Fenlanix Presence") || 0 == string.Compare(f_hStrHSName, "Fenlanix MB 660", ignoreCase: true) || 0 == string.Compare(f_hStrHSName, "Fenlanix MB 660 MS", ignoreCase: true))
                {
                    m_boNextBtnOnFrmCapricornInstn = true;
                }
                // A cancel on the first form is checked before Next, so the second form is never
                // opened after it.
                if (boTrue == m_boCancelBtnOnFirstCapricornForm)
                {
                    m_boCancelBtnOnFirstCapricornForm = false;
                    hStrFailedModelName = getModelOfThisHSName(f_hStrHSName);
                    m_hListenerObj.addHeadsetInFailedList(hStrFailedModelName, f_hStrHSPath);
                    if (boTrue == m_hListenerObj.isUpgradeOfMarkedHeadsetsGoingOn())
                    {
                        m_hListenerObj.updateMarkedHeadsets();
                    }
                    else
                    {
                        m_hListenerObj.setNameAndAddressOfHeadsetBeingUpgraded("", "");
                        m_hListenerObj.setPathOfBluetoothHeadsetBeingUpgraded("");
                        m_hListenerObj.setPairedHsUpgrade(b_PairedHSUpgradeInitiated: false);
                        return;
                    }
                }
                else if (boTrue == m_boNextBtnOnFrmCapricornInstn)
                {
                    m_hfrmCapricornInstructions2 = new frmCapricornInstructions2(this, m_hStrCurrentLanguage);
                    m_hfrmCapricornInstructions2.loadBluetoothInstructionImage(f_hStrHSName);
                    // Reported by getInstructionFormOpenStatus until OK or Cancel clears it.
                    m_boInstructionFormOpen = true;
                    // Same re-show loop as above. It only ends when the form's OK, Cancel or
                    // Back callback sets its flag.
                    while (!m_boCancelBtnOnFrmCapricornInstn && !m_boOkBtnOnFrmCapricornInstn && !m_boBackBtnOnFrmCapricornInstn)
                    {
                        m_hfrmCapricornInstructions2.ShowDialog();
                    }
                    if (null != m_hfrmCapricornInstructions2)
                    {
                        m_hfrmCapricornInstructions2.Dispose();
                    }
                    m_hfrmCapricornInstructions2 = null;
                }
                } while (m_boBackBtnOnFrmCapricornInstn);
                // A cancel on the second form is handled like one on the first: the headset goes
                // on the failed list, and outside a batch the method clears the target and
                // returns.
                if (boTrue == m_boCancelBtnOnFrmCapricornInstn)
                {
                    m_boCancelBtnOnFrmCapricornInstn = false;
                    string modelOfThisHSName2 = getModelOfThisHSName(f_hStrHSName);
                    m_hListenerObj.addHeadsetInFailedList(modelOfThisHSName2, f_hStrHSPath);
                    if (boTrue == m_hListenerObj.isUpgradeOfMarkedHeadsetsGoingOn())
                    {
                        m_hListenerObj.updateMarkedHeadsets();
                    }
                    else
                    {
                        m_hListenerObj.setNameAndAddressOfHeadsetBeingUpgraded("", "");
                        m_hListenerObj.setPathOfBluetoothHeadsetBeingUpgraded("");
                        m_hListenerObj.setPairedHsUpgrade(b_PairedHSUpgradeInitiated: false);
                        return;
                    }
                }
            }
            // Uses this class's forwarding method, which asks the same core. If the core reports
            // the batch as completed and none is running, nothing is upgraded and the target is
            // cleared.
            if (boTrue == m_hListenerObj.isMarkedHeadsetsUpgradeCompleted() && !isUpgradeOfMarkedHeadsetsGoingOn())
            {
                m_hListenerObj.setNameAndAddressOfHeadsetBeingUpgraded("", "");
                m_hListenerObj.setPathOfBluetoothHeadsetBeingUpgraded("");
                m_hListenerObj.setPairedHsUpgrade(b_PairedHSUpgradeInitiated: false);
                return;
            }
            // Step count, adapter and timeout are looked up by headset name, so different models
            // can get different progress steps.
            int numOfFWUSteps = m_hListenerObj.getNumOfFWUSteps(f_hStrHSName, f_hStrHSPath);
            NorreTro.FWUAdapter fWUAdapter = (NorreTro.FWUAdapter)m_hListenerObj.getAdapterNameOfValidConfig(f_hStrHSName);
            m_hListenerObj.setCurrentAdapter(fWUAdapter);
            m_hListenerObj.setNameOfHeadsetForUpgraded(f_hStrHSName);
            m_hUpdateStatusWindow = new frmFWUpdateStatusWindow(this, f_hStrHSName, m_hStrCurrentLanguage, m_hLogManager, numOfFWUSteps, fWUAdapter, m_hListenerObj.getFirmwareUpdateTimeout(f_hStrHSName), f_boIsCallFromForcedUpgrade);
            // The recovery prompt is closed and the field cleared, so it does not stay above the
            // new status dialog.
            if (null != m_hfrmRecoverDFUDevice)
            {
                m_hfrmRecoverDFUDevice.Close();
                m_hfrmRecoverDFUDevice = null;
            }
            try
            {
                m_hUpdateStatusWindow.TopMost = true;
                m_hUpdateStatusWindow.ShowDialog();
            }
            catch (Exception hShowException)
            {
                ex = hShowException;
                writeToLog("Exception : ", ex.Message);
            }
            // For these four adapters the user is asked to reconnect. Outside a batch the message
            // is shown now. Within a batch the core is told to ask once the batch is over. Other
            // adapters get neither.
            switch (fWUAdapter)
            {
                case NorreTro.FWUAdapter.BTROM:
                case NorreTro.FWUAdapter.CAPRICORN:
                case NorreTro.FWUAdapter.KALIMBA2:
                case NorreTro.FWUAdapter.RIO3:
                    if (!m_hListenerObj.isUpgradeOfMarkedHeadsetsGoingOn())
                    {
                        showMessageBox(AppMessages.APPMSG_RECONNECT_HEADSET, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
                    }
                    else
                    {
                        m_hListenerObj.setReconnectRequiredAfterUpgrade(f_bValue: true);
                    }
                    break;
            }
            // The answer to this yes/no box is not read.
            if (!m_hListenerObj.isUpgradeOfMarkedHeadsetsGoingOn() && boTrue == m_hListenerObj.isUpgradeReqForAssociatedHeadset())
            {
                showMessageBox(AppMessages.APPMSG_RECONNECT_HEADSET, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_YESNO);
            }
            // Clearing the field lets the next call pass the open-dialog check at the top.
            if (null != m_hUpdateStatusWindow)
            {
                if (null != m_hUpdateStatusWindow)
                {
                    m_hUpdateStatusWindow.Dispose();
                }
                m_hUpdateStatusWindow = null;
            }
            m_hListenerObj.setNameAndAddressOfHeadsetBeingUpgraded("", "");
            m_hListenerObj.setPathOfBluetoothHeadsetBeingUpgraded("");
            m_hListenerObj.setPairedHsUpgrade(b_PairedHSUpgradeInitiated: false);
            // Within a batch the core is asked to move on after this headset, whether it succeeded
            // or not.
            if (boTrue == m_hListenerObj.isUpgradeOfMarkedHeadsetsGoingOn())
            {
                m_hListenerObj.updateMarkedHeadsets();
            }
            writeToLog("CUIManager::updateFirmwareOfThisHeadset()", " End");
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool markThisHeadsetForUpgrade([MarshalAs(UnmanagedType.U1)] bool f_bochkBoxval, string f_hStrComponentName, string f_hStrComponentPath)
        {
            return m_hListenerObj.markThisHeadsetForUpgrade(f_bochkBoxval, f_hStrComponentName, f_hStrComponentPath);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isDeviceAlreadyPresentInList(string f_hStrComponentPath)
        {
            return m_hListenerObj.isDeviceAlreadyPresentInList(f_hStrComponentPath);
        }

        /// <summary>
        /// Closes and releases the headset list window opened by showSelectedHeadsetsList before
        /// the core starts the marked updates.
        /// </summary>
        public virtual void updateMarkedHeadsets()
        {
            if (null != m_hfrmSelectedHeadsetList)
            {
                m_hfrmSelectedHeadsetList.Close();
                if (null != m_hfrmSelectedHeadsetList)
                {
                    m_hfrmSelectedHeadsetList.Dispose();
                }
                m_hfrmSelectedHeadsetList = null;
            }
            m_hListenerObj.updateMarkedHeadsets();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isUpgradeOfMarkedHeadsetsGoingOn()
        {
            return m_hListenerObj.isUpgradeOfMarkedHeadsetsGoingOn();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isCancelOptionSelectedToStopUpgradeOfMarkedHeadsets()
        {
            return m_hListenerObj.isCancelOptionSelectedToStopUpgradeOfMarkedHeadsets();
        }

        public virtual void firmwareFileNotFound()
        {
            m_hListenerObj.firmwareFileNotFound();
        }

        public virtual List<string> getListOfSuccessfulUpgrade()
        {
            return m_hListenerObj.getListOfSuccessfulUpgrade();
        }

        public virtual List<string> getListOfFailedUpgrade()
        {
            return m_hListenerObj.getListOfFailedUpgrade();
        }

        public virtual List<string> getListOfSelectedHeadsets()
        {
            return m_hListenerObj.getListOfSelectedHeadsets();
        }

        /// <summary>
        /// Blocks until the list form closes. The dialog result is not used. With the flag (the
        /// check of a start by the launch-at-start-up entry) it lists the headsets that have
        /// updates, with OK only; else the marked headsets.
        /// </summary>
        public virtual void showSelectedHeadsetsList([MarshalAs(UnmanagedType.U1)] bool f_boCalledFromUpdateLocalServer)
        {
            if (f_boCalledFromUpdateLocalServer)
            {
                // Only this form is kept in a field, so updateMarkedHeadsets can close it; the
                // other list form is local and is not released here.
                m_hfrmSelectedHeadsetList = new frmSelectedHeadsetList(this, true);
                m_hfrmSelectedHeadsetList.ShowDialog();
                return;
            }
            frmSelectedHSForUpgradeList hfrmSelectedHSForUpgradeList = new frmSelectedHSForUpgradeList(this, m_hStrCurrentLanguage);
            DialogResult dialogResult = hfrmSelectedHSForUpgradeList.ShowDialog();
        }

        public virtual void SetOKbtnvariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfOKBtn)
        {
            m_boOkBtnOnFrmHeadsetsListClick = f_statusOfOKBtn;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool getStatusOfOkBtn()
        {
            return m_boOkBtnOnFrmHeadsetsListClick;
        }

        /// <summary>
        /// OK also clears the open flag, so getInstructionFormOpenStatus returns false once the
        /// second form has ended this way.
        /// </summary>
        public virtual void setVariableOfOkBtn([MarshalAs(UnmanagedType.U1)] bool f_statusOfOKBtn)
        {
            m_boOkBtnOnFrmCapricornInstn = f_statusOfOKBtn;
            m_boInstructionFormOpen = false;
        }

        /// <summary>
        /// Back keeps the do-while in updateFirmwareOfThisHeadset looping and leaves the open flag
        /// unchanged.
        /// </summary>
        public virtual void setBackbtnVariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfBackBtn)
        {
            m_boBackBtnOnFrmCapricornInstn = f_statusOfBackBtn;
        }

        public virtual void setNextbtnVariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfNextBtn)
        {
            m_boNextBtnOnFrmCapricornInstn = f_statusOfNextBtn;
        }

        /// <summary>
        /// Cancel also clears the open flag, as OK does.
        /// </summary>
        public virtual void setCancelbtnVariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfCancelBtn)
        {
            m_boCancelBtnOnFrmCapricornInstn = f_statusOfCancelBtn;
            m_boInstructionFormOpen = false;
        }

        /// <summary>
        /// Has an effect only while the second instruction form exists, which is during its loop in
        /// updateFirmwareOfThisHeadset.
        /// </summary>
        public void enableOkButtonOnInstructionForm()
        {
            if (null != m_hfrmCapricornInstructions2)
            {
                m_hfrmCapricornInstructions2.m_hbtnOk.Enabled = true;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool getInstructionFormOpenStatus()
        {
            return m_boInstructionFormOpen;
        }

        public void disableOkButtonOnInstructionForm()
        {
            if (null != m_hfrmCapricornInstructions2)
            {
                m_hfrmCapricornInstructions2.m_hbtnOk.Enabled = false;
            }
        }

        /// <summary>
        /// Returns true only for a box result of 2. A result of 3, every other value, and 0 (no
        /// main form) all give false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool showWarningMessageForCapricorn()
        {
            bool result = false;
            int nDialogResult = showMessageBox(AppMessages.APPMSG_CANCEL_CAPRICORN_WARNING, MessageBoxType.MSGBOX_QUES, MessageBoxButton.MSGBOX_YESNO);
            if (3 == nDialogResult)
            {
                result = false;
            }
            else if (2 == nDialogResult)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Read and cleared by updateFirmwareOfThisHeadset after the first form's loop ends.
        /// </summary>
        public virtual void setCancelButtonOnFirstCapricornForm([MarshalAs(UnmanagedType.U1)] bool f_statusOfCancelBtn)
        {
            m_boCancelBtnOnFirstCapricornForm = f_statusOfCancelBtn;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool areHeadsetsMarkedForUpgrade()
        {
            return m_hListenerObj.areHeadsetsMarkedForUpgrade();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isBluetoothHeadsetConnectedOverUSB()
        {
            return m_hListenerObj.isBluetoothHeadsetConnectedOverUSB();
        }

        /// <summary>
        /// Read by cancelOngoingFirmwareUpgrade once the retry dialog returns.
        /// </summary>
        public virtual void setVariableOfYesBtn([MarshalAs(UnmanagedType.U1)] bool f_statusOfYesBtn)
        {
            m_boYesBtnOnfrmRetryCancelledUpgradetClick = f_statusOfYesBtn;
        }

        public virtual void setVariableOfNoBtn([MarshalAs(UnmanagedType.U1)] bool f_statusOfNoBtn)
        {
            m_boNoBtnOnfrmRetryCancelledUpgradeClick = f_statusOfNoBtn;
        }

        public virtual void applyUIChanges(IDictionary<string, object> f_hidUIChanges, [MarshalAs(UnmanagedType.U1)] bool f_boNotResumingFromStandby)
        {
            m_hListenerObj.applyUIChanges(f_hidUIChanges, f_boNotResumingFromStandby);
        }

        /// <summary>
        /// Opens the application download dialog and blocks until it closes, then releases it.
        /// While one is open, further calls do nothing. The core's timeout replaces the 600000
        /// fallback whenever a listener exists.
        /// </summary>
        public virtual void updateSDFUSetup(string f_hStrFileDownloadLocn)
        {
            writeToLog("CUIManager::updateSDFUSetup()", "");
            if (null == m_hSDFUDownloadStatus)
            {
                int nTimeout = 600000;
                if (null != m_hListenerObj)
                {
                    nTimeout = m_hListenerObj.getSDFUUpgradeTimeout();
                }
                m_hSDFUDownloadStatus = new frmSDFUDownloadStatus(this, f_hStrFileDownloadLocn, m_hStrCurrentLanguage, m_hLogManager, nTimeout);
                m_hSDFUDownloadStatus.ShowDialog();
                if (null != m_hSDFUDownloadStatus)
                {
                    m_hSDFUDownloadStatus.Dispose();
                }
                m_hSDFUDownloadStatus = null;
            }
        }

        /// <summary>
        /// Reuses one non-modal notes window. The device path is stored only when the file's
        /// contents were shown, so a failed load keeps the previous path. The window is shown and
        /// raised in either case.
        /// </summary>
        public virtual void displayReleaseNote(string f_hStrReleaseNoteFile, string f_hStrUSBPath)
        {
            bool boTrue = true;
            if (null == m_hfrmDisplayReleaseNote)
            {
                m_hfrmDisplayReleaseNote = new frmDisplayReleaseNote(this, m_hStrCurrentLanguage);
            }
            if (boTrue == m_hfrmDisplayReleaseNote.showThisFileContents(f_hStrReleaseNoteFile))
            {
                if (null != m_hStrReleaseNotesComponentPath)
                {
                    m_hStrReleaseNotesComponentPath = null;
                }
                m_hStrReleaseNotesComponentPath = f_hStrUSBPath;
            }
            m_hfrmDisplayReleaseNote.Show();
            m_hfrmDisplayReleaseNote.BringToFront();
        }

        /// <summary>
        /// Clears the window field but not the stored path. The next displayReleaseNote creates a
        /// new window.
        /// </summary>
        public virtual void releaseNoteWndClosed()
        {
            if (null != m_hfrmDisplayReleaseNote)
            {
                if (null != m_hfrmDisplayReleaseNote)
                {
                    m_hfrmDisplayReleaseNote.Dispose();
                }
                m_hfrmDisplayReleaseNote = null;
            }
        }

        public virtual void swUpdateWndClosed()
        {
        }

        public virtual void getDownloadFileSize()
        {
            m_hListenerObj.getDownloadFileSize();
        }

        public virtual void startDownload()
        {
            writeToLog("CUIManager::startDownload()", "");
            m_hListenerObj.startDownload();
        }

        public virtual void stopSDFUAppUpdateDownload()
        {
            if (null != m_hListenerObj)
            {
                m_hListenerObj.stopSDFUAppUpdateDownload();
            }
        }

        public virtual void changeUpdateMode([MarshalAs(UnmanagedType.U1)] bool f_boSimpleMode)
        {
            m_hListenerObj.changeUpdateMode(f_boSimpleMode);
        }

        public virtual void manuallyCheckForApplicnUpdates()
        {
            m_hListenerObj.manuallyCheckForApplicnUpdates();
        }

        /// <summary>
        /// Stops the download first, then closes the wait box, which also ends a blocked
        /// startCheckForUpdate.
        /// </summary>
        public virtual void stopCheckingForUpdates()
        {
            stopSDFUAppUpdateDownload();
            stopCheckForUpdate();
        }

        public virtual void displayUpdateComponents()
        {
        }

        /// <summary>
        /// Calls the same core method as manuallyCheckForApplicnUpdates.
        /// </summary>
        public virtual void manuallyCheckForUpdates()
        {
            m_hListenerObj.manuallyCheckForApplicnUpdates();
        }

        /// <summary>
        /// The core is asked only when the main form exists.
        /// </summary>
        public virtual void updateHSImageFile(string f_hStrModel)
        {
            bool f_boResult = false;
            if (null != m_hMainForm)
            {
                f_boResult = m_hListenerObj.updateHSImageFile(f_hStrModel);
            }
        }

        public virtual FWUUpdateErrors checkForValidUpgradeFile(string f_hStrDirectory)
        {
            return m_hListenerObj.checkForValidUpgradeFile(f_hStrDirectory);
        }

        /// <summary>
        /// Shows a blocking wait box unless one is already open. The form is also held in a local,
        /// because stopCheckForUpdate can clear the field while the dialog runs; the local is what
        /// gets disposed afterwards.
        /// </summary>
        public virtual void startCheckForUpdate()
        {
            writeToLog("CUIManager::startCheckForUpdate()", "");
            if (null != m_hfrmWaitForHSUMessage)
            {
                return;
            }
            m_hfrmWaitForHSUMessage = new frmWaitForHSUMessage(this, m_hStrCurrentLanguage, m_hListenerObj.getSDFUUpgradeTimeout(), m_hLogManager);
            m_hfrmWaitForHSUMessage.StartPosition = FormStartPosition.CenterScreen;
            frmWaitForHSUMessage hfrmWaitForHSUMessage = m_hfrmWaitForHSUMessage;
            m_hfrmWaitForHSUMessage.ShowDialog();
            hfrmWaitForHSUMessage.Dispose();
        }

        /// <summary>
        /// Returns false when there is no listener.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isDowngradeAllowed()
        {
            bool result;
            if (null == m_hListenerObj)
            {
                result = false;
            }
            else
            {
                result = m_hListenerObj.isDowngradeAllowed();
            }
            return result;
        }

        /// <summary>
        /// Copies the file named in the technical form's HS text box into the folder from
        /// CCommonUtilities.getDummyDirPath under the same file name, overwriting any earlier copy.
        /// It returns the copy's path, or an empty string when the box is empty. For example, a box
        /// holding a path ending in hs.bin gives that folder plus "\hs.bin". The technical form
        /// must exist, and File.Copy itself creates no folder.
        /// </summary>
        public string getHSFWFilenameRD()
        {
            string hStrSourceFile = null;
            string hStrDestFile = string.Empty;
            string hStrDummyDir = null;
            hStrSourceFile = CCommonUtilities.getDummyDirPath();
            if (!string.IsNullOrEmpty(m_hTechnicalModeUI.m_hTxtboxHSfileRD.Text))
            {
                hStrDummyDir = CCommonUtilities.getDummyDirPath();
                hStrSourceFile = m_hTechnicalModeUI.m_hTxtboxHSfileRD.Text;
                hStrDestFile = string.Format("{0}\\{1}", hStrDummyDir, Path.GetFileName(hStrSourceFile));
                File.Copy(hStrSourceFile, hStrDestFile, overwrite: true);
            }
            return hStrDestFile;
        }

        /// <summary>
        /// Same as getHSFWFilenameRD for the BS text box; startUpgrade deletes the folder these
        /// copies go into.
        /// </summary>
        public string getBSFWFilenameRD()
        {
            string hStrSourceFile = null;
            string hStrDestFile = string.Empty;
            string hStrDummyDir = null;
            hStrSourceFile = string.Empty;
            hStrDestFile = string.Empty;
            if (!string.IsNullOrEmpty(m_hTechnicalModeUI.m_htxtboxBSfileRD.Text))
            {
                hStrDummyDir = CCommonUtilities.getDummyDirPath();
                hStrSourceFile = m_hTechnicalModeUI.m_htxtboxBSfileRD.Text;
                hStrDestFile = string.Format("{0}\\{1}", hStrDummyDir, Path.GetFileName(hStrSourceFile));
                File.Copy(hStrSourceFile, hStrDestFile, overwrite: true);
            }
            return hStrDestFile;
        }

        public virtual void changeHeadsetName([MarshalAs(UnmanagedType.U1)] bool f_boChangeHeadsetName, string f_hStrChangedHeadsetName)
        {
            if (m_hListenerObj != null)
            {
                m_hListenerObj.changeHeadsetName(f_boChangeHeadsetName, f_hStrChangedHeadsetName);
            }
        }

        public virtual void updateDevicesInForcedUpgradeList()
        {
            m_hListenerObj.updateDevicesInForcedUpgradeList();
        }

        /// <summary>
        /// A null string passed in is left as it is, because getMessageStringFromID returns before
        /// filling it in.
        /// </summary>
        public virtual void getUpdatesAvailableMessageString(ref string f_hStrMessage)
        {
            getMessageStringFromID(AppMessages.APPMSG_UPDATE_AVAILABLE, ref f_hStrMessage);
        }

        public virtual List<string> getListOfUpdateAvailableHeadsets()
        {
            return m_hListenerObj.getListOfUpdateAvailableHeadsets();
        }

        public virtual void checkForUpdate([MarshalAs(UnmanagedType.U1)] bool f_boCalledFromWinMsgForCheckForUpdates)
        {
            m_hListenerObj.checkForDeviceFirmwareUpdate(f_boCalledFromWinMsgForCheckForUpdates);
        }

        /// <summary>
        /// Returns an empty string when there is no listener. Callers pass the result to the core
        /// as the name of the headset being upgraded or failed.
        /// </summary>
        public virtual string getModelOfThisHSName(string f_hStrHSName)
        {
            string hStrModelName = string.Empty;
            writeToLog("BelmeTro::CSDFUUIMgr::getModelOfThisHSName", "Start");
            hStrModelName = string.Empty;
            if (null != m_hListenerObj)
            {
                hStrModelName = m_hListenerObj.getModelOfThisHSName(f_hStrHSName);
            }
            writeToLog("BelmeTro::CSDFUUIMgr::getModelOfThisHSName", "HS Model Name: " + hStrModelName);
            writeToLog("BelmeTro::CSDFUUIMgr::getModelOfThisHSName", "End");
            return hStrModelName;
        }

        /// <summary>
        /// Called from the recovery form's Yes button. The engine closes and disposes that form and
        /// then opens its own dialogs; under Mono a dialog opened while a disposed form's dialog is
        /// still running returns at once, so showDFUDeviceRecoverMessage calls the engine once the
        /// recovery form's dialog has returned.
        /// </summary>
        public virtual void recoverDFUModeDevice()
        {
            m_boRecoverDFUDevice = true;
        }

        /// <summary>
        /// With more than one device to recover, any open prompt is replaced by one with an OK
        /// button, and a Yes from it is not acted on here. With exactly one device and no prompt
        /// open, the status window is closed first. A Yes from that prompt then triggers the core's
        /// recovery once the prompt has returned. With no device nothing happens.
        /// </summary>
        public virtual void showDFUDeviceRecoverMessage()
        {
            if (m_hListenerObj.getNoOfNonRio3DevicesInUpgradeMode() > 1)
            {
                closeRecoverDFUDeviceMessage();
                if (null == m_hfrmRecoverDFUDevice)
                {
                    m_hfrmRecoverDFUDevice = new frmRecoverDFUDevice(this, m_hStrCurrentLanguage, f_boShowOkButton: true);
                    m_hfrmRecoverDFUDevice.TopMost = true;
                    // After the dialog returns the field stays set. A later single-device call
                    // therefore shows nothing until closeRecoverDFUDeviceMessage or
                    // updateFirmwareOfThisHeadset clears it.
                    m_hfrmRecoverDFUDevice.ShowDialog();
                }
            }
            else if (m_hListenerObj.getNoOfNonRio3DevicesInUpgradeMode() == 1 && null == m_hfrmRecoverDFUDevice)
            {
                if (null != m_hUpdateStatusWindow)
                {
                    m_hUpdateStatusWindow.Close();
                    m_hUpdateStatusWindow = null;
                }
                m_hfrmRecoverDFUDevice = new frmRecoverDFUDevice(this, m_hStrCurrentLanguage, f_boShowOkButton: false);
                m_hfrmRecoverDFUDevice.TopMost = true;
                m_hfrmRecoverDFUDevice.ShowDialog();
                if (m_boRecoverDFUDevice)
                {
                    // Cleared before the core is called, so a second prompt cannot act on the same
                    // answer.
                    m_boRecoverDFUDevice = false;
                    m_hListenerObj.recoverDFUModeDevice();
                }
            }
        }

        public virtual void closeRecoverDFUDeviceMessage()
        {
            if (null != m_hfrmRecoverDFUDevice)
            {
                m_hfrmRecoverDFUDevice.Close();
                if (null != m_hfrmRecoverDFUDevice)
                {
                    m_hfrmRecoverDFUDevice.Dispose();
                }
                m_hfrmRecoverDFUDevice = null;
            }
        }

        public virtual void showNewDeviceDetectedMessage()
        {
            m_hListenerObj.showNewDeviceDetectedMessage();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool checkIfAnyUpgradeIsOngoing()
        {
            bool result = false;
            if (null != m_hListenerObj)
            {
                result = m_hListenerObj.checkIfAnyUpgradeIsOngoing();
            }
            return result;
        }

        /// <summary>
        /// Casts the object to the listener type, which throws if it is another type. The language
        /// is set after initializeVariables.
        /// </summary>
        private CSDFUUIMgr(object f_hUIEventListener, string f_hStrCurLanguage)
        {
            writeToLog("BelmeTro::CSDFUUIMgr::CSDFUUIMgr", "Start");
            m_hListenerObj = (IUIEventListener)f_hUIEventListener;
            initializeVariables();
            m_hStrCurrentLanguage = f_hStrCurLanguage;
            writeToLog("BelmeTro::CSDFUUIMgr::CSDFUUIMgr", "End");
        }

        /// <summary>
        /// Used by getInstance. It leaves the language null until makeChangesForThisLanguage sets
        /// it.
        /// </summary>
        private CSDFUUIMgr(IUIEventListener f_hListenerObj)
        {
            writeToLog("BelmeTro::CSDFUUIMgr::CSDFUUIMgr", "Start");
            m_hListenerObj = f_hListenerObj;
            initializeVariables();
            writeToLog("BelmeTro::CSDFUUIMgr::CSDFUUIMgr", "End");
        }

        /// <summary>
        /// Disposes the main form and clears the language and the notes path.
        /// </summary>
        private void releaseResources()
        {
            if (null != m_hStrCurrentLanguage)
            {
                m_hStrCurrentLanguage = null;
            }
            if (null != m_hMainForm)
            {
                if (null != m_hMainForm)
                {
                    m_hMainForm.Dispose();
                }
                m_hMainForm = null;
            }
            if (null != m_hStrReleaseNotesComponentPath)
            {
                m_hStrReleaseNotesComponentPath = null;
            }
        }

        /// <summary>
        /// Writes "function: message" at info level. Nothing is written when there is no log
        /// manager or either part is null.
        /// </summary>
        private void writeToLog(string f_hStrFuncName, string f_hStrMessage)
        {
            string logEntry = null;
            if (null == m_hLogManager)
            {
                return;
            }
            if (null != f_hStrFuncName && null != f_hStrMessage)
            {
                logEntry = "";
                logEntry = f_hStrFuncName + ": " + f_hStrMessage;
                m_hLogManager.writeLog(LogTypes.LM_INFO, logEntry);
            }
        }

        private void manageHeadsetUpdateAccess([MarshalAs(UnmanagedType.U1)] bool f_boSetting)
        {
            if (null != m_hSimpleModeUI)
            {
                m_hSimpleModeUI.changeHeadsetUpdateAccess(f_boSetting);
            }
        }

        /// <summary>
        /// Resets the form fields and most of the button flags. m_boCancelBtnOnFirstCapricornForm
        /// keeps its default false.
        /// </summary>
        private void initializeVariables()
        {
            m_hSimpleModeUI = null;
            m_hTechnicalModeUI = null;
            m_hSDFUDownloadStatus = null;
            m_hMainForm = null;
            m_hfrmRecoverDFUDevice = null;
            m_hlstHeadsets = null;
            m_boOkBtnOnFrmHeadsetsListClick = false;
            m_boOkBtnOnFrmCapricornInstn = false;
            m_boBackBtnOnFrmCapricornInstn = false;
            m_boNextBtnOnFrmCapricornInstn = false;
            m_boCancelBtnOnFrmCapricornInstn = false;
            m_boInstructionFormOpen = false;
            m_boIsApplicationSelectedForUpgrade = false;
            m_hVersionInfo = null;
            m_boYesBtnOnfrmRetryCancelledUpgradetClick = false;
            m_boNoBtnOnfrmRetryCancelledUpgradeClick = false;
        }

        /// <summary>
        /// Maps a message ID to a localized string, using the current language or English when
        /// getFWUMode is false. For example, with current language "de" and FWU mode off, the text
        /// is looked up in "en" and the field goes back to "de". A null string returns false
        /// unchanged. APPMSG_BEFORE_PAIRING and unknown IDs give an empty string and false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool getMessageStringFromID(AppMessages f_eAppMessageID, ref string f_hStrMessage)
        {
            bool result = true;
            string hStrCurrentLanguage = m_hStrCurrentLanguage;
            if (null == f_hStrMessage)
            {
                return false;
            }
            // This writes the shared field, so it must be restored below, or getCurrentLanguage
            // and later dialogs would see the switched language.
            if (!m_hListenerObj.getFWUMode())
            {
                m_hStrCurrentLanguage = "en";
            }
            switch (f_eAppMessageID)
            {
                case AppMessages.APPMSG_NO_UPDATE_AVAILABLE:
                    f_hStrMessage = CStringTable.getString("APPMSG_NO_UPDATE_AVAILABLE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_ASK_USER_IF_DOWNLOAD:
                    f_hStrMessage = CStringTable.getString("APPMSG_ASK_USER_IF_DOWNLOAD_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_DOWNLOAD_IN_PROGRESS:
                    f_hStrMessage = CStringTable.getString("APPMSG_DOWNLOAD_IN_PROGRESS_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_UNABLE_TO_CHECK_FOR_UPDATE:
                    f_hStrMessage = CStringTable.getString("APPMSG_UNABLE_TO_CHECK_FOR_UPDATE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_ERROR_IN_DOWNLOAD:
                    f_hStrMessage = CStringTable.getString("APPMSG_ERROR_IN_DOWNLOAD_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_ONLY_ONE_HEADSET_SHOULD_BE_CONNECTED:
                    // Two table strings are joined with a newline into one message.
                    f_hStrMessage = CStringTable.getString("APPMSG_CONNECT_ONLY_ONE_HEADSET_STR", m_hStrCurrentLanguage) + "\n" + CStringTable.getString("APPMSG_DISCONNECT_OTHER_HEADSETS_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_CHECKING_UPDATE:
                    f_hStrMessage = CStringTable.getString("WAIT_SDFU_CHECKING_UPDATE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_EXIT_HS_DASH_TO_UPDATE_FW:
                    f_hStrMessage = $"{CStringTable.getString("EXIT_HEADSETUP_TO_UPDATE_FIRMWARE_STR", m_hStrCurrentLanguage)}";
                    break;
                case AppMessages.APPMSG_CALLS_WILL_BE_ENDED:
                    f_hStrMessage = $"{CStringTable.getString("ALL_CALLS_WILL_BE_ENDED_STR", m_hStrCurrentLanguage)}\n{CStringTable.getString("SDFU_CONTINUE_STR", m_hStrCurrentLanguage)}";
                    break;
                case AppMessages.APPMSG_EXIT_SDFU_TO_UPDATE_SD:
                    f_hStrMessage = $"{CStringTable.getString("EXIT_SDFU_TO_UPDATE_APPLICATION_STR", m_hStrCurrentLanguage)}";
                    break;
                // Placed among the other cases, but grouped with default, so it gives the empty
                // string and false.
                case AppMessages.APPMSG_BEFORE_PAIRING:
                default:
                    f_hStrMessage = "";
                    result = false;
                    break;
                case AppMessages.APPMSG_RECONNECT_HEADSET:
                    f_hStrMessage = CStringTable.getString("APPMSG_RECONNECT_HEADSET_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_RECONNECT_DEVICES_AFTER_UPGRADE:
                    f_hStrMessage = CStringTable.getString("APPMSG_RECONNECT_DEVICES_AFTER_UPGRADE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_MORE_THAN_ONE_DECT_DEVICE_SELECTED:
                    f_hStrMessage = CStringTable.getString("APPMSG_CANNOT_SELECT_MORE_THAN_ONE_DECT_DEVICE", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_FORCED_HEADSET_DETECTED:
                    f_hStrMessage = CStringTable.getString("APPMSG_NOTIFICATION_FOR_SELECTED_DEVICE_UPGRADE", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_PAIRED_HEADSET_CONNECTED_THOUGH_BT:
                    f_hStrMessage = CStringTable.getString("APPMSG_CONNECT_PAIRED_DEVICE_TO_USB", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_CANCEL_ONGOING_UPGARDE_WARNING:
                    f_hStrMessage = CStringTable.getString("APPMSG_CANCEL_ONGOING_UPGRADE_WARNING_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_WIRED_DEVICE_UPGRADE_NOT_SUPPORTED:
                    f_hStrMessage = CStringTable.getString("APPMSG_CANNOT_UPGRADE_WIRED_HEADSET_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_CANCEL_CAPRICORN_WARNING:
                    f_hStrMessage = CStringTable.getString("APPMSG_CONFIRM_CANCELLATION_OF_CAPRICORN_UPDATE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_APPLICATION_UPGRADE_WARNING:
                    f_hStrMessage = CStringTable.getString("APPMSG_CONFIRM_APPLICATION_UPGRADE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_ONGOING_UPGRADE_WHILE_DOWNLOADING_IN_PROGRESS:
                    f_hStrMessage = CStringTable.getString("APPMSG_CONFIRM_ONGOING_UPGRADE_WHILE_DOWNLOADING_IN_PROGRESS_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_DEVICE_GONE_INTO_DFU_MODE:
                    f_hStrMessage = CStringTable.getString("APPMSG_DEVICE_GONE_INTO_DFU_MODE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_UPDATE_AVAILABLE:
                    f_hStrMessage = CStringTable.getString("APPMSG_UPDATES_ARE_AVAILABLE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_DWO_HEADSET_UNDOCKED:
                    f_hStrMessage = CStringTable.getString("APPMSG_DWO_HEADSET_UNDOCKED_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_FAILED_TO_RECONNECTED_DEVICE:
                    f_hStrMessage = CStringTable.getString("APPMSG_DEVICE_IN_DFU_MODE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_FAILED_TO_RECONNECT_DEVICE:
                    f_hStrMessage = CStringTable.getString("APPMSG_UPDATE_AVAILABLE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_FAILED_TO_RECONNECT_DEVICE_RETRY:
                    f_hStrMessage = CStringTable.getString("APPMSG_DEVICE_IN_DFU_MODE_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_NO_NETWORK_CONNECTIVITY:
                    f_hStrMessage = CStringTable.getString("APPMSG_NO_NETWORK_CONNECTIVITY_STR", m_hStrCurrentLanguage);
                    break;
                case AppMessages.APPMSG_CONTACT_ADMINISTRATOR:
                    f_hStrMessage = CStringTable.getString("APPMSG_CONTACT_ADMINISTRATOR_STR", m_hStrCurrentLanguage);
                    break;
            }
            // Restores the caller's language after every lookup.
            m_hStrCurrentLanguage = hStrCurrentLanguage;
            return result;
        }

        /// <summary>
        /// Clears the OK and Next flags and then shows the end-of-upgrade status form modally. It
        /// picks the language by the same rule as getMessageStringFromID but leaves the shared
        /// field untouched.
        /// </summary>
        public void showEndUpgradeMeassage([MarshalAs(UnmanagedType.U1)] bool f_boDWOHeadsetUndocked, [MarshalAs(UnmanagedType.U1)] bool f_boConnexantFUFailed)
        {
            string hStrCurrentLanguage = null;
            frmUpdateStausOfHS hfrmUpdateStausOfHS = null;
            m_boOkBtnOnFrmCapricornInstn = false;
            m_boNextBtnOnFrmCapricornInstn = false;
            hStrCurrentLanguage = string.Empty;
            if (m_hListenerObj.getFWUMode())
            {
                hStrCurrentLanguage = m_hStrCurrentLanguage;
            }
            else
            {
                hStrCurrentLanguage = "en";
            }
            hfrmUpdateStausOfHS = new frmUpdateStausOfHS(this, f_boDWOHeadsetUndocked, f_boConnexantFUFailed, hStrCurrentLanguage);
            hfrmUpdateStausOfHS.TopMost = true;
            hfrmUpdateStausOfHS.ShowDialog();
        }

        /// <summary>
        /// Returns true only when the box returns 1; with no main form the result is 0, which gives
        /// false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool showWarningMessageForAplicationUpgrade()
        {
            bool result = false;
            int nDialogResult = showMessageBox(AppMessages.APPMSG_APPLICATION_UPGRADE_WARNING, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
            if (1 == nDialogResult)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public virtual void setApplicationSelectedForUpgradeBoolean([MarshalAs(UnmanagedType.U1)] bool f_boStatus)
        {
            m_boIsApplicationSelectedForUpgrade = f_boStatus;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isSDFUSelectedForUpgrade()
        {
            return m_boIsApplicationSelectedForUpgrade;
        }

        /// <summary>
        /// Needs m_hVersionInfo stored by an earlier refreshHeadsetVersions, since it is read here
        /// without a null check.
        /// </summary>
        public virtual void updateSDFUApplication()
        {
            updateSDFUSetup(m_hVersionInfo.getUpdateFileDestnPath());
        }

        /// <summary>
        /// Blocks until the form closes. The field stays set afterwards, so a later call shows
        /// nothing until closeWaitingForLocalFirmwareUpdateForm clears it.
        /// </summary>
        public void showWaitingForLocalFirmwareUpdateForm()
        {
            if (null == m_hfrmWaitingForLocalFirmwareUpdate)
            {
                m_hfrmWaitingForLocalFirmwareUpdate = new frmWaitingForLocalFirmwareUpdate(m_hStrCurrentLanguage);
                m_hfrmWaitingForLocalFirmwareUpdate.ShowDialog();
            }
        }

        public void closeWaitingForLocalFirmwareUpdateForm()
        {
            if (null != m_hfrmWaitingForLocalFirmwareUpdate)
            {
                m_hfrmWaitingForLocalFirmwareUpdate.Close();
                if (null != m_hfrmWaitingForLocalFirmwareUpdate)
                {
                    m_hfrmWaitingForLocalFirmwareUpdate.Dispose();
                }
                m_hfrmWaitingForLocalFirmwareUpdate = null;
            }
        }

        /// <summary>
        /// Returns -1 when there is no listener; the next method does the same.
        /// </summary>
        public virtual int getTimeOut_FWUpgrade(int f_eFWUAdapter)
        {
            if (m_hListenerObj != null)
            {
                return m_hListenerObj.getTimeOut_FWUpgrade(f_eFWUAdapter);
            }
            return -1;
        }

        public virtual int getTimeOut_FWBinDonwload(int f_eFWUAdapter)
        {
            if (m_hListenerObj != null)
            {
                return m_hListenerObj.getTimeOut_FWBinDonwload(f_eFWUAdapter);
            }
            return -1;
        }

        /// <summary>
        /// Returns null when there is no listener.
        /// </summary>
        public virtual string getHeadsetNameBeingUpgraded()
        {
            if (m_hListenerObj != null)
            {
                return m_hListenerObj.getHeadsetNameBeingUpgraded();
            }
            return null;
        }

        /// <summary>
        /// The core must exist, because its busy status is set together with the public flag.
        /// </summary>
        public void setUpgradeProcessGoingOnStatus([MarshalAs(UnmanagedType.U1)] bool f_boUpgradeProcessGoingOn)
        {
            m_boIsUpgradeProcessStarted = f_boUpgradeProcessGoingOn;
            m_hListenerObj.setSDFUBusyStatus(m_boIsUpgradeProcessStarted);
        }

        /// <summary>
        /// Needs the simple-mode form, which getMainFormHandle always creates.
        /// </summary>
        public virtual void MarkThisDeviceForFU(string f_hStrComponentPath)
        {
            m_hSimpleModeUI.MarkThisDeviceForFU(f_hStrComponentPath);
        }

        /// <summary>
        /// When disposing, it only writes the log lines in releaseInstance.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                releaseInstance();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the runtime from running a finalizer once Dispose has run.
            global::System.GC.SuppressFinalize(this);
        }
    }
}
