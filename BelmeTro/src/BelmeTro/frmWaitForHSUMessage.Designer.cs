namespace BelmeTro
{
    partial class frmWaitForHSUMessage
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
                    frmDestructor(); //<< also disposes managed components.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWaitForHSUMessage));
            this.m_hTimerStartChecking = new System.Windows.Forms.Timer(this.components);
            this.m_hlblMsgLine1 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_hTimerStartChecking
            // 
            this.m_hTimerStartChecking.Interval = 1000;
            this.m_hTimerStartChecking.Tick += new System.EventHandler(this.m_hTimerStartChecking_Tick);
            // 
            // m_hlblMsgLine1
            // 
            resources.ApplyResources(this.m_hlblMsgLine1, "m_hlblMsgLine1");
            this.m_hlblMsgLine1.Name = "m_hlblMsgLine1";
            // 
            // m_hlblMsgLine2
            // 
            resources.ApplyResources(this.m_hlblMsgLine2, "m_hlblMsgLine2");
            this.m_hlblMsgLine2.Name = "m_hlblMsgLine2";
            // 
            // frmWaitForHSUMessage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hlblMsgLine2);
            this.Controls.Add(this.m_hlblMsgLine1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWaitForHSUMessage";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmWaitForHSUMessage_Load);
            this.Shown += new System.EventHandler(this.frmWaitForHSUMessage_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer m_hTimerStartChecking;
        private System.Windows.Forms.Label m_hlblMsgLine1;
        private System.Windows.Forms.Label m_hlblMsgLine2;
    }
}
