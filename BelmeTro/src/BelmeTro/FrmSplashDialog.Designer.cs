using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

using RalteRia;

namespace BelmeTro
{
    /// <summary>
	/// To display splash screen while UI is loading.
	/// </summary>
    public class FrmSplashDialog : System.Windows.Forms.Form
    {
        #region Private Declarations

        /// <summary>
        /// Variable to hold current language
        /// </summary>
        private string m_hStrCurrentLanguage;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = (System.ComponentModel.IContainer)null;

		private Thread  m_hSplashThread;
		private double  m_dlOpacityIncrement;
		private double  m_dlChangeAmount;
		private bool    m_boCloseForm;


        /// <summary>
        /// LogManager to print necessary logs to backup
        /// </summary>
        private CLogManager m_hLogManager = null;

        #endregion Private Declarations

        private System.Windows.Forms.Timer m_hSplashTimer;
        private System.Windows.Forms.PictureBox m_hpicBoxSplashImage;
        private Panel m_hpnlHideText;
        private System.Windows.Forms.Label m_hlblDisplayBetaVersion;
        private System.Windows.Forms.Label m_hlblAppVersion;
        #region Public Methods


        /// <summary>
        /// Method to show user the splash screen.
        /// </summary>
        public FrmSplashDialog(String f_hStrLanguage, CLogManager f_hLogManager)
        {
            bool bIsInitSuccessfull = false;
            try
            {
                // Required method for Windows Form Designer support.
                InitializeComponent();


                m_hLogManager = f_hLogManager;

                writeToLog(@"BelmeTro::FrmSplashDialog::FrmSplashDialog", "Start");

                m_hStrCurrentLanguage = f_hStrLanguage;

                //Required methods to be called.
                loadDefaults();

                m_hlblDisplayBetaVersion.Visible = false;

                m_boCloseForm        = false;
                m_dlOpacityIncrement = 0.0;
                m_dlChangeAmount     = 0.05;

                if (null != m_hSplashTimer)
                {
                    m_hSplashTimer.Interval = 50;
                }	

                this.Opacity = 0.0;

                showSplashForm();

                writeToLog(@"BelmeTro::FrmSplashDialog::FrmSplashDialog", "End");


                bIsInitSuccessfull = true;
	
            }
            finally
            {
                if(false == bIsInitSuccessfull)
                {
                    base.Dispose(true);
                }

            }

        }//End of Method FrmSplashDialog()


        /// <summary>
        /// Method to do initializations when UI is loading.
        /// </summary>
        public void loadDefaults()
        {
            string f_hStrCurVersionFromRegistry = null;
            string f_hStrSetAppVersion = null;

            writeToLog(@"BelmeTro::FrmSplashDialog::loadDefaults", "Start");

               f_hStrCurVersionFromRegistry = CCommonUtilities.getCurrentVersionFromRegistry();
               
               writeToLog(@"BelmeTro::FrmSplashDialog::loadDefaults", "Current version: " + f_hStrCurVersionFromRegistry);

               f_hStrSetAppVersion = string.Format(
                    "{0} {1}",
                    (CStringResources.getLocalizedText("APPLICATION_VERSION_STR", m_hStrCurrentLanguage)),
                    f_hStrCurVersionFromRegistry
                    );

                m_hlblAppVersion.Text = f_hStrSetAppVersion;
                writeToLog(@"BelmeTro::FrmSplashDialog::loadDefaults", "End");

        }//End of Method loadDefaults()


