#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using RalteRia;

#endregion

namespace BelmeTro
{
    /// <summary>
    ///This is a class of form display instructions for putting capricorn in detach mode
    /// </summary>
    public class frmCapricornInstructions : Form
    {
        #region Data Members

        /*Picture Box is used to display picture*/
        private System.Windows.Forms.PictureBox pictureBox1;
        /*Label is used to drive capricorn in detach mode*/
        private Label m_hlabel1;
        /*Label is used to display putting capricorn in detach mode messaage*/
        private Label m_hlabel2;
        /*Label is used to display putting capricorn in detach mode messaage*/
        private Label m_hlabel3;
        /*Button to cancel upgradation*/
        private Button m_hbtnCancel;
        /*Button to upgrade*/
        private Button m_hbtnNext;
        /*Container of the form's components*/
        private System.ComponentModel.Container components;
        /*Object of CLogManager used for logging*/
        private CLogManager m_hLogManager = null;
        /** 
        ** m_hListener is used to communicate between updater control interface 
        ** and application. This is a listener using ITechnicalUpdateListener
        ** interface for updater.
        **/
        private ITechnicalUpdateListener m_hListener;
        /*Stores current language set by user*/
        private string m_hStrCurrentLanguage;

        #endregion

        #region Private Functions

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="f_hEventListener">ITechnicalUpdateListener as f_hEventListener</param>
        /// <param name="f_hStrCurrentLanguage">string as current language</param>
        public frmCapricornInstructions(Object f_hEventListener, string f_hStrCurrentLanguage)
        {
            Boolean f_boFuncSucceed = false;

            try
            {
                // The cast throws if the object is not an ITechnicalUpdateListener, and the
                // finally block then disposes the form.
                m_hListener = (ITechnicalUpdateListener)f_hEventListener;

                // The language is stored before InitializeComponent runs, and only
                // getFrmStringLiteral uses it later.
                m_hStrCurrentLanguage = f_hStrCurrentLanguage;

                InitializeComponent();

                f_boFuncSucceed = true;
            }
            finally
            {
                if (false == f_boFuncSucceed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Releases the components of the form.
        /// </summary>
        private void releaseResources()
        {
            writeToLog("frmCapricornInstructions::~frmCapricornInstructions()", "");
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Write log manager.
        /// </summary>
        /// <param name="f_hStrFuncnName">frunction name</param>
        /// <param name="f_hStrMessage">message</param>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            string f_hStrLogMessage = null;

            if (null == m_hLogManager)
            {
                //Do Nothing
            }
            else if (null != f_hStrFuncnName && null != f_hStrMessage)
            {
                f_hStrLogMessage = "";
                f_hStrLogMessage = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                m_hLogManager.writeLog(LogTypes.FILE, f_hStrLogMessage);
            }
        }

        /// <summary>
        /// Button click to next event.
        /// </summary>
        /// <param name="f_hObjSender">The object which send the event</param>
        /// <param name="f_hEvntArgs">Event argument</param>
        private void m_hbtnNext_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            // The designer gives Next a DialogResult of OK, so a modal dialog closes after this
            // click without an explicit Close.
            m_hListener.setNextbtnVariable(true);
        }

        /// <summary>
        /// Button click to cancel event.
        /// </summary>
        /// <param name="f_hObjSender">The object which send the event</param>
        /// <param name="f_hEvntArgs">Event argument</param>
        private void m_hbtnCancel_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            bool f_refboFlagToExitApp = true;
            bool f_boRetVal = false;
            // The dialog closes only when the warning returns true; on false it stays open so the
            // user can go on.
            f_boRetVal = m_hListener.showWarningMessageForCapricorn();

            // Cancel has no DialogResult, so the dialog closes only through Close() here; when the
            // confirmation is declined it stays open.
            if (f_boRetVal == f_refboFlagToExitApp)
            {
                m_hListener.setCancelButtonOnFirstCapricornForm(true);
                Close();
            }
        }

        /// <summary>
        ///  This function returns the FRM literal as specified by f_hStrLiteralId
        ///  FRM literals are currently residing
        ///  in the resource file of this form.
        ///  
        /// </summary>
        /// <param name="f_hStrLiteralId">string as literal id</param>
        /// <returns>string as requested literal</returns>
        private string getFrmStringLiteral(string f_hStrLiteralId)
        {
            string f_hStrLiteral = null;
            CultureInfo f_CulInfo = null;
            ComponentResourceManager f_hobjRmgr = null;

            f_hobjRmgr = new ComponentResourceManager(typeof(frmCapricornInstructions));

            // An unknown culture name makes CultureInfo throw. Setting CurrentUICulture also
            // changes the culture of the calling thread, not only this lookup.
            f_CulInfo = new CultureInfo(m_hStrCurrentLanguage);
            Thread.CurrentThread.CurrentUICulture = f_CulInfo;
            f_hStrLiteral = f_hobjRmgr.GetString(f_hStrLiteralId);

            // A missing or empty resource falls back to the id itself, so a label shows its key,
            // for example "m_hlabel1.Text", and is never left blank.
            if ((null == f_hStrLiteral) || (0 >= f_hStrLiteral.Length))
            {
                f_hStrLiteral = f_hStrLiteralId;
            }

            return f_hStrLiteral;
        }


        /// <summary>
        /// This function makes all settings regarding the 
        /// new language selected by the user.
        /// </summary>
        private void makeSettingsForLanguage()
        {
            // Each key follows the control.Text pattern used by the designer resources, so
            // renaming a control without its resource key shows the raw key.
            m_hlabel1.Text = getFrmStringLiteral("m_hlabel1.Text");
            m_hlabel2.Text = getFrmStringLiteral("m_hlabel2.Text");
            m_hlabel3.Text = getFrmStringLiteral("m_hlabel3.Text");
            m_hbtnNext.Text = getFrmStringLiteral("m_hbtnNext.Text");
            m_hbtnCancel.Text = getFrmStringLiteral("m_hbtnCancel.Text");
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCapricornInstructions));
            this.m_hlabel1 = new System.Windows.Forms.Label();
            this.m_hlabel2 = new System.Windows.Forms.Label();
            this.m_hlabel3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_hbtnCancel = new System.Windows.Forms.Button();
            this.m_hbtnNext = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_hlabel1
            // 
            resources.ApplyResources(this.m_hlabel1, "m_hlabel1");
            this.m_hlabel1.Name = "m_hlabel1";
            // 
            // m_hlabel2
            // 
            resources.ApplyResources(this.m_hlabel2, "m_hlabel2");
            this.m_hlabel2.Name = "m_hlabel2";
            // 
            // m_hlabel3
            // 
            resources.ApplyResources(this.m_hlabel3, "m_hlabel3");
            this.m_hlabel3.Name = "m_hlabel3";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // m_hbtnCancel
            // 
            resources.ApplyResources(this.m_hbtnCancel, "m_hbtnCancel");
            this.m_hbtnCancel.Name = "m_hbtnCancel";
            this.m_hbtnCancel.UseVisualStyleBackColor = true;
            this.m_hbtnCancel.Click += new System.EventHandler(this.m_hbtnCancel_Click);
            // 
            // m_hbtnNext
            // 
            resources.ApplyResources(this.m_hbtnNext, "m_hbtnNext");
            this.m_hbtnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_hbtnNext.Name = "m_hbtnNext";
            this.m_hbtnNext.UseVisualStyleBackColor = true;
            this.m_hbtnNext.Click += new System.EventHandler(this.m_hbtnNext_Click);
            // 
            // frmCapricornInstructions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hbtnNext);
            this.Controls.Add(this.m_hbtnCancel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_hlabel3);
            this.Controls.Add(this.m_hlabel2);
            this.Controls.Add(this.m_hlabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCapricornInstructions";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmCapricornInstructions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private void frmCapricornInstructions_Load(object sender, EventArgs e)
        {

        }
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // A true argument releases components first, then always the base; a false argument
            // only calls the base class.
            if (disposing)
            {
                try
                {
                    this.releaseResources();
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
    }
}
