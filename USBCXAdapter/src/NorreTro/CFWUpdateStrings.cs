/*
 * Holds the strings the firmware update code uses as keys and values: element and attribute names
 * for the upgrade config, version-info and server config files, device-type and message names,
 * Yes/No flag values, file and process names, and markers found inside file names. The members are
 * plain public static fields, so an assignment anywhere changes the value for every later reader.
 * Several fields share one value, such as "Type", "Version", "List", "Yes" and "No", so a string
 * read from input cannot show which field it stands for.
 */
using System;
using System.Collections.Generic;

namespace NorreTro
{
    static class CFWUpdateStrings
    {
        /// <summary>
        /// Zero-length text, equal to string.Empty.
        /// </summary>
        public static string EMPTY_STRING = string.Empty;
        public static string FWU_DEVICE_TYPE_DONGLE = "Dongle";
        public static string FWU_DEVICE_TYPE_BASESTATION = "BaseStation";
        public static string FWU_DEVICE_TYPE_HEADSET = "Headset";
        /// <summary>
        /// Same text as FWU_ELEMENT_TYPE and FWU_ELEMENT_DFUFILE_TYPE, so these three keys cannot
        /// be told apart by value.
        /// </summary>
        public static string FWU_DEVICE_TYPE = "Type";

        /// <summary>
        /// Process names carry no file extension.
        /// </summary>
        public static string FWU_API_PROCESS_NAME = "FwuApi";
        public static string PELTEZA_SETUP_PROCESS_NAME = "Pelteza_Setup";

        public static string FWU_CONFIG_ROOT_NODE = "PeltezaFWUpgrade";
        public static string FWU_DIRECTORY = "FWDirectory";
        /// <summary>
        /// Same values as FWU_DEVICE_TYPE_HEADSET and FWU_DEVICE_TYPE_BASESTATION just above.
        /// </summary>
        public static string FWU_HEADSET = "Headset";
        public static string FWU_BASESTATION = "BaseStation";
        public static string FWU_REGION = "Region";

        public static string FWU_CONFIG_TYPE = "ConfigType";
        public static string FWU_FIRMWARE_ADAPTER_TYPE = "FirmwareAdapter";
        public static string FWU_CONFIG_VERSION = "ConfigVersion";
        public static string FWU_ELEMENT = "Element";
        public static string FWU_MESSAGETEXT = "Text";

        public static string FWU_MESSAGENAME_WARNING = "warning";
        public static string FWU_MESSAGENAME_UPGRADEFAILED = "upgradeFailed";
        public static string FWU_MESSAGENAME_UPGRADEDONE = "upgradeDone";
        public static string FWU_MESSAGENAME_TEXTDETAILS = "Details";

        public static string FWU_FIRMWARE_VERSION = "FirmwareVersion";
        public static string FWU_VERSION_INFORMATION = "Version";
        public static string FWU_BASESTATIONVERSION = "BaseStationVersion";
        public static string FWU_HEADSETVERSION = "HeadsetVersion";
        public static string FWU_INTERFACEBOARDVERSION = "InterfaceBoardVersion";
        public static string FWU_DONGLEVERSION = "DongleVersion";
        public static string FWU_MODI_DONGLEVERSION = "ModiDongleVersion";
        public static string FWU_CONFIG_FILEDETAILS = "FirmwareFileDetails";

        public static string FWU_HEADSET_PREFIX = "HeadsetPrefix";
        public static string FWU_BASESTATION_PREFIX = "BaseStationPrefix";
        public static string FWU_DONGLE_PREFIX = "DonglePrefix";
        public static string FWU_MODI_DONGLE_PREFIX = "ModiDonglePrefix";