        #endregion Public Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					((System.IDisposable)components).Dispose();
				}
			}
			base.Dispose(disposing);
		}

        #region Private Methods


        /// <summary>
        /// Log to backup
        /// </summary>
        /// <param name="f_hStrSource">Source of the log entry.</param>
        /// <param name="f_hMessage">Message to be logged.</param>
        //This is a common function to write to back up log wrapper
        private void writeToLog(string f_hStrSource, string f_hMessage)
        {
            string f_hStrLogString = null;

            //Check if log manager is null 
            if (null == m_hLogManager) //no need to write log, now return 
                return;

            f_hStrLogString = string.Format(@"{0} {1}", f_hStrSource, f_hMessage);

            //Reaching here means log manager is alive and needs log update to be done
            m_hLogManager.writeLog(LogTypes.NORMLOG, f_hStrLogString);
        }//End of Method writeToLog()

        /// <summary>
		/// Method to call the splash form for loading.
		/// </summary>
        private void showSplashForm()
		{
			Application.Run(getSplashScreenInstance());
		}//End of Method showSplashForm()

        /// <summary>
		/// Method to get the instance for this form.
		/// </summary>
		/// <returns>Returns the current form handle.</returns>
        private FrmSplashDialog getSplashScreenInstance()
		{
			m_hSplashTimer.Start();

            return (this);

		}//End of Method getSplashScreenInstance()

        /// <summary>
		/// Method to do control effects when timer event occurs.
		/// </summary>
        private void m_hSplashTimer_Tick(object f_hObjSender, System.EventArgs f_hEvtArgs)
		{
			if(m_boCloseForm)
			{
                m_hSplashTimer = null;
				this.Close();
				return;
			}

			if(1 <= m_dlOpacityIncrement) 
			{
				this.Opacity   =  100;
				Thread.Sleep(1000);
				Thread.Sleep(1000);

				m_dlChangeAmount = m_dlChangeAmount * -1;
			}
			this.Opacity = m_dlOpacityIncrement;
				
			m_dlOpacityIncrement = m_dlOpacityIncrement + m_dlChangeAmount;

			if((0 >= m_dlOpacityIncrement) && (0 > m_dlChangeAmount))
			{
				m_boCloseForm = true;
			}
		}//End of Method m_hSplashTimer_Tick()

        #endregion Private Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSplashDialog));
            this.m_hpicBoxSplashImage = new System.Windows.Forms.PictureBox();
            this.m_hSplashTimer = new System.Windows.Forms.Timer(this.components);
            this.m_hpnlHideText = new System.Windows.Forms.Panel();
            this.m_hlblAppVersion = new System.Windows.Forms.Label();
            this.m_hlblDisplayBetaVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxSplashImage)).BeginInit();
            this.m_hpnlHideText.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hpicBoxSplashImage
            // 
            this.m_hpicBoxSplashImage.AccessibleDescription = null;
            this.m_hpicBoxSplashImage.AccessibleName = null;
            resources.ApplyResources(this.m_hpicBoxSplashImage, "m_hpicBoxSplashImage");
            this.m_hpicBoxSplashImage.BackgroundImage = null;
            this.m_hpicBoxSplashImage.Font = null;
            this.m_hpicBoxSplashImage.ImageLocation = null;
            this.m_hpicBoxSplashImage.Name = "m_hpicBoxSplashImage";
            this.m_hpicBoxSplashImage.TabStop = false;
            // 
            // m_hSplashTimer
            // 
            this.m_hSplashTimer.Interval = 500;
            this.m_hSplashTimer.Tick += new System.EventHandler(this.m_hSplashTimer_Tick);
            // 
            // m_hpnlHideText
            // 
            this.m_hpnlHideText.AccessibleDescription = null;
            this.m_hpnlHideText.AccessibleName = null;
            resources.ApplyResources(this.m_hpnlHideText, "m_hpnlHideText");
            this.m_hpnlHideText.BackColor = System.Drawing.Color.White;
            this.m_hpnlHideText.BackgroundImage = null;
            this.m_hpnlHideText.Controls.Add(this.m_hlblAppVersion);
            this.m_hpnlHideText.Controls.Add(this.m_hlblDisplayBetaVersion);
            this.m_hpnlHideText.Font = null;
            this.m_hpnlHideText.Name = "m_hpnlHideText";
            // 
            // m_hlblAppVersion
            // 
            this.m_hlblAppVersion.AccessibleDescription = null;
            this.m_hlblAppVersion.AccessibleName = null;
            resources.ApplyResources(this.m_hlblAppVersion, "m_hlblAppVersion");
            this.m_hlblAppVersion.BackColor = System.Drawing.Color.White;
            this.m_hlblAppVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.m_hlblAppVersion.Name = "m_hlblAppVersion";
            // 
            // m_hlblDisplayBetaVersion
            // 
            this.m_hlblDisplayBetaVersion.AccessibleDescription = null;
            this.m_hlblDisplayBetaVersion.AccessibleName = null;
            resources.ApplyResources(this.m_hlblDisplayBetaVersion, "m_hlblDisplayBetaVersion");
            this.m_hlblDisplayBetaVersion.BackColor = System.Drawing.Color.White;
            this.m_hlblDisplayBetaVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.m_hlblDisplayBetaVersion.Name = "m_hlblDisplayBetaVersion";
            // 
            // FrmSplashDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.m_hpnlHideText);
            this.Controls.Add(this.m_hpicBoxSplashImage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSplashDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxSplashImage)).EndInit();
            this.m_hpnlHideText.ResumeLayout(false);
            this.m_hpnlHideText.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }//End of class SplashDialog Declaration.
}
