/*
 * Holds the text for one settings data file: element and attribute names, plus the default or
 * allowed value for each, all kept as strings, numbers and flags included. A default is either a
 * literal or a reference to another constant, so its value depends on the order in which the
 * static fields are set up.
 */
namespace SylaZo
{
    static class CPDSDataStrings
    {
        public static string EMPTY_STRING = "";

        public static string XMLTAG_PELTEZA_ROOT_NODE = "PelteZaApp";
        /// <summary>
        /// A second root name, kept alongside XMLTAG_PELTEZA_ROOT_NODE.
        /// </summary>
        public static string XMLTAG_FORCED_UPGRADE_PELTEZA_ROOT_NODE = "PelteZaAppForcedUpgradeDevices";        

        public static string XMLTAG_START_UP_OPTION = "LaunchOption";
        public static string XMLTAG_LANGUAGE_USED = "Language";
        public static string XMLTAG_UPDATE_DOWNLOAD_TIMEOUT = "DownloadTimeout";

        public static string XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS = "ShowFWUModeOptions";
        public static string XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD = "RD_Mode";
        /// <summary>
        /// Flags here use three spellings: "true"/"false" as here, "01"/"00" for downgrade, and
        /// "no" for cloud logging, so each must be compared with its own pair.
        /// </summary>
        public static string DEFAULTSTRING_RD_OPTION = "false"; //NotLocalizable

        public static string XMLTAG_ALLOW_TECHNICAL_DOWNGRADE = "AllowDowngrade";

        public static string XMLTAG_SUPPORTED_HS_VID = "SupportedVID";
        public static string XMLTAG_HS_VID_SUB_NODE = "VID";
        public static string XML_ATTRIBUTE_HS_VID_COUNT = "Count";

        public static string XML_ATTRIBUTE_FU_SDFU_VERSION = "SDFUVersion";

        /// <summary>
        /// Vendor IDs are kept in hex with a "0x" prefix; the DFU path strings in CPeltezaStrings
        /// use the same vendor ID without the prefix, as "vid_1395".
        /// </summary>
        public static string VALUESTRING_PELTEZA_HS_VID = "0x1395";
        public static string VALUESTRING_DFU_CEHS_HS_VID = "0x0572";

        /// <summary>
        /// Taken from CLanguages, so the default language is "en".
        /// </summary>
        public static string DEFAULTSTRING_LANGUAGE = CLanguages.ENGLISH_LANGUAGE;
        public static string DEFAULTSTRING_STARTUP_OPTION = "true";
        /// <summary>
        /// Kept as the text "15", like every numeric default in this class.
        /// </summary>
        public static string DEFAULTSTRING_UPDATE_DOWNLOAD_TIMEOUT = "15";
        public static string VALUESTRING_DISPLAY_FWU_MODE_OPTIONS = "Both";
        public static string VALUESTRING_DONT_DISPLAY_FWU_MODE_OPTIONS = "Default";
        /// <summary>
        /// Static initializers run in textual order, so this reads "Default" only because the
        /// constant it copies is declared above it; if moved higher, it would be null.
        /// </summary>
        public static string DEFAULTSTRING_FWU_MODE_DISPLAY = VALUESTRING_DONT_DISPLAY_FWU_MODE_OPTIONS;

        public static string VALUESTRING_ALLOW_DOWNGRADE = "01";
        public static string VALUESTRING_DONT_ALLOW_DOWNGRADE = "00";
        /// <summary>
        /// Resolves to "00", the same text as CInstallnStrings.ALLOWDOWNGRADE_CONSTANT_NO.
        /// </summary>
        public static string DEFAULTSTRING_TECHNICAL_DOWNGRADE = VALUESTRING_DONT_ALLOW_DOWNGRADE;

        public static string XMLTAG_FW_UPDATE = "FWUpdate";
        public static string XMLTAG_TIMEOUT_READ_DWO_FW_Version = "Read_DWO_FW_Version_After_This_Time";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO = "Timeout_FWBinDownload_DWO";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN = "Timeout_FWBinDownload_Capricorn";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT = "Timeout_FWBinDownload_Conexant";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3 = "Timeout_FWBinDownload_Rio3";
        public static string XMLTAG_TIMEOUT_FWUPGRADE_DWO = "TimeOut_FWUpgrade_DWO";
        public static string XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN = "TimeOut_FWUpgrade_Capricorn";
        public static string XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT = "TimeOut_FWUpgrade_Conexant";
        public static string XMLTAG_TIMEOUT_FWUPGRADE_RIO3 = "TimeOut_FWUpgrade_Rio3";
        
        /// <summary>
        /// Same element name as XMLTAG_TIMEOUT_READ_DWO_FW_Version, and both of their defaults
        /// below are "10".
        /// </summary>
        public static string XMLTAG_TIMEOUT_READ_DWO_FW_VERSION_AFTER_THIS_TIME = "Read_DWO_FW_Version_After_This_Time"; //NotLocalizable

        public static string XMLTAG_SDFU_BUSY = "IsSDFUBusy"; //NotLocalizable
        public static string XMLTAG_PDS_FILE_VERSION = "PDSFileVersion"; //NotLocalizable

        /// <summary>
        /// Timeouts are decimal strings. Every download default is "60", while the upgrade defaults
        /// differ by chip family, from "900" for DWO down to "120" for Conexant and Rio3.
        /// </summary>
        public static string DEFAULTVALUE_TIMEOUT_READ_DWO_FW_Version = "10";
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_DWO = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CAPRICORN = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CONEXANT = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_RIO3 = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_DWO = "900";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_CAPRICORN = "300";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_CONEXANT = "120";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_RIO3 = "120";
        public static string DEFAULTVALUE_TIMEOUT_Read_DWO_FW_Version_After_This_Time = "10"; //NotLocalizable
        public static string DEFAULTVALUE_SDFU_BUSY = "false"; //NotLocalizable

        public static string XMLTAG_LOG_REPORTS_IN_CLOUD = "LogReportsInCloud";
        public static string DEFAULT_VALUE_LOG_REPORTS_IN_CLOUD = "no";

    } //class CPDSDataStrings
}
