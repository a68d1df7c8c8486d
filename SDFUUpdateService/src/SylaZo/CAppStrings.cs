using System;

namespace SylaZo
{
    /// <summary>
    /// Class to contain all Fenlanix Updater specific string constants used 
    /// across the application
    /// </summary>
    static class CAppStrings
    {
        /// <summary>
        /// The Fenlanix Updater beta version string.
        /// </summary>        
        public static string BETA_VERSION_STRING = "Beta";

        /// <summary>
        /// The Fenlanix Updater beta disclaimer string.
        /// </summary>        
        public static string DISCLAIMER_STRING = "Disclaimer: The current version is a beta version of Fenlanix Updater. Fenlanix Communications cannot guarantee full functionality. Please check www.aldeza.com/headsetup for the latest full released version.";

        /// <summary>
        /// The Fenlanix Pelteza Custom Action registry key string.
        /// </summary>        
        public static string START_SDFU_REGISTRY_KEY = "BelmeTroApp";

        /// <summary>
        /// The Fenlanix Updater application icon file name string.
        /// </summary>        
        public static string SDFU_APPLICATION_ICON_FILE_NAME = "FenlanixUpdater.ico";

        /// <summary>
        /// The Fenlanix Updater application Mutex name string.
        /// </summary>        
        public static string SDFU_MUTEX_NAME = "PeltezaSDFUApp";

        /// <summary>
        /// The Commandline flag indiacting that the Logging should be ON.
        /// </summary>        
        public static string SDFU_ENABLE_LOGS_FLAG = "-enableLog";  //NotLocalizable

        /// <summary>
        /// The Commandline flag indiacting that the SDFU App should Restart after it is done with Update.
        /// </summary>        
        public static string SDFU_RESTART_AFTER_UPDATE_FLAG = "-updateDone"; //NotLocalizable

        /// <summary>
        /// The Commandline flag indiacting that no Splash Screen should be shown at start.
        /// </summary>        
        public static string NO_SPLASH_SCREEN_FLAG = "-noSplash";  //NotLocalizable

        /// <summary>
        /// The Commandline flag sent to the SDFU process indicating that it is initiated from the Notify App.
        /// </summary>        
        public static string CALL_FORM_NOTIFY_APP_FLAG = "-callFromNotifyApp";    //NotLocalizable

        /// <summary>
        /// The Commandline flag sent to the SDFU process indicating that it is initiated from the BG App from TB.
        /// </summary>        
        public static string CALL_FORM_BG_APP_FLAG = "-calledFromBGApp"; //NotLocalizable

        /// <summary>
        /// The Commandline flag sent to the SDFU process indicating that it is initiated from the BG App for Checking For Updates.
        /// </summary>        
        public static string CALL_FORM_BG_APP_CHECK_FOR_UPDATES_FLAG = "-calledFromBGAppForCheckForUpdates"; //NotLocalizable

        /// <summary>
        /// The Fenlanix Updater PDS file name string.
        /// </summary>        
        public static string PDSFILENAME = "BelmeTro.dat";

        /// <summary>
        /// The Fenlanix Required Models file name string.
        /// </summary>        
        public static string REQMODELSCONFIGFILENAME = "fu_required_models.dat";

        /// <summary>
        /// The Fenlanix Updater string "".
        /// </summary>        
        public static string EMPTY_STRING = "";

        /// <summary>
        /// The Fenlanix Updater application title string.
        /// </summary>        
        public static string APPLICATION_TITLE_STRING = "Fenlanix Updater";

        /// <summary>
        /// The Fenlanix Updater String ".bmp".
        /// </summary>
        public static string BMP_FORMAT_STRING = ".bmp";

        /// <summary>
        /// The Fenlanix Updater String ".jpg".
        /// </summary>
        public static string JPG_FORMAT_STRING = ".jpg";

        /// <summary>
        /// The Fenlanix Updater String ".jpeg".
        /// </summary>
        public static string JPEG_FORMAT_STRING = ".jpeg";

        /// <summary>
        /// The Fenlanix Updater String ".png".
        /// </summary>
        public static string PNG_FORMAT_STRING = ".png";

        /// <summary>
        /// Folder names joined to a base path elsewhere; they carry no separators, unlike the
        /// folder constants in CPeltezaStrings that end in a backslash.
        /// </summary>
        public static string IMAGES_PATH_STRING = "Images";
        public static string DUMMYDIR_PATH_STRING = "RDfiles";

