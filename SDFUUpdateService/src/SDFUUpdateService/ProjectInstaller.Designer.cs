namespace SDFUUpdateService
{
    partial class ProjectInstaller
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ServiceProcess.ServiceProcessInstaller SDFUServiceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller SDFUServiceInstaller;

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
            this.SDFUServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.SDFUServiceInstaller = new System.ServiceProcess.ServiceInstaller();

            // 
            // SDFUServiceProcessInstaller
            // 
            this.SDFUServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.SDFUServiceProcessInstaller.Password = null;
            this.SDFUServiceProcessInstaller.Username = null;

            // 
            // SDFUServiceInstaller
            // 
            this.SDFUServiceInstaller.ServiceName = "SDFUUpdateService";
            this.SDFUServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;

            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
                this.SDFUServiceProcessInstaller, this.SDFUServiceInstaller
            });
        }

        #endregion
    }
}
