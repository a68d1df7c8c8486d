using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;
using SylaZo;
using RalteRia;
using TortaDex;
namespace BelmeTro
{
    public partial class FrmBelmeTroApp : Form
    {
        private ITechnicalUpdateListener m_hListener;
        private FrmSimpleModeFWU m_hfrmSimpleMode;
        private FrmTechnicalModeFWU m_hfrmTechnicalMode;
        private Panel m_hPanelTech;
        private Panel m_hPanelSimple;
        private CLogManager m_hLogManager;
        private string m_hStrCurrentLanguage;
        private bool m_hboAppLaunchOnStart;
        private bool m_hboShowFWUMode;
        private bool m_hboCanDowngrade;
        private bool m_boManualStart;
        private bool m_boCallFromNotifyApplication;
        private Panel panel1;
        private Button m_hBtnUpdateSelected;
        private unsafe HWND__ * m_hSelfHandle;
        /// <summary>
        /// Message names turned into ids by registerWindowsMessage. Sender and receiver must use
        /// the same string.
        /// </summary>
        private static string START_FORCEDUPGRADE_MESSAGE = "StartForcedUpgrade";
        private static string CHECK_FOR_UPDATES = "CheckForUpdates";
        private static string EXIT_BGAPP = "exitBGApp";
        /// <summary>
        /// These hold the registered ids and stay 0 until registration.
        /// </summary>
        private int m_nCheckForUpdates;
        private int m_nExitBGApp;
        private int m_nStartFU;
        private int m_nCountOfDWODevices;
        private MenuStrip m_hMnuStrpSDFU;
        private ToolStripMenuItem m_hMnuStrpItemOptions;
        private ToolStripMenuItem m_hMnuStrpItemChkForUpdates;
        private ToolStripMenuItem m_hMnuStrpItemSettings;
        private ToolStripMenuItem m_hMnuStrpItemSimpleMode;
        private ToolStripMenuItem m_hMnuStrpItemTechnicalMode;
        private ToolStripMenuItem m_hMnuStrpItemAbout;
        private ToolStripSeparator m_hMnuStrpItemSepAboutAndHelp;
        private ToolStripMenuItem m_hMnuStrpItemHelp;
        private ToolStripSeparator m_hMnuStrpItemSepHelpAndLanguage;
        private ToolStripMenuItem m_hMnuStrpItemLanguage;
        private ToolStripMenuItem m_hMnuStrpItemEnglish;
        private ToolStripMenuItem m_hMnuStrpItemGerman;
        private ToolStripMenuItem m_hMnuStrpItemDanish;
        private ToolStripMenuItem m_hMnuStrpItemDutch;
        private ToolStripMenuItem m_hMnuStrpItemFrench;
        private ToolStripMenuItem m_hMnuStrpItemItalian;
        private ToolStripMenuItem m_hMnuStrpItemSpanish;
        private ToolStripMenuItem m_hMnuStrpItemSwedish;
        private ToolStripSeparator m_hMnuStrpItemSepLanguageAndExit;
        private ToolStripMenuItem m_hMnuStrpItemExit;
        private ToolStripSeparator m_hMnuStrpItemSepSettingsAndAbout;
        private ToolStripMenuItem m_hMnuStrpItemLaunchApp;
        private ToolStripSeparator m_hMnuStrpItemSepModeAndLaunchOpn;
        private ToolStripMenuItem m_hMnuStrpItemClose;
        private ToolStripMenuItem m_htlStrpMnuItmLastSelection;
        private System.Diagnostics.Process m_hHelpProcess;