        public static string FWU_UPDATE_VALUE = "Update";
        public static string FWU_HIDDEN_VALUE = "Hidden";
        public static string FWU_LOCKED_VALUE = "Locked";
        public static string FWU_ELEMENT_DATA_VALUE = "ElementValue";
        public static string FWU_FEATURE_UPDATE = "FeaturesUpdate";
        public static string FWU_AUTHENTICATION_CODE = "AuthenticationCode";
        /// <summary>
        /// Same text as FWU_ELEMENT_TYPE_LIST.
        /// </summary>
        public static string FWU_DATA_LIST = "List";
        public static string FWU_DATA = "Data";
        public static string FWU_UPGRADE_TIMEOUT = "UpgradeTimeout";

        // argument constants
        public static string FWU_VALID_CONFIG_TYPE = "PeltezaFWUValidConfig";
        /// <summary>
        /// Together with FWU_VALID_CONFIG_TYPE, these three values tell valid, default and unknown
        /// configurations apart, so each must stay distinct.
        /// </summary>
        public static string FWU_DEFAULT_CONFIG_TYPE = "PeltezaFWUDefaultConfig";
        public static string FWU_UNKNOWN_CONFIG_TYPE = "PeltezaFWUUnknownConfig";
        public static string FWU_ELEMENT_NAME = "Name";

        public static string FWU_MESSAGE_ELEMENT_COLOR = "Color";
        public static string FWU_MESSAGE_ELEMENT_BOLDSTYLE = "Bold";
        /// <summary>
        /// Values for the Bold element. They are the same "Yes"/"No" strings as the update, hide
        /// and lock flags further down.
        /// </summary>
        public static string FWU_MESSAGE_TEXTSTYLE_IS_BOLD = "Yes";
        public static string FWU_MESSAGE_TEXTSTYLE_IS_NOT_BOLD = "No";
        public static string FWU_MESSAGE_ELEMENT_FONTSIZE = "FontSize";
        public static string FWU_MESSAGE_CENTERALIGN = "CenterAlign";

        public static string FWU_ELEMENT_TYPE = "Type";
        public static string FWU_ELEMENT_TYPE_SIMPLE = "Simple";
        public static string FWU_ELEMENT_TYPE_DISPLAY = "Display";
        public static string FWU_ELEMENT_TYPE_STRING = "String";
        public static string FWU_ELEMENT_TYPE_VALUE = "Value";
        public static string FWU_ELEMENT_TYPE_LIST = "List";

        // update container defines
        public static string FWU_CATEGORY_MESSAGES = "Messages";
        public static string FWU_CATEGORY_FIRMWARE_VERSION = "FWVersion";
        public static string FWU_CATEGORY_FIRMWARE_INSTALL_DETAILS = "FWInstallation";
        public static string FWU_CATEGORY_FEATURE_UPDATE = "FeatureUpdate";
        /// <summary>
        /// Element name for a caption text. It differs from FWU_MESSAGETEXT ("Text").
        /// </summary>
        public static string FWU_ELEMENT_DISPLAY_STRING = "Caption";
        public static string FWU_DEFAULT_GAP_CODE = "0000";

        // firmware version info file details
        public static string FWU_VERSION_INFO_FILE_ROOT = "PelteZaAppHSFWU";
        public static string FWU_VERSION_INFO_HEADSET_MODEL = "Model";
        public static string FWU_VERSION_INFO_RELEASE_NOTE = "ReleaseNote";
        public static string FWU_VERSION_INFO_HS_FW_FILE = "HeadsetFWFile";
        public static string FWU_VERSION_INFO_BASESTATION_FW_FILE = "BaseStationFWFile";
        public static string FWU_VERSION_INFO_DONGLE_FILE = "DongleFWFile";
        public static string FWU_VERSION_INFO_MODI_DONGLE_FILE = "ModiDongleFWFile";
        public static string FWU_VERSION_INFO_FW_FILE = "FWFile";
        
        // Momo FwUpgrade
        public static string FWU_MOMO_INFO_FW_FILE = "MomoDongle";

        // Defines for use in Firware Initial Version
        public static string FWU_DW_OFFICE_CURRENT_VERSION = "-";

