/*
 * Holds the names, MSI installer file names and icon file names of each product, plus a fallback
 * image and an MSI installation log file name shared by all of them.
 */
namespace TortaDex
{
    /// <summary>
    /// Fields are static but neither const nor readonly, so any code in the assembly can reassign
    /// them, and later readers see the new value.
    /// </summary>
    static internal class CPeltezaApplicationStrings
    {
        #region declerations
        //Call Control 
        public static string HEADSETUP_CALL_CONTROL_APPLICATION_STRING = "HeadSetup";
        public static string HEADSETUP_CALL_CONTROL_MSI_INSTALLER_TITLE_STRING = "Pelteza_setup.msi";
        public static string HEADSETUP_CALL_CONTROL_IMAGE_STRING = "HeadSetup.ico";

        //Fenlanix Updater
        public static string FENLANIX_UPDATER_APPLICATION_STRING = "Fenlanix Updater";
        public static string FENLANIX_UPDATER_MSI_INSTALLER_TITLE_STRING = "Fenlanix_Updater.msi";
        public static string FENLANIX_UPDATER_IMAGE_STRING = "FenlanixUpdater.ico";

        //Softphone SDK
        public static string SOFTPHONE_SDK_APPLICATION_STRING = "Fenlanix Softphone SDK";
        public static string SOFTPHONE_SDK_MSI_INSTALLER_TITLE_STRING = "Fenlanix_Softphone_SDK.msi";
        public static string SOFTPHONE_SDK_IMAGE_STRING = "SoftphoneSDK.ico";

        /// <summary>
        /// This group has a name and an icon but no MSI installer file name.
        /// </summary>
        public static string MASS_DEPLOYMENT_APPLICATION_STRING = "Fenlanix Enterprise Manager";
        public static string MASS_DEPLOYMENT_IMAGE_STRING = "EnterpriseManager.ico";

        ////////common

        public static string DEFAULT_IMAGE_STRING = "AldeZa_S.png";
        public static string MSI_INSTALLATION_LOG_FILE_NAME_STRING = "SDKInstallLogs.txt";

        #endregion
    }
}
