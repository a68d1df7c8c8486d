//
//File:CAppStrings.cs
//
#region using directives

using System;

using System.IO;

#endregion using directives

namespace SylaZo
{
    //
    //This class stores all string constants used in this application
    //
    internal static class CAppStrings
    {
        #region String Constants

        //
        //This string for storing the beta version tag
        //
        public static string BETA_VERSION_STRING = "Beta";

        //
        //This string for storing the Disclaimer
        //
        public static string DISCLAIMER_STRING
            = "Disclaimer: The current version is a beta version of Fenlanix Updater. "
                + "Fenlanix Communications cannot guarantee full functionality. "
                + "Please check www.aldeza.com/headsetup for the latest full released version.";

        //
        //This string for storing the Registry key for Fenlanix Updater Startup
        //
        public static string START_LANVIVO_REGISTRY_KEY = "BelmeTroApp";

        //
        //This string stores file name of Application Icon File
        //
        public static string LANVIVO_APPLICATION_ICON_FILE_NAME
            = "FenlanixUpdater.ico";

        //
        //This string will store mutex string for Fenlanix Updatorr
        //
        public static string LANVIVO_MUTEX_NAME = "PeltezaLANVIVOApp";

        //
        //String constatns for supporting command line arguments
        //

        //
        //This string stores commandline argument for enabling logs
        //
        public static string LANVIVO_ENABLE_LOGS_FLAG = "-enableLog";

        //
        //This string stores commandline argument for restarting after updating
        //
        public static string LANVIVO_RESTART_AFTER_UPDATE_FLAG = "-updateDone";

        //
        //This string stores commandline argument for no splash flag
        //
        public static string NO_SPLASH_SCREEN_FLAG = "-noSplash";

        //
        //This string stores commandline argument for calling from notification
        //
        public static string CALL_FORM_NOTIFY_APP_FLAG = "-callFromNotifyApp";

        //
        //This string stores commandline argument for calling from background app
        //
        public static string CALL_FORM_BG_APP_FLAG = "-calledFromBGApp";

        //
        //This string stores commandline argument for 
        //calling from background app
        //
        public static string CALL_FORM_BG_APP_CHECK_FOR_UPDATES_FLAG 
            = "-calledFromBGAppForCheckForUpdates";
        
        //
        //This string stores file name of Product Details Headset
        //
        public static string PDSFILENAME = "BelmeTro.dat";

        //
        //This string stores file name of required model prodcut configuration
        //file name
        //
        public static string REQMODELSCONFIGFILENAME = "fu_required_models.dat";

        //
        //This string stores an empty constant
        //
        public static string EMPTY_STRING = "";

        //
        //This string stores application title
        //
        public static string APPLICATION_TITLE_STRING = "Fenlanix Updater";

        //
        //This string stores .bmp format of any file
        //
        public static string BMP_FORMAT_STRING = ".bmp";

        //
        //This string stores .jpg format of any file
        //
        public static string JPG_FORMAT_STRING = ".jpg";

        //
        //This string stores .jpeg format of any file
        //
        public static string JPEG_FORMAT_STRING = ".jpeg";

        //
        //This string stores .png format of any file
        //
        public static string PNG_FORMAT_STRING = ".png";

        //
        //This string stores a path to images of the application
        //
        public static string IMAGES_PATH_STRING = "Images";

        //
        //This string stores a path to dummy directory of the application
        //
        public static string DUMMYDIR_PATH_STRING = "RDfiles";

        //
        //This string stores a url part to store  any file
        //
        public static string HSU_UPDATE_DOWNLOAD_URL_PART_FILE = "/$File";

        //
        //This string stores a url part to store update file
        //
        public static string HSU_UPDATE_DOWNLOAD_URL_PART_UPDATE_FILE
            = "/update/$File";

        //
        //This string stores a url part to store image file
        //
        public static string HSU_UPDATE_DOWNLOAD_URL_PART_IMAGE_FILE
            = "/images/$File";

        //
        //This string stores descrition part for space character in
        //composing file names
        //
        public static string FILE_NAME_PART_SPACE = " ";

        //
        //This string stores corresponding server side file name part
        //for space character
        //
        public static string FILE_NAME_PART_SPACE_AT_SERVER = "_";

      
        //
        //This string stores descrition part for hyphen character in
        //composing file names
        //
        public static string FILE_NAME_PART_HYPHEN = "-";

        //
        //This string stores corresponding server side file name part
        //for hyphen character
        //
        public static string FILE_NAME_PART_HYPHEN_AT_SERVER = "___";

        //
        //This string stores descrition part for underscore character in
        //composing file names
        //
        public static string FILE_NAME_PART_UNDERSCORE = "_";

