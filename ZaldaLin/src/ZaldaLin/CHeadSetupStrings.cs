/*
 * Collects fixed text for the application: command-line switches, Windows registry key paths and
 * value names, file and folder names, softphone identifiers, message text, image extensions,
 * download path parts, file-name character forms and icon names. A few fields are composed from
 * others during static initialization, which runs in textual order. HSU_PDS_FOLDER_NAME must
 * therefore stay above SUPPORTED_MODELS_FILE_NAME and FIRMWARE_UPDATE_CONFIG_FOLDER_NAME. Moved
 * below them, it would still be null when they are built, and both would start with a bare
 * backslash.
 */
using System;

/**
 * @brief String values for all HeadSetup application related strings
 */

namespace ZaldaLin
{
    static class CHeadSetupStrings
    {
        /// <summary>
        /// Command-line switches, held with their leading hyphen.
        /// </summary>
        public static string NO_SPLASH_SCREEN_FLAG = "-nofade";

        public static string ENABLE_LOGGING_FLAG = "-enablelog";

		/// <summary>
		/// Prefix of the window class names that Windows Forms generates. A real class name has
		/// more text after the trailing dot, so this fits a prefix match, not an equality test.
		/// </summary>
		public static string APP_WINDOW_CLASS_STRING = "WindowsForms10.Window.8.app.0.";

        /// <summary>
        /// The Windows Run key, whose values name programs started at sign-in; the hive is not part
        /// of this path.
        /// </summary>
        public static string PELTEZA_APP_REGISTRY_KEY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

		public static string MULTIMEDIA_REGISTRY_KEY_PATH = "Software\\Microsoft\\Multimedia\\Audio";

		/// <summary>
		/// Value name under the multimedia audio key for the per-user Windows setting that lowers
		/// other sounds during communication.
		/// </summary>
		public static string AUDIO_PREFERENCE_KEY = "UserDuckingPreference";

        public static string PELTEZA_APP_REGISTRY_KEY = "HeadSetupApp";

        public static string PELTEZA_APP_EXE_NAME = "HeadSet_up.exe";

        public static string PELTEZA_APP_TITLE = "HeadSetup";

		public static string HSU_PDS_FOLDER_NAME = "PDS";

		/// <summary>
		/// Built at type initialization as "PDS\HSModels.dat", a relative path that still needs a
		/// base folder in front.
		/// </summary>
		public static string SUPPORTED_MODELS_FILE_NAME = HSU_PDS_FOLDER_NAME + "\\" + "HSModels.dat";

		public static string VSF_INFO_FILENAME = "VSFInfo.dat";

		public static string ACTIVE_DEVICE_INFO_FILENAME = "activeDevice.txt";

        public static string SDK_CORE_INSTALL_FOLDER_NAME = "SDKCore";

        /// <summary>
        /// Wrapped in backslashes on both sides so it can sit between a base folder and a subfolder
        /// with no extra separators.
        /// </summary>
        public static string ORGANIZATION_FOLDER_NAME = @"\" + "Fenlanix" + @"\";

        public static string FIRMWARE_UPDATE_CONFIG_FOLDER_NAME = HSU_PDS_FOLDER_NAME + @"\" + "ProductConfigs";

        public static string FIRMWARE_DEFAULT_CONFIG_FILE_NAME = "Default_config.dat";

        public static string FIRMWARE_UNKNOWN_CONFIG_FILE_NAME = "Unknown_config.dat";

        /// <summary>
        /// Default_config.dat and Unknown_config.dat also end with this suffix, so a test on the
        /// suffix alone matches them too.
        /// </summary>
        public static string FIRMWARE_VALID_CONFIG_FILE_SUFFIX = "_config.dat";

        //Watch Dog related strings
        public static string PELTEZA_HSU_WATCHDOG_REGISTRY_KEY = "HSUWatchDog";

        public static string WATCHDOG_STARTED_HSU_AFTER_UPDATE = "-startAfterUpdate";

        //MSOC Related Strings
        public static string MSOC_REGISTRY_KEY = @"SOFTWARE\Microsoft\Communicator";

        public static string MSOC_INSTALLATION_DIR_REGISTRY_KEY = "InstallationDirectory";

        //MSOL Related Strings
        public static string MSOL_REGISTRY_KEY_LYNC_13 = @"SOFTWARE\Microsoft\Office\15.0\Lync";

