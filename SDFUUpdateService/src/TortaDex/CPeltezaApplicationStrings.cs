/*
 * Collects string constants for a device updater: display names, installer and icon file names for
 * related applications, device path fragments, folder and file names, registry key paths, XML
 * element names and softphone identifiers. Nearly every member is a literal; only the last is
 * computed, from a system folder path joined with two folder constants declared earlier. Folder
 * constants that end in a backslash can be followed directly by a file or subfolder name.
 */
using System;

namespace TortaDex
{
    /// <summary>
    /// Each application has a display name and an icon name, and every application except the
    /// enterprise manager also has an installer file name.
    /// </summary>
    static class CPeltezaApplicationStrings
    {
        public static string HEADSETUP_CALL_CONTROL_APPLICATION_STRING = "HeadSetup";
        public static string HEADSETUP_CALL_CONTROL_MSI_INSTALLER_TITLE_STRING = "Pelteza_setup.msi";
        public static string HEADSETUP_CALL_CONTROL_IMAGE_STRING = "HeadSetup.ico";

        public static string FENLANIX_UPDATER_APPLICATION_STRING = "Fenlanix Updater";
        public static string FENLANIX_UPDATER_MSI_INSTALLER_TITLE_STRING = "Fenlanix_Updater.msi";
        public static string FENLANIX_UPDATER_IMAGE_STRING = "FenlanixUpdater.ico";

        public static string SOFTPHONE_SDK_APPLICATION_STRING = "Fenlanix Softphone SDK";
        public static string SOFTPHONE_SDK_MSI_INSTALLER_TITLE_STRING = "Fenlanix_Softphone_SDK.msi";
        public static string SOFTPHONE_SDK_IMAGE_STRING = "SoftphoneSDK.ico";
        
        public static string MASS_DEPLOYMENT_APPLICATION_STRING = "Fenlanix Enterprise Manager";
        public static string MASS_DEPLOYMENT_IMAGE_STRING = "EnterpriseManager.ico";

        /// <summary>
        /// Same file name as CPeltezaStrings.DEFAULT_FENLANIX_HEADSET_IMAGE_STRING.
        /// </summary>
        public static string DEFAULT_IMAGE_STRING = "AldeZa_S.png";
        
        public static string MSI_INSTALLATION_LOG_FILE_NAME_STRING = "SDKInstallLogs.txt";
    }

    static class CPeltezaStrings
    {
        /// <summary>
        /// Starts and ends with a backslash, so it sits between a base path and a subfolder;
        /// PELTEZA_APP_UPDATE_INFO_COMMON_FOLDER and SDFU_UPDATE_INFO_COMMON_FOLDER hold the same
        /// text.
        /// </summary>
        public static string ORGANIZATION_FOLDER_NAME = "\\Fenlanix\\";

        public static string NO_HEADSET_CONNECTED_IMAGE_NAME_STRING = "NoHeadsetSelected.png";

        public static string DEFAULT_FENLANIX_HEADSET_IMAGE_STRING = "AldeZa_S.png";

        public static string PELTEZA_DEVICE_IN_DFU_MODE_STRING = "Fenlanix device upgrade mode";

        public static string PELTEZA_BTD_DEVICE_NAME_STRING_UPPERCASE = "BTD 800";

        public static string PELTEZA_GAMEBOOSTER_DEVICE_NAME_STRING_UPPERCASE = "GSX";
        public static string PELTEZA_GAMEBOOSTER_DEVICE_NAME_STRING_LOWERCASE = "gsx";

        public static string PELTEZA_DEMO_DEVICE_NAME_STRING_UPPERCASE = "DEMO";
        public static string PELTEZA_DEMO_DEVICE_NAME_STRING_LOWERCASE = "demo";

        /// <summary>
        /// The escaped literal reads \\?\hid#vid_1395&amp;pid_ffff; the two fields hold the same
        /// path in lower and upper case.
        /// </summary>
        public static string PELTEZA_DEVICE_IN_DFU_MODE_PATH_LOWERCASE = "\\\\?\\hid#vid_1395&pid_ffff";
        public static string PELTEZA_DEVICE_IN_DFU_MODE_PATH_UPPERCASE = "\\\\?\\HID#VID_1395&PID_FFFF";