        //
        //This string stores corresponding server side file name part
        //for underscore character
        //
        public static string FILE_NAME_PART_UNDERSCORE_AT_SERVER = "__";

        //
        //This string stores Updater exe at Destination
        //
        public static string BELMETRO_APP_EXE_NAME = "LorneDex.exe";

        //
        //This string will store Documents folder under Fenlanix Updater
        //
        public static string HELP_FILE_REL_PATH_STRING = "Docs";

        //
        //This string will store Headsetup User manual file name
        //
        public static string HELP_FILE_NAME_STRING = "Help.chm";

        //
        //This will hold the installation information vcredist
        //
        public static string DFU_VCREDIST_INSTALLED_STRING = "01";

        //
        //This string will store REGISTRY Path OS version info
        //
        public static string OS_VERSION_REGISTRY_KEY =
            "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";

        //
        //This string stores the cloud storage connection string
        //
        public static string STORAGE_CONNECTION_STRING = "DefaultEndpointsProtocol=https;AccountName=<storage-account-name>;AccountKey=<storage-account-key>";


        //
        //This string constatn for the Device Upgrade JSON Report table name
        //
        public static string DEVICE_UPGRADE_JSON_REPORT_TABLE_NAME = "DeviceUpgradeJSONReport";

        #endregion String Constants

    } // CAppStrings class

    //
    // This class stores related to different languages constant strings used in this application
    //
    internal static class CLanguages
    {
        /// <summary>
        /// Two-letter ISO 639-1 language codes. CPDSDataStrings.DEFAULTSTRING_LANGUAGE is set from
        /// ENGLISH_LANGUAGE, so the default Language value is "en".
        /// </summary>
        public static string ENGLISH_LANGUAGE = "en";
        public static string GERMAN_LANGUAGE = "de";
        //
        //constant string for French language property
        //
        public static string FRENCH_LANGUAGE = "fr";
        /// <summary>
        /// Each language here has a LANGUAGE_CONSTANT_ entry of the same name in CInstallnStrings.
        /// The pairing is by name only, so adding a language means adding it to both classes.
        /// </summary>
        public static string SPANISH_LANGUAGE = "es";
        public static string ITALIAN_LANGUAGE = "it";
        public static string DANISH_LANGUAGE = "da";
        public static string SWEDISH_LANGUAGE = "sv";
        public static string DUTCH_LANGUAGE = "nl";
    } // CLanguages class

    /// <summary>
    /// All values in this class are kept and compared as text, so "01" and "1" are different
    /// values.
    /// </summary>
    internal static class CInstallnStrings
    {
        /// <summary>
        /// Four-digit numeric strings paired by name with CLanguages. Nothing in these classes
        /// converts one form into the other.
        /// </summary>
        public static string LANGUAGE_CONSTANT_ENGLISH = "1033";
        public static string LANGUAGE_CONSTANT_GERMAN = "1031";

        //
        //constant string for French language property
        //
        public static string LANGUAGE_CONSTANT_FRENCH = "1036";
        public static string LANGUAGE_CONSTANT_SPANISH = "1034";
        public static string LANGUAGE_CONSTANT_ITALIAN = "1040";
        public static string LANGUAGE_CONSTANT_DANISH = "1030";
        public static string LANGUAGE_CONSTANT_SWEDISH = "1053";
        public static string LANGUAGE_CONSTANT_DUTCH = "1043";

        /// <summary>
        /// Yes/no options here use "01" and "00", whereas several defaults in CPDSDataStrings use
        /// "true" and "false". Code reading an option must compare against the form its source
        /// uses.
        /// </summary>
        public static string SHOWFWUOPTIONS_CONSTANT_YES = "01";
        public static string SHOWFWUOPTIONS_CONSTANT_NO = "00";

        /// <summary>
        /// Same strings as CPDSDataStrings.VALUESTRING_ALLOW_DOWNGRADE and
        /// VALUESTRING_DONT_ALLOW_DOWNGRADE. The two definitions are separate and must be changed
        /// together.
        /// </summary>
        public static string ALLOWDOWNGRADE_CONSTANT_YES = "01";
        public static string ALLOWDOWNGRADE_CONSTANT_NO = "00";

        /// <summary>
        /// Here "00" means manual start and "01" automatic, while
        /// CPDSDataStrings.DEFAULTSTRING_STARTUP_OPTION uses "true". The two start options are
        /// therefore not written the same way.
        /// </summary>
        public static string APPLICNSTART_CONSTANT_MANUAL = "00";
        public static string APPLICNSTART_CONSTANT_AUTOMATIC = "01";
    }//CInstallnStrings

} // SylaZo namespace