        //SF String ids
        public static string DEFAULT_SOFTPHONE_ID = "Softphone";

        /// <summary>
        /// "None" and "UnsupportedSF" mark no selection and an unrecognized softphone, beside the
        /// product identifiers.
        /// </summary>
        public static string SF_NONE_SELECTED_ID = "None";

        public static string SF_SKYPE_ID = "Skype";

        public static string SF_CISCO_ID = "CIPC";

        public static string SF_AVAYA_ID = "AvayaIP";

        public static string SF_SAMETIME_ID = "Sametime";

        public static string SF_AVAYAONEX_ID = "Avaya1XC";

        public static string SF_AVAYAC_ID = "AvayaC";

        public static string SF_AVAYAONEXAGENT_ID = "AvayaOneXAgentC";

        public static string SF_SHORETEL_ID = "ShoretelTelCommunicator";

        public static string SF_UNSUPPORTED_SF_ID = "UnsupportedSF";
        
        //Dialog and info message strings
        public static string BETA_VERSION_STRING = "(BETA VERSION)";

        public static string DISCLAIMER_STRING = "Disclaimer: The current version is a beta version of HeadSetup. Fenlanix Communications cannot guarantee full functionality. Please check www.vendor.example/headsetup for the latest full released version.";

        //Image Format Strings
        public static string BMP_FORMAT_STRING = ".bmp";

        public static string JPG_FORMAT_STRING = ".jpg";

        public static string JPEG_FORMAT_STRING = ".jpeg";

        public static string PNG_FORMAT_STRING = ".png";

        public static string HELP_FILE_REL_PATH_STRING = "Docs";

        /// <summary>
        /// Starts with a backslash so it can be appended directly to a folder path;
        /// HELP_FILE_REL_PATH_STRING has none.
        /// </summary>
        public static string IMAGES_PATH_STRING = @"\Images";

        //HSU update web site folder strings
        public static string HSU_UPDATE_DOWNLOAD_URL_PART_FILE = "/$File";

        public static string HSU_UPDATE_DOWNLOAD_URL_PART_UPDATE_FILE = "/update/$File";

        public static string HSU_UPDATE_DOWNLOAD_URL_PART_IMAGE_FILE = "/images/$File";

        //File Name strings
        public static string FILE_NAME_PART_SPACE = " ";

        public static string FILE_NAME_PART_SPACE_AT_SERVER = "_";

        public static string FILE_NAME_PART_HYPHEN = "-";

        public static string FILE_NAME_PART_HYPHEN_AT_SERVER = "___";

        public static string FILE_NAME_PART_UNDERSCORE = "_";

        public static string FILE_NAME_PART_UNDERSCORE_AT_SERVER = "__";

        //Icon names
        public static string SYSTRAY_HS_IDLE_ICON_STRING = "NoCall.ico";

        public static string SYSTRAY_HS_IN_USE_ICON_STRING = "ActiveCall.ico";

        public static string SYSTRAY_HS_MUTED_ICON_STRING = "Muted.ico";

        public static string SYSTRAY_HS_NOT_CONNECTED_ICON_STRING = "DetectedConnected.ico";

        public static string SYSTRAY_NO_LOGGED_SOFTPHONE_ICON_STRING = "GreyIcon.ico";

        public static string NO_HEADSET_CONNECTED_IMAGE_NAME_STRING = "NoHeadsetSelected.png";

        public static string SKYPE_ICON_NAME_STRING = "Skype.ico";

        public static string AIM_ICON_NAME_STRING = "aim.ico";

        public static string AVAYA_ICON_NAME_STRING = "avaya.ico";

        public static string AVAYA_ONEX_ICON_NAME_STRING = "AvayaoneX.ico";

        public static string SAMETIME_ICON_NAME_STRING = "Sametime.ico";

        public static string CISCO_ICON_NAME_STRING = "Cisco.ico";

        public static string SHORETEL_ICON_NAME_STRING = "Shoretel.ico";

        public static string AUDIO_MODE_ON_ICON_NAME_STRING = "HEADSET_ON.ico";

        public static string AUDIO_MODE_OFF_ICON_NAME_STRING = "HEADSET_OFF.ico";

        public static string HEADSETUP_APPLICATION_IMAGE_STRING = "HeadSetup.ico";

        public static string DEFAULT_FENLANIX_HEADSET_IMAGE_STRING = "AldeZa_S.png";
    }
}
