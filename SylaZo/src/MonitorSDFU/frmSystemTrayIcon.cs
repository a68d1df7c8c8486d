using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using MonitorLANVIVO;

namespace MonitorSDFU
{
    public partial class frmSystemTrayIcon : Form
    {
        #region Class Variables
        private NotifyIcon m_hnotifyIconSysTray;
        private ContextMenuStrip m_hcntxtMnuStrpSysTray;
        private ToolStripMenuItem m_htlStrpMenuItmOpen;
        private ToolStripMenuItem m_htlStrpMenuItmExit;
        private CHSManager m_hCHSManager;
        private System.ComponentModel.IContainer components;
        private int m_nExitBGApp;
        private static string EXIT_BGAPP = "exitBGApp";
        private static int WM_EXIT_MONITOR = 53132;
        private int m_nResetFUTimer;
        private static string RESET_FU_TIMER_MESSAGE = "resertFUPopTimer";
        private string m_hStrCurrentLanguage;
        #endregion

        /// <summary>
        /// Creates the hidden tray form and registers the windows messages it listens to.
        /// </summary>
        public frmSystemTrayIcon()
        {
            // Disposes the base form if any step below throws, so a half-built window handle is
            // not left behind.
            bool bConstructed = false;
            try
            {
                InitializeComponent();
                m_hCHSManager = CHSManager.getInstance();
                // Zero opacity keeps the form invisible while it still owns a window handle for
                // receiving messages.
                Opacity = 0d;
                // Registered messages get their ids at run time, so WndProc compares against these
                // fields rather than constants.
                CHSManager.registerWindowsMessage(EXIT_BGAPP, ref m_nExitBGApp);
                CHSManager.registerWindowsMessage(RESET_FU_TIMER_MESSAGE, ref m_nResetFUTimer);
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Releases the resources held by the form when it is destroyed.
        /// </summary>
        private void destroy()
        {
            releaseResources();
        }

        /// <summary>
        /// Handles the registered windows messages for exiting the application
        /// and for resetting the forced upgrade timer.
        /// </summary>
        /// <param name="f_mMsg">Windows message received</param>
        protected override void WndProc(ref Message f_mMsg)
        {
            // The checks are separate ifs, not else-ifs, and every message, handled or not, still
            // reaches base.WndProc below.
            if (m_nExitBGApp == f_mMsg.Msg)
            {
                releaseResources();
                Application.Exit();
            }
            if (m_nResetFUTimer == f_mMsg.Msg)
            {
                m_hCHSManager.resetForcedUpgradeTimer();
            }
            // This id is a fixed number, not a registered one, so it must match whatever number
            // the sender posts.
            if (WM_EXIT_MONITOR == f_mMsg.Msg)
            {
                releaseResources();
                Application.Exit();
            }
            base.WndProc(ref f_mMsg);
        }

        /// <summary>
        /// Disposes the components of the form.
        /// </summary>
        private void releaseResources()
        {
            // Disposing the container also disposes the tray icon and the context menu that were
            // created in it.
            System.ComponentModel.IContainer hContainer = components;
            if (hContainer != null)
            {
                hContainer.Dispose();
            }
            // Mono's NotifyIcon does not join the container it is created with, so it is disposed
            // here itself; otherwise it stays in the tray and its finalizer fails at exit.
            if (m_hnotifyIconSysTray != null)
            {
                m_hnotifyIconSysTray.Dispose();
            }
        }

        /// <summary>
        /// On double click of the main application icon in the system tray, this function would be called
        /// As a part of response for this call, SDFU process would be called.
        /// </summary>
        /// <param name="f_hObjSender">Object firing the event</param>
        /// <param name="f_hMouseEvntArgs">Mouse event triggering the function</param>
        private void m_hnotifyIconSysTray_MouseDoubleClick(object f_hObjSender, MouseEventArgs f_hMouseEvntArgs)
        {
            // start the SDFU process
            startSDFUProcess();
        }//End of function mentioned above

        /// <summary>
        /// On click of the icon in the system tray, the menu texts are set for the current language
        /// and the exit entry is disabled while the updater is busy.
        /// </summary>
        /// <param name="f_hObjSender">Object firing the event</param>
        /// <param name="f_hMouseEvntArgs">Mouse event triggering the function</param>
        private void m_hnotifyIconSysTray_MouseClick(object f_hObjSender, MouseEventArgs f_hMouseEvntArgs)
        {
            string strCurrentLanguage = this.getCurrentLanguage();
            m_hStrCurrentLanguage = strCurrentLanguage;
            makeSettingsForLanguage(strCurrentLanguage);

            // The exit entry follows the busy state while the updater process runs; otherwise it
            // is enabled.
            if (m_hCHSManager.isProcessRunning(SylaZo.CAppStrings.BELMETRO_APP_EXE_NAME))
            {
                m_htlStrpMenuItmExit.Enabled = (!CHSManager.isSDFUBusy()) ? true : false;
            }
            else
            {
                m_htlStrpMenuItmExit.Enabled = true;
            }
        }//End of function mentioned above

        /// <summary>
        /// On click of the open entry of the context menu, SDFU process would be called.
        /// </summary>
        /// <param name="f_hObjSender">Object firing the event</param>
        /// <param name="f_hEvntArgs">Event arguments</param>
        private void m_htlStrpMenuItmOpen_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            startSDFUProcess();
        }

        /// <summary>
        /// On click of the exit entry of the context menu, the updater and notifier processes
        /// are closed and the application exits.
        /// </summary>
        /// <param name="f_hObjSender">Object firing the event</param>
        /// <param name="f_hEvntArgs">Event arguments</param>
        private void m_htlStrpMenuItmExit_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            // The updater is closed before the notifier, and each is killed only if it is found
            // running.
            if (m_hCHSManager.isProcessRunning(SylaZo.CAppStrings.BELMETRO_APP_EXE_NAME))
            {
                killProcess(SylaZo.CAppStrings.BELMETRO_APP_EXE_NAME);
            }
            if (m_hCHSManager.isProcessRunning(SylaZo.CAppStrings.NOTIFY_APP_EXE_NAME))
            {
                killProcess(SylaZo.CAppStrings.NOTIFY_APP_EXE_NAME);
            }
            // Disposing the tray icon before exiting keeps it from staying in the tray after the
            // process ends.
            releaseResources();
            Application.Exit();
        }

