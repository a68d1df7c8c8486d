//
//File:CFWUpdateStrings.cs
//
#region using directives

using System;

using System.IO;

#endregion using directives

namespace NorreTro
{
    //
    //This class stores all string constants used in Firmware Update Module
    //used in this application
    //
    internal static class CFWUpdateStrings
    {
        //
        //This string is taken into account for empty tag values in
        //FW Update XML File
        //
        public static string EMPTY_STRING = "";

        #region String Constants

        //
        //This string is taken into account for dongle type
        //in FW Update XML File
        //
        public static string FWU_DEVICE_TYPE_DONGLE = "Dongle";

        //
        //This string is taken into account for baeSation type
        //in FW Update XML File
        //
        public static string FWU_DEVICE_TYPE_BASESTATION = "BaseStation";

        //
        //This string is taken into account for headset type
        //in FW Update XML File
        //
        public static string FWU_DEVICE_TYPE_HEADSET = "Headset";

        //
        //This string is taken into account for device type tag
        //in FW Update XML File
        //
        public static string FWU_DEVICE_TYPE = "Type";

        //
        //This is name of process for fwu api
        //
        public static string FWU_API_PROCESS_NAME = "FwuApi";

        //
        //This is name of process for Pelteza Setup
        //
        public static string PELTEZA_SETUP_PROCESS_NAME = "Pelteza_Setup";

        //
        //FWU Config File Related Definitions
        //

        //
        //This string stores root name of FW Update Config File
        //
        public static string FWU_CONFIG_ROOT_NODE = "PeltezaFWUpgrade";

        //
        //This string stores Directory name FW file name in FW Update Config File
        //
        public static string FWU_DIRECTORY = "FWDirectory";

        //
        //This string stores Headset Tag in FW Update Config File
        //
        public static string FWU_HEADSET = "Headset";

        //
        //This string stores Base Station Tag in FW Update Config File
        //
        public static string FWU_BASESTATION = "BaseStation";

        //
        //This string stores Element name in FW Update Config File
        //
        public static string FWU_REGION = "Region";

        //
        //This string stores Config Type Tag in FW Update Config File
        //
        public static string FWU_CONFIG_TYPE = "ConfigType";

        //
        // Firmware Adapters for binary file update 
        // This tag will hold capricorn, DWO, Conexant as a value
        // <FirmwareAdapter>
        //

        public static string FWU_FIRMWARE_ADAPTER_TYPE = "FirmwareAdapter";

        //
        //This string stores Config Version Tag in FW Update Config File
        //
        public static string FWU_CONFIG_VERSION = "ConfigVersion";

        //
        //This string stores Element Tag in FW Update Config File
        //
        public static string FWU_ELEMENT = "Element";

        //
        //This string stores Message Text in FW Update Config File
        //
        public static string FWU_MESSAGETEXT = "Text";

        //FWU Name of the Messages

        //
        //This string are the type of message string
        //
        public static string FWU_MESSAGENAME_WARNING = "warning";

        //
        //This string stores the upgrade failed string
        //
        public static string FWU_MESSAGENAME_UPGRADEFAILED = "upgradeFailed";

        //
        //This string stores the upgrade done string
        //
        public static string FWU_MESSAGENAME_UPGRADEDONE = "upgradeDone";

        //
        //This string stores the Details text
        //
        public static string FWU_MESSAGENAME_TEXTDETAILS = "Details";

        //
        //This string stores Attribute Value in FW Update Config File
        //
        public static string FWU_FIRMWARE_VERSION = "FirmwareVersion";

        //
        //This string stores Version tag FW Update Config File
        //
        public static string FWU_VERSION_INFORMATION = "Version";

        //
        //This string stores Base Station Version tag FW Update Config File
        //
        public static string FWU_BASESTATIONVERSION = "BaseStationVersion";

        //
        //This string stores Headset Version tag FW Update Config File
        //
        public static string FWU_HEADSETVERSION = "HeadsetVersion";

        //
        //This string stores Interface Board Version tag FW Update Config File
        //
        public static string FWU_INTERFACEBOARDVERSION = "InterfaceBoardVersion";

        //
        //This string stores Dongle Version tag FW Update Config File
        //
        public static string FWU_DONGLEVERSION = "DongleVersion";

        /// <summary>
        /// Modi dongles have their own version tag next to DongleVersion, so their version is read
        /// from a separate element. Several constants in this class share text, such as "Type",
        /// "Version", "List", "Yes" and "No". Changing one constant's value does not change the
        /// others that share its text.
        /// </summary>
        public static string FWU_MODI_DONGLEVERSION = "ModiDongleVersion";

        //
        //This string stores Config File Details tag FW Update Config File
        //
        public static string FWU_CONFIG_FILEDETAILS = "FirmwareFileDetails";

        //
        //This string stores HeadsetPrefix tag FW Update Config File
        //
        public static string FWU_HEADSET_PREFIX = "HeadsetPrefix";

        //
        //This string stores Base StationPrefix Prefix tag FW Update Config File
        //
        public static string FWU_BASESTATION_PREFIX = "BaseStationPrefix";