        //message update string defines
        public static string FWU_MESSAGE_UPDATE_VALUE = "Yes";
        public static string FWU_MESSAGE_DONT_UPDATE_VALUE = "No";
        public static string FWU_MESSAGE_HIDE_ELEMENT = "Yes";
        public static string FWU_MESSAGE_DONT_HIDE_ELEMENT = "No";
        public static string FWU_MESSAGE_LOCK_ELEMENT = "Yes";
        public static string FWU_MESSAGE_DONT_LOCK_ELEMENT = "No";

        // Server config file string defines
        public static string FWU_ELEMENT_FILE_INFORMATION = "FileInformation";
        /// <summary>
        /// Same "Type" text as FWU_DEVICE_TYPE and FWU_ELEMENT_TYPE.
        /// </summary>
        public static string FWU_ELEMENT_DFUFILE_TYPE = "Type";
        public static string FWU_ELEMENT_DFUFILE_TYPE_32BIT_DRIVER = "32BitDriver";
        public static string FWU_ELEMENT_DFUFILE_TYPE_64BIT_DRIVER = "64BitDriver";
        public static string FWU_ELEMENT_DFUFILE_TYPE_SECOMPARSER = "PeltezaParserDll";
        public static string FWU_ELEMENT_DFUFILE_TYPE_DFUENGINE = "DFUEngineDll";
        public static string FWU_ELEMENT_DFUFILE_TYPE_TESTENGINE = "TestEngineDll";
        public static string FWU_ELEMENT_DFUFILE_TYPE_HEADSETCONFIG = "HeadsetConfig";
        public static string FWU_ELEMENT_DFUFILE_VERSION = "Version";
        public static string FWU_ELEMENT_DFUFILE_DOWNLOADURL = "DownloadUrl";
        public static string FWU_ELEMENT_DFUFILE_DOWNLOADFILES = "Files";
        public static string FWU_ATTRIBUTE_DOWNLOADFILECOUNT = "Count";
        public static string FWU_ELEMENT_DFUFILE_DOWNLOADFILENAME = "FileName";
        public static string FWU_ELEMENT_DFUFILE_EXTRAINFORMATION = "ExtraInfo";
        /// <summary>
        /// Same value as FWU_CONFIG_VERSION.
        /// </summary>
        public static string FWU_ELEMENT_CONFIG_FILE_VERSION = "ConfigVersion";
        // Info file names
        public static string FWU_INFO_FILE_SECOMPARSER_DLL = "PeltezaParser.dll";
        public static string FWU_INFO_FILE_TESTENGINE_DLL = "TestEngine.dll";
        public static string FWU_CONFIG_FILE_DOWNLOAD_TEMP_FOLDER_NAME = "ProductConfigs";


        public static string FWU_CONFIG_DAT_FILE_INFORMATION = "ConfigFile";
        public static string FWU_CONFIG_DAT_FILE_NAME = "ConfigFileName";

        // inf file constants
        public static string INF_PROVIDER_NAME = "Provider";
        public static string INF_DEVICE_DESCRIPTION = "DeviceDesc";
        public static string INF_DEVICE_VID_PID = "DeviceVIDPID";
        public static string INF_VERSION = "Version";
        public static string INF_PUBLISHED_DATE = "Date";

        /// <summary>
        /// sortFiles finds the first occurrence of this marker in a file name without its extension
        /// and treats the rest as the version. For example, "HS_v1.0.0.A" yields "1.0.0.A".
        /// </summary>
        public static string FWU_FILE_VERSION_INFORMATION_LIMITER = "_v";
        public static string FWU_MODI_FILE_VERSION_INFORMATION_LIMITER = "_M_v";

        // devicepath defines 
        public static string BLUETOOTH_DEVICE_PATH_PREFIX = "Bluetooth_Headset@@";

        public static string FWU_UPLOADED_FIRMWARE_DIR = "UploadedFWDir";

        /// <summary>
        /// Held in lower case with a space.
        /// </summary>
        public static string BLUETOOTH_DONGLE_PREFIX = "fenlanix btd";
    }
}