        /// <summary>
        /// Reads the language in use from the PDS file, or from the installation information
        /// in the registry when the PDS file does not exist. English is the default.
        /// </summary>
        /// <returns>the current language</returns>
        private string getCurrentLanguage()
        {
            string strLanguage;
            // Stays null on the PDS path; it is set to empty before the registry call so that the
            // ref argument starts with a value.
            string strInstallationInfo = null;
            string strLocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string strPDSFolder = string.Format("{0}{1}{2}{3}",
                strLocalAppData,
                TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER,
                TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER,
                SylaZo.CAppUpdateStrings.UPDATER_PDS_FOLDER_NAME);
            string strPDSFilePath = string.Format("{0}\\{1}", strPDSFolder, SylaZo.CAppStrings.PDSFILENAME);

            // English is the fallback when the PDS file has no usable language entry or the
            // registry gives nothing.
            strLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
            if (File.Exists(strPDSFilePath))
            {
                strLanguage = CHSManager.getValueForThisKey(strPDSFilePath, SylaZo.CPDSDataStrings.XMLTAG_LANGUAGE_USED);
                if (string.IsNullOrEmpty(strLanguage))
                {
                    strLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
                }
            }
            else
            {
                strInstallationInfo = string.Empty;
                CHSManager.getValueFromRegistry(SylaZo.CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, SylaZo.CAppUpdateStrings.SDFU_REGNAME_INSTALLATION_INFORMATION, ref strInstallationInfo);
                if (!string.IsNullOrEmpty(strInstallationInfo))
                {
                    // The first four characters are read as a numeric language code, so a shorter
                    // value throws ArgumentOutOfRangeException and non-digits throw
                    // FormatException.
                    strLanguage = strInstallationInfo.Substring(0, 4);
                    strLanguage = CHSManager.getLanguageFromLanguageCode(Convert.ToInt32(strLanguage));
                }
            }
            return strLanguage;
        }