        public static string PELTEZA_MODI_DEVICE_IN_DFU_MODE_PATH_LOWERCASE = "\\\\?\\hid#vid_1395&pid_ff81";
        public static string PELTEZA_MODI_DEVICE_IN_DFU_MODE_PATH_UPPERCASE = "\\\\?\\HID#VID_1395&PID_FF81";
        /// <summary>
        /// These two omit the \\?\hid# prefix; the second uses vendor 0572, the same ID as
        /// CPDSDataStrings.VALUESTRING_DFU_CEHS_HS_VID without its 0x.
        /// </summary>
        public static string PELTEZA_MODI_DEVICE_IN_DFU_MODE = "vid_1395&pid_ff81";
        public static string PELTEZA_3DD_DEVICE_IN_DFU_MODE = "vid_0572&pid_1a93";

        public static string PELTEZA_DEVICE_IN_DFU_MODE_PATH_STRING = "vid_1395&pid_ffff";
        public static string PELTEZA_SPECTRE_DEVICE_PATH_STRING = "vid_1395&pid_0068";

        /// <summary>
        /// Same text as PELTEZA_DEVICE_IN_DFU_MODE_PATH_LOWERCASE.
        /// </summary>
        public static string PELTEZA_DEVICE_BTROM_PATH = "\\\\?\\hid#vid_1395&pid_ffff";
        public static string PELTEZA_DEVICE_VMX_200_II = "VMX200II";

        public static string PELTEZA_DEVICE_DRIVER_PROVIDER_NAME = "Fenlanix Communications A/S";

        /// <summary>
        /// Vendor and product IDs as bare hex digits, with neither a "0x" nor a "vid_" prefix; this
        /// product ID is 000b, not the ffff used in the DFU path strings.
        /// </summary>
        public static string PELTEZA_DEVICE_IN_DFU_MODE_VID = "1395";
        public static string PELTEZA_DEVICE_IN_DFU_MODE_PID = "000b";

        /// <summary>
        /// A single hyphen stands for no version value, while the unsupported case holds the
        /// version text "1.0".
        /// </summary>
        public static string FWU_NO_NEW_VERSION_AVAILABLE = "-"; 
        public static string FWU_NEXT_HEADSET_CURRENT_VERSION = "-"; 
        public static string FWU_NOT_SUPPORTED_CURRENT_VERSION = "1.0"; 

        public static string XMLTAG_FWU_INFO_FILENAME_SUFFIX = "FWInfo.xml";
        public static string XMLTAG_RELEASE_NOTE_FILENAME_SUFFIX = "ReleaseNote.txt";

        /// <summary>
        /// A key path with no hive in it, so the caller chooses the root key it is opened under.
        /// </summary>
        public static string LAUNCH_APP_AT_START_REGISTRY_KEY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        public static string XMLTAG_FW_UPDATE_DFU_INFO_FILE_URL = "DFUInfoFile";

        public static string PELTEZA_APP_UPDATE_INFO_COMMON_FOLDER = "\\Fenlanix\\";

        public static string DRIVER_UPDATE_INFO_COMMON_FOLDER = "CapricornUpdate\\";

        public static string PELTEZA_FIRMWARE_COMMON_FOLDER = "ProductFirmware\\";


        public static string PELTEZA_APPLICATION_REGNAME_DESTINATION_DIRECTORY = "DestinationDir"; //NotLocalizable

        public static string FIRMWARE_DEFAULT_CONFIG_FILE_NAME = "Default_config.dat";

        public static string FIRMWARE_UNKNOWN_CONFIG_FILE_NAME = "Unknown_config.dat"; 


        /// <summary>
        /// Both config file names above end in this suffix, so a check on the suffix alone also
        /// matches them.
        /// </summary>
        public static string FIRMWARE_VALID_CONFIG_FILE_SUFFIX = "_config.dat";

        //Config Data Folder inside Product Firmware Folder
        public static string FIRMWARE_UPDATE_CONFIG_FOLDER_NAME = "ProductConfigs";


        public static string XMLTAG_FW_UPDATE_HEADSET_MODEL = "Model";
        public static string XMLTAG_FW_UPDATE_HEADSET_FWURL = "FirmwareURL";

        public static string FWU_DW_OFFICE_HEADSET_MODEL = "Fenlanix DECT";
        public static string FWU_DW_OFFICE_CURRENT_VERSION = "-"; 

        /// <summary>
        /// Each character is paired with the text the server uses for it. Mapping each character
        /// once turns "A B-C_D" into "A_B___C__D", and the three replacements stay distinct.
        /// </summary>
        public static string FILE_NAME_PART_SPACE = " ";
        public static string FILE_NAME_PART_SPACE_AT_SERVER = "_";

        public static string FILE_NAME_PART_HYPHEN = "-";
        public static string FILE_NAME_PART_HYPHEN_AT_SERVER = "___";

        public static string FILE_NAME_PART_UNDERSCORE = "_";
        public static string FILE_NAME_PART_UNDERSCORE_AT_SERVER = "__";

