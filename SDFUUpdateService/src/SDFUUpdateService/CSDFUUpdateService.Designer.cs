namespace SDFUUpdateService
{
    partial class CSDFUUpdateService
    {
        private System.Diagnostics.EventLog m_hServiceEventLogs;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_hServiceEventLogs = new System.Diagnostics.EventLog();
            // 
            // m_hServiceEventLogs
            // 
            ((System.ComponentModel.ISupportInitialize)(this.m_hServiceEventLogs)).BeginInit();
            this.m_hServiceEventLogs.Log = "Application";
            // 
            // CSDFUUpdateService
            // 
            this.CanPauseAndContinue = true;
            this.ServiceName = "SDFUUpdateService";
            ((System.ComponentModel.ISupportInitialize)(this.m_hServiceEventLogs)).EndInit();

        }

        #endregion
    }
}
