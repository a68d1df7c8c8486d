//
//File:CPDSDataStrings.cs
//
#region usingdirectives

using System;

#endregion usingdirectives

namespace SylaZo
{
    //
    //This class stores all string constants used in this application
    //and string is etstablished with names directly comparing with
    //PDS XML file
    //
    internal static class CPDSDataStrings
    {
        //
        //This string is taken into account for empty tag values in
        //PDS XML File
        //
        public static string EMPTY_STRING = "";

        #region String Constants

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_PELTEZA_ROOT_NODE = "PelteZaApp";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_FORCED_UPGRADE_PELTEZA_ROOT_NODE = "PelteZaAppForcedUpgradeDevices";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_START_UP_OPTION = "LaunchOption";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_LANGUAGE_USED = "Language";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_UPDATE_DOWNLOAD_TIMEOUT = "DownloadTimeout";
        
        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS
            = "ShowFWUModeOptions";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD
            = "RD_Mode";

        //
        //This string will store default value of RD Option
        //
        public static string DEFAULTSTRING_RD_OPTION = "false";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_ALLOW_TECHNICAL_DOWNGRADE
            = "AllowDowngrade";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_SUPPORTED_HS_VID = "SupportedVID";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_HS_VID_SUB_NODE = "VID";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XML_ATTRIBUTE_HS_VID_COUNT = "Count";

        //
        //This string stores Attribute In PDS XML file
        //
        public static string XML_ATTRIBUTE_FU_LANVIVO_VERSION = "LANVIVOVersion";

        //
        //This string stores Tag In PDS XML file
        //
        public static string VALUESTRING_PELTEZA_HS_VID = "0x1395";

        //
        //This string stores Tag In PDS XML file
        //
        public static string VALUESTRING_DFU_CEHS_HS_VID = "0x0572";

        //
        //This string will store default of Language
        //
        public static string DEFAULTSTRING_LANGUAGE
             = CLanguages.ENGLISH_LANGUAGE;

        //
        //This string will store default of Startup Option
        //
        public static string DEFAULTSTRING_STARTUP_OPTION = "true";

        //
        //This string will store default of Download Timeout
        //
        public static string DEFAULTSTRING_UPDATE_DOWNLOAD_TIMEOUT = "15";

        //
        //This string will store value of displaying FWU mode options
        //
        public static string VALUESTRING_DISPLAY_FWU_MODE_OPTIONS = "Both";
        
        //
        //This string will store value of not displaying FWU mode options
        //
        public static string VALUESTRING_DONT_DISPLAY_FWU_MODE_OPTIONS 
            = "Default";

        //
        //This string will store default of FWU MODE DISPLAY
        //
        public static string DEFAULTSTRING_FWU_MODE_DISPLAY
             = VALUESTRING_DONT_DISPLAY_FWU_MODE_OPTIONS;

        //
        //This string will store value of allowing downgrade
        //
        public static string VALUESTRING_ALLOW_DOWNGRADE = "01";

        //
        //This string will store value of not allowing downgrade
        //
        public static string VALUESTRING_DONT_ALLOW_DOWNGRADE = "00";

        //
        //This string will store default of Allow Technical downgrade option
        //
        public static string DEFAULTSTRING_TECHNICAL_DOWNGRADE
             = VALUESTRING_DONT_ALLOW_DOWNGRADE;

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_FW_UPDATE = "FWUpdate";


        // Log to Cloud
        #region Log To Cloud
        public static string XMLTAG_LOG_REPORTS_IN_CLOUD = "LogReportsInCloud";
        /// <summary>
        /// Default for the LogReportsInCloud tag. It is lowercase "no", unlike the "true" and
        /// "false" defaults used elsewhere in this class, so any text comparison must use exactly
        /// this spelling.
        /// </summary>
        public static string DEFAULT_VALUE_LOG_REPORTS_IN_CLOUD = "no";
        #endregion

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_READ_DWO_FW_Version
            = "Read_DWO_FW_Version_After_This_Time";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO
            = "Timeout_FWBinDownload_DWO";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN
            = "Timeout_FWBinDownload_Capricorn";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT
            = "Timeout_FWBinDownload_Conexant";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3
            = "Timeout_FWBinDownload_Rio3";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWUPGRADE_DWO = "TimeOut_FWUpgrade_DWO";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN
            = "TimeOut_FWUpgrade_Capricorn";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT
            = "TimeOut_FWUpgrade_Conexant";

        //
        //This string stores Tag In PDS XML file
        //
        public static string XMLTAG_TIMEOUT_FWUPGRADE_RIO3
            = "TimeOut_FWUpgrade_Rio3";

        /// <summary>
        /// Same element text as XMLTAG_TIMEOUT_READ_DWO_FW_Version, so both names read the same PDS
        /// element. Their defaults, DEFAULTVALUE_TIMEOUT_READ_DWO_FW_Version and
        /// DEFAULTVALUE_TIMEOUT_Read_DWO_FW_Version_After_This_Time, are both "10". Keep each pair
        /// in step, or the two names will give different tags or defaults for one setting.
        /// </summary>
        public static string XMLTAG_TIMEOUT_READ_DWO_FW_VERSION_AFTER_THIS_TIME
            = "Read_DWO_FW_Version_After_This_Time";

        //
        // LANVIVO Busy option
        //
        public static string XMLTAG_LANVIVO_BUSY = "IsLANVIVOBusy";

        //
        // PDS Version
        //
        public static string XMLTAG_PDS_FILE_VERSION = "PDSFileVersion";

        //
        //This string is default value for Read_DWO_FW_Version_After_This_Time
        //
        public static string DEFAULTVALUE_TIMEOUT_READ_DWO_FW_Version = "10";

        //
        //This string is default value for Timeout_FWBinDownload_DWO
        //
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_DWO = "60";

        //
        //This string is default value for Timeout_FWBinDownload_Capricorn
        //
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CAPRICORN = "60";

        //
        //This string is default value for Timeout_FWBinDownload_Conexant
        //
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CONEXANT = "60";

        //
        //This string is default value for Timeout_FWBinDownload_Rio3
        //
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_RIO3 = "60";

        //
        //This string is default value for Timeout_FWUpgrade_DWO
        //
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_DWO = "900";

        //
        //This string is default value for Timeout_FWUpgrade_Capricorn
        //
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_CAPRICORN = "300";

        //
        //This string is default value for Timeout_FWUpgrade_Conexant
        //
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_CONEXANT = "120";

        //
        //This string is default value for Timeout_FWUpgrade_Rio3
        //
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_RIO3 = "120";

        //
        //This string is default value for Read_DWO_FW_Version_After_This_Time
        //
        public static string DEFAULTVALUE_TIMEOUT_Read_DWO_FW_Version_After_This_Time
            = "10";

        //
        //This string is default value for IsLANVIVOBusy
        //
        public static string DEFAULTVALUE_LANVIVO_BUSY = "false";

        #endregion String Constants
    } // CPDSDataStrings class
} // SylaZo namespace