        /// <summary>
        /// Sets the texts of the context menu entries.
        /// </summary>
        /// <param name="f_hStrCurrentLanguage">current language</param>
        private void makeSettingsForLanguage(string f_hStrCurrentLanguage)
        {
            // The texts come from the form's string resources by control key; the language
            // argument is not read here.
            m_htlStrpMenuItmExit.Text = getFrmStringLiteral("m_htlStrpMenuItmExit.Text");
            m_htlStrpMenuItmOpen.Text = getFrmStringLiteral("m_htlStrpMenuItmOpen.Text");
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSystemTrayIcon));
            this.m_hnotifyIconSysTray = new NotifyIcon(this.components);
            this.m_hcntxtMnuStrpSysTray = new ContextMenuStrip(this.components);
            this.m_htlStrpMenuItmOpen = new ToolStripMenuItem();
            this.m_htlStrpMenuItmExit = new ToolStripMenuItem();
            this.m_hcntxtMnuStrpSysTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hnotifyIconSysTray
            // 
            resources.ApplyResources(this.m_hnotifyIconSysTray, "m_hnotifyIconSysTray");
            this.m_hnotifyIconSysTray.ContextMenuStrip = this.m_hcntxtMnuStrpSysTray;
            this.m_hnotifyIconSysTray.MouseClick += new MouseEventHandler(this.m_hnotifyIconSysTray_MouseClick);
            this.m_hnotifyIconSysTray.MouseDoubleClick += new MouseEventHandler(this.m_hnotifyIconSysTray_MouseDoubleClick);
            // 
            // m_hcntxtMnuStrpSysTray
            // 
            resources.ApplyResources(this.m_hcntxtMnuStrpSysTray, "m_hcntxtMnuStrpSysTray");
            this.m_hcntxtMnuStrpSysTray.Items.AddRange(new ToolStripItem[] {
                this.m_htlStrpMenuItmOpen,
                this.m_htlStrpMenuItmExit});
            this.m_hcntxtMnuStrpSysTray.Name = "m_hcntxtMnuStrpSysTray";
            // 
            // m_htlStrpMenuItmOpen
            // 
            resources.ApplyResources(this.m_htlStrpMenuItmOpen, "m_htlStrpMenuItmOpen");
            this.m_htlStrpMenuItmOpen.Name = "m_htlStrpMenuItmOpen";
            this.m_htlStrpMenuItmOpen.Click += new EventHandler(this.m_htlStrpMenuItmOpen_Click);
            // 
            // m_htlStrpMenuItmExit
            // 
            resources.ApplyResources(this.m_htlStrpMenuItmExit, "m_htlStrpMenuItmExit");
            this.m_htlStrpMenuItmExit.Name = "m_htlStrpMenuItmExit";
            this.m_htlStrpMenuItmExit.Click += new EventHandler(this.m_htlStrpMenuItmExit_Click);
            // 
            // frmSystemTrayIcon
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "frmSystemTrayIcon";
            this.ShowInTaskbar = false;
            this.m_hcntxtMnuStrpSysTray.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Releases the resources of the form.
        /// </summary>
        /// <param name="disposing">true when called from Dispose, false from the finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // Only the disposing path runs destroy, because managed components must not be touched
            // from the finalizer.
            if (disposing)
            {
                try
                {
                    destroy();
                }
                finally
                {
                    // Runs in finally so the base form is disposed even when releasing components
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    
}
