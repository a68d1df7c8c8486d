/*
 * Holds the string and number constants the updater uses for registry values, XML update-info and
 * settings files, command-line flags, server URL parts and file names, grouped into static classes
 * by area. Every member is a public static field rather than a const or readonly one, so any code
 * can reassign it and all later readers see the new value. A few fields are built from other
 * fields during type initialisation, which C# runs in textual order within a class, so each such
 * field must stay below the field it reads.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace SylaZo
{
    /// <summary>
    /// This class holds strings related to Application update support.
    /// </summary>
    static class CAppUpdateStrings
    {

        //setup executable file name.
        public static String LANVIVO_SETUP_FILE_NAME = "Fenlanix_Updater.msi";
        /// <summary>
        /// Holds the same text as the setup file name, so the installer keeps one name from the
        /// download source to the local copy.
        /// </summary>
        public static String LANVIVO_SETUP_FILE_NAME_SOURCE_NAME = "Fenlanix_Updater.msi";

        //Application update information tag names
        public static String XMLTAG_APP_UPDATE_DATA = "Application";
        /// <summary>
        /// The Name, AppURL, AppVersion and ReleaseNote tags are read as children of the
        /// Application element named above.
        /// </summary>
        public static String XMLTAG_APP_UPDATE_APPLICATION_NAME = "Name";
        public static String XMLTAG_APP_UPDATE_APPLICATION_APPURL = "AppURL";
        public static String XMLTAG_APP_UPDATE_APPLICATION_VERSION = "AppVersion";
        /// <summary>
        /// Same text as XMLTAG_LANVIVO_APP_RELEASE_NOTE_URL further down, so both names select the
        /// same element.
        /// </summary>
        public static String XMLTAG_APP_UPDATE_RELEASE_NOTE_URL = "ReleaseNote";

        /// <summary>
        /// Same tag text as XMLTAG_FW_UPDATE_HEADSET_DATA in TortaDex.CPeltezaStrings, so both
        /// assemblies must keep it identical.
        /// </summary>
        public static String XMLTAG_FW_UPDATE_HEADSET_DATA = "Headset";

        // LANVIVO Updater constants
        public static String LANVIVO_CONFIGS_REGISTRY_KEY_PATH = "SOFTWARE\\Fenlanix Communications\\Fenlanix Updater\\Configs";

        /// <summary>
        /// Value name under the Configs key path above, holding one of the two-character codes that
        /// follow.
        /// </summary>
        public static String LANVIVO_UPDATE_STATUS_REGISTRY_KEY = "LANVIVOUpdateStatus";
        /// <summary>
        /// A status of "10" requests the setup run, and "00" leaves things as they are. A
        /// comparison against any other stored text matches neither code.
        /// </summary>
        public static String LANVIVO_REGVALUE_STATUS_START_SETUP = "10";
        public static String LANVIVO_REGVALUE_STATUS_DO_NOTHING = "00";
        //Common to Capricorn and Conexant
        public static String LANVIVO_REGNAME_CURRENT_VERSION = "CurrentVersion";
        /// <summary>
        /// Same value name as HSU_REGNAME_INSTALLATION_INFORMATION, but read under a different
        /// Configs key path.
        /// </summary>
        public static String LANVIVO_REGNAME_INSTALLATION_INFORMATION = "InstallnData";

        /// <summary>
        /// Same text as LANVIVO_REGNAME_DESTINATION_DIRECTORY below, so the two names are
        /// interchangeable as value names.
        /// </summary>
        public static String PELTEZA_APPLICATION_REGNAME_DESTINATION_DIRECTORY = "DestinationDir";

        public static String LANVIVO_REGNAME_DESTINATION_DIRECTORY = "DestinationDir";
        public static String LANVIVO_STATUS_EXE_FILENAME = "SDFUUStatus.exe";
        public static String LANVIVO_REGNAME_SILENTMODE_STATUS = "silentModeStatus";

        /// <summary>
        /// Bare DLL file names with no folder part, so the folder they are loaded from is chosen by
        /// whatever path the caller joins to them.
        /// </summary>
        public static String FWU_INFO_FILE_SECOMPARSER_DLL = "PeltezaParser.dll";
        public static String FWU_INFO_FILE_TESTENGINE_DLL = "TestEngine.dll";
        public static String PELTEZA_UPDATE_INFO_XML = "HeadSetupVersionInfo.xml";
        public static String PELTEZA_DFU_FILES_INFO_XML = "DFUFilesInfo.xml";
        /// <summary>
        /// Uses a forward slash and ends with one, so it is a URL segment that a file name can be
        /// appended to directly.
        /// </summary>
        public static String PELTEZA_DFU_FILES_URL = "DFUFiles/";

        // Application update information file..... 
        public static String LANVIVO_APP_UPDATE_INFO_XML = "FenlanixUpdaterVersionInfo.xml";

        //App version tag
        public static String XMLTAG_LANVIVO_APP_UPDATE_VERSION = "AppVersion";
        /// <summary>
        /// Same text as XMLTAG_APP_UPDATE_RELEASE_NOTE_URL above.
        /// </summary>
        public static String XMLTAG_LANVIVO_APP_RELEASE_NOTE_URL = "ReleaseNote";

        public static String LANVIVO_UPDATE_SERVICE_NAME = "LANVIVOUpdateService";

        /// <summary>
        /// Same text as HSU_REGNAME_HSU_UPDATE_URL without the HSU prefix, so the two name
        /// different registry values.
        /// </summary>
        public static String PELTEZA_APPLICATION_REGNAME_HSU_UPDATE_URL = "UpdateURL";

        ///////////////////////////////////////////////////////////////
        // LANVIVO Update Configuration Change - new Vid and Pid support
        ///////////////////////////////////////////////////////////////
        public static string UPDATER_PDS_FOLDER_NAME = "PDS";
        /// <summary>
        /// Built from UPDATER_PDS_FOLDER_NAME when the class initialises, so it differs from the
        /// TortaDex ProductConfigs constant by the leading "PDS\" part.
        /// </summary>
        public static string FIRMWARE_UPDATE_CONFIG_FOLDER_NAME = UPDATER_PDS_FOLDER_NAME + "\\ProductConfigs";

        // Updater application update
        public static String LANVIVO_REGNAME_APP_UPDATE_URL = "AppUpdateURL";
        /// <summary>
        /// Starts with a backslash, which Path.Combine treats as a rooted path and would let it
        /// replace the base path, so this has to be joined by plain string concatenation.
        /// </summary>
        public static String LANVIVO_APP_UPDATE_INFO_COMMON_FOLDER = "\\Fenlanix\\LANVIVOApp\\";

        // driver update information file
        public static string DRIVER_UPDATE_INFO_COMMON_FOLDER = "CapricornUpdate\\";
        /// <summary>
        /// The generic name comes first, then the 32-bit and 64-bit variants, so a caller picks one
        /// of the three by platform.
        /// </summary>
        public static string DRIVER_UPDATE_INSTALLER_FILE_NAME = "dpinst.exe";
        public static string DRIVER_UPDATE_INSTALLER_FILE_NAME_32BIT = "dpinst_x86.exe";
        public static string DRIVER_UPDATE_INSTALLER_FILE_NAME_64BIT = "dpinst_amd64.exe";

        public static string DFU_VCREDIST_NAME = "vcredist_2005.exe";

        // Headset setup special constants
        public static String HSU_CONFIGS_REGISTRY_KEY_PATH = "SOFTWARE\\Fenlanix Communications\\HeadSetup\\Configs";
        public static String HSU_REGNAME_HSU_UPDATE_URL = "HSUUpdateURL";
        /// <summary>
        /// Shares the InstallnData value name with the updater's own key but lives under the
        /// HeadSetup Configs path above.
        /// </summary>
        public static String HSU_REGNAME_INSTALLATION_INFORMATION = "InstallnData";    
        public static String HSU_REGNAME_DESTINATION_INFORMATION = "DestinationDir";
        /// <summary>
        /// Name stem only, with no extension or prefix, so callers add both to form a firmware file
        /// name.
        /// </summary>
        public static String FIRMWARE_FILENAME_WITHOUT_PREFIX = "FWFile";
    }
    /// <summary>
    /// This class holds LANVIVO Updater application related constants.
    /// </summary>
    static class CAppStrings
    {
        /// <summary>
        /// Marker text for a beta build, shown with the disclaimer below.
        /// </summary>
        public static String BETA_VERSION_STRING = "Beta";
        public static String DISCLAIMER_STRING = "Disclaimer: The current version is a beta version of Fenlanix Updater. Fenlanix Communications A/S cannot guarantee full functionality. Please check www.updates.example/headsetup for the latest full released version.";

        // Starting LANVIVO application registry key ....
        public static String START_LANVIVO_REGISTRY_KEY = "BelmeTroApp";
        /// <summary>
        /// Icon file name without a folder, resolved relative to wherever the caller looks for it.
        /// </summary>
        public static String LANVIVO_APPLICATION_ICON_FILE_NAME = "FenlanixUpdater.ico";

        // Monitor Fenlanix USB device mutex..... 
        public static String MONITOR_LANVIVO_MUTEX_NAME = "MonitorLANVIVOApp";
        /// <summary>
        /// Must differ from MONITOR_LANVIVO_MUTEX_NAME, so the updater and the monitor do not
        /// block each other.
        /// </summary>
        public static String LANVIVO_MUTEX_NAME = "PeltezaLANVIVOApp";

        // Comma Line arguement to enable logs after successful update ....
        public static String LANVIVO_ENABLE_LOGS_FLAG = "-enableLog";
        /// <summary>
        /// Each flag starts with a hyphen and has to be matched exactly against the process
        /// arguments.
        /// </summary>
        public static String LANVIVO_RESTART_AFTER_UPDATE_FLAG = "-updateDone";

        // Flag to tell the application not to display splash screen
        public static String NO_SPLASH_SCREEN_FLAG = "-noSplash";

        // PDS file name
        public static String PDSFILENAME = "BelmeTro.dat";

        public static String EMPTY_STRING = "";

        // Application generic strings ...
        public static String APPLICATION_TITLE_STRING = "Fenlanix Updater";
        /// <summary>
        /// Each extension keeps its leading dot, the same form that Path.GetExtension returns, so
        /// the two can be compared directly.
        /// </summary>
        public static String BMP_FORMAT_STRING = ".bmp";
        public static String JPG_FORMAT_STRING = ".jpg";
        public static String JPEG_FORMAT_STRING = ".jpeg";
        public static String PNG_FORMAT_STRING = ".png";
        public static String IMAGES_PATH_STRING = "Images";
        /// <summary>
        /// Folder name only, with no separators, so a path join is needed before use.
        /// </summary>
        public static string DUMMYDIR_PATH_STRING = "RDfiles";

        // Server URL meta symbols....
        public static String HSU_UPDATE_DOWNLOAD_URL_PART_FILE = "/$File";
        /// <summary>
        /// All three parts start with a slash and end with the same $File token, and differ only in
        /// the folder between them. The token stays literal text here until a caller replaces it.
        /// </summary>
        public static String HSU_UPDATE_DOWNLOAD_URL_PART_UPDATE_FILE = "/update/$File";
        public static String HSU_UPDATE_DOWNLOAD_URL_PART_IMAGE_FILE = "/images/$File";

        // For dynamic file name construction
        public static String FILE_NAME_PART_SPACE = " ";
        /// <summary>
        /// Same mapping as in TortaDex.CPeltezaStrings. Both copies must stay identical or server
        /// file names will not match.
        /// </summary>
        public static String FILE_NAME_PART_SPACE_AT_SERVER = "_";
        /// <summary>
        /// The results depend on replacement order. Replacing underscores, then hyphens, then
        /// spaces turns "A B-C_D" into "A_B___C__D", while replacing spaces first gives
        /// "A__B-C__D", because the new underscore is doubled.
        /// </summary>
        public static String FILE_NAME_PART_HYPHEN = "-";
        public static String FILE_NAME_PART_HYPHEN_AT_SERVER = "___";
        public static String FILE_NAME_PART_UNDERSCORE = "_";
        public static String FILE_NAME_PART_UNDERSCORE_AT_SERVER = "__";

        //Pelteza updater Exe names
        public static String BELMETRO_APP_EXE_NAME = "LorneDex";
        public static String NOTIFY_APP_EXE_NAME = "NotiFu";

        public static String HELP_FILE_REL_PATH_STRING = "Docs";
        /// <summary>
        /// Joined with the Docs folder above, this gives Docs\Help.chm relative to a base folder
        /// chosen by the caller.
        /// </summary>
        public static String HELP_FILE_NAME_STRING = "Help.chm";

        /// <summary>
        /// Uses the same "01" encoding as the yes codes in CInstallnStrings.
        /// </summary>
        public static String DFU_VCREDIST_INSTALLED_STRING = "01";

        public static String CALLED_FORM_INSTALLER_FLAG = "-calledFromInstaller";
        public static String CALL_FORM_BG_APP_FLAG = "-calledFromBGApp";
        /// <summary>
        /// Begins with the whole of CALL_FORM_BG_APP_FLAG, so a prefix or substring test for that
        /// flag also matches this one. Only an exact comparison tells them apart.
        /// </summary>
        public static String CALL_FORM_BG_APP_CHECK_FOR_UPDATES_FLAG = "-calledFromBGAppForCheckForUpdates";
    }

    /// <summary>
    /// This class holds LANVIVO Updater application related language strings.
    /// </summary>
    static class CLanguages
    {
        /// <summary>
        /// Two-letter codes listed in the same language order as the installer constants in
        /// CInstallnStrings, which lets a maintainer pair them by position.
        /// </summary>
        public static String ENGLISH_LANGUAGE = "en";
        public static String GERMAN_LANGUAGE = "de";
        public static String FRENCH_LANGUAGE = "fr";
        public static String SPANISH_LANGUAGE = "es";
        public static String ITALIAN_LANGUAGE = "it";
        public static String DANISH_LANGUAGE = "da";
        public static String SWEDISH_LANGUAGE = "sv";
        public static String DUTCH_LANGUAGE = "nl";
    }

    /// <summary>
    /// This class holds strings related to options given by installation application.
    /// </summary>
    static class CInstallnStrings
    {
        /// <summary>
        /// Concatenating "" with the int builds the text at type initialisation, so this field
        /// holds "1033" and matches the numeric field of the same language below.
        /// </summary>
        public static String LANGUAGE_CONSTANT_ENGLISH = "" + 1033;
        public static String LANGUAGE_CONSTANT_GERMAN = "" + 1031;
        public static String LANGUAGE_CONSTANT_FRENCH = "" + 1036;
        public static String LANGUAGE_CONSTANT_SPANISH = "" + 1034;
        public static String LANGUAGE_CONSTANT_ITALIAN = "" + 1040;
        public static String LANGUAGE_CONSTANT_DANISH = "" + 1030;
        public static String LANGUAGE_CONSTANT_SWEDISH = "" + 1053;
        public static String LANGUAGE_CONSTANT_DUTCH = "" + 1043;

        /// <summary>
        /// Numeric twins of the string fields above. A change to one needs the same change to the
        /// other.
        /// </summary>
        public static int LANGUAGE_CONSTANT_NUMBER_ENGLISH = 1033;
        public static int LANGUAGE_CONSTANT_NUMBER_GERMAN = 1031;
        public static int LANGUAGE_CONSTANT_NUMBER_FRENCH = 1036;
        public static int LANGUAGE_CONSTANT_NUMBER_SPANISH = 1034;
        public static int LANGUAGE_CONSTANT_NUMBER_ITALIAN = 1040;
        public static int LANGUAGE_CONSTANT_NUMBER_DANISH = 1030;
        public static int LANGUAGE_CONSTANT_NUMBER_SWEDISH = 1053;
        public static int LANGUAGE_CONSTANT_NUMBER_DUTCH = 1043;

        /// <summary>
        /// Yes is "01" and no is "00" here and for downgrade. For start mode, automatic is "01" and
        /// manual is "00".
        /// </summary>
        public static String SHOWFWUOPTIONS_CONSTANT_YES = "01";
        public static String SHOWFWUOPTIONS_CONSTANT_NO = "00";

        public static String ALLOWDOWNGRADE_CONSTANT_YES = "01";
        public static String ALLOWDOWNGRADE_CONSTANT_NO = "00";

        /// <summary>
        /// Listed in reverse order compared with the pairs above, though the encoding is the same.
        /// </summary>
        public static String APPLICNSTART_CONSTANT_MANUAL = "00";
        public static String APPLICNSTART_CONSTANT_AUTOMATIC = "01";
    }

    /// <summary>
    /// This class holds strings related to PDS Data handling
    /// </summary>
    static class CPDSDataStrings
    {

        /// <summary>
        /// Same empty text as CAppStrings.EMPTY_STRING, defined separately.
        /// </summary>
        public static String EMPTY_STRING = "";
        // XML tag strings.
        public static String XMLTAG_PELTEZA_ROOT_NODE = "PelteZaApp";
        /// <summary>
        /// Child tags of the PelteZaApp root element in the settings file.
        /// </summary>
        public static String XMLTAG_START_UP_OPTION = "LaunchOption";
        public static String XMLTAG_LANGUAGE_USED = "Language";
        public static String XMLTAG_UPDATE_DOWNLOAD_TIMEOUT = "DownloadTimeout";
        public static String XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS = "ShowFWUModeOptions";
        /// <summary>
        /// Used alongside the ShowFWUModeOptions tag above, with the default value "false" that
        /// follows.
        /// </summary>
        public static String XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD = "RD_Mode";

        /// <summary>
        /// Stored as the text "false", not a bool, so readers compare or parse the text.
        /// </summary>
        public static String DEFAULTSTRING_RD_OPTION = "false";

        public static String XMLTAG_ALLOW_TECHNICAL_DOWNGRADE = "AllowDowngrade";
        public static String XMLTAG_SUPPORTED_HS_VID = "SupportedVID";
        public static String XMLTAG_HS_VID_SUB_NODE = "VID";
        /// <summary>
        /// Count is an attribute on the SupportedVID element, while each supported id is a separate
        /// VID child element.
        /// </summary>
        public static String XML_ATTRIBUTE_HS_VID_COUNT = "Count";

        // XML tag value strings.
        public static String VALUESTRING_PELTEZA_HS_VID = "0x1395";

        // Default value strings.
        public static String DEFAULTSTRING_LANGUAGE = CLanguages.ENGLISH_LANGUAGE;
        /// <summary>
        /// Text "true" rather than a bool, and its meaning comes from the LaunchOption tag it
        /// defaults.
        /// </summary>
        public static String DEFAULTSTRING_STARTUP_OPTION = "true";
        /// <summary>
        /// A numeric value kept as text, so it has to be parsed before any arithmetic.
        /// </summary>
        public static String DEFAULTSTRING_UPDATE_DOWNLOAD_TIMEOUT = "15";

        /// <summary>
        /// "Both" turns the mode choice on and "Default" turns it off. The default below is
        /// "Default".
        /// </summary>
        public static String VALUESTRING_DISPLAY_FWU_MODE_OPTIONS = "Both";
        public static String VALUESTRING_DONT_DISPLAY_FWU_MODE_OPTIONS = "Default";

        /// <summary>
        /// Copies a field declared two lines up. If it moved above that field, initialisation order
        /// would leave it null.
        /// </summary>
        public static String DEFAULTSTRING_FWU_MODE_DISPLAY = VALUESTRING_DONT_DISPLAY_FWU_MODE_OPTIONS;//"Default"

        public static String VALUESTRING_ALLOW_DOWNGRADE = "01";
        public static String VALUESTRING_DONT_ALLOW_DOWNGRADE = "00";
        /// <summary>
        /// Depends on the field above being initialised first, for the same ordering reason, and
        /// yields "00".
        /// </summary>
        public static String DEFAULTSTRING_TECHNICAL_DOWNGRADE = VALUESTRING_DONT_ALLOW_DOWNGRADE;

        // XML tags for firmware timer values (These will be used while downloading FW as well as while upgrading)
        public static string XMLTAG_FW_UPDATE = "FWUpdate";
        /// <summary>
        /// Holds the same tag text as XMLTAG_TIMEOUT_READ_DWO_FW_VERSION_AFTER_THIS_TIME below, so
        /// either name reads the same element.
        /// </summary>
        public static string XMLTAG_TIMEOUT_READ_DWO_FW_Version = "Read_DWO_FW_Version_After_This_Time";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO = "Timeout_FWBinDownload_DWO";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN = "Timeout_FWBinDownload_Capricorn";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT = "Timeout_FWBinDownload_Conexant";
        public static string XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3 = "Timeout_FWBinDownload_Rio3";
        /// <summary>
        /// Each upgrade tag has a matching default further down: 360 for DWO, 300 for Capricorn,
        /// and 120 each for Conexant and Rio3.
        /// </summary>
        public static string XMLTAG_TIMEOUT_FWUPGRADE_DWO = "TimeOut_FWUpgrade_DWO";
        public static string XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN = "TimeOut_FWUpgrade_Capricorn";
        public static string XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT = "TimeOut_FWUpgrade_Conexant";
        public static string XMLTAG_TIMEOUT_FWUPGRADE_RIO3 = "TimeOut_FWUpgrade_Rio3";
        public static string XMLTAG_TIMEOUT_READ_DWO_FW_VERSION_AFTER_THIS_TIME = "Read_DWO_FW_Version_After_This_Time";

        // Default strings for firmware timer values (These will be used while downloading FW as well as while upgrading)
        public static string DEFAULTVALUE_TIMEOUT_READ_DWO_FW_Version = "10";
        /// <summary>
        /// Every download timeout defaults to "60", while the upgrade defaults run longer, as the
        /// tags above list.
        /// </summary>
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_DWO = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CAPRICORN = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CONEXANT = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_RIO3 = "60";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_DWO = "360";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_CAPRICORN = "300";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_CONEXANT = "120";
        public static string DEFAULTVALUE_TIMEOUT_FWUPGRADE_RIO3 = "120";
        /// <summary>
        /// Default for the same tag as the "10" default above, kept as a second field.
        /// </summary>
        public static string DEFAULTVALUE_TIMEOUT_Read_DWO_FW_Version_After_This_Time = "10";
    }
}