        //
        //This string stores Dongle Prefix tag FW Update Config File
        //
        public static string FWU_DONGLE_PREFIX = "DonglePrefix";

        /// <summary>
        /// Separate prefix tag for Modi dongle firmware files, parallel to DonglePrefix. A Modi
        /// file is found only through this tag, not through the plain dongle prefix.
        /// </summary>
        public static string FWU_MODI_DONGLE_PREFIX = "ModiDonglePrefix";

        //
        //This string stores Update tag FW Update Config File
        //
        public static string FWU_UPDATE_VALUE = "Update";

        //
        //This string stores Hidden tag value FW Update Config File
        //
        public static string FWU_HIDDEN_VALUE = "Hidden";

        //
        //This string stores Locked tag value FW Update Config File
        //
        public static string FWU_LOCKED_VALUE = "Locked";

        //
        //This string stores line Number attribute in FW Update Config File
        //
        public static string FWU_ELEMENT_DATA_VALUE = "ElementValue";

        //
        //This string stores Update tag FW Update Config File
        //
        public static string FWU_FEATURE_UPDATE = "FeaturesUpdate";

        //
        //This string stores Authentication Code tag FW Update Config File
        //
        public static string FWU_AUTHENTICATION_CODE = "AuthenticationCode";

        //
        //This string stores List tag FW Update Config File
        //
        public static string FWU_DATA_LIST = "List";

        //
        //This string stores Data tag FW Update Config File
        //
        public static string FWU_DATA = "Data";

        //
        //This string stores UpgradeTimeout tag FW Update Config File
        //
        public static string FWU_UPGRADE_TIMEOUT = "UpgradeTimeout";

        //
        //This string stores PeltezaFWUValidConfig tag FW Update Config File
        //
        public static string FWU_VALID_CONFIG_TYPE = "PeltezaFWUValidConfig";

        //
        //This string stores PeltezaFWUDefaultConfig tag FW Update Config File
        //
        public static string FWU_DEFAULT_CONFIG_TYPE = "PeltezaFWUDefaultConfig";

        //
        //This string stores PeltezaFWUUnknownConfig tag FW Update Config File
        //
        public static string FWU_UNKNOWN_CONFIG_TYPE = "PeltezaFWUUnknownConfig";

        //
        //This string stores different information part in FW Update Config File
        //these are Future Use
        public static string FWU_ELEMENT_NAME = "Name";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_ELEMENT_COLOR = "Color";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_ELEMENT_BOLDSTYLE = "Bold";

        //
        //This string will store the indentifier for bold style
        //
        public static string FWU_MESSAGE_TEXTSTYLE_IS_BOLD = "Yes";

        //
        //This string will store the indentifier for not bold style
        //
        public static string FWU_MESSAGE_TEXTSTYLE_IS_NOT_BOLD = "No";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_ELEMENT_FONTSIZE = "FontSize";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_CENTERALIGN = "CenterAlign";

        //
        //This string stores Element tag type
        //Firmware Update Config File
        //
        public static string FWU_ELEMENT_TYPE = "Type";

        //
        //This string stores Element tag type Simple value
        //Firmware Update Config File
        //
        public static string FWU_ELEMENT_TYPE_SIMPLE = "Simple";

        //
        //This string stores Element tag type Display
        //Firmware Update Config File
        //
        public static string FWU_ELEMENT_TYPE_DISPLAY = "Display";

        //
        //This string stores element type information STRING type in
        //Firmware Update Config File
        //
        public static string FWU_ELEMENT_TYPE_STRING = "String";

        //
        //This string stores element type information VALUE type in
        //Firmware Update Config File
        //
        public static string FWU_ELEMENT_TYPE_VALUE = "Value";

        //
        //This string stores element type information LIST type in
        //Firmware Update Config File
        //
        public static string FWU_ELEMENT_TYPE_LIST = "List";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_CATEGORY_MESSAGES = "Messages";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_CATEGORY_FIRMWARE_VERSION = "FWVersion";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_CATEGORY_FIRMWARE_INSTALL_DETAILS
            = "FWInstallation";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_CATEGORY_FEATURE_UPDATE = "FeatureUpdate";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_ELEMENT_DISPLAY_STRING = "Caption";

        //
        //This string gives default gap code in .exe file
        //
        public static string FWU_DEFAULT_GAP_CODE = "0000";

        //
        //This string stores root tag of FW version information file
        //
        public static string FWU_VERSION_INFO_FILE_ROOT = "PelteZaAppHSFWU";

        //
        //This string stores Tag In FW version information file
        //
        public static string FWU_VERSION_INFO_HEADSET_MODEL = "Model";

        //
        //This string stores Tag In FW version information file
        //
        public static string FWU_VERSION_INFO_RELEASE_NOTE = "ReleaseNote";

        //
        //This string stores Tag In FW version information file
        //

        public static string FWU_VERSION_INFO_HS_FW_FILE = "HeadsetFWFile";

        //
        //This string stores Tag In FW version information file
        //
        public static string FWU_VERSION_INFO_BASESTATION_FW_FILE
            = "BaseStationFWFile";

