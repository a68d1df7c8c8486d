using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelmeTro
{
    /// <summary>
    /// Summary description for frmRetryCancelledOngoingUpgrade.
    /// </summary>
    public class frmRetryCancelledOngoingUpgrade : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label m_hlblMsgLine1;
        private System.Windows.Forms.Label m_hlblMsgLine2;
        private System.Windows.Forms.Button m_hbuttonYes;
        private System.Windows.Forms.Button m_hbuttonNo;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private ITechnicalUpdateListener m_hListener;

        /// <summary>
        /// constructor
        /// </summary>
        public frmRetryCancelledOngoingUpgrade(object f_hEventListener, string f_hStrLanguage)
        {
            // Required for Windows Form Designer support
            //
            String hstrConfirmMessage; 
            InitializeComponent();
            // The cast comes after InitializeComponent, so a wrong listener type throws only once
            // the controls are built.
            m_hListener = (ITechnicalUpdateListener)f_hEventListener;
            hstrConfirmMessage =  Module1.bzw("APPMSG_CONFIRM_ONGOING_UPGRADE_WHILE_DOWNLOADING_IN_PROGRESS_STR", f_hStrLanguage);
            // Line 2 is cleared first so that it holds only text that did not fit on line 1 after
            // the split below.
            m_hlblMsgLine2.Text = String.Empty;

            //Generalized label filling code which moves unfilled text into the second Label
            CUIDisplayUtilities.adjustTextOn2Labels(hstrConfirmMessage, m_hlblMsgLine1, m_hlblMsgLine2, m_hlblMsgLine2.Width);

            //If no unfilled text is left for the second Label only one Label is displayed,
            //else both the labels are displayed
            if (String.IsNullOrEmpty(m_hlblMsgLine2.Text))
            {
                // With a single line of text the second label is hidden; its Top is still moved to
                // 27.
                m_hlblMsgLine2.Visible = false;
                m_hlblMsgLine2.Top = 27;
            }
            else
            {
                m_hlblMsgLine2.Visible = true;
                // This value is overwritten at once by the next line, so line 2 always ends up at
                // Top 36 when shown.
                m_hlblMsgLine2.Top = 19;
                m_hlblMsgLine2.Top = 36;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void releaseResources()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Method : m_hbtnYes_Click
        /// set the vaiable value of Yes button click to true.
        /// </summary>
        /// <param name="f_hObjSender">The Object that sent the event</param>
        /// <param name="f_hEvntArgs">The event data arguments</param>
        private void m_hbtnYes_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            // Yes and No each set their own flag and close; since ControlBox is off, these buttons
            // are the only way the user can close the dialog.
            m_hListener.setVariableOfYesBtn(true);
            this.Close();
        }
        /// <summary>
        /// Method : m_hbtnNo_Click
        /// set the vaiable value of No button click to true.
        /// </summary>
        /// <param name="f_hObjSender">The Object that sent the event</param>
        /// <param name="f_hEvntArgs">The event data arguments</param>
        private void m_hbtnNo_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            // Only the No flag is set; the Yes flag is left as it was, so the caller must read
            // both.
            m_hListener.setVariableOfNoBtn(true);
            this.Close();
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRetryCancelledOngoingUpgrade));
            this.m_hlblMsgLine1 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine2 = new System.Windows.Forms.Label();
            this.m_hbuttonYes = new System.Windows.Forms.Button();
            this.m_hbuttonNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_hlblMsgLine1
            // 
            resources.ApplyResources(this.m_hlblMsgLine1, "m_hlblMsgLine1");
            this.m_hlblMsgLine1.Name = "m_hlblMsgLine1";
            this.m_hlblMsgLine1.Click += new System.EventHandler(this.m_hlblMsgLine1_Click);
            // 
            // m_hlblMsgLine2
            // 
            resources.ApplyResources(this.m_hlblMsgLine2, "m_hlblMsgLine2");
            this.m_hlblMsgLine2.Name = "m_hlblMsgLine2";
            // 
            // m_hbuttonYes
            // 
            resources.ApplyResources(this.m_hbuttonYes, "m_hbuttonYes");
            this.m_hbuttonYes.Name = "m_hbuttonYes";
            this.m_hbuttonYes.UseVisualStyleBackColor = true;
            this.m_hbuttonYes.Click += new System.EventHandler(this.m_hbtnYes_Click);
            // 
            // m_hbuttonNo
            // 
            resources.ApplyResources(this.m_hbuttonNo, "m_hbuttonNo");
            this.m_hbuttonNo.Name = "m_hbuttonNo";
            this.m_hbuttonNo.UseVisualStyleBackColor = true;
            this.m_hbuttonNo.Click += new System.EventHandler(this.m_hbtnNo_Click);
            // 
            // frmRetryCancelledOngoingUpgrade
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hbuttonNo);
            this.Controls.Add(this.m_hbuttonYes);
            this.Controls.Add(this.m_hlblMsgLine2);
            this.Controls.Add(this.m_hlblMsgLine1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRetryCancelledOngoingUpgrade";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmRetryCancelledOngoingUpgrade_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void frmRetryCancelledOngoingUpgrade_Load(object sender, EventArgs e)
        {

        }

        private void m_hlblMsgLine1_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    releaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }
    }
}
