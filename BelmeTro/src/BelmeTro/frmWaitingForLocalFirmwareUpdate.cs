/*
 * A fixed-size dialog with no control box and no taskbar entry, showing a marquee progress bar and
 * two localized message lines while a local firmware update is awaited. The constructor builds the
 * controls, then fills both lines from the string table for the given language. Dispose releases
 * the designer container before disposing the base form. Nothing in this class closes the dialog,
 * so its caller must close or dispose it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelmeTro
{
    /// <summary>
    /// Summary description for frmWaitingForLocalFirmwareUpdate.
    /// </summary>
    public class frmWaitingForLocalFirmwareUpdate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Marquee style animates on its own, so no progress value is ever set.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label m_hlblMsg;
        private System.Windows.Forms.Label m_hlblMsgLine1;
        private System.Windows.Forms.Label m_hlblMsgLine2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Shows the two lines of the waiting message in the given language.
        /// </summary>
        public frmWaitingForLocalFirmwareUpdate(string f_hStrLanguage)
        {
            InitializeComponent();
            // These assignments must follow InitializeComponent, which would otherwise overwrite
            // them with the placeholder texts.
            m_hlblMsgLine1.Text = CStringTable.getFormString(typeof(frmWaitingForLocalFirmwareUpdate), "m_hlblMsgLine1.Text", f_hStrLanguage);
            m_hlblMsgLine2.Text = CStringTable.getFormString(typeof(frmWaitingForLocalFirmwareUpdate), "m_hlblMsgLine2.Text", f_hStrLanguage);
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWaitingForLocalFirmwareUpdate));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.m_hlblMsg = new System.Windows.Forms.Label();
            this.m_hlblMsgLine1 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(16, 57);
            this.progressBar1.MarqueeAnimationSpeed = 20;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(311, 15);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            // 
            // m_hlblMsg
            // 
            this.m_hlblMsg.Location = new System.Drawing.Point(0, 0);
            this.m_hlblMsg.Name = "m_hlblMsg";
            this.m_hlblMsg.Size = new System.Drawing.Size(100, 23);
            this.m_hlblMsg.TabIndex = 4;
            // 
            // m_hlblMsgLine1
            // 
            this.m_hlblMsgLine1.AutoSize = true;
            this.m_hlblMsgLine1.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_hlblMsgLine1.Location = new System.Drawing.Point(13, 19);
            this.m_hlblMsgLine1.Name = "m_hlblMsgLine1";
            this.m_hlblMsgLine1.Size = new System.Drawing.Size(79, 16);
            this.m_hlblMsgLine1.TabIndex = 2;
            this.m_hlblMsgLine1.Text = "Message line 1";
            this.m_hlblMsgLine1.Click += new System.EventHandler(this.msgLine1_Click);
            // 
            // m_hlblMsgLine2
            // 
            this.m_hlblMsgLine2.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_hlblMsgLine2.Location = new System.Drawing.Point(13, 36);
            this.m_hlblMsgLine2.Name = "m_hlblMsgLine2";
            this.m_hlblMsgLine2.Size = new System.Drawing.Size(324, 16);
            this.m_hlblMsgLine2.TabIndex = 3;
            this.m_hlblMsgLine2.Text = "Message line 2";
            // 
            // frmWaitingForLocalFirmwareUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(349, 82);
            this.ControlBox = false;
            this.Controls.Add(this.m_hlblMsgLine2);
            this.Controls.Add(this.m_hlblMsgLine1);
            this.Controls.Add(this.m_hlblMsg);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWaitingForLocalFirmwareUpdate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fenlanix Updater";
            this.Load += new System.EventHandler(this.frmWaitingForLocalFirmwareUpdate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Empty, but wired to Load in InitializeComponent; removing it means removing that wiring
        /// too.
        /// </summary>
        private void frmWaitingForLocalFirmwareUpdate_Load(object sender, EventArgs e)
        {

        }

        private void msgLine1_Click(object sender, EventArgs e)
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
                    // Components are released before the base form is disposed; the finally runs
                    // the base dispose even if this throws.
                    releaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // On the finalizer path only the base runs; the managed components container is
                // left alone.
                base.Dispose(disposing);
            }
        }
    }
}