        /// <summary>
        /// The "$File" placeholder in each URL part is meant to be replaced by the server-side file
        /// name after the local name has been mapped with the FILE_NAME_PART pairs below.
        /// </summary>
        public static string HSU_UPDATE_DOWNLOAD_URL_PART_FILE = "/$File";
        public static string HSU_UPDATE_DOWNLOAD_URL_PART_UPDATE_FILE = "/update/$File";
        public static string HSU_UPDATE_DOWNLOAD_URL_PART_IMAGE_FILE = "/images/$File";

        /// <summary>
        /// Each local file name part pairs with an "_AT_SERVER" form. The mappings must not be
        /// applied one after another in any order: "a b" becomes "a_b", and mapping "_" afterwards
        /// would turn it into "a__b".
        /// </summary>
        public static string FILE_NAME_PART_SPACE = " ";
        public static string FILE_NAME_PART_SPACE_AT_SERVER = "_";

        public static string FILE_NAME_PART_HYPHEN = "-";
        /// <summary>
        /// The hyphen's server form is three underscores and the underscore's is two, so that the
        /// encodings of space, underscore and hyphen stay distinct as "_", "__" and "___".
        /// </summary>
        public static string FILE_NAME_PART_HYPHEN_AT_SERVER = "___";

        public static string FILE_NAME_PART_UNDERSCORE = "_";
        public static string FILE_NAME_PART_UNDERSCORE_AT_SERVER = "__";

        /// <summary>
        /// Process names of the updater and the pop-up, as the tray monitor looks them up; it adds ".exe"
        /// for the file it starts.
        /// </summary>
        public static string BELMETRO_APP_EXE_NAME = "LorneDex";
        public static string NOTIFY_APP_EXE_NAME = "NotiFu";

        public static string HELP_FILE_REL_PATH_STRING = "Docs";
        public static string HELP_FILE_NAME_STRING = "Help.chm";

        /// <summary>
        /// Same two-character "01"/"00" flag style as the installer constants in CInstallnStrings.
        /// </summary>
        public static string DFU_VCREDIST_INSTALLED_STRING = "01";

        /// <summary>
        /// A key path under the local machine hive; the double backslashes are C# escapes for
        /// single separators.
        /// </summary>
        public static string OS_VERSION_REGISTRY_KEY = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";

        /// <summary>
        /// Holds placeholders in angle brackets, not a real account; a usable connection needs them
        /// replaced.
        /// </summary>
        public static string STORAGE_CONNECTION_STRING = "DefaultEndpointsProtocol=https;AccountName=<storage-account-name>;AccountKey=<storage-account-key>";

        public static string DEVICE_UPGRADE_JSON_REPORT_TABLE_NAME = "DeviceUpgradeJSONReport";
    }

    /// <summary>
    /// Two-letter ISO 639-1 codes; each pairs by language with the Windows LCID in CInstallnStrings
    /// (English "en" with "1033").
    /// </summary>
    static class CLanguages
    {
        public static string ENGLISH_LANGUAGE = "en";        
        public static string GERMAN_LANGUAGE = "de";
        public static string FRENCH_LANGUAGE = "fr";
        public static string SPANISH_LANGUAGE = "es";
        public static string ITALIAN_LANGUAGE = "it";
        public static string DANISH_LANGUAGE = "da";
        public static string SWEDISH_LANGUAGE = "sv";
        public static string DUTCH_LANGUAGE = "nl";
    }

    static class CInstallnStrings
    {
        /// <summary>
        /// Windows locale identifiers in decimal, so English is 1033 (0x0409) and German 1031
        /// (0x0407). Keep the order in step with CLanguages.
        /// </summary>
        public static string LANGUAGE_CONSTANT_ENGLISH = "1033";
        public static string LANGUAGE_CONSTANT_GERMAN = "1031";
        public static string LANGUAGE_CONSTANT_FRENCH = "1036";
        public static string LANGUAGE_CONSTANT_SPANISH = "1034";
        public static string LANGUAGE_CONSTANT_ITALIAN = "1040";
        public static string LANGUAGE_CONSTANT_DANISH = "1030";
        public static string LANGUAGE_CONSTANT_SWEDISH = "1053";
        public static string LANGUAGE_CONSTANT_DUTCH = "1043";

        /// <summary>
        /// Installer flags use "01" for yes/automatic and "00" for no/manual; compare them as
        /// strings, not as parsed booleans.
        /// </summary>
        public static string SHOWFWUOPTIONS_CONSTANT_YES = "01";
        public static string SHOWFWUOPTIONS_CONSTANT_NO = "00";

        public static string ALLOWDOWNGRADE_CONSTANT_YES = "01";
        public static string ALLOWDOWNGRADE_CONSTANT_NO = "00";

        public static string APPLICNSTART_CONSTANT_MANUAL = "00";
        public static string APPLICNSTART_CONSTANT_AUTOMATIC = "01";
    }
}