        //
        //This string stores Tag In FW version information file
        //
        public static string FWU_VERSION_INFO_DONGLE_FILE = "DongleFWFile";


        /// <summary>
        /// Modi dongle firmware files are listed under their own tag. File names for them use the
        /// limiter "_M_v" rather than "_v". With the limiter placed before the version text,
        /// version 1.2 gives "_M_v1.2" for a Modi dongle and "_v1.2" for other devices.
        /// </summary>
        public static string FWU_VERSION_INFO_MODI_DONGLE_FILE
            = "ModiDongleFWFile";
        //
        //This string stores Tag In FW version information file
        //
        public static string FWU_VERSION_INFO_FW_FILE = "FWFile";

        //
        //This string gives default text of momodongle file name in .exe file
        //
        public static string FWU_MOMO_INFO_FW_FILE = "MomoDongle";
        
        //
        //This string gives the current version placeholder
        //
        public static string FWU_DW_OFFICE_CURRENT_VERSION = "-";

        //
        //Message Element Constant Strings
        //

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_UPDATE_VALUE = "Yes";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_DONT_UPDATE_VALUE = "No";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_HIDE_ELEMENT = "Yes";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_DONT_HIDE_ELEMENT = "No";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_LOCK_ELEMENT = "Yes";

        //
        //This string stores different information part in
        //Firmware Update Config File
        //these are Future Use
        //
        public static string FWU_MESSAGE_DONT_LOCK_ELEMENT = "No";

        //
        //Feature Update Strings
        //

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_FILE_INFORMATION = "FileInformation";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_TYPE = "Type";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_TYPE_32BIT_DRIVER = "32BitDriver";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_TYPE_64BIT_DRIVER = "64BitDriver";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_TYPE_SECOMPARSER = "PeltezaParserDll";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_TYPE_DFUENGINE = "DFUEngineDll";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_TYPE_TESTENGINE = "TestEngineDll";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_TYPE_HEADSETCONFIG = "HeadsetConfig";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_VERSION = "Version";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_DOWNLOADURL = "DownloadUrl";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_DOWNLOADFILES = "Files";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ATTRIBUTE_DOWNLOADFILECOUNT = "Count";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_DOWNLOADFILENAME = "FileName";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_DFUFILE_EXTRAINFORMATION = "ExtraInfo";

        //
        //File name specific constant string
        //

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string FWU_ELEMENT_CONFIG_FILE_VERSION = "ConfigVersion";

        //File name of dependent files

        //
        //file name of PeltezaParser.dll
        //
        public static string FWU_INFO_FILE_SECOMPARSER_DLL = "PeltezaParser.dll";

        //
        //file name of TestEngine.dll
        //
        public static string FWU_INFO_FILE_TESTENGINE_DLL = "TestEngine.dll";

        //
        //name of staging folder to download product configuration files
        //
        public static string FWU_CONFIG_FILE_DOWNLOAD_TEMP_FOLDER_NAME 
            = "ProductConfigs";

        //
        //Config file specific constant strings
        //

        //
        //Tag in configuration XML
        //
        public static string FWU_CONFIG_DAT_FILE_INFORMATION = "ConfigFile";

        //
        //Tag in configuration XML
        //
        public static string FWU_CONFIG_DAT_FILE_NAME = "ConfigFileName";

        //
        //Tag in configuration XML
        //
        public static string INF_PROVIDER_NAME = "Provider";

        //
        //Tag in configuration XML
        //
        public static string INF_DEVICE_DESCRIPTION = "DeviceDesc";

        //
        //Tag in configuration XML
        //
        public static string INF_DEVICE_VID_PID = "DeviceVIDPID";

        //
        //Tag in configuration XML
        //
        public static string INF_VERSION = "Version";

        //
        //Tag in configuration XML
        //
        public static string INF_PUBLISHED_DATE = "Date";

        //
        //This string is designed for compose a version part
        //of a firmware file to download
        //
        public static string FWU_FILE_VERSION_INFORMATION_LIMITER = "_v";

        //
        //This string is designed for compose a version part
        //of a firmware file to download for modi
        //
        public static string FWU_MODI_FILE_VERSION_INFORMATION_LIMITER = "_M_v";

        //
        //This string is designed to know whether the headset is working over Bluetooth.
        //New HS FW versions are these appended with Bluetooth_Headset@@
        //
        public static string BLUETOOTH_DEVICE_PATH_PREFIX = "Bluetooth_Headset@@";

        //
        //This string stores the uploaded firmware directory name
        //
        public static string FWU_UPLOADED_FIRMWARE_DIR = "UploadedFWDir";

        /// <summary>
        /// Lowercase text containing a space, unlike BLUETOOTH_DEVICE_PATH_PREFIX. A match against
        /// a device name depends on how the caller handles case.
        /// </summary>
        public static string BLUETOOTH_DONGLE_PREFIX = "fenlanix btd";
        #endregion String Constants
    } // CFWUpdateStrings  class
} // NorreTro namespace