        [DllImport("user32.dll")]
        private static extern bool SendNotifyMessageW(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// If any step throws, flag stays false and the finally block disposes the partly built
        /// form before the exception propagates.
        /// </summary>
        public unsafe FrmBelmeTroApp(ITechnicalUpdateListener f_hListener, bool f_boDisplaySplashScreen, bool f_boManualStart, bool f_boCallFromNotifyApplication, int f_nCountOfDWODevices, FrmTechnicalModeFWU f_hTechnicalModeUI, FrmSimpleModeFWU f_hSimpleModeUI)
        {
            string strUITitleSupported = null;
            string strforcedUpgradeBLDevices = null;
            string sdfuXmlPath = null;
            strforcedUpgradeBLDevices = null;
            bool boInitSucceeded = false;
            try
            {
                // InitializeComponent must come first, because everything below sets menu items
                // and the button it creates.
                this.InitializeComponent();
                strUITitleSupported = CCommonUtilities.getUITitleString(this.Text);
                if (!string.IsNullOrEmpty(strUITitleSupported))
                {
                    this.Text = strUITitleSupported;
                }

                this.m_hListener = f_hListener;
                this.ShowInTaskbar = true;
                this.Focus();

                m_hfrmTechnicalMode = f_hTechnicalModeUI;
                m_hfrmSimpleMode = f_hSimpleModeUI;

                m_boManualStart = f_boManualStart;

                m_boCallFromNotifyApplication = f_boCallFromNotifyApplication;

                // This needs m_hListener, which is assigned above, because it queries the
                // listener. It also sets m_hboShowFWUMode, which the next check reads.
                initializeVariables();
                updateUIAsLanguage();

                //for Avoid diaply for DWO Standalone mode
                m_nCountOfDWODevices = f_nCountOfDWODevices;

                if (!m_hboShowFWUMode)
                {
                    m_hMnuStrpItemTechnicalMode.Visible = false;
                    m_hMnuStrpItemSimpleMode.Visible = false;
                    m_hMnuStrpItemSepModeAndLaunchOpn.Visible = false;
                }


                // For a background start the form is built invisible and kept off the taskbar
                // until handleShow.
                if (!m_boManualStart)
                {
                    this.Opacity = 0;
                    this.ShowInTaskbar = false;
                }

                if (m_boCallFromNotifyApplication)
                {
                    this.m_hBtnUpdateSelected.Enabled = false;
                }

                //Add Support to ForceUpgrade BL Devices
                sdfuXmlPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                    + CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER
                    + "sdfu_fu_options.xml";

                //Get the XML Attribute Value Node
                strforcedUpgradeBLDevices =
                    CCommonUtilities.readConfigFile(sdfuXmlPath, "ForcedUpgrade");

                CWindowMessages.registerWindowsMessage(CHECK_FOR_UPDATES, ref m_nCheckForUpdates);

                CWindowMessages.registerWindowsMessage(EXIT_BGAPP, ref m_nExitBGApp);

                // The comparison ignores case, so "TRUE" also matches. A null or any other value
                // leaves the forced-upgrade message unregistered.
                if (0 == string.Compare("true", strforcedUpgradeBLDevices, true))
                {

                    CWindowMessages.registerWindowsMessage(START_FORCEDUPGRADE_MESSAGE, ref m_nStartFU);
                }

                writeToLog("BelmeTro::FrmBelmeTroApp::FrmBelmeTroApp", "End");
                boInitSucceeded = true;
            }
            finally
            {
                if (!boInitSucceeded)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Returns -1 for a null message or one that is empty after trimming. A message type with
        /// no case returns 0 without showing anything.
        /// </summary>
        public int showMessageBox(string f_hStrMessage, MessageBoxType f_eMsgBoxType, MessageBoxButton f_eMsgBoxButton)
        {
            writeToLog("BelmeTro::FrmBelmeTroApp::showMessageBox", "Start");

            int nRet = 0;

            if (null == f_hStrMessage)
            {
                writeToLog("BelmeTro::FrmBelmeTroApp::showMessageBox", "End as message pointer invalid");
                return -1;
            }

            f_hStrMessage = f_hStrMessage.Trim();

            if (0 >= f_hStrMessage.Length)
            {
                writeToLog("BelmeTro::FrmBelmeTroApp::showMessageBox", "End as Message Empty");
                return -1;
            }

            switch (f_eMsgBoxType)
            {

                case MessageBoxType.INFORMATION:
                    nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                // Queries show the Warning icon, while the WARNING type below shows no icon. Any
                // other button value falls back to OK.
                case MessageBoxType.QUERY:

                    switch (f_eMsgBoxButton)
                    {
                        case MessageBoxButton.YES_NO:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            break;

                        case MessageBoxButton.YES_NO_CANCEL:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            break;

                        case MessageBoxButton.OK:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;

                        default:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                    }
                    break;

                case MessageBoxType.ERROR:
                    nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                case MessageBoxType.WARNING:
                    switch (f_eMsgBoxButton)
                    {
                        case MessageBoxButton.YES_NO:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNo, MessageBoxIcon.None);
                            break;

                        case MessageBoxButton.YES_NO_CANCEL:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.None);
                            break;

                        case MessageBoxButton.OK:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.None);
                            break;


                        default:
                            nRet = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.None);
                            break;
                    }
                    break;

            }