        /// <summary>
        /// Same text as XMLTAG_APP_UPDATE_RELEASE_NOTE_URL.
        /// </summary>
        public static string XMLTAG_SDFU_APP_RELEASE_NOTE_URL = "ReleaseNote";
        public static string XMLTAG_FW_UPDATE_HEADSET_DATA = "Headset";
        public static string XMLTAG_APP_UPDATE_DATA = "Application";
        public static string XMLTAG_APP_UPDATE_APPLICATION_NAME = "Name";
        public static string XMLTAG_APP_UPDATE_APPLICATION_APPURL = "AppURL";
        public static string XMLTAG_APP_UPDATE_APPLICATION_VERSION = "AppVersion";
        public static string XMLTAG_APP_UPDATE_RELEASE_NOTE_URL = "ReleaseNote";

        public static string HEADSETUP_INSTALLED_REGISTRY_KEY = @"SOFTWARE\Fenlanix Communications\HeadSetup\Configs";
        /// <summary>
        /// Process names are given without ".exe", unlike SDFU_UPDATE_STATUS_APP_NAME, which is a
        /// file name.
        /// </summary>
        public static string HEADSETUP_PROCESS_NAME = "HeadSet_up";
        public static string MONITORSDFU_PROCESS_NAME = "monitorSDFU"; //NotLocalizable
        /// <summary>
        /// Same value name as PELTEZA_APPLICATION_REGNAME_DESTINATION_DIRECTORY.
        /// </summary>
        public static string HEADSETUP_INSTALLED_DIRECTORY_REGISTRY_KEY = "DestinationDir";
        public static string SDFU_UPDATE_INFO_COMMON_FOLDER = "\\Fenlanix\\";
        public static string SDFU_UPDATE_STATUS_APP_NAME = "SDFUUpdateStatus.exe"; //NotLocalizable
        public static string MSI_INSTALLER_PROCESS_NAME = "msiexec"; //NotLocalizable

        public static string SDFU_APP_COMMON_DATA_FOLDER = @"Fenlanix Updater\"; //NotLocalizable
        public static string SDFU_APP_LOCAL_SERVER_FOLDER = "LocalFirmwareServer\\"; //NotLocalizable
        public static string SDFU_APP_LOCAL_SERVER_HEADSETUP_FOLDER = "HeadSetup\\"; //NotLocalizable
        public static string SDFU_APP_COMMON_DATA_SUB_FOLDER = @"SDFUApp\"; //NotLocalizable

        /// <summary>
        /// These hold environment-variable references and become real paths only after the
        /// variables are expanded.
        /// </summary>
        public static string WINDOWS_FOLDER = @"%windir%\"; //NotLocalizable
        public static string PROGRAMFILES_FOLDER = @"%programfiles%\"; //NotLocalizable
        public static string SYSTEM32_FOLDER = @"system32\"; //NotLocalizable

        public static string HEADSETUP_CONFIGURATION_FILE_NAME = "HeadSetupOptions.xml"; //NotLocalizable
        public static string SDFU_CONFIGURATION_FILE_NAME = "DeviceUpdateOptions.xml"; //NotLocalizable
        public static string SPSDK_CONFIGURATION_FILE_NAME = "SoftphoneSDKOptions.xml"; //NotLocalizable

        public static string DEFAULT_SOFTPHONE_ID = "Softphone";
        public static string SF_NONE_SELECTED_ID = "None";
        public static string SF_SKYPE_ID = "Skype";
        public static string SF_AIM_ID = "AIM";
        public static string SF_CISCO_ID = "CIPC";
        public static string SF_AVAYA_ID = "AvayaIP";
        public static string SF_SAMETIME_ID = "Sametime";
        public static string SF_AVAYAONEX_ID = "Avaya1XC";
        public static string SF_UNSUPPORTED_SF_ID = "UnsupportedSF";

        /// <summary>
        /// The msiexec switch for a quiet install with no user interface.
        /// </summary>
        public static string COMMAND_LINE_ARGS_DONT_SHOW_UI = "/qn";

        /// <summary>
        /// Built once when the class is initialized: the local application data folder plus
        /// "\Fenlanix\" and "Fenlanix Updater\", giving a path like
        /// &lt;LocalAppData&gt;\Fenlanix\Fenlanix Updater\. It relies on both folder constants
        /// being declared above it, since static initializers run in textual order.
        /// </summary>
        public static string LOCAL_APPDATA_SDFU_FOLDER = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + SDFU_UPDATE_INFO_COMMON_FOLDER + SDFU_APP_COMMON_DATA_FOLDER;          
    }
}
