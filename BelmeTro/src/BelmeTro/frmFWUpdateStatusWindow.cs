/*
 * Shows and drives one device's firmware update in a dialog that runs in one of two modes, fixed
 * by which constructor builds it. The list-driven mode styles its labels from caller-supplied
 * message dictionaries and starts the upgrade once the window is shown. The other mode localizes
 * its labels, asks the listener to download the firmware files and polls their size on disk to
 * fill the bar, then starts the upgrade. Engine callbacks post window messages to m_hThisWnd, and
 * WndProc dispatches them by their offset from 1049 to progress, reboot-marquee, polling, failure
 * or success handling. manageUpdateStatus ends every run, and the timers cancel through the
 * listener when a phase runs too long.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using RalteRia;
using NorreTro;
using SylaZo;

namespace BelmeTro
{
    public partial class frmFWUpdateStatusWindow : System.Windows.Forms.Form
    {
        #region PRIVATE VAR     
        /// <summary>
        /// Overall upgrade timeout of the list-driven mode. Its interval is m_lUpgradeTimeout in
        /// milliseconds, and its tick asks the listener to stop the update for this adapter.
        /// </summary>
        private System.Windows.Forms.Timer m_hTimerFWUpdate;
        private Label label1;
        /// <summary>
        /// Shown only outside a forced upgrade and only when the listener reports more than one
        /// marked device.
        /// </summary>
        private Button m_hbtnCancelAll;
        private Button m_hbtnOk;
        /// <summary>
        /// Native handle captured in initializeVariables. Every PostMessageW targets it, so
        /// callbacks made from other threads are handled later in WndProc on the window's own
        /// thread.
        /// </summary>
        public IntPtr m_hThisWnd;

        /// <summary>
        /// Picks the starting event in Load for the list-driven mode. It is also passed as an int
        /// to the listener's timeout getters and to stopFirmwareUpdate.
        /// </summary>
        private FWUAdapter m_eFWUAdapter;

        private string m_hStrHeadsetName;
        /// <summary>
        /// Id returned by startDownladingFWBinaries; it stays 0 until the start tick runs. Download
        /// callbacks carrying any other id are ignored, and the id is also passed on every cancel
        /// request.
        /// </summary>
        private int m_nFwBinDonwnLoadID;
        /// <summary>
        /// Kept per instance. The list-driven constructor sets it to true and the other
        /// constructor leaves it false, so each window keeps the mode it was built with.
        /// </summary>
        private bool m_boFWUPart1;
        /// <summary>
        /// Culture name used by getFrmStringLiteral and by the status-text translator. The
        /// localized constructor validates it, and setAsCurrentLanguageAndUpdateUI replaces it.
        /// </summary>
        private string m_hStrAppLanguage = null;
        /// <summary>
        /// Holds the last status line built by updateProcessState.
        /// </summary>
        private string m_hStrStatusText = string.Empty;
        /// <summary>
        /// Every action outside the window goes through this listener: download, upgrade start,
        /// cancel, timeouts and the marked-device count. It must not be null, because
        /// initializeVariables dereferences it during construction.
        /// </summary>
        private IFWUStatusEventListener m_hEventListener = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// In the list-driven mode, false makes Load report failure at once. The localized mode
        /// forces it to true.
        /// </summary>
        private bool m_boStartStatus = false;
        private CLogManager m_hLogManager;
        /// <summary>
        /// Expected total size in bytes of all firmware files. It is the divisor for the download
        /// percentage.
        /// </summary>
        private long m_LFileSize = 0;
        private long m_LDownloadedSize = 0;
        /// <summary>
        /// Last download percentage computed by the size poll.
        /// </summary>
        private long m_nFileSizeDownloadPercentage = 0;
        /// <summary>
        /// Adds one poll interval (1000 ms) per tick and is compared with the download timeout in
        /// seconds times 1000.
        /// </summary>
        private int m_nTimerCheckFileSize_TimeElapsed = 0;
        /// <summary>
        /// Both timeouts come from the listener in seconds and are multiplied by 1000 before use as
        /// milliseconds.
        /// </summary>
        private int m_nTimeOut_FWUpgrade = 0;
        private int m_nTimeOut_FWBinDonwload = 0;
        /// <summary>
        /// Paths whose sizes on disk are summed on each poll. It is non-null only after
        /// setFWBinaryFileSize received a positive total.
        /// </summary>
        private List<string> m_hlstFWBinaries = null;
        /// <summary>
        /// Written by showFirmwareUpdateStatus on the caller's thread and read when message 1049 is
        /// handled.
        /// </summary>
        private uint m_nFWPercentComplete = 0;
        /// <summary>
        /// Kept per instance, so only the last event recorded by this window is what it sees in
        /// its Load check and passes on cancel.
        /// </summary>
        private FWUEvents m_eCurrentFWUEvent = 0;
        /// <summary>
        /// Current step and total step count fill the two placeholders of the status text. The
        /// current step starts at 1 and changes only when the engine reports a positive step.
        /// </summary>
        private int ms_nCurrentStep, m_nTotalFWUStep;
        private bool m_boFileSizeSet = false;
        private Button m_hbtnCancel;
        /// <summary>
        /// While downloading, Maximum is the total byte count and Value is the bytes on disk. From
        /// the end of the download on, it runs 0 to 100 as a percentage.
        /// </summary>
        private ProgressBar m_hprogBarFWUStatus;
        private Label m_hlblUpdateStatus;
        private Label m_hlblUpdateStatusText;
        /// <summary>
        /// Start delay of 2500 ms from the designer. The localized constructor enables it, and
        /// Shown enables it in the list-driven mode; its tick disables it, so it fires once.
        /// </summary>
        private System.Windows.Forms.Timer m_hStartUpdateTimer;
        private Label m_hlblFWU1FailedMsgLine1;
        private Panel m_hpnlFWU1Components;
        private Panel m_hpnlFWU1UpgradeDone;
        private Label m_hlblFWU1DoneMsgLine1;
        private Panel m_hpnlFWU1UpgradeFailed;
        private Label m_hlblFWU1FailedMsgLine2;
        private Label m_hlblFWU1DoneMsgLine2;
        private Panel m_hpnlWarningLblParent;
        private Label m_hlblWarningContd;
        private Label m_hlblWarning;
        /// <summary>
        /// Polls the downloaded file sizes every 1000 ms. It is enabled by message 1055, which the
        /// start tick posts.
        /// </summary>
        private System.Windows.Forms.Timer m_hTimerCheckFileSize;
        /// <summary>
        /// Bounds the upgrade phase after the download; fwBinariesDownloaded sets its interval from
        /// m_nTimeOut_FWUpgrade. Its first tick cancels through handleTimerExpired.
        /// </summary>
        private System.Windows.Forms.Timer m_hTimerCheckFWUpdateTimeElapsed;
        /// <summary>
        /// Shows the percentage text beside the progress bar.
        /// </summary>
        private Label m_hlblUpdateStatusDone;
        /// <summary>
        /// Upgrade timeout in milliseconds. Zero or less is replaced by 600000 (10 minutes) in
        /// initializeVariables.
        /// </summary>
        private int m_lUpgradeTimeout;
        /// <summary>
        /// Marquee bar created on demand by showRebootingState. Non-null means the reboot display
        /// is showing.
        /// </summary>
        private ProgressBar m_hprogBarRebootStep;

        #endregion PRIVATE VAR

        /// <summary>
        /// Builds the localized mode: texts come from the translator in the given language, and the
        /// start timer is enabled here, so the download starts about 2.5 s after construction.
        /// f_boIsCallFromForcedUpgrade hides both cancel buttons and centers the window. Otherwise
        /// the marked-device count decides whether Cancel All appears. If any step throws, the
        /// finally block disposes the form before the exception leaves the constructor.
        /// </summary>
        public frmFWUpdateStatusWindow(IFWUStatusEventListener f_hEventListener, string f_hStrHSName,
            string f_hStrAppLanguage, CLogManager f_hLogManager, int f_nNumberOfFWUSteps, FWUAdapter f_eFWUAdapter, int f_lUpgradeTimeout, bool f_boIsCallFromForcedUpgrade)
        {
            string l_hStrTitle = null;
            // Set only as the last step of the try block, so the finally block can tell a failed
            // construction from a complete one.
            bool l_boInitComplete = false;

            try
            {
                InitializeComponent();

                // A null or empty result keeps the designer's title.
                l_hStrTitle = CCommonUtilities.getUITitleString(this.Text);
                m_lUpgradeTimeout = f_lUpgradeTimeout;

                if (false == String.IsNullOrEmpty(l_hStrTitle))
                {
                    this.Text = l_hStrTitle;
                }

                label1.Visible = true;

                // The flag is this instance's own and still false here, so the labels are
                // localized.
                if (true == m_boFWUPart1)
                {
                    label1.Text = "Model: " + f_hStrHSName;
                }
                else
                {
                    // These lookups use the language exactly as passed. The fallback to English
                    // below applies only to texts looked up later.
                    label1.Text = SylaZo.CFWUUILabelTextTranslator.getLabelText("SDFU_MODEL_STR", f_hStrAppLanguage) + " " + f_hStrHSName;
                    m_hbtnCancel.Text = SylaZo.CFWUUILabelTextTranslator.getLabelText("SDFU_CANCEL_STR", f_hStrAppLanguage);
                    m_hbtnCancelAll.Text = SylaZo.CFWUUILabelTextTranslator.getLabelText("SDFU_CANCELALL_STR", f_hStrAppLanguage);
                }

                // Fixes this window's mode before initializeVariables, which branches on it.
                m_boFWUPart1 = false;

                m_hStrHeadsetName = f_hStrHSName;             

                // An invalid language falls back to English for the status text and the resource
                // strings.
                if (true == CCommonUtilities.checkIfLanguageIsValid(f_hStrAppLanguage))
                {
                    m_hStrAppLanguage = f_hStrAppLanguage;
                }
                else
                {
                    m_hStrAppLanguage = CLanguages.ENGLISH_LANGUAGE;
                }

                // In this mode the overall timer stays off; the file-size poll and the
                // upgrade-elapsed timer bound the time instead.
                m_hTimerFWUpdate.Enabled = false;

                // Must run before the button layout below, because it sets m_hEventListener, which
                // that branch dereferences.
                initializeVariables(f_hEventListener, f_nNumberOfFWUSteps, f_hLogManager, f_eFWUAdapter);

                // Start FW update                
                m_hStartUpdateTimer.Enabled = true;             

                // Button layout. A forced upgrade moves OK to x 226. One marked device puts Cancel
                // at 226 and OK at 121. Several marked devices also show Cancel All, with Cancel
                // at 121 and OK at 15.
                if (true == f_boIsCallFromForcedUpgrade)
                {
                    this.StartPosition = FormStartPosition.CenterScreen;
                    m_hbtnCancelAll.Visible = false;
                    m_hbtnCancel.Visible = false;
                    this.m_hbtnOk.Location = new Point(226, 105);
                }
                else if (m_hEventListener.getNoOfMarkedDevices() <= 1)
                {
                    m_hbtnCancelAll.Visible = false;
                    m_hbtnCancel.Location = new Point(226, 105);
                    m_hbtnOk.Location = new Point(121, 105);
                }
                else
                {
                    m_hbtnCancelAll.Visible = true;
                    m_hbtnCancel.Location = new Point(121, 105);
                    m_hbtnOk.Location = new Point(15, 105);
                }

                m_nFileSizeDownloadPercentage = 0;

                l_boInitComplete = true;
            }
            finally
            {
                // Disposing here frees the designer components of a half-built form; the exception
                // still propagates to the caller.
                if (false == l_boInitComplete)
                {
                    base.Dispose(true);
                }
            }

        }//END OF PUBLIC frmFWUpdateStatusWindow

        /// <summary>
        /// Builds the list-driven mode. f_hlstMessages maps message names (warning, upgrade done,
        /// upgrade failed) to detail dictionaries that style the matching labels. f_boStartStatus
        /// false makes Load report failure immediately. The start timer is not enabled here; Shown
        /// enables it once the window is on screen.
        /// </summary>
        public frmFWUpdateStatusWindow(IFWUStatusEventListener f_hEventListener, IDictionary<string, object> f_hlstMessages,
            bool f_boStartStatus, CLogManager f_hLogManager, int f_nNumberOfFWUSteps, FWUAdapter f_eFWUAdapter, int f_lUpgradeTimeout)
        {
            string l_hStrTitle = null;
            bool l_boInitComplete = false;

            try
            {
                InitializeComponent();

                l_hStrTitle = CCommonUtilities.getUITitleString(this.Text);
                if (false == String.IsNullOrEmpty(l_hStrTitle))
                {
                    this.Text = l_hStrTitle;
                }

                // Must be set before makeSettingsForMessages and initializeVariables, because both
                // return early or branch on this flag.
                m_boFWUPart1 = true;
                m_boStartStatus = f_boStartStatus;
                m_lUpgradeTimeout = f_lUpgradeTimeout;

                makeSettingsForMessages(f_hlstMessages);

                m_hTimerFWUpdate.Enabled = false;

                // In this mode initializeVariables calls setAsCurrentLanguageAndUpdateUI, which
                // returns at once here, so the labels keep the texts applied from the message
                // dictionaries.
                initializeVariables(f_hEventListener, f_nNumberOfFWUSteps, f_hLogManager, f_eFWUAdapter);

                // This mode always uses the single-cancel layout: Cancel at x 226 and OK at 121.
                m_hbtnCancelAll.Visible = false;
                m_hbtnCancel.Location = new Point(226, 105);
                this.m_hbtnOk.Location = new Point(121, 105);
            
                m_nFileSizeDownloadPercentage = 0;
                // The upgrade-elapsed timer stays off; this mode is bounded by m_hTimerFWUpdate
                // instead.
                m_hTimerCheckFWUpdateTimeElapsed.Enabled = false;

                l_boInitComplete = true;

            }
            finally
            {
                if (false == l_boInitComplete)
                {
                    base.Dispose(true);
                }
            }

        }//END OF PUBLIC frmFWUpdateStatusWindow

        /// <summary>
        /// Switches the window language and reloads its texts. It does nothing in the list-driven
        /// mode. A null or empty argument selects English, and any other value is taken
        /// unvalidated. loadDefaults then rereads the resource strings and rebuilds the status line
        /// in that language.
        /// </summary>
        public void setAsCurrentLanguageAndUpdateUI(string f_hStrLanguage)
        {
            if (true == m_boFWUPart1)
            {
                return;
            }

            if (null != m_hStrAppLanguage)
            {
                m_hStrAppLanguage = null;
            }

            if (true == String.IsNullOrEmpty(f_hStrLanguage))
            {
                m_hStrAppLanguage = CLanguages.ENGLISH_LANGUAGE;
            }
            else
            {
                m_hStrAppLanguage = f_hStrLanguage;
            }

            loadDefaults();
        }//END OF PUBLIC void setAsCurrentLanguageAndUpdateUI()

        /// <summary>
        /// Records the files to poll and their expected total. A total of zero or less ends the run
        /// as a failure at once. Otherwise the list is replaced, and the total becomes the bar's
        /// Maximum. For example, two files totalling 3000000 bytes give Maximum 3000000. A total
        /// above Int32.MaxValue makes Convert.ToInt32 throw OverflowException. It does nothing in
        /// the list-driven mode.
        /// </summary>
        public void setFWBinaryFileSize(List<string> f_hlstFiles, long f_LFileSize)
        {
            string l_sFilePath = null;
            if (true == m_boFWUPart1)
            {
                return;
            }
            m_boFileSizeSet = true;

            if (0 >= f_LFileSize)
            {
                // Called directly rather than posted, so it runs on the caller's thread.
                manageUpdateStatus(false, false);                
            }
            else
            {
                // A new list on each call, so a repeated call replaces the earlier file set
                // instead of adding to it.
                m_hlstFWBinaries = new List<string>();

                foreach (string l_sFilename in f_hlstFiles)
                {
                    l_sFilePath = l_sFilename;
                    m_hlstFWBinaries.Add(l_sFilePath);
                }
                m_LFileSize = f_LFileSize;
                m_LDownloadedSize = 0;
                m_hprogBarFWUStatus.Maximum = Convert.ToInt32(f_LFileSize);
            }

        }//END OF PUBLIC void setFWBinaryFileSize()

        /// <summary>
        /// Ends the download phase for a matching id. It is reached from the listener, or from the
        /// size poll when the bytes on disk equal the expected total. It stops the poll, shows
        /// 100%, starts the upgrade-phase timeout and asks the listener to start the upgrade.
        /// </summary>
        public void fwBinariesDownloaded(int f_nFwBinDonwnLoadID)
        {
            int l_nFwBinDwnLoadID = f_nFwBinDonwnLoadID;
            int l_nfwDwnLoadID = m_nFwBinDonwnLoadID;
            writeToLog("BelmeTro::frmFWUpdateStatusWindow::fwBinariesDownloaded", (("FW binaries download id for " + m_hStrHeadsetName) + " : " + l_nfwDwnLoadID.ToString() + " Callback received for id : " + l_nFwBinDwnLoadID.ToString()));

            // Stale or foreign download ids are logged and ignored.
            if (f_nFwBinDonwnLoadID != m_nFwBinDonwnLoadID)
            {             
                writeToLog("BelmeTro::frmFWUpdateStatusWindow::fwBinariesDownloaded", "returning - doing nothing");
                return;
            }

            m_hTimerCheckFileSize.Enabled = false;
            m_hprogBarFWUStatus.Maximum = 100;
            m_hprogBarFWUStatus.Value = 100;       
            m_hlblUpdateStatusDone.Text = "100%";
            m_hTimerCheckFWUpdateTimeElapsed.Enabled = true;
            // The listener's timeout is in seconds; for example, 300 becomes an interval of 300000
            // ms.
            m_hTimerCheckFWUpdateTimeElapsed.Interval = m_nTimeOut_FWUpgrade * 1000;

            // A refused start posts the failure message, so it is handled in WndProc after this
            // method returns.
            if (!m_hEventListener.startFirmwareUpgrade())
            {
                showFirmwareUpdateStatus(FWUEvents.FIRMWARE_UPGRADE_FAILED, 0, 100);
            }

        }//END OF PUBLIC void fwBinariesDownloaded()

        /// <summary>
        /// Handles a failed download for a matching id: it stops polling, shows the error text and
        /// lets the user close the window with OK.
        /// </summary>
        public void downloadFailed_FW(int f_nFwBinDonwnLoadID)
        {
            writeToLog("frmFWUpdateStatusWindow::downloadFailed_FW()", "");
            int l_nFwBinDwnLoadID = f_nFwBinDonwnLoadID;
            int l_nfwDwnLoadID = m_nFwBinDonwnLoadID;
            writeToLog("BelmeTro::frmFWUpdateStatusWindow::downloadFailed_FW", (("FW binaries download id for " + m_hStrHeadsetName) + " : " + l_nfwDwnLoadID.ToString() + " Callback received for id : " + l_nFwBinDwnLoadID.ToString()));

            if (f_nFwBinDonwnLoadID != m_nFwBinDonwnLoadID)
            {               
                writeToLog("BelmeTro::frmFWUpdateStatusWindow::downloadFailed_FW", "returning - doing nothing");
                return;
            }

            // Clears the stored id, so a repeat of the callback for the old id no longer matches
            // (unless that id was itself -1).
            m_nFwBinDonwnLoadID = -1;
            m_hTimerCheckFileSize.Enabled = false;
            m_hbtnOk.Enabled = true;
            m_hlblUpdateStatusText.Text = "Download from server failed - Please try again later.";
            // Must be set before updateProcessState below, which returns at once for this event
            // and so leaves the English text above in place.
            m_eCurrentFWUEvent = FWUEvents.FIRMWARE_DOWNLOAD_FAILED;
            // The overall timer is also stopped here, although the localized mode never enables
            // it.
            m_hTimerFWUpdate.Enabled = false;

            updateProcessState();
        }

        /// <summary>
        /// Records the event, step and percent the engine reports (from any thread) and posts the
        /// matching message, so the window shows it on its own thread: 1089 success, 1079 failure
        /// (LParam 1 for a file that failed validation), 1049 progress.
        /// </summary>
        public void showFirmwareUpdateStatus(FWUEvents f_eFWUEvent, int f_nCurrentStepNum, uint f_unPercentComplete)
        {
            switch (f_eFWUEvent)
            {
                case FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL:
                    Module1.PostMessageW(m_hThisWnd, 1089u, 0u, 0);
                    break;

                case FWUEvents.FIRMWARE_UPGRADE_FAILED:
                case FWUEvents.FIRMWARE_VALIDATION_FAILED:
                case FWUEvents.EFWUE_UPGRADE_FINISHED:
                case FWUEvents.FWU_TIMEDOUT:
                case FWUEvents.EVENT_FWU_NOT_STARTED:
                case FWUEvents.FIRMWARE_DOWNLOAD_FAILED:
                    // LParam carries 1 only for a validation failure. WndProc reads it to pick the
                    // validation-failed text.
                    Module1.PostMessageW(m_hThisWnd, 1079u, 0u, (FWUEvents.FIRMWARE_VALIDATION_FAILED == f_eFWUEvent) ? 1 : 0);
                    break;

                default:
                    // Only progress events are stored here. Terminal events are stored by
                    // manageUpdateStatus when the posted message is handled.
                    m_eCurrentFWUEvent = f_eFWUEvent;
                    // A step of zero or less keeps the previous step, so a percent-only report
                    // does not reset the step counter.
                    if (0 < f_nCurrentStepNum)
                    {
                        ms_nCurrentStep = f_nCurrentStepNum;
                    }
                    m_nFWPercentComplete = f_unPercentComplete;
                    Module1.PostMessageW(m_hThisWnd, 1049u, 0u, 0);
                    break;
            }
        }//END OF PUBLIC void showFirmwareUpdateStatus()

        /// <summary>
        /// The prefix stays English whatever the window's language is.
        /// </summary>
        public void setCurrentModelName(string f_hStrCurrentModelName)
        {
            label1.Visible = true;
            label1.Text = "Model: " + f_hStrCurrentModelName;
        }//END OF PUBLIC void setCurrentModelName()

        /// <summary>
        /// true posts 1051, which replaces the percentage bar with a marquee bar. false posts 1050,
        /// which restores the percentage bar. Both take effect on the window's thread.
        /// </summary>
        public void manageRunningProgBarInFWUDisp(bool f_boDispRunningProgBar)
        {
            if (true == f_boDispRunningProgBar)
            {
                Module1.PostMessageW(m_hThisWnd, 1051u, 0u, 0);
            }
            else
            {
                Module1.PostMessageW(m_hThisWnd, 1050u, 0u, 0);
            }
        }//END OF PUBLIC void manageRunningProgBarInFWUDisp()
        #region "Private Methods"

        /// <summary>
        /// Disposes the designer container, which owns the four timers.
        /// </summary>
        private void disposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // On a managed dispose the designer components go first, and the finally block makes
            // base.Dispose run even if that throws.
            if (disposing)
            {
                try
                {
                    this.disposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFWUpdateStatusWindow));
            this.m_hbtnCancel = new System.Windows.Forms.Button();
            this.m_hprogBarFWUStatus = new System.Windows.Forms.ProgressBar();
            this.m_hlblUpdateStatus = new System.Windows.Forms.Label();
            this.m_hStartUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.m_hpnlFWU1Components = new System.Windows.Forms.Panel();
            this.m_hpnlFWU1UpgradeFailed = new System.Windows.Forms.Panel();
            this.m_hpnlFWU1UpgradeDone = new System.Windows.Forms.Panel();
            this.m_hlblFWU1DoneMsgLine2 = new System.Windows.Forms.Label();
            this.m_hlblFWU1DoneMsgLine1 = new System.Windows.Forms.Label();
            this.m_hlblFWU1FailedMsgLine2 = new System.Windows.Forms.Label();
            this.m_hlblFWU1FailedMsgLine1 = new System.Windows.Forms.Label();
            this.m_hlblUpdateStatusDone = new System.Windows.Forms.Label();
            this.m_hTimerCheckFileSize = new System.Windows.Forms.Timer(this.components);
            this.m_hTimerCheckFWUpdateTimeElapsed = new System.Windows.Forms.Timer(this.components);
            this.m_hlblUpdateStatusText = new System.Windows.Forms.Label();
            this.m_hpnlWarningLblParent = new System.Windows.Forms.Panel();
            this.m_hlblWarningContd = new System.Windows.Forms.Label();
            this.m_hlblWarning = new System.Windows.Forms.Label();
            this.m_hTimerFWUpdate = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.m_hbtnCancelAll = new System.Windows.Forms.Button();
            this.m_hbtnOk = new System.Windows.Forms.Button();
            this.m_hpnlFWU1Components.SuspendLayout();
            this.m_hpnlFWU1UpgradeFailed.SuspendLayout();
            this.m_hpnlFWU1UpgradeDone.SuspendLayout();
            this.m_hpnlWarningLblParent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hbtnCancel
            // 
            resources.ApplyResources(this.m_hbtnCancel, "m_hbtnCancel");
            this.m_hbtnCancel.Name = "m_hbtnCancel";
            this.m_hbtnCancel.UseVisualStyleBackColor = true;
            this.m_hbtnCancel.Click += new System.EventHandler(this.m_hbtnCancel_Click);
            // 
            // m_hprogBarFWUStatus
            // 
            resources.ApplyResources(this.m_hprogBarFWUStatus, "m_hprogBarFWUStatus");
            this.m_hprogBarFWUStatus.MarqueeAnimationSpeed = 75;
            this.m_hprogBarFWUStatus.Name = "m_hprogBarFWUStatus";
            // 
            // m_hlblUpdateStatus
            // 
            resources.ApplyResources(this.m_hlblUpdateStatus, "m_hlblUpdateStatus");
            this.m_hlblUpdateStatus.Name = "m_hlblUpdateStatus";
            // 
            // m_hStartUpdateTimer
            // 
            this.m_hStartUpdateTimer.Interval = 2500;
            this.m_hStartUpdateTimer.Tick += new System.EventHandler(this.m_hStartUpdateTimer_Tick);
            // 
            // m_hpnlFWU1Components
            // 
            this.m_hpnlFWU1Components.BackColor = System.Drawing.SystemColors.Control;
            this.m_hpnlFWU1Components.Controls.Add(this.m_hpnlFWU1UpgradeFailed);
            resources.ApplyResources(this.m_hpnlFWU1Components, "m_hpnlFWU1Components");
            this.m_hpnlFWU1Components.Name = "m_hpnlFWU1Components";
            // 
            // m_hpnlFWU1UpgradeFailed
            // 
            resources.ApplyResources(this.m_hpnlFWU1UpgradeFailed, "m_hpnlFWU1UpgradeFailed");
            this.m_hpnlFWU1UpgradeFailed.BackColor = System.Drawing.SystemColors.Control;
            this.m_hpnlFWU1UpgradeFailed.Controls.Add(this.m_hpnlFWU1UpgradeDone);
            this.m_hpnlFWU1UpgradeFailed.Controls.Add(this.m_hlblFWU1FailedMsgLine2);
            this.m_hpnlFWU1UpgradeFailed.Controls.Add(this.m_hlblFWU1FailedMsgLine1);
            this.m_hpnlFWU1UpgradeFailed.Name = "m_hpnlFWU1UpgradeFailed";
            // 
            // m_hpnlFWU1UpgradeDone
            // 
            resources.ApplyResources(this.m_hpnlFWU1UpgradeDone, "m_hpnlFWU1UpgradeDone");
            this.m_hpnlFWU1UpgradeDone.BackColor = System.Drawing.SystemColors.Control;
            this.m_hpnlFWU1UpgradeDone.Controls.Add(this.m_hlblFWU1DoneMsgLine2);
            this.m_hpnlFWU1UpgradeDone.Controls.Add(this.m_hlblFWU1DoneMsgLine1);
            this.m_hpnlFWU1UpgradeDone.Name = "m_hpnlFWU1UpgradeDone";
            // 
            // m_hlblFWU1DoneMsgLine2
            // 
            this.m_hlblFWU1DoneMsgLine2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_hlblFWU1DoneMsgLine2, "m_hlblFWU1DoneMsgLine2");
            this.m_hlblFWU1DoneMsgLine2.Name = "m_hlblFWU1DoneMsgLine2";
            // 
            // m_hlblFWU1DoneMsgLine1
            // 
            resources.ApplyResources(this.m_hlblFWU1DoneMsgLine1, "m_hlblFWU1DoneMsgLine1");
            this.m_hlblFWU1DoneMsgLine1.BackColor = System.Drawing.SystemColors.Control;
            this.m_hlblFWU1DoneMsgLine1.Name = "m_hlblFWU1DoneMsgLine1";
            // 
            // m_hlblFWU1FailedMsgLine2
            // 
            this.m_hlblFWU1FailedMsgLine2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_hlblFWU1FailedMsgLine2, "m_hlblFWU1FailedMsgLine2");
            this.m_hlblFWU1FailedMsgLine2.Name = "m_hlblFWU1FailedMsgLine2";
            // 
            // m_hlblFWU1FailedMsgLine1
            // 
            resources.ApplyResources(this.m_hlblFWU1FailedMsgLine1, "m_hlblFWU1FailedMsgLine1");
            this.m_hlblFWU1FailedMsgLine1.BackColor = System.Drawing.SystemColors.Control;
            this.m_hlblFWU1FailedMsgLine1.Name = "m_hlblFWU1FailedMsgLine1";
            // 
            // m_hlblUpdateStatusDone
            // 
            resources.ApplyResources(this.m_hlblUpdateStatusDone, "m_hlblUpdateStatusDone");
            this.m_hlblUpdateStatusDone.Name = "m_hlblUpdateStatusDone";
            // 
            // m_hTimerCheckFileSize
            // 
            this.m_hTimerCheckFileSize.Interval = 1000;
            this.m_hTimerCheckFileSize.Tick += new System.EventHandler(this.m_hTimerCheckFileSize_Tick);
            // 
            // m_hTimerCheckFWUpdateTimeElapsed
            // 
            this.m_hTimerCheckFWUpdateTimeElapsed.Tick += new System.EventHandler(this.m_hTimerCheckFWUpdateTimeElapsed_Tick);
            // 
            // m_hlblUpdateStatusText
            // 
            resources.ApplyResources(this.m_hlblUpdateStatusText, "m_hlblUpdateStatusText");
            this.m_hlblUpdateStatusText.Name = "m_hlblUpdateStatusText";
            // 
            // m_hpnlWarningLblParent
            // 
            resources.ApplyResources(this.m_hpnlWarningLblParent, "m_hpnlWarningLblParent");
            this.m_hpnlWarningLblParent.BackColor = System.Drawing.SystemColors.Control;
            this.m_hpnlWarningLblParent.Controls.Add(this.m_hlblWarningContd);
            this.m_hpnlWarningLblParent.Controls.Add(this.m_hlblWarning);
            this.m_hpnlWarningLblParent.Name = "m_hpnlWarningLblParent";
            // 
            // m_hlblWarningContd
            // 
            this.m_hlblWarningContd.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_hlblWarningContd, "m_hlblWarningContd");
            this.m_hlblWarningContd.ForeColor = System.Drawing.Color.Red;
            this.m_hlblWarningContd.Name = "m_hlblWarningContd";
            // 
            // m_hlblWarning
            // 
            resources.ApplyResources(this.m_hlblWarning, "m_hlblWarning");
            this.m_hlblWarning.BackColor = System.Drawing.SystemColors.Control;
            this.m_hlblWarning.ForeColor = System.Drawing.Color.Red;
            this.m_hlblWarning.Name = "m_hlblWarning";
            // 
            // m_hTimerFWUpdate
            // 
            this.m_hTimerFWUpdate.Tick += new System.EventHandler(this.m_hTimerFWUpdate_Tick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_hbtnCancelAll
            // 
            resources.ApplyResources(this.m_hbtnCancelAll, "m_hbtnCancelAll");
            this.m_hbtnCancelAll.Name = "m_hbtnCancelAll";
            this.m_hbtnCancelAll.UseVisualStyleBackColor = true;
            this.m_hbtnCancelAll.Click += new System.EventHandler(this.m_hbtnCancelAll_Click);
            // 
            // m_hbtnOk
            // 
            resources.ApplyResources(this.m_hbtnOk, "m_hbtnOk");
            this.m_hbtnOk.Name = "m_hbtnOk";
            this.m_hbtnOk.UseVisualStyleBackColor = true;
            this.m_hbtnOk.Click += new System.EventHandler(this.m_hbtnOk_Click);
            // 
            // frmFWUpdateStatusWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hbtnOk);
            this.Controls.Add(this.m_hbtnCancelAll);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_hlblUpdateStatusText);
            this.Controls.Add(this.m_hlblUpdateStatus);
            this.Controls.Add(this.m_hbtnCancel);
            this.Controls.Add(this.m_hprogBarFWUStatus);
            this.Controls.Add(this.m_hlblUpdateStatusDone);
            this.Controls.Add(this.m_hpnlFWU1Components);
            this.Controls.Add(this.m_hpnlWarningLblParent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFWUpdateStatusWindow";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmFWUpdateStatusWindow_Load);
            this.Shown += new System.EventHandler(this.frmFWUpdateStatusWindow_Shown);
            this.m_hpnlFWU1Components.ResumeLayout(false);
            this.m_hpnlFWU1Components.PerformLayout();
            this.m_hpnlFWU1UpgradeFailed.ResumeLayout(false);
            this.m_hpnlFWU1UpgradeFailed.PerformLayout();
            this.m_hpnlFWU1UpgradeDone.ResumeLayout(false);
            this.m_hpnlFWU1UpgradeDone.PerformLayout();
            this.m_hpnlWarningLblParent.ResumeLayout(false);
            this.m_hpnlWarningLblParent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }//END OF private void InitializeComponent()

        #endregion Windows Form Designer generated code

        /// <summary>
        /// Handles the custom messages by their offset from 1049. Offset 0 (1049) shows progress
        /// and 1 (1050) restores the percentage bar. Offset 2 (1051) shows the reboot marquee, and
        /// 6 (1055) starts size polling. Offset 30 (1079) means failure and 40 (1089) means
        /// success. Handled messages return without reaching the base; every other message,
        /// including unlisted offsets, goes to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message f_mMsg)
        {
            int l_nMsg;
            bool l_boValidationFailed = false;

            l_boValidationFailed = false;
            // Computed for every message but used only by the 1079 failure branch.
            if(f_mMsg.LParam.ToInt64() == 1)
            {
                l_boValidationFailed = true;
            }

            l_nMsg = f_mMsg.Msg;
            // For example, message 1079 gives offset 30 and 1089 gives offset 40.
            l_nMsg = l_nMsg - 1049;
            switch (l_nMsg)
            {
                case 0:
                    try
                    {
                        // The label is set first. If the percent is outside the bar's range,
                        // setting Value throws, the exception is only logged, and
                        // updateProcessState is skipped for that report.
                        m_hlblUpdateStatusDone.Text = string.Format("{0}%", m_nFWPercentComplete);
                        m_hprogBarFWUStatus.Value = (int)m_nFWPercentComplete;
                        updateProcessState();
                    }
                    catch (System.Exception l_Ex)
                    {
                        writeToLog("frmFWUpdateStatusWindow::showFirmwareUpdateStatus()", (string.Format("Error: {0}", l_Ex.Message)));
                    }

                    return;

                case 1:
                    hideRebootingState();

                    return;

                case 2:
                    showRebootingState();

                    return;

                case 3:
                case 4:
                case 5:
                    break;

                // The start tick posts 1055, so polling begins only after that tick has returned.
                case 6:
                    m_hTimerCheckFileSize.Enabled = true;
                    return;

                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:

                    break;

                case 30:
                    // Failure path: the flag from LParam selects validation-failed over
                    // upgrade-failed.
                    manageUpdateStatus(false, l_boValidationFailed);

                    return;

                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                case 36:
                case 37:
                case 38:
                case 39:
                    break;

                case 40:
                    // Success path; the validation flag has no effect when the status is success.
                    manageUpdateStatus(true, l_boValidationFailed);

                    return;
            }

            base.WndProc(ref f_mMsg);

        }//END OF PUBLIC void WndProc()

        /// <summary>
        /// Shared setup for both constructors, run after InitializeComponent and after the mode
        /// flag is final. OK stays disabled until manageUpdateStatus or a download failure enables
        /// it.
        /// </summary>
        private void initializeVariables(IFWUStatusEventListener f_hEventListener, int f_nNumberOfFWUSteps,
            CLogManager f_hLogManager, FWUAdapter f_eFWUAdapter)
        {
            //Disable ok button
            m_hbtnOk.Enabled = false;

            m_eFWUAdapter = f_eFWUAdapter;

            m_hEventListener = f_hEventListener;

            m_hLogManager = f_hLogManager;

            m_nTotalFWUStep = f_nNumberOfFWUSteps;

            // Steps count from 1, so the first status line reads as step 1 until the engine
            // reports another.
            ms_nCurrentStep = 1;     

            // The warning stays in front and the result panels stay hidden until
            // manageUpdateStatus switches them.
            m_hpnlFWU1Components.Visible = false;

            m_hpnlWarningLblParent.Visible = true;

            m_hpnlWarningLblParent.BringToFront();

            if (true == m_boFWUPart1)
            {
                m_hpnlFWU1UpgradeDone.Visible = false;
                m_hpnlFWU1UpgradeFailed.Visible = false;

                // The list-driven mode always runs in English, and the call below returns at once
                // in this mode. The name is cleared, so this mode's log lines carry an empty
                // device name.
                m_hStrAppLanguage = CLanguages.ENGLISH_LANGUAGE;
                setAsCurrentLanguageAndUpdateUI(m_hStrAppLanguage);
                m_hStrHeadsetName = string.Empty;
            }
            else
            {
                // Load does not read this flag in the localized mode; it is set only so the value
                // is defined.
                m_boStartStatus = true;
            }

            if (0 >= m_lUpgradeTimeout)
            {
                // Falls back to 600000 ms (10 minutes).
                m_lUpgradeTimeout = 600000;
            }

            m_hTimerFWUpdate.Interval = m_lUpgradeTimeout;
            m_hStrStatusText = string.Empty;
            m_LFileSize = 0;
            IntPtr ptrThisWnd = IntPtr.Zero;
            // Reading Handle creates the native window now, so messages posted before the form is
            // shown already have a target.
            ptrThisWnd = Handle;
            this.m_hThisWnd = ptrThisWnd;
            m_boFileSizeSet = false;

            // Per-adapter timeouts in seconds, cast from the adapter enum.
            m_nTimeOut_FWUpgrade = m_hEventListener.getTimeOut_FWUpgrade((int)f_eFWUAdapter);
            m_nTimeOut_FWBinDonwload = m_hEventListener.getTimeOut_FWBinDonwload((int)f_eFWUAdapter);

        }//END OF PRIVATE void initializeVariables()

        /// <summary>
        /// Looks up a form resource string such as "m_hbtnOk.Text" for m_hStrAppLanguage. It also
        /// sets the calling thread's UI culture, and that setting persists after the call. A
        /// missing or empty resource returns the key itself, so the label then shows the key text.
        /// </summary>
        private string getFrmStringLiteral(string f_hStrLiteralId)
        {
            string l_hStrValue = null;
            ComponentResourceManager l_hCompResourceManager = null;
            CultureInfo l_hCurrCulture = null;

            l_hCompResourceManager = new ComponentResourceManager(typeof(frmFWUpdateStatusWindow));
            l_hCurrCulture = new System.Globalization.CultureInfo(m_hStrAppLanguage);
            Thread.CurrentThread.CurrentUICulture = l_hCurrCulture;

            l_hStrValue = l_hCompResourceManager.GetString(f_hStrLiteralId);

            if (null == l_hStrValue || 0 >= l_hStrValue.Length)
            {
                l_hStrValue = f_hStrLiteralId;
            }

            return l_hStrValue;

        }//END OF PRIVATE string getFrmStringLiteral()

        /// <summary>
        /// Rereads the warning, status caption and OK text from the form resources in the current
        /// language, then rebuilds the status line. It does nothing in the list-driven mode.
        /// </summary>
        private void loadDefaults()
        {
            string l_hStrWarning = null;
            if (true == m_boFWUPart1)
            {
                return;
            }
            l_hStrWarning = getFrmStringLiteral("m_hlblWarning.Text");
            // The warning text is handed to the helper together with both warning labels and the
            // continuation label's width.
            CUIDisplayUtilities.adjustTextOn2Labels(l_hStrWarning, m_hlblWarning, m_hlblWarningContd, m_hlblWarningContd.Width);

            m_hlblUpdateStatus.Text = getFrmStringLiteral("m_hlblUpdateStatus.Text");

            m_hbtnOk.Text = getFrmStringLiteral("m_hbtnOk.Text");

            updateProcessState();

        }//END OF PRIVATE void loadDefaults()

        /// <summary>
        /// Applies caller-supplied styling to the warning label and to the done and failed labels,
        /// and only in the list-driven mode. Keys are walked with a manual enumerator bounded by
        /// Count, and unknown names are ignored. A second label copies the first label's font,
        /// alignment, colour and height and sits directly below it. When a second line is empty, it
        /// is removed and its panel shrinks to the first line's bottom plus 5 px.
        /// </summary>
        private void makeSettingsForMessages(IDictionary<string, object> f_hlstMessages)
        {
            string l_hStrName = null;
            IDictionary<string, object> l_hlstDetails = null;
            int l_iIndCounter;
            IEnumerator<string> l_hlstMsgKeysIterator = null;
            System.Drawing.Color l_hColor;
            System.Drawing.Color l_hColor2;

            writeToLog("frmFWUpdateStatusWindow::makeSettingsForMessages()", "Start");

            if (false == m_boFWUPart1)
            {
                return;
            }

            l_hlstMsgKeysIterator = f_hlstMessages.Keys.GetEnumerator();

            for (l_iIndCounter = 0; l_iIndCounter < f_hlstMessages.Count; l_iIndCounter++)
            {
                l_hlstMsgKeysIterator.MoveNext();
                l_hStrName = l_hlstMsgKeysIterator.Current;
                // A value that is not a dictionary becomes null, and setDisplayLabels then returns
                // without changes.
                l_hlstDetails = f_hlstMessages[l_hStrName] as IDictionary<string, object>;

                // Names are matched exactly and with case sensitivity.
                if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGENAME_WARNING))
                {
                    setDisplayLabels(m_hlblWarning, l_hlstDetails, true);
                    CUIDisplayUtilities.adjustTextOn2Labels(m_hlblWarning.Text, m_hlblWarning, m_hlblWarningContd, m_hlblWarningContd.Width);
                    // The continuation label is styled only when the split left text on it.
                    if (m_hlblWarningContd.Text.Length > 0)
                    {
                        m_hlblWarningContd.Font = new Font(m_hlblWarning.Font, m_hlblWarning.Font.Style);
                        m_hlblWarningContd.TextAlign = m_hlblWarning.TextAlign;
                        l_hColor = m_hlblWarning.ForeColor;
                        m_hlblWarningContd.ForeColor = l_hColor;
                        m_hlblWarningContd.Height = m_hlblWarning.Height;
                        m_hlblWarningContd.Top = m_hlblWarning.Top + m_hlblWarning.Height;
                    }
                }
                else if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGENAME_UPGRADEDONE))
                {
                    setDisplayLabels(m_hlblFWU1DoneMsgLine1, l_hlstDetails, true);

                    if (0 >= m_hlblFWU1DoneMsgLine2.Text.Length)
                    {
                        m_hpnlFWU1UpgradeDone.Controls.Remove(m_hlblFWU1DoneMsgLine2);
                        m_hpnlFWU1UpgradeDone.Height = m_hlblFWU1DoneMsgLine1.Height + m_hlblFWU1DoneMsgLine1.Top + 5;
                    }
                    else
                    {
                        m_hlblFWU1DoneMsgLine2.Font = new Font(m_hlblFWU1DoneMsgLine1.Font, m_hlblFWU1DoneMsgLine1.Font.Style);
                        m_hlblFWU1DoneMsgLine2.TextAlign = m_hlblFWU1DoneMsgLine1.TextAlign;
                        l_hColor2 = m_hlblFWU1DoneMsgLine1.ForeColor;
                        m_hlblFWU1DoneMsgLine2.ForeColor = l_hColor2;
                        m_hlblFWU1DoneMsgLine2.Height = m_hlblFWU1DoneMsgLine1.Height;
                        m_hlblFWU1DoneMsgLine2.Top = m_hlblFWU1DoneMsgLine1.Top + m_hlblFWU1DoneMsgLine1.Height;
                        CUIDisplayUtilities.adjustTextOn2Labels(m_hlblFWU1DoneMsgLine1.Text, m_hlblFWU1DoneMsgLine1, m_hlblFWU1DoneMsgLine2, m_hpnlFWU1UpgradeDone);
                    }
                }
                else if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGENAME_UPGRADEFAILED))
                {
                    setDisplayLabels(m_hlblFWU1FailedMsgLine1, l_hlstDetails, true);

                    if (0 >= m_hlblFWU1FailedMsgLine2.Text.Length)
                    {
                        m_hpnlFWU1UpgradeFailed.Controls.Remove(m_hlblFWU1FailedMsgLine2);
                        m_hpnlFWU1UpgradeFailed.Height = m_hlblFWU1FailedMsgLine1.Height + m_hlblFWU1FailedMsgLine1.Top + 5;
                    }
                    else
                    {
                        m_hlblFWU1FailedMsgLine2.Font = new Font(m_hlblFWU1FailedMsgLine1.Font, m_hlblFWU1FailedMsgLine1.Font.Style);
                        m_hlblFWU1FailedMsgLine2.TextAlign = m_hlblFWU1FailedMsgLine1.TextAlign;
                        l_hColor2 = m_hlblFWU1FailedMsgLine1.ForeColor;
                        m_hlblFWU1FailedMsgLine2.ForeColor = l_hColor2;
                        m_hlblFWU1FailedMsgLine2.Height = m_hlblFWU1FailedMsgLine1.Height;
                        m_hlblFWU1FailedMsgLine2.Top = m_hlblFWU1FailedMsgLine1.Top + m_hlblFWU1FailedMsgLine1.Height;
                        CUIDisplayUtilities.adjustTextOn2Labels(m_hlblFWU1FailedMsgLine1.Text, m_hlblFWU1FailedMsgLine1, m_hlblFWU1FailedMsgLine2, m_hpnlFWU1UpgradeFailed.Width);
                    }
                }
            }

            writeToLog("frmFWUpdateStatusWindow::makeSettingsForMessages()", "End");

        }//END OF PRIVATE void makeSettingsForMessages()

        /// <summary>
        /// Applies one message's detail entries to a control: colour, text, bold, font size and
        /// centring. The values must be boxed as exactly Color, bool and float; a boxed double
        /// size, for instance, throws InvalidCastException when unboxed. The centring flag picks
        /// the Label or TextBox cast, so f_boControlIsLabel must match the control's real type.
        /// </summary>
        private void setDisplayLabels(System.Windows.Forms.Control f_hControl, IDictionary<string, object> l_hlstDetails, bool f_boControlIsLabel)
        {
            string l_hStrName = null;
            int l_iIndCounter;
            IEnumerator<string> l_hlstDetailsKeysIterator = null;

            writeToLog("frmFWUpdateStatusWindow::setDisplayLabels()", "Start");

            if (false == m_boFWUPart1)
            {
                return;
            }

            if (null == l_hlstDetails)
            {
                return;
            }

            l_hlstDetailsKeysIterator = l_hlstDetails.Keys.GetEnumerator();

            for (l_iIndCounter = 0; l_iIndCounter < l_hlstDetails.Count; l_iIndCounter++)
            {
                l_hlstDetailsKeysIterator.MoveNext();
                l_hStrName = l_hlstDetailsKeysIterator.Current;
                if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGE_ELEMENT_COLOR))
                {
                    f_hControl.ForeColor = (Color)l_hlstDetails[l_hStrName];
                }
                else if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGETEXT))
                {
                    f_hControl.Text = l_hlstDetails[l_hStrName] as string;
                }
                else if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGE_ELEMENT_BOLDSTYLE))
                {
                    bool l_boStyle = (bool)l_hlstDetails[l_hStrName];
                    if (true == l_boStyle)
                    {
                        // Bold replaces the whole style, so any other style bits are dropped; size
                        // and unit are kept.
                        f_hControl.Font = new Font(f_hControl.Font.Name, f_hControl.Font.Size, FontStyle.Bold, f_hControl.Font.Unit);
                    }
                }
                else if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGE_ELEMENT_FONTSIZE))
                {
                    float l_nFontSize = (float)l_hlstDetails[l_hStrName];
                    // A new font is built only when the size actually changes; the existing style
                    // is kept.
                    if (l_nFontSize != f_hControl.Font.Size)
                    {
                        f_hControl.Font = new Font(f_hControl.Font.Name, l_nFontSize, f_hControl.Font.Style, f_hControl.Font.Unit);
                    }
                }
                else if (0 == string.Compare(l_hStrName, CFWUpdateStrings.FWU_MESSAGE_CENTERALIGN))
                {
                    bool l_boCenter = (bool)l_hlstDetails[l_hStrName];
                    if (true == f_boControlIsLabel)
                    {
                        System.Windows.Forms.Label l_hLabelCtrl = f_hControl as System.Windows.Forms.Label;
                        if (true == l_boCenter)
                        {
                            l_hLabelCtrl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        }
                        else
                        {
                            l_hLabelCtrl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        }
                    }
                    else
                    {
                        System.Windows.Forms.TextBox l_hTextCtrl = f_hControl as System.Windows.Forms.TextBox;
                        if (true == l_boCenter)
                        {
                            l_hTextCtrl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
                        }
                        else
                        {
                            l_hTextCtrl.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
                        }
                    }
                }
            }

            writeToLog("frmFWUpdateStatusWindow::setDisplayLabels()", "End");

        }//END OF PRIVATE void setDisplayLabels()

        /// <summary>
        /// Ends a run with success or failure. Both modes show the done panel on success. On
        /// failure only the list-driven mode switches to the failed panel, and the localized mode
        /// reports it through the status text alone. The bar jumps to 100% either way and both
        /// timeouts stop. Then the window either closes, because the listener is still upgrading
        /// other marked devices, or waits for OK.
        /// </summary>
        private void manageUpdateStatus(bool f_boUpdateStatus, bool f_boValidationFailed)
        {
            writeToLog("frmFWUpdateStatusWindow::manageUpdateStatus()", "Start");

            if (true == f_boUpdateStatus)
            {
                // Stored before updateProcessState below, which picks the success text from it.
                m_eCurrentFWUEvent = FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL;
                if (true == m_boFWUPart1)
                {
                    m_hpnlWarningLblParent.Visible = false;
                    m_hpnlFWU1Components.Visible = true;
                    m_hpnlFWU1Components.BringToFront();
                    m_hpnlFWU1UpgradeDone.Visible = true;
                    m_hpnlFWU1UpgradeFailed.Visible = false;
                }
                else
                {
                    m_hpnlWarningLblParent.Visible = false;

                    m_hpnlFWU1Components.Visible = true;
                    m_hpnlFWU1Components.BringToFront();
                    m_hpnlFWU1UpgradeDone.Visible = true;
                    m_hpnlFWU1UpgradeFailed.Visible = false;

                }//END OF if (true == m_boFWUPart1)

            }
            else
            {
                // The validation flag only chooses which failure event, and therefore which status
                // text, is shown.
                if (true == f_boValidationFailed)
                {
                    m_eCurrentFWUEvent = FWUEvents.FIRMWARE_VALIDATION_FAILED;
                }
                else
                {
                    m_eCurrentFWUEvent = FWUEvents.FIRMWARE_UPGRADE_FAILED;
                }

                if (true == m_boFWUPart1)
                {
                    m_hpnlWarningLblParent.Visible = false;
                    m_hpnlFWU1Components.Visible = true;
                    m_hpnlFWU1Components.BringToFront();
                    m_hpnlFWU1UpgradeDone.Visible = false;
                    m_hpnlFWU1UpgradeFailed.Visible = true;
                }//END OF if (true == m_boFWUPart1)
            }//END OF else of if (true == f_boUpdateStatus)

            // Set for success and failure alike, so the bar always ends full.
            m_hprogBarFWUStatus.Value = 100;
            m_nFWPercentComplete = 100;
            m_hlblUpdateStatusDone.Text = string.Format("{0}%", m_nFWPercentComplete);
            //Stop Timer
            m_hTimerFWUpdate.Enabled = false;
            m_hTimerCheckFWUpdateTimeElapsed.Enabled = false;
            // When other marked devices are still in progress, the window closes itself instead of
            // waiting for OK.
            if (true == m_hEventListener.isUpgradeOfMarkedHeadsetsGoingOn())
            {
                //do not display OK. It will close this update status window by itself
                m_hbtnOk.Visible = false;
                // Close does nothing while Cancel's question keeps this window disabled; the dialog
                // result still ends its ShowDialog once the question is answered.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                //Disable cancel and cancel all button
                m_hbtnCancel.Enabled = false;
                // Cancel no longer applies once the run has ended; only OK remains.
                m_hbtnCancelAll.Enabled = false;
                //Enable ok button
                m_hbtnOk.Enabled = true;
            }

            updateProcessState();

            writeToLog("frmFWUpdateStatusWindow::manageUpdateStatus()", "End");

        }//END OF PRIVATE void manageUpdateStatus()

        /// <summary>
        /// Shows the state of the update in words: downloading, updating (with the step), done,
        /// failed. A failed download keeps the text downloadFailed_FW set.
        /// </summary>
        private void updateProcessState()
        {
            string l_hStrTextId = null;
            switch (m_eCurrentFWUEvent)
            {
                case FWUEvents.FIRMWARE_DOWNLOAD_FAILED:
                    return;

                case FWUEvents.FIRMWARE_DOWNLOAD_SUCCESSFUL:
                    l_hStrTextId = "SDFU_STATUS_DOWNLOADING_STR";
                    break;

                case FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL:
                    l_hStrTextId = "SDFU_STATUS_UPGRADE_SUCCESSFUL_STR";
                    break;

                case FWUEvents.FIRMWARE_UPGRADE_FAILED:
                    l_hStrTextId = "SDFU_STATUS_UPGRADE_FAILED_STR";
                    break;

                case FWUEvents.FIRMWARE_VALIDATION_FAILED:
                    l_hStrTextId = "SDFU_STATUS_VALIDATION_FAILED_STR";
                    break;

                default:
                    // Every progress event lands here, including the ready, upgrading and
                    // command-sent starting events chosen in Load.
                    l_hStrTextId = "SDFU_STATUS_UPGRADING_STR";
                    break;
            }
            // The translated text receives the current step as {0} and the total as {1}. For
            // example, if the text were "Step {0} of {1}", step 2 of 3 would give "Step 2 of 3". A
            // text without placeholders ignores both numbers.
            m_hStrStatusText = string.Format(SylaZo.CFWUUILabelTextTranslator.getLabelText(l_hStrTextId, m_hStrAppLanguage), ms_nCurrentStep, m_nTotalFWUStep);
            m_hlblUpdateStatusText.Text = m_hStrStatusText;
        }//END OF PRIVATE void updateProcessState()

        /// <summary>
        /// Writes to the log file only. It returns silently when there is no log manager or when
        /// either argument is null.
        /// </summary>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            string l_strLogMessage = null;

            if (null == m_hLogManager)
            {
                return;
            }
            
            if ((null == f_hStrFuncnName) || (null == f_hStrMessage))
            {
                return;
            }

            l_strLogMessage = "";

            l_strLogMessage = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);

            m_hLogManager.writeLog(LogTypes.LOG_FILE_ONLY, l_strLogMessage);

        }//END OF PRIVATE void writeToLog()

        /// <summary>
        /// Replaces the percentage bar with a new marquee bar of the same bounds and hides the
        /// percent label. A second call while the marquee shows is logged and changes nothing.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        private void showRebootingState()
        {
            Exception l_Ex = null;

            writeToLog("frmFWUpdateStatusWindow::showRebootingState()", "Start");
            try
            {
                if (m_hprogBarRebootStep != null)
                {
                    writeToLog("frmFWUpdateStatusWindow::showRebootingState()", "Already showing rebooting step");
                    return;
                }

                // Created before the existing bar is measured, so the new bar takes over its exact
                // location and size.
                m_hprogBarRebootStep = new ProgressBar();

                //Hide the FW Upgrade progress bar
                m_hprogBarFWUStatus.Visible = false;
                m_hprogBarFWUStatus.SendToBack();

                //Add the reboot progress bar
                this.Controls.Add(m_hprogBarRebootStep);

                //Set progressbar properties
                m_hprogBarRebootStep.Location = new Point(m_hprogBarFWUStatus.Left, m_hprogBarFWUStatus.Top);
                m_hprogBarRebootStep.Size = new Size(m_hprogBarFWUStatus.Width, m_hprogBarFWUStatus.Height);
                m_hprogBarRebootStep.BringToFront();
                m_hprogBarRebootStep.MarqueeAnimationSpeed = 75;
                m_hprogBarRebootStep.Style = ProgressBarStyle.Marquee;

                m_hlblUpdateStatusDone.Visible = false;
            }
            catch (Exception ex)
            {
                l_Ex = ex;
                writeToLog("frmFWUpdateStatusWindow::showRebootingState()", (string.Format("Error: {0}", l_Ex.Message)));
            }
            writeToLog("frmFWUpdateStatusWindow::showRebootingState()", "End");

        }//END OF PRIVATE void showRebootingState()

        /// <summary>
        /// Removes and disposes the marquee bar if present, then shows the percentage bar and the
        /// percent label again. Without a marquee bar it only re-shows those two controls.
        /// </summary>
        private void hideRebootingState()
        {
            writeToLog("frmFWUpdateStatusWindow::hideRebootingState()", "Start");
            if (m_hprogBarRebootStep != null)
            {
                //Delete the progress bar
                this.Controls.Remove(m_hprogBarRebootStep);
                if (m_hprogBarRebootStep != null) m_hprogBarRebootStep.Dispose();
                m_hprogBarRebootStep = null;
               
            }

            //Show main progress bar again
            m_hprogBarFWUStatus.Visible = true;
            m_hprogBarFWUStatus.BringToFront();

            m_hlblUpdateStatusDone.Visible = true;
            writeToLog("frmFWUpdateStatusWindow::hideRebootingState()", "End");

        }//END OF PRIVATE void hideRebootingState()

        #endregion Private Methods

        #region "Windows Event Handler"

        /// <summary>
        /// Closes the window. Until the run ends OK stays disabled, and it is hidden when the
        /// window closes itself.
        /// </summary>
        private void m_hbtnOk_Click(Object f_hObjSender, System.EventArgs f_hEvtArgs)
        {
            this.Close();

        }//END OF PRIVATE void m_hbtnOk_Click()      

        /// <summary>
        /// Asks the listener to cancel only this device. The second flag is true here and false
        /// when a timeout cancels. The current download id and event go along, and the window stays
        /// open until the listener's outcome arrives.
        /// </summary>
        private void m_hbtnCancel_Click(Object f_hObjSender, EventArgs f_hEvtArgs)
        {
            m_hEventListener.cancelOngoingFirmwareUpgrade(false, true, m_nFwBinDonwnLoadID, (int)m_eCurrentFWUEvent);

        }//END OF PRIVATE void m_hbtnCancel_Click()

        private void m_hbtnCancelAll_Click(Object f_hObjSender, EventArgs f_hEvtArgs)
        {
            // Same as Cancel but with the first flag true, asking the listener to cancel the other
            // marked devices too.
            m_hEventListener.cancelOngoingFirmwareUpgrade(true, true, m_nFwBinDonwnLoadID, (int)m_eCurrentFWUEvent);

        }//END OF PRIVATE void m_hbtnCancelAll_Click()

        /// <summary>
        /// Sets the starting state before the window appears. In the list-driven mode the adapter
        /// picks the event: audio class and Bluetooth start as ready, CX class as upgrading, HID
        /// class as command sent, and any other adapter fails. In the localized mode a failed
        /// download, or a false result from getFirmwareFileSize, fails and tells the listener that
        /// the firmware file was not found.
        /// </summary>
        private void frmFWUpdateStatusWindow_Load(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            if (true == m_boFWUPart1)
            {
                if (false == m_boStartStatus)
                {
                    // The failure is posted, so it is handled only after Load returns and the
                    // message loop runs.
                    showFirmwareUpdateStatus(FWUEvents.FIRMWARE_UPGRADE_FAILED, 0, 100);
                    return;
                }
                else if (FWUAdapter.FWUADAPTER_USBAUDCLS == m_eFWUAdapter)
                {
                    m_eCurrentFWUEvent = FWUEvents.FIRMWARE_UPGRADE_READY;
                }
                else if (FWUAdapter.FWUADAPTER_USBCXCLS == m_eFWUAdapter)
                {
                    m_eCurrentFWUEvent = FWUEvents.FIRMWARE_UPGRADE_UPGRADING;
                }
                else if (FWUAdapter.FWUADAPTER_USBHIDCLS == m_eFWUAdapter)
                {
                    m_eCurrentFWUEvent = FWUEvents.FIRMWARE_UPGRADE_CMD_SENT;
                }
                else if (FWUAdapter.FWUADAPTER_BT == m_eFWUAdapter)
                {
                    m_eCurrentFWUEvent = FWUEvents.FIRMWARE_UPGRADE_READY;
                }
                else
                {
                    writeToLog("BelmeTro::frmFWUpdateStatusWindow::frmFWUpdateStatusWindow_Load", "Adapter name not retrieved - some issue in FM AM or FWUDM");
                    showFirmwareUpdateStatus(FWUEvents.FIRMWARE_UPGRADE_FAILED, 0, 100);
                    return;
                }
            }
            else
            {
                // The event is tested first, so getFirmwareFileSize is not called once the
                // download is known to have failed.
                if (FWUEvents.FIRMWARE_DOWNLOAD_FAILED == m_eCurrentFWUEvent || false == m_hEventListener.getFirmwareFileSize())
                {
                    //Issue is that firmware file size are not proper. Can not continue using this file. Hence show failed.
                    writeToLog("BelmeTro::frmFWUpdateStatusWindow::frmFWUpdateStatusWindow_Load", "Issue with file size");
                    showFirmwareUpdateStatus(FWUEvents.FIRMWARE_UPGRADE_FAILED, 0, 100);
                    m_hEventListener.firmwareFileNotFound();   
                    return;
                }
                else
                {
                    // This event renders as the downloading text in updateProcessState.
                    m_eCurrentFWUEvent = FWUEvents.FIRMWARE_DOWNLOAD_SUCCESSFUL;
                    loadDefaults();
                }
            }

            updateProcessState();
        }//END OF PRIVATE void frmFWUpdateStatusWindow_Load()

        /// <summary>
        /// The list-driven mode starts its 2.5 s countdown only once the window is visible; the
        /// localized mode already started it in its constructor.
        /// </summary>
        private void frmFWUpdateStatusWindow_Shown(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            // Kick off FW update
            if (true == m_boFWUPart1)
            {
                m_hStartUpdateTimer.Enabled = true;
            }	
        }//END OF PRIVATE void frmFWUpdateStatusWindow_Shown()

        /// <summary>
        /// Fires once, a moment after the window opened. The list-driven (technical) mode starts
        /// the upgrade and its timeout; the other mode starts downloading the firmware files and
        /// polling their size.
        /// </summary>
        private void m_hStartUpdateTimer_Tick(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            // Disabling the timer first makes this tick fire once.
            m_hStartUpdateTimer.Enabled = false;
            if (true == m_boFWUPart1)
            {
                // The overall timeout is armed before the listener is asked to start the upgrade.
                m_hTimerFWUpdate.Enabled = true;
                if (!m_hEventListener.startFirmwareUpgrade())
                {
                    showFirmwareUpdateStatus(FWUEvents.FIRMWARE_UPGRADE_FAILED, 0, 100);
                }
            }
            else
            {
                // The returned id is stored so later download callbacks can be matched. Posting
                // 1055 starts size polling after this tick returns.
                m_nFwBinDonwnLoadID = m_hEventListener.startDownladingFWBinaries();
                writeToLog("BelmeTro::frmFWUpdateStatusWindow::m_hStartUpdateTimer_Tick", "FW binaries download id for " + m_hStrHeadsetName + " : " + m_nFwBinDonwnLoadID.ToString());
                Module1.PostMessageW(m_hThisWnd, 1055u, 0u, 0);
            }
        }//END OF PRIVATE void m_hStartUpdateTimer_Tick()

        /// <summary>
        /// Download poll, once per second. It first checks the elapsed time: with a 120 s timeout
        /// the 120th tick expires and cancels. Otherwise it sums the sizes of the listed files that
        /// already exist. It updates the percentage and sets the bar to the raw byte count, which
        /// must not exceed the bar's Maximum. Without a file list the ticks only count toward
        /// expiry.
        /// </summary>
        private void m_hTimerCheckFileSize_Tick(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            long l_LCurrentSize = 0;
            long l_LDwnldPerc = 0;
            string l_sFilePath = null;
            FileInfo l_hFileInfo = null;
            //"Updating status..." Timer. This timer will detect the file size being downloaded.
            m_nTimerCheckFileSize_TimeElapsed = m_nTimerCheckFileSize_TimeElapsed + m_hTimerCheckFileSize.Interval;
            if (m_nTimerCheckFileSize_TimeElapsed >= (m_nTimeOut_FWBinDonwload * 1000))
            {
                int l_lThreshold = m_nTimeOut_FWBinDonwload;
                writeToLog("BelmeTro::frmFWUpdateStatusWindow::m_hTimerCheckFileSize_Tick", ("Download fw binaries Timer expired. Treshold value = " + l_lThreshold.ToString() + " - Ending Upgrade for " + m_hStrHeadsetName));
                handleTimerExpired();
            }
            else if (null != m_hlstFWBinaries)
            {
                foreach (string l_sFilename in m_hlstFWBinaries)
                {
                    l_sFilePath = l_sFilename;
                    if (!File.Exists(l_sFilePath))
                    {
                        continue;
                    }
                    l_hFileInfo = new FileInfo(l_sFilePath);
                    l_LCurrentSize = l_LCurrentSize + l_hFileInfo.Length;
                }

                // Integer percentage; for example, 1500000 of 3000000 bytes gives 50. The list is
                // non-null only after a positive total was set, so the divisor is positive here.
                l_LDwnldPerc = (l_LCurrentSize * 100) / m_LFileSize;

                m_nFileSizeDownloadPercentage = l_LDwnldPerc;

                m_hlblUpdateStatusDone.Text = string.Format("{0}%", l_LDwnldPerc);
                m_hprogBarFWUStatus.Value = Convert.ToInt32(l_LCurrentSize);

                // The download completes only on an exact match of bytes. The stored id is passed,
                // so fwBinariesDownloaded's id check succeeds.
                if (l_LCurrentSize == m_LFileSize)
                {
                    fwBinariesDownloaded(m_nFwBinDonwnLoadID);
                }

            }//END OF if (m_nTimerCheckFileSize_TimeElapsed >= (m_nTimeOut_FWBinDonwload * 1000))

        }//END OF PRIVATE void m_hTimerCheckFileSize_Tick()

        /// <summary>
        /// Fires once the upgrade phase has run for m_nTimeOut_FWUpgrade seconds after the
        /// download; it logs and cancels through handleTimerExpired.
        /// </summary>
        private void m_hTimerCheckFWUpdateTimeElapsed_Tick(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            int l_lThreshold = m_nTimeOut_FWUpgrade;
            //"Upgrading firmware ..." Timer. This timer will detect the time elasped after fw download completed.
            writeToLog("BelmeTro::frmFWUpdateStatusWindow::m_hTimerCheckFWUpdateTimeElapsed_Tick", ("Fw upgrade Timer expired. Treshold value = " + l_lThreshold.ToString() + " - Ending Upgrade for " + m_hStrHeadsetName));
            handleTimerExpired();

        }//END OF PRIVATE void m_hTimerCheckFWUpdateTimeElapsed_Tick()

        /// <summary>
        /// Overall timeout of the list-driven mode; it disables itself, so it fires once. The
        /// number logged is the listener's upgrade timeout in seconds, not this timer's interval.
        /// </summary>
        private void m_hTimerFWUpdate_Tick(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            m_hTimerFWUpdate.Enabled = false;

            int l_lTimeout = m_nTimeOut_FWUpgrade;

            writeToLog("BelmeTro::frmFWUpdateStatusWindow::m_hTimerFWUpdate_Tick", "timer fw update expired. " + l_lTimeout.ToString());

            if (null != m_hEventListener)
            {
                m_hEventListener.stopFirmwareUpdate((int)m_eFWUAdapter);
            }

        }//END OF PRIVATE void m_hTimerFWUpdate_Tick()

        /// <summary>
        /// Stops the start, overall and file-size timers and asks the listener to cancel only this
        /// device, with the second flag false. It does not close the window or change the display
        /// itself.
        /// </summary>
        private void handleTimerExpired()
        {
            m_hStartUpdateTimer.Enabled = false;
            m_hTimerFWUpdate.Enabled = false;
            m_hTimerCheckFileSize.Enabled = false;

            if (null != m_hEventListener)
            {
                m_hEventListener.cancelOngoingFirmwareUpgrade(false, false, m_nFwBinDonwnLoadID, (int)m_eCurrentFWUEvent);
            }

        }//END OF PRIVATE void handleTimerExpired()

        #endregion "Windows Event Handler"
    }//END OF public partial class frmFWUpdateStatusWindow : System.Windows.Forms.Form
}//END OF namespace BelmeTro
