namespace BelmeTro
{
    /// <summary>
	/// Form to display Pelteza About dialog for SDFU.
	/// </summary>
    public class FrmBelmeTroAbout : System.Windows.Forms.Form
    {

        /// <summary>
        /// Label member to display Application text.
        /// </summary>
        private System.Windows.Forms.Label m_hlblAboutApplicationText;

        /// <summary>
        /// PictureBox to display Splash Image File.
        /// </summary>
        private System.Windows.Forms.PictureBox picBoxSplashImage;

        /// <summary>
        /// Label member to display Application Version.
        /// </summary>
        private System.Windows.Forms.Label m_hlblAppVersion;

        /// <summary>
        /// Panel to Hide Text on BelmeTro About Form.
        /// </summary>
        private System.Windows.Forms.Panel m_hpanelHideText;

        private System.Windows.Forms.RichTextBox m_hrichTxtBoxDisclaimer;

        //-----------------------------------
        //Added for Display speclial Version
        //-----------------------------------
        /// <summary>
        /// To display special version for Application.
        /// </summary>
        private System.Windows.Forms.Label m_hLblDisplayBetaVersion;

        /// <summary>
        /// String representing the current language selected...
        /// </summary>
        private string m_hStrCurrentLanguage;

        //-------------------------

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Method to show user the about dialog.
        /// </summary>
        public FrmBelmeTroAbout(object f_hEventListener)
        {
            string f_hStrTempTitle = null;

            ITechnicalUpdateListener f_hInterface = null;

            bool bIsInitSuccessFull = false;

            try
            {
                f_hInterface = f_hEventListener as ITechnicalUpdateListener;

                //Required method for Windows Form Designer support.
                InitializeComponent();

                //Required methods for localization support.
                f_hStrTempTitle = CCommonUtilities.getUITitleString(this.Text);

                if (false == string.IsNullOrEmpty(f_hStrTempTitle))
                {
                    this.Text = f_hStrTempTitle;
                }

                //------------------------------------------
                //Get the current language
                //------------------------------------------
                m_hStrCurrentLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
                if (null != f_hInterface)
                {
                    f_hInterface.getCurrentLanguage(ref m_hStrCurrentLanguage);
                }
                //-----------------------------------------

                loadDefaults();

                if (null != m_hLblDisplayBetaVersion)
                {
                    m_hLblDisplayBetaVersion.Visible = false;
                }

                if (null != m_hrichTxtBoxDisclaimer)
                {
                    m_hrichTxtBoxDisclaimer.Visible = false;
                }

                bIsInitSuccessFull = true;
            }
            finally
            {
                if(false == bIsInitSuccessFull)
                {
                    base.Dispose(true);
                }
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code

        /// <summary>
        /// Method to do set UI initalization.
        /// </summary>
        private void loadDefaults()
        {
            string f_hStrSetAppVersion = null;

            f_hStrSetAppVersion = string.Format(
                    "{0} {1}"
                    ,CStringResources.getLocalizedString("APPLICATION_VERSION_STR", m_hStrCurrentLanguage)
                    ,CCommonUtilities.getCurrentVersionFromRegistry()
                    );

            m_hlblAppVersion.Text = f_hStrSetAppVersion.Trim();
        }

        /// <summary>
        /// Method to close the dialog when it has been clicked.
        /// </summary>
        private void FrmBelmeTroAbout_Click(object f_hObjSender, System.EventArgs f_hEvtArgs)
        {
            this.Close();
        }

        /// <summary>
        /// Method to close the dialog when deactivating.
        /// </summary>
        private void FrmBelmeTroAbout_Deactivate(object f_hObjSender, System.EventArgs f_hEvtArgs)
        {
            Close();
        }

        /// <summary>
        /// Method to call Browser Window to show the disclaimer page.
        /// </summary>
        private void m_hrichTxtBoxDisclaimer_LinkClicked(object f_hObjSender, System.Windows.Forms.LinkClickedEventArgs f_hEventArgs)
        {
            System.Diagnostics.Process f_webProcess = null;

            // Change the process characteristics
            f_webProcess = new System.Diagnostics.Process();
            f_webProcess.StartInfo.FileName = "iexplore";
            f_webProcess.StartInfo.Arguments = "http://www.headset-vendor.example/headsetup";
            f_webProcess.Start(); // Open the Browser Window

        }//End of function m_hrichTxtBoxDisclaimer_LinkClicked(..)

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBelmeTroAbout));
            this.picBoxSplashImage = new System.Windows.Forms.PictureBox();
            this.m_hlblAboutApplicationText = new System.Windows.Forms.Label();
            this.m_hpanelHideText = new System.Windows.Forms.Panel();
            this.m_hlblAppVersion = new System.Windows.Forms.Label();
            this.m_hrichTxtBoxDisclaimer = new System.Windows.Forms.RichTextBox();
            this.m_hLblDisplayBetaVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxSplashImage)).BeginInit();
            this.m_hpanelHideText.SuspendLayout();
            this.SuspendLayout();
            // 
            // picBoxSplashImage
            // 
            resources.ApplyResources(this.picBoxSplashImage, "picBoxSplashImage");
            this.picBoxSplashImage.Name = "picBoxSplashImage";
            this.picBoxSplashImage.TabStop = false;
            this.picBoxSplashImage.Click += new System.EventHandler(this.FrmBelmeTroAbout_Click);
            // 
            // m_hlblAboutApplicationText
            // 
            this.m_hlblAboutApplicationText.BackColor = System.Drawing.Color.White;
            this.m_hlblAboutApplicationText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            resources.ApplyResources(this.m_hlblAboutApplicationText, "m_hlblAboutApplicationText");
            this.m_hlblAboutApplicationText.Name = "m_hlblAboutApplicationText";
            this.m_hlblAboutApplicationText.Click += new System.EventHandler(this.FrmBelmeTroAbout_Click);
            // 
            // m_hpanelHideText
            // 
            this.m_hpanelHideText.BackColor = System.Drawing.Color.White;
            this.m_hpanelHideText.Controls.Add(this.m_hlblAppVersion);
            this.m_hpanelHideText.Controls.Add(this.m_hrichTxtBoxDisclaimer);
            this.m_hpanelHideText.Controls.Add(this.m_hLblDisplayBetaVersion);
            this.m_hpanelHideText.Controls.Add(this.m_hlblAboutApplicationText);
            resources.ApplyResources(this.m_hpanelHideText, "m_hpanelHideText");
            this.m_hpanelHideText.Name = "m_hpanelHideText";
            this.m_hpanelHideText.Click += new System.EventHandler(this.FrmBelmeTroAbout_Click);
            // 
            // m_hlblAppVersion
            // 
            resources.ApplyResources(this.m_hlblAppVersion, "m_hlblAppVersion");
            this.m_hlblAppVersion.BackColor = System.Drawing.Color.White;
            this.m_hlblAppVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.m_hlblAppVersion.Name = "m_hlblAppVersion";
            // 
            // m_hrichTxtBoxDisclaimer
            // 
            this.m_hrichTxtBoxDisclaimer.BackColor = System.Drawing.Color.White;
            this.m_hrichTxtBoxDisclaimer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_hrichTxtBoxDisclaimer.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_hrichTxtBoxDisclaimer.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.m_hrichTxtBoxDisclaimer, "m_hrichTxtBoxDisclaimer");
            this.m_hrichTxtBoxDisclaimer.Name = "m_hrichTxtBoxDisclaimer";
            this.m_hrichTxtBoxDisclaimer.ReadOnly = true;
            this.m_hrichTxtBoxDisclaimer.ShortcutsEnabled = false;
            this.m_hrichTxtBoxDisclaimer.TabStop = false;
            this.m_hrichTxtBoxDisclaimer.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.m_hrichTxtBoxDisclaimer_LinkClicked);
            // 
            // m_hLblDisplayBetaVersion
            // 
            resources.ApplyResources(this.m_hLblDisplayBetaVersion, "m_hLblDisplayBetaVersion");
            this.m_hLblDisplayBetaVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.m_hLblDisplayBetaVersion.Name = "m_hLblDisplayBetaVersion";
            // 
            // FrmBelmeTroAbout
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hpanelHideText);
            this.Controls.Add(this.picBoxSplashImage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBelmeTroAbout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.Deactivate += new System.EventHandler(this.FrmBelmeTroAbout_Deactivate);
            this.Click += new System.EventHandler(this.FrmBelmeTroAbout_Click);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxSplashImage)).EndInit();
            this.m_hpanelHideText.ResumeLayout(false);
            this.m_hpanelHideText.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
