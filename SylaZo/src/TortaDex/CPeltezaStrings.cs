/*
 * Holds the string constants that the TortaDex assembly uses for device paths and ids, image and
 * configuration file names, registry paths, XML tag names, server file-name mapping, folder
 * fragments and softphone ids. Several values repeat constants from SylaZo's classes as separate
 * fields, so each copy has to be changed on its own. All members are public static fields, not
 * const, so any code can reassign them.
 */
using System;
using System.Windows.Forms;

namespace TortaDex
{
    /// <summary>
    /// Not marked public, so only code inside the TortaDex assembly can reach it.
    /// </summary>
    static class CPeltezaStrings
    {
        // Device Update strings ..... 

        // Destination folder name
        public static String ORGANIZATION_FOLDER_NAME = "\\Fenlanix\\";

        // No HS connected and default Fenlanix HS image name.
        public static String NO_HEADSET_CONNECTED_IMAGE_NAME_STRING = "NoHeadsetSelected.png";
        /// <summary>
        /// Image file names with no folder, joined by callers to an image directory.
        /// </summary>
        public static String DEFAULT_FENLANIX_HEADSET_IMAGE_STRING = "AldeZa_S.png";

        // DFU mode common strings..... 
        public static String PELTEZA_DEVICE_IN_DFU_MODE_STRING = "Fenlanix device upgrade mode";
        /// <summary>
        /// The doubled backslashes unescape to \\?\hid#vid_1395&amp;pid_000a, a HID device
        /// interface path prefix that is matched against device path text.
        /// </summary>
        public static String PELTEZA_DEVICE_IN_DFU_MODE_PATH = "\\\\?\\hid#vid_1395&pid_000a";
        public static String PELTEZA_DEVICE_BTROM_PATH = "\\\\?\\hid#vid_1395&pid_ffff";
        public static String PELTEZA_DEVICE_VMX_200_II = "VMX200II";
        /// <summary>
        /// Provider name text matched against driver data, so it must match exactly.
        /// </summary>
        public static String PELTEZA_DEVICE_DRIVER_PROVIDER_NAME = "Fenlanix Communications A/S";

        /// <summary>
        /// Hex digits without a 0x prefix, unlike VALUESTRING_PELTEZA_HS_VID in CPDSDataStrings.
        /// Code that compares the two forms has to strip or add the prefix.
        /// </summary>
        public static String PELTEZA_DEVICE_IN_DFU_MODE_VID = "1395";
        /// <summary>
        /// Lowercase hex with no prefix, like the vid field above. A case-sensitive comparison
        /// needs the compared text in the same case.
        /// </summary>
        public static String PELTEZA_DEVICE_IN_DFU_MODE_PID = "000b";

        // Firmware version display strings ....
        public static String FWU_NO_NEW_VERSION_AVAILABLE = "-";
        public static String FWU_NEXT_HEADSET_CURRENT_VERSION = "-";
        /// <summary>
        /// Version text shown for unsupported devices, while the two "-" values mark the absence of
        /// a version.
        /// </summary>
        public static String FWU_NOT_SUPPORTED_CURRENT_VERSION = "1.0";

        public static String XMLTAG_FWU_INFO_FILENAME_SUFFIX = "FWInfo.xml";
        /// <summary>
        /// Suffixes appended to a model-based stem to form a per-device file name.
        /// </summary>
        public static String XMLTAG_RELEASE_NOTE_FILENAME_SUFFIX = "ReleaseNote.txt";
        /// <summary>
        /// Key path relative to a registry hive, so the caller picks the hive it opens.
        /// </summary>
        public static String LAUNCH_APP_AT_START_REGISTRY_KEY_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";

        // Globle constants
        public static String XMLTAG_FW_UPDATE_DFU_INFO_FILE_URL = "DFUInfoFile";
        /// <summary>
        /// Same text as ORGANIZATION_FOLDER_NAME and LANVIVO_UPDATE_INFO_COMMON_FOLDER, with both
        /// leading and trailing backslashes for string concatenation.
        /// </summary>
        public static String PELTEZA_APP_UPDATE_INFO_COMMON_FOLDER = "\\Fenlanix\\";
        public static String DRIVER_UPDATE_INFO_COMMON_FOLDER = "CapricornUpdate\\";
        public static String PELTEZA_FIRMWARE_COMMON_FOLDER = "ProductFirmware\\";
        public static String PELTEZA_APPLICATION_REGNAME_DESTINATION_DIRECTORY = "DestinationDir";

        /// <summary>
        /// Both of these names end with the valid-config suffix below, so a suffix test alone also
        /// accepts the default and unknown files.
        /// </summary>
        public static String FIRMWARE_DEFAULT_CONFIG_FILE_NAME = "Default_config.dat";
        public static String FIRMWARE_UNKNOWN_CONFIG_FILE_NAME = "Unknown_config.dat";
        public static String FIRMWARE_VALID_CONFIG_FILE_SUFFIX = "_config.dat";
        /// <summary>
        /// Has no PDS\ prefix, unlike the SylaZo constant of the same name.
        /// </summary>
        public static String FIRMWARE_UPDATE_CONFIG_FOLDER_NAME = "ProductConfigs";
        public static String XMLTAG_FW_UPDATE_HEADSET_MODEL = "Model";
        public static String XMLTAG_FW_UPDATE_HEADSET_FWURL = "FirmwareURL";