            writeToLog("BelmeTro::FrmBelmeTroApp::showMessageBox", "End");
            return nRet;

        }

        /// <summary>
        /// TopMost is switched on and then off again, so the window comes above other windows
        /// without staying topmost.
        /// </summary>
        public void handleShow()
        {
            this.Opacity = 1;
            this.ShowInTaskbar = true;
            WindowState = FormWindowState.Normal;

            this.BringToFront();
            TopMost = true;
            this.Show();
            TopMost = false;
        }

        public void endApplication()
        {
            writeToLog("BelmeTro::FrmBelmeTroApp::endApplication", "Start");

            closeHelp();

            Application.Exit();

            writeToLog("BelmeTro::FrmBelmeTroApp::endApplication", "End");
        }

        public void enableOrDisableUpdateSelectedButton(bool f_boEnable)
        {
            m_hBtnUpdateSelected.Enabled = f_boEnable;
        }

        private unsafe void releaseResources()
        {
            IDisposable disposable;
            string tempSDFUPath = null;
            string FUNotifyForcedUpgradePath = null;
            FUNotifyForcedUpgradePath = null;
            // The monitor is told to exit only for a non-manual start, only while it is running,
            // and only when ForcedUpgrade reads "false" in any case. The option file is read again
            // here, not taken from the constructor.
            if (m_boManualStart == false && CCommonUtilities.isProcessRunning(CPeltezaStrings.MONITORSDFU_PROCESS_NAME))
            {

                tempSDFUPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                    + CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER
                    + "sdfu_fu_options.xml";
                FUNotifyForcedUpgradePath = CCommonUtilities.readConfigFile(tempSDFUPath, "ForcedUpgrade");
                if (null != FUNotifyForcedUpgradePath && "false" == FUNotifyForcedUpgradePath.ToLower())
                {
                    // 0xffff is the broadcast handle, so every top-level window gets the exit
                    // message. SendNotifyMessageW does not wait for windows on other threads to
                    // handle it.
                    SendNotifyMessageW(new IntPtr(0xffff), (uint)m_nExitBGApp, UIntPtr.Zero, IntPtr.Zero);
                }
            }
            if (components != null)
            {
                disposable = components;
                if (disposable != null)
                {
                    disposable.Dispose();
                }

            }
            writeToLog("BelmeTro::FrmBelmeTroApp::~FrmBelmeTroApp", "End");

        }

        /// <summary>
        /// Message ids come from registerWindowsMessage at run time, so they are matched against
        /// fields, not constants. base.WndProc always runs afterwards, so these messages also get
        /// default handling. m_nExitBGApp is only ever sent from this form, never handled here.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message f_mMsg)
        {
            // m_nStartFU is registered only when the ForcedUpgrade option reads "true". Otherwise
            // it keeps its default of 0.
            if (0 != m_nStartFU && m_nStartFU == f_mMsg.Msg)
            {
                m_hListener.updateDevicesInForcedUpgradeList();
            }
            else if (m_nCheckForUpdates == f_mMsg.Msg)
            {
                m_hListener.checkForUpdate(true);
            }

            base.WndProc(ref f_mMsg);

        }

        private void displayTechnicalModePanel()
        {
            if (null == m_hfrmTechnicalMode)
            {
                return;
            }

            // A Form must stop being top-level before it can be added to another control's
            // Controls.
            m_hfrmTechnicalMode.TopLevel = false;
            m_hfrmTechnicalMode.Dock = System.Windows.Forms.DockStyle.Fill;
            m_hPanelTech.Controls.Add(m_hfrmTechnicalMode);
            System.Drawing.Point startShrink = new System.Drawing.Point(0, 0);
            m_hfrmTechnicalMode.Location = startShrink;
            m_hfrmTechnicalMode.Height = m_hPanelTech.Height;
            m_hfrmTechnicalMode.Width = m_hPanelTech.Width;

        }

        private void displaySimpleModePanel()
        {

            if (null == m_hfrmSimpleMode)
            {
                return;
            }

            m_hfrmSimpleMode.TopLevel = false;
            m_hfrmSimpleMode.Dock = System.Windows.Forms.DockStyle.Fill;
            m_hPanelSimple.Controls.Add(m_hfrmSimpleMode);
            m_hfrmSimpleMode.Height = m_hPanelSimple.Height;
            m_hfrmSimpleMode.Width = m_hPanelSimple.Width;

            System.Drawing.Point startShrink = new System.Drawing.Point(0, 0);

            m_hfrmSimpleMode.Location = startShrink;
        }

