namespace BelmeTro
{
    partial class frmDisplayReleaseNote
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="f_boBoolValue">if true, dispose managed resources</param>
        protected override void Dispose(bool f_boBoolValue)
        {
            if (f_boBoolValue)
            {
                try
                {
                    destructor();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDisplayReleaseNote));
            this.m_hpnlButtons = new System.Windows.Forms.Panel();
            this.m_hbtnClose = new System.Windows.Forms.Button();
            this.m_hrichTextBoxFileContents = new System.Windows.Forms.RichTextBox();
            this.m_hpnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hpnlButtons
            // 
            this.m_hpnlButtons.AccessibleDescription = null;
            this.m_hpnlButtons.AccessibleName = null;
            resources.ApplyResources(this.m_hpnlButtons, "m_hpnlButtons");
            this.m_hpnlButtons.BackgroundImage = null;
            this.m_hpnlButtons.Controls.Add(this.m_hbtnClose);
            this.m_hpnlButtons.Font = null;
            this.m_hpnlButtons.Name = "m_hpnlButtons";
            // 
            // m_hbtnClose
            // 
            this.m_hbtnClose.AccessibleDescription = null;
            this.m_hbtnClose.AccessibleName = null;
            resources.ApplyResources(this.m_hbtnClose, "m_hbtnClose");
            this.m_hbtnClose.BackgroundImage = null;
            this.m_hbtnClose.Font = null;
            this.m_hbtnClose.Name = "m_hbtnClose";
            this.m_hbtnClose.UseVisualStyleBackColor = true;
            this.m_hbtnClose.Click += new System.EventHandler(this.m_hbtnClose_Click);
            // 
            // m_hrichTextBoxFileContents
            // 
            this.m_hrichTextBoxFileContents.AccessibleDescription = null;
            this.m_hrichTextBoxFileContents.AccessibleName = null;
            resources.ApplyResources(this.m_hrichTextBoxFileContents, "m_hrichTextBoxFileContents");
            this.m_hrichTextBoxFileContents.BackColor = System.Drawing.Color.White;
            this.m_hrichTextBoxFileContents.BackgroundImage = null;
            this.m_hrichTextBoxFileContents.Font = null;
            this.m_hrichTextBoxFileContents.Name = "m_hrichTextBoxFileContents";
            this.m_hrichTextBoxFileContents.ReadOnly = true;
            // 
            // frmDisplayReleaseNote
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_hrichTextBoxFileContents);
            this.Controls.Add(this.m_hpnlButtons);
            this.Name = "frmDisplayReleaseNote";
            this.Load += new System.EventHandler(this.frmDisplayReleaseNote_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDisplayReleaseNote_FormClosed);
            this.m_hpnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel m_hpnlButtons;
        private System.Windows.Forms.Button m_hbtnClose;
        private System.Windows.Forms.RichTextBox m_hrichTextBoxFileContents;
    }
}