        public static String FWU_DW_OFFICE_HEADSET_MODEL = "Fenlanix DECT";
        /// <summary>
        /// Holds "-" for the DECT model above, the same marker used for a missing version.
        /// </summary>
        public static String FWU_DW_OFFICE_CURRENT_VERSION = "-";

        // For dynamic file name construction
        public static String FILE_NAME_PART_SPACE = " ";
        /// <summary>
        /// The server-name mapping must stay identical to the copy in SylaZo.CAppStrings.
        /// </summary>
        public static String FILE_NAME_PART_SPACE_AT_SERVER = "_";
        public static String FILE_NAME_PART_HYPHEN = "-";
        public static String FILE_NAME_PART_HYPHEN_AT_SERVER = "___";
        public static String FILE_NAME_PART_UNDERSCORE = "_";
        public static String FILE_NAME_PART_UNDERSCORE_AT_SERVER = "__";

        //Application update information tag names
        public static String XMLTAG_LANVIVO_APP_RELEASE_NOTE_URL = "ReleaseNote";

        // Generic constants
        public static String XMLTAG_FW_UPDATE_HEADSET_DATA = "Headset";
        /// <summary>
        /// Same tag texts as CAppUpdateStrings in SylaZo.
        /// </summary>
        public static String XMLTAG_APP_UPDATE_DATA = "Application";
        public static String XMLTAG_APP_UPDATE_APPLICATION_NAME = "Name";
        public static String XMLTAG_APP_UPDATE_APPLICATION_APPURL = "AppURL";
        public static String XMLTAG_APP_UPDATE_APPLICATION_VERSION = "AppVersion";
        public static String XMLTAG_APP_UPDATE_RELEASE_NOTE_URL = "ReleaseNote";

        //  Headsetup ..... 
        public static String HEADSETUP_INSTALLED_REGISTRY_KEY = "SOFTWARE\\Fenlanix Communications\\HeadSetup\\Configs";
        /// <summary>
        /// Process name without the .exe extension, unlike LANVIVO_UPDATE_STATUS_APP_NAME, which
        /// includes it.
        /// </summary>
        public static String HEADSETUP_PROCESS_NAME = "HeadSet_up";

        // In Pelteza registry folder paths 
        public static String HEADSETUP_INSTALLED_DIRECTORY_REGISTRY_KEY = "DestinationDir";

        // LANVIVO update information file
        public static String LANVIVO_UPDATE_INFO_COMMON_FOLDER = "\\Fenlanix\\";

        // Updater status app name..... 
        public static String LANVIVO_UPDATE_STATUS_APP_NAME = "LANVIVOUpdateStatus.exe";
        /// <summary>
        /// Process name of the Windows installer, also without an extension.
        /// </summary>
        public static String MSI_INSTALLER_PROCESS_NAME = "msiexec";

        // Constants to build file paths 
        public static String LANVIVO_APP_COMMON_DATA_FOLDER = "Fenlanix Updater\\";
        /// <summary>
        /// Each folder fragment ends in a backslash, so fragments chain by plain concatenation.
        /// </summary>
        public static String LANVIVO_APP_LOCAL_SERVER_FOLDER = "LocalFirmwareServer\\";
        public static String LANVIVO_APP_LOCAL_SERVER_HEADSETUP_FOLDER = "HeadSetup\\";

        // Pelteza application common strings 
        public static String LANVIVO_APP_COMMON_DATA_SUB_FOLDER = "LANVIVOApp\\";
        /// <summary>
        /// Holds literal %windir% and %programfiles% tokens that file APIs do not expand, so
        /// Environment.ExpandEnvironmentVariables is needed first.
        /// </summary>
        public static String WINDOWS_FOLDER = "%windir%\\";
        public static String PROGRAMFILES_FOLDER = "%programfiles%\\";
        public static String SYSTEM32_FOLDER = "system32\\";

        //configuration xml files
        public static String HEADSETUP_CONFIGURATION_FILE_NAME = "HeadSetupOptions.xml";
        /// <summary>
        /// File names with no folder, placed by callers in a data folder.
        /// </summary>
        public static String LANVIVO_CONFIGURATION_FILE_NAME = "DeviceUpdateOptions.xml";
        public static String SPSDK_CONFIGURATION_FILE_NAME = "SoftphoneSDKOptions.xml";

        public static String DEFAULT_SOFTPHONE_ID = "Softphone";

        /// <summary>
        /// "None" stands for no softphone selection, and "UnsupportedSF" for one outside this list.
        /// </summary>
        public static String SF_NONE_SELECTED_ID = "None";
        public static String SF_SKYPE_ID = "Skype";
        public static String SF_AIM_ID = "AIM";
        public static String SF_CISCO_ID = "CIPC";
        public static String SF_AVAYA_ID = "AvayaIP";
        public static String SF_SAMETIME_ID = "Sametime";
        public static String SF_AVAYAONEX_ID = "Avaya1XC";
        public static String SF_UNSUPPORTED_SF_ID = "UnsupportedSF";
        /// <summary>
        /// msiexec switch for a quiet install with no user interface.
        /// </summary>
        public static String COMMAND_LINE_ARGS_DONT_SHOW_UI = "/qn";

    }

}