        private void writeToLog(string f_hStrSource, string f_hMessage)
        {
            string hStrlogMessage = null;
            if (null == m_hLogManager)
            {
                return;
            }
            hStrlogMessage = string.Format("{0} {1}", f_hStrSource, f_hMessage);

            //Write to Log file
            m_hLogManager.writeLog(LogTypes.INFO, hStrlogMessage);
        }

        /// <summary>
        /// Does nothing if there is no simple view, leaving both panels and menu checks as they
        /// were.
        /// </summary>
        private void activateSimpleMode()
        {
            if (null == m_hfrmSimpleMode)
            {
                return;
            }

            m_hPanelSimple.Visible = true;
            m_hMnuStrpItemSimpleMode.Checked = true;
            m_hPanelSimple.BringToFront();

            m_hPanelTech.Visible = false;
            m_hMnuStrpItemTechnicalMode.Checked = false;

        }

        private void activateTechnicalMode()
        {
            if (null == this.m_hfrmTechnicalMode)
            {
                return;
            }

            m_hPanelSimple.Visible = false;
            m_hMnuStrpItemSimpleMode.Checked = false;

            m_hPanelTech.Visible = true;
            m_hMnuStrpItemTechnicalMode.Checked = true;
            m_hPanelTech.BringToFront();
        }

        /// <summary>
        /// Defaults to English when the listener leaves the ref argument unchanged.
        /// </summary>
        private string getCurrentLanguage()
        {

            string strCurrentLanguage = null;
            strCurrentLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;

            m_hListener.getCurrentLanguage(ref strCurrentLanguage);

            return strCurrentLanguage;
        }

        private bool getCurrentAppLaunchOption()
        {
            bool boCurrAppLaunch = false;
            boCurrAppLaunch = m_hListener.getAppLaunchOption();
            return boCurrAppLaunch;
        }

        private bool getShowFWUMode()
        {
            bool boCurrShowFWUMode = true;
            boCurrShowFWUMode = m_hListener.getShowFWUMode();
            return boCurrShowFWUMode;
        }

        /// <summary>
        /// m_hStrCurrentLanguage must already hold the new language, because every lookup below
        /// builds its culture from it.
        /// </summary>
        private void updateUIAsLanguage()
        {

            m_hMnuStrpItemOptions.Text = getFrmStringLiteral("m_hMnuStrpItemOptions.Text");
            m_hMnuStrpItemChkForUpdates.Text = getFrmStringLiteral("m_hMnuStrpItemChkForUpdates.Text");
            m_hMnuStrpItemSettings.Text = getFrmStringLiteral("m_hMnuStrpItemSettings.Text");
            m_hMnuStrpItemSimpleMode.Text = getFrmStringLiteral("m_hMnuStrpItemSimpleMode.Text");
            m_hMnuStrpItemTechnicalMode.Text = getFrmStringLiteral("m_hMnuStrpItemTechnicalMode.Text");
            m_hMnuStrpItemAbout.Text = getFrmStringLiteral("m_hMnuStrpItemAbout.Text");
            m_hMnuStrpItemHelp.Text = getFrmStringLiteral("m_hMnuStrpItemHelp.Text");
            m_hMnuStrpItemLanguage.Text = getFrmStringLiteral("m_hMnuStrpItemLanguage.Text");
            m_hMnuStrpItemEnglish.Text = getFrmStringLiteral("m_hMnuStrpItemEnglish.Text");
            m_hMnuStrpItemGerman.Text = getFrmStringLiteral("m_hMnuStrpItemGerman.Text");
            m_hMnuStrpItemDanish.Text = getFrmStringLiteral("m_hMnuStrpItemDanish.Text");
            m_hMnuStrpItemDutch.Text = getFrmStringLiteral("m_hMnuStrpItemDutch.Text");
            m_hMnuStrpItemFrench.Text = getFrmStringLiteral("m_hMnuStrpItemFrench.Text");
            m_hMnuStrpItemItalian.Text = getFrmStringLiteral("m_hMnuStrpItemItalian.Text");
            m_hMnuStrpItemSpanish.Text = getFrmStringLiteral("m_hMnuStrpItemSpanish.Text");
            m_hMnuStrpItemSwedish.Text = getFrmStringLiteral("m_hMnuStrpItemSwedish.Text");
            m_hMnuStrpItemClose.Text = getFrmStringLiteral("m_hMnuStrpItemClose.Text");
            m_hMnuStrpItemExit.Text = getFrmStringLiteral("m_hMnuStrpItemExit.Text");
            m_hMnuStrpItemLaunchApp.Text = getFrmStringLiteral("m_hMnuStrpItemLaunchApp.Text");
            m_hBtnUpdateSelected.Text = getFrmStringLiteral("m_hBtnUpdateSelected.Text");
        }

