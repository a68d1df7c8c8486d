namespace BelmeTro
{
    partial class frmSDFUDownloadStatus
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="f_boBoolValue"> if true, dispose managed resources.</param>
        protected override void Dispose(bool f_boBoolValue)
        {
            if (f_boBoolValue)
            {
                try
                {
                    frmDestructor();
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
            this.m_hbtnOk = new System.Windows.Forms.Button();
            this.m_hprogBarDownloadStatus = new System.Windows.Forms.ProgressBar();
            this.m_hlblUpdateStatus = new System.Windows.Forms.Label();
            this.m_htimerCheckDownloadSize = new System.Windows.Forms.Timer(this.components);
            this.m_hpnlWarningLblParent = new System.Windows.Forms.Panel();
            this.m_hlblWarningContd = new System.Windows.Forms.Label();
            this.m_hlblWarning = new System.Windows.Forms.Label();
            this.m_htimerDownloadStatus = new System.Windows.Forms.Timer(this.components);
            this.m_hpnlWarningLblParent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hbtnOk
            // 
            this.m_hbtnOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_hbtnOk.Enabled = false;
            this.m_hbtnOk.Location = new System.Drawing.Point(260, 80);
            this.m_hbtnOk.Name = "m_hbtnOk";
            this.m_hbtnOk.Size = new System.Drawing.Size(83, 27);
            this.m_hbtnOk.TabIndex = 34;
            this.m_hbtnOk.UseVisualStyleBackColor = true;
            this.m_hbtnOk.Click += new System.EventHandler(this.m_hbtnOk_Click);
            // 
            // m_hprogBarDownloadStatus
            // 
            this.m_hprogBarDownloadStatus.Location = new System.Drawing.Point(8, 58);
            this.m_hprogBarDownloadStatus.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_hprogBarDownloadStatus.MarqueeAnimationSpeed = 75;
            this.m_hprogBarDownloadStatus.Name = "m_hprogBarDownloadStatus";
            this.m_hprogBarDownloadStatus.Size = new System.Drawing.Size(298, 15);
            this.m_hprogBarDownloadStatus.TabIndex = 36;
            // 
            // m_hlblUpdateStatus
            // 
            this.m_hlblUpdateStatus.Location = new System.Drawing.Point(295, 58);
            this.m_hlblUpdateStatus.Name = "m_hlblUpdateStatus";
            this.m_hlblUpdateStatus.Size = new System.Drawing.Size(47, 16);
            this.m_hlblUpdateStatus.TabIndex = 40;
            this.m_hlblUpdateStatus.Text = "100%";
            this.m_hlblUpdateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_htimerCheckDownloadSize
            // 
            this.m_htimerCheckDownloadSize.Tick += new System.EventHandler(this.m_htimerCheckDownloadSize_Tick);
            // 
            // m_hpnlWarningLblParent
            // 
            this.m_hpnlWarningLblParent.AutoSize = true;
            this.m_hpnlWarningLblParent.BackColor = System.Drawing.SystemColors.Control;
            this.m_hpnlWarningLblParent.Controls.Add(this.m_hlblWarningContd);
            this.m_hpnlWarningLblParent.Controls.Add(this.m_hlblWarning);
            this.m_hpnlWarningLblParent.Location = new System.Drawing.Point(6, 2);
            this.m_hpnlWarningLblParent.Name = "m_hpnlWarningLblParent";
            this.m_hpnlWarningLblParent.Size = new System.Drawing.Size(341, 53);
            this.m_hpnlWarningLblParent.TabIndex = 48;
            // 
            // m_hlblWarningContd
            // 
            this.m_hlblWarningContd.BackColor = System.Drawing.SystemColors.Control;
            this.m_hlblWarningContd.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.m_hlblWarningContd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_hlblWarningContd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_hlblWarningContd.Location = new System.Drawing.Point(2, 28);
            this.m_hlblWarningContd.Name = "m_hlblWarningContd";
            this.m_hlblWarningContd.Size = new System.Drawing.Size(336, 15);
            this.m_hlblWarningContd.TabIndex = 1;
            // 
            // m_hlblWarning
            // 
            this.m_hlblWarning.AutoSize = true;
            this.m_hlblWarning.BackColor = System.Drawing.SystemColors.Control;
            this.m_hlblWarning.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.m_hlblWarning.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_hlblWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_hlblWarning.Location = new System.Drawing.Point(2, 9);
            this.m_hlblWarning.Name = "m_hlblWarning";
            this.m_hlblWarning.Size = new System.Drawing.Size(330, 16);
            this.m_hlblWarning.TabIndex = 0;
            this.m_hlblWarning.Text = "Please wait while Fenlanix Updater is downloading the update.";
            // 
            // m_htimerDownloadStatus
            // 
            this.m_htimerDownloadStatus.Tick += new System.EventHandler(this.m_htimerDownloadStatus_Tick);
            // 
            // frmSDFUDownloadStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 111);
            this.ControlBox = false;
            this.Controls.Add(this.m_hpnlWarningLblParent);
            this.Controls.Add(this.m_hbtnOk);
            this.Controls.Add(this.m_hprogBarDownloadStatus);
            this.Controls.Add(this.m_hlblUpdateStatus);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSDFUDownloadStatus";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fenlanix Updater Download status";
            this.Load += new System.EventHandler(this.frmSDFUDownloadStatus_Load);
            this.Shown += new System.EventHandler(this.frmSDFUDownloadStatus_Shown);
            this.m_hpnlWarningLblParent.ResumeLayout(false);
            this.m_hpnlWarningLblParent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button m_hbtnOk;
        private System.Windows.Forms.Timer m_htimerCheckDownloadSize;
        private System.Windows.Forms.ProgressBar m_hprogBarDownloadStatus;
        private System.Windows.Forms.Label m_hlblUpdateStatus;
        private System.Windows.Forms.Panel m_hpnlWarningLblParent;
        private System.Windows.Forms.Label m_hlblWarningContd;
        private System.Windows.Forms.Label m_hlblWarning;
        private System.Windows.Forms.Timer m_htimerDownloadStatus;
    }
}