        /// <summary>
        /// Side effect: the UI thread's CurrentUICulture is set to m_hStrCurrentLanguage, so later
        /// resource lookups on that thread use it too. An unknown culture name makes the
        /// CultureInfo constructor throw.
        /// </summary>
        private string getFrmStringLiteral(string f_hStrLiteralId)
        {
            string strFrmLiteral;

            ComponentResourceManager hResources = null;

            CultureInfo hCurrCulture;

            hCurrCulture = null;

            hResources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBelmeTroApp));
            hCurrCulture = new CultureInfo(m_hStrCurrentLanguage);

            Thread.CurrentThread.CurrentUICulture = hCurrCulture;

            strFrmLiteral = null;

            strFrmLiteral = CStringTable.getString("FrmBelmeTroApp." + f_hStrLiteralId, m_hStrCurrentLanguage) ?? hResources.GetString(f_hStrLiteralId);

            //Added null checking to overcome, the issue that if a literal not present in the resource file causes a crash.
            if (null == strFrmLiteral || 0 >= strFrmLiteral.Length)
            {
                // A missing or empty literal falls back to its id. For example, a missing
                // "m_hMnuStrpItemHelp.Text" puts that exact text on the menu.
                strFrmLiteral = f_hStrLiteralId;
            }

            return strFrmLiteral;
        }

        private void initializeVariables()
        {

            writeToLog("BelmeTro::FrmBelmeTroApp::initializeVariables", "Start");

            m_hboAppLaunchOnStart = getCurrentAppLaunchOption();

            m_hboShowFWUMode = getShowFWUMode();

            m_hboCanDowngrade = isDowngradeAllowed();

            if (null != m_hfrmTechnicalMode)
            {
                // The downgrade permission reaches the technical view before that view is
                // displayed in Load.
                m_hfrmTechnicalMode.setCanDowngrade(m_hboCanDowngrade);
            }

            if (m_hboAppLaunchOnStart)
            {
                m_hMnuStrpItemLaunchApp.Checked = true;
            }
            else
            {
                m_hMnuStrpItemLaunchApp.Checked = false;
            }

            m_hStrCurrentLanguage = getCurrentLanguage();

            // The comparison is case-sensitive. Any value that matches none of the languages, null
            // included, falls through to English.
            if (String.Compare(m_hStrCurrentLanguage, SylaZo.CLanguages.SWEDISH_LANGUAGE) == 0)
            {
                m_hMnuStrpItemSwedish.Checked = true;
                m_hMnuStrpItemSwedish.CheckState = CheckState.Checked;
                // Records the checked language item so a later change knows which one to uncheck.
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemSwedish;
            }
            else if (String.Compare(m_hStrCurrentLanguage, SylaZo.CLanguages.SPANISH_LANGUAGE) == 0)
            {
                m_hMnuStrpItemSpanish.Checked = true;
                m_hMnuStrpItemSpanish.CheckState = CheckState.Checked;
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemSpanish;

            }
            else if (String.Compare(m_hStrCurrentLanguage, SylaZo.CLanguages.GERMAN_LANGUAGE) == 0)
            {
                m_hMnuStrpItemGerman.Checked = true;
                m_hMnuStrpItemGerman.CheckState = CheckState.Checked;
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemGerman;

            }
            else if (String.Compare(m_hStrCurrentLanguage, SylaZo.CLanguages.DANISH_LANGUAGE) == 0)
            {
                m_hMnuStrpItemDanish.Checked = true;
                m_hMnuStrpItemDanish.CheckState = CheckState.Checked;
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemDanish;

            }
            else if (String.Compare(m_hStrCurrentLanguage, SylaZo.CLanguages.DUTCH_LANGUAGE) == 0)
            {
                m_hMnuStrpItemDutch.Checked = true;
                m_hMnuStrpItemDutch.CheckState = CheckState.Checked;
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemDutch;

            }
            else if (String.Compare(m_hStrCurrentLanguage, SylaZo.CLanguages.FRENCH_LANGUAGE) == 0)
            {
                m_hMnuStrpItemFrench.Checked = true;
                m_hMnuStrpItemFrench.CheckState = CheckState.Checked;
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemFrench;
            }
            else if (String.Compare(m_hStrCurrentLanguage, SylaZo.CLanguages.ITALIAN_LANGUAGE) == 0)
            {
                m_hMnuStrpItemItalian.Checked = true;
                m_hMnuStrpItemItalian.CheckState = CheckState.Checked;
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemItalian;
            }
            else
            {
                m_hMnuStrpItemEnglish.Checked = true;
                m_hMnuStrpItemEnglish.CheckState = CheckState.Checked;
                m_htlStrpMnuItmLastSelection = m_hMnuStrpItemEnglish;
            }

            writeToLog("BelmeTro::FrmBelmeTroApp::initializeVariables", "End");
        }

        /// <summary>
        /// Returns 2 for Yes, 3 for No, 4 for Cancel and 1 for anything else, such as OK or the box
        /// being closed.
        /// </summary>
        private int handleMessageBox(string f_hStrMessage, MessageBoxButtons f_eMsgBoxType, MessageBoxIcon f_eMsgBoxIcon)
        {

            int nRet = 0;

            // Displays the MessageBox.
            string strUITitleSupported = null;

            strUITitleSupported = SylaZo.CAppStrings.APPLICATION_TITLE_STRING;
            
            strUITitleSupported = CCommonUtilities.getUITitleString(strUITitleSupported);

            DialogResult result = MessageBox.Show(f_hStrMessage, strUITitleSupported, f_eMsgBoxType, f_eMsgBoxIcon);

            if (DialogResult.Yes == result)
            {
                nRet = 2;
            }
            else if (DialogResult.No == result)
            {
                nRet = 3;
            }
            else if (DialogResult.Cancel == result)
            {
                nRet = 4;
            }
            else
            {
                nRet = 1;
            }

            writeToLog("BelmeTro::FrmBelmeTroApp::handleMessageBox", "End");

            return nRet;
        }
        private void changeUpdateMode(bool f_boSimpleUpdateMode)
        {
            // The listener is told the mode before the panels are switched.
            m_hListener.changeUpdateMode(f_boSimpleUpdateMode);
            if (true == f_boSimpleUpdateMode)
            {
                activateSimpleMode();
            }
            else
            {
                activateTechnicalMode();
            }
        }

        private bool isDowngradeAllowed()
        {

            bool boDowngradeAllowed = m_hListener.isDowngradeAllowed();
            return boDowngradeAllowed;
        }

        /// <summary>
        /// The help process to end is chosen by the current language, so this must run before that
        /// language changes.
        /// </summary>
        private void closeHelp()
        {
            string strHelpFileName = null;
            strHelpFileName = "";

            //Get the file name of the help file based on current language
            strHelpFileName = CCommonUtilities.getHelpFileName(m_hStrCurrentLanguage);

            endProcess(strHelpFileName, "");
        }

        /// <summary>
        /// Ends the help viewer that openHelp started for this file, if it still runs.
        /// </summary>
        private void endProcess(string f_hStrFileName, string f_hStrArguments)
        {
            try
            {
                if (null != m_hHelpProcess && !m_hHelpProcess.HasExited && f_hStrFileName == m_hHelpProcess.StartInfo.FileName && f_hStrArguments == m_hHelpProcess.StartInfo.Arguments)
                {
                    m_hHelpProcess.Kill();
                }
            }
            catch (Exception ex)
            {
                writeToLog("BelmeTro::FrmBelmeTroApp::endProcess : Exception : ", ex.Message);
            }
        }

        /// <summary>
        /// Opens the help file of the current language with the program the system has for it.
        /// </summary>
        private void openHelp()
        {
            string strHelpFileName = CCommonUtilities.getHelpFileName(m_hStrCurrentLanguage);
            try
            {
                m_hHelpProcess = CShellOpen.start(strHelpFileName, "");
            }
            catch (Exception ex)
            {
                writeToLog("BelmeTro::FrmBelmeTroApp::openHelp : Exception : ", ex.Message);
            }
        }

        /// <summary>
        /// The help of the old language is closed before the change, then the new language is
        /// checked in the menu, handed to the listener (which updates the other forms and saves it)
        /// and applied to this form's texts.
        /// </summary>
        private void makeSettingsForChangedLanguage(ToolStripMenuItem f_hMnuItemLanguage, string f_hStrLanguage)
        {
            closeHelp();
            m_htlStrpMnuItmLastSelection.Checked = false;
            f_hMnuItemLanguage.Checked = true;
            m_htlStrpMnuItmLastSelection = f_hMnuItemLanguage;
            m_hStrCurrentLanguage = f_hStrLanguage;
            m_hListener.informLanguageChanged(f_hStrLanguage);
            updateUIAsLanguage();
        }

        private unsafe void FrmBelmeTroApp_Load(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            if (m_boManualStart)
            {
                ShowInTaskbar = true;
            }
            else
            {
                ShowInTaskbar = false;
            }

            Activate();
            // Reading Handle creates the window handle if it does not exist yet. m_hSelfHandle
            // stores it as a raw pointer and is refreshed in Shown.
            IntPtr thisHandle = this.Handle;
            m_hSelfHandle = (HWND__*)thisHandle.ToPointer();


            // Both views are attached and shown, and then simple mode is activated. The first view
            // is therefore always simple, which matches the designer's checked Simple item.
            displaySimpleModePanel();
            displayTechnicalModePanel();
            if (null != m_hListener)
            {
                m_hListener.displayAllUI();
            }

            if (null != this.m_hfrmTechnicalMode)
            {
                this.m_hfrmTechnicalMode.Show();
            }
            if (null != m_hfrmSimpleMode)
            {
                m_hfrmSimpleMode.Show();
            }

            activateSimpleMode();

        }

        /// <summary>
        /// endApplication runs both from the Exit menu and from here, and its own Application.Exit
        /// closes this form. In one shutdown it can therefore run twice, so closeHelp and
        /// Application.Exit must tolerate being repeated.
        /// </summary>
        private void FrmBelmeTroApp_FormClosed(object f_hObjSender, FormClosedEventArgs f_hEvntArgs)
        {
            endApplication();
        }

        /// <summary>
        /// CheckOnClick unchecks an already checked item when it is clicked. activateSimpleMode
        /// sets it back to checked.
        /// </summary>
        private void m_hMnuStrpItemSimpleMode_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            changeUpdateMode(true);
            m_hMnuStrpItemChkForUpdates.Enabled = true;
            m_hMnuStrpItemLanguage.Enabled = true;
        }

        /// <summary>
        /// In technical mode the update check and language menus are disabled. The simple-mode
        /// click re-enables them.
        /// </summary>
        private void m_hMnuStrpItemTechnicalMode_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            changeUpdateMode(false);
            m_hMnuStrpItemChkForUpdates.Enabled = false;
            m_hMnuStrpItemLanguage.Enabled = false;
        }

        private void m_hMnuStrpItemAbout_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            FrmBelmeTroAbout m_hfrmAbout = null;
            object m_hVersionInfo = null;

            m_hfrmAbout = null;
            // The listener itself is passed to the About dialog as its version info object.
            m_hVersionInfo = m_hListener;

            m_hfrmAbout = new FrmBelmeTroAbout(m_hVersionInfo);
            m_hfrmAbout.ShowDialog(this);


        }

        private unsafe void FrmBelmeTroApp_Shown(object f_hObjSender, EventArgs f_hEvntArgs)
        {


            // A launch from the notify application with one or more DWO devices returns here and
            // skips everything below, including the show/hide sequence.
            if (m_boCallFromNotifyApplication)
            {
                if (m_nCountOfDWODevices > 0)
                {
                    return;
                }
                else
                {
                    // This blocks the UI thread for 2 s before the forced-upgrade list is
                    // refreshed.
                    Thread.Sleep(2000);
                    m_hListener.updateDevicesInForcedUpgradeList();
                   
                }
            }

            if (m_boManualStart)
            {
                m_hListener.showNewDeviceDetectedMessage();
                m_hListener.showDFUDeviceRecoverMessage();
            }
            else
            {
                // In background starts the window is shown normally (1), then hidden (0) after 10
                // ms, all at Opacity 0, so the user never sees it. It ends hidden with Opacity
                // back at 1 and a fresh handle captured. handleShow is what makes it visible
                // later.
                this.Opacity = 0;
                IntPtr thisHandle, weirdShake;
                IntPtr intPtr = this.Handle;
                ShowWindow(intPtr, 1);
                Thread.Sleep(10);
                weirdShake = this.Handle;
                ShowWindow(weirdShake, 0);
                this.Opacity = 1;
                thisHandle = this.Handle;
                m_hSelfHandle = (HWND__*)thisHandle.ToPointer();
            }
        }

        private void m_hMnuStrpItemHelp_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            writeToLog("BelmeTro::FrmBelmeTroApp::m_hMnuStrpItemHelp_Click", "Start");
            openHelp();
            writeToLog("BelmeTro::FrmBelmeTroApp::m_hMnuStrpItemHelp_Click", "End");
        }

        private unsafe void m_hMnuStrpItemExit_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            Exception ex = null;
            try
            {
                if (CCommonUtilities.isProcessRunning(CPeltezaStrings.MONITORSDFU_PROCESS_NAME))
                {
                    SendNotifyMessageW(new IntPtr(0xffff), (uint)m_nExitBGApp, UIntPtr.Zero, IntPtr.Zero);
                }


                //to close the Notify Application
                if (CCommonUtilities.isProcessRunning(SylaZo.CAppUpdateStrings.SDFU_NOTIFY_APP_NAME))
                {
                    CCommonUtilities.killProcess(SylaZo.CAppUpdateStrings.SDFU_NOTIFY_APP_NAME);
                }
            }
            catch (Exception e)
            {
                ex = e;
                writeToLog("BelmeTro::FrmBelmeTroApp::m_hMnuStrpItemExit_Click : Exception : ", ex.Message);
            }
            finally
            {
                // In the finally block, so the application ends even when broadcasting or killing
                // the notify application throws. Such errors are only logged.
                endApplication();
            }
        }

        /// <summary>
        /// Unlike Exit, this neither broadcasts to the monitor nor kills the notify application.
        /// Cleanup here goes through FormClosed and Dispose.
        /// </summary>
        private void m_hMnuStrpItemClose_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {

            Application.Exit();
        }

        private void m_hMnuStrpItemLaunchApp_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            // CheckOnClick has already toggled Checked before Click fires, so Checked holds the
            // new choice.
            if (m_hMnuStrpItemLaunchApp.Checked)
            {
                m_hboAppLaunchOnStart = true;
            }
            else
            {
                m_hboAppLaunchOnStart = false;
            }
            m_hListener.informAppLaunchOptionChanged(m_hboAppLaunchOnStart);
        }

        private void m_hMnuStrpItemEnglish_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemEnglish, SylaZo.CLanguages.ENGLISH_LANGUAGE);
        }

        private void m_hMnuStrpItemGerman_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemGerman, SylaZo.CLanguages.GERMAN_LANGUAGE);
        }

        private void m_hMnuStrpItemDanish_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemDanish, SylaZo.CLanguages.DANISH_LANGUAGE);
        }

        private void m_hMnuStrpItemDutch_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemDutch, SylaZo.CLanguages.DUTCH_LANGUAGE);
        }

        private void m_hMnuStrpItemFrench_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemFrench, SylaZo.CLanguages.FRENCH_LANGUAGE);
        }

        private void m_hMnuStrpItemItalian_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemItalian, SylaZo.CLanguages.ITALIAN_LANGUAGE);
        }

        private void m_hMnuStrpItemSpanish_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemSpanish, SylaZo.CLanguages.SPANISH_LANGUAGE);
        }

        private void m_hMnuStrpItemSwedish_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            makeSettingsForChangedLanguage(m_hMnuStrpItemSwedish, SylaZo.CLanguages.SWEDISH_LANGUAGE);

        }

        private void m_hMnuStrpItemChkForUpdates_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            m_hListener.startCheckForUpdate();

        }
        /// <summary>
        /// If the updater itself is selected, the monitor is asked to exit first and the updater is
        /// updated. Headsets are then not touched in this click.
        /// </summary>
        private unsafe void m_hbtnUpdateSelected_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            bool boSDFUSelected = true;
            if (boSDFUSelected == m_hListener.isSDFUSelectedForUpgrade())
            {
                if (CCommonUtilities.isProcessRunning(CPeltezaStrings.MONITORSDFU_PROCESS_NAME))
                {
                    SendNotifyMessageW(new IntPtr(0xffff), (uint)m_nExitBGApp, UIntPtr.Zero, IntPtr.Zero);
                }

                m_hListener.updateSDFUApplication();

            }
            else
            {
                m_hListener.showSelectedHeadsetsList(false);
                // Marked headsets are updated only when the listener reports its OK status as
                // true.
                if (boSDFUSelected == m_hListener.getStatusOfOkBtn())
                {
                    m_hListener.updateMarkedHeadsets();
                }
            }

        }
    }
}
