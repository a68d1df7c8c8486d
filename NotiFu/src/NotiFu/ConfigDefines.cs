namespace Notify_Application.ConfigDefines
{
    /// <summary>
    /// Strings of the notification app: its folders and files (the same as the updater's) and
    /// the tags of the forced upgrade options file. LANVIVO_* and SDFU_* name the same values.
    /// </summary>
    public static class CConfigDataStrings
    {
        public static string BELMETRO_APP_EXE_NAME = "LorneDex.exe";

        public static string SDFU_UPDATE_INFO_COMMON_FOLDER = "\\Fenlanix\\";
        public static string SDFU_APP_COMMON_DATA_FOLDER = "Fenlanix Updater\\";
        public static string LANVIVO_UPDATE_INFO_COMMON_FOLDER = SDFU_UPDATE_INFO_COMMON_FOLDER;
        public static string LANVIVO_APP_COMMON_DATA_FOLDER = SDFU_APP_COMMON_DATA_FOLDER;
        public static string UPDATER_PDS_FOLDER_NAME = "PDS";
        public static string PDSFILENAME = "BelmeTro.dat";
        public static string XMLTAG_LANGUAGE_USED = "Language";

        public static string LANVIVO_CONFIGS_REGISTRY_KEY_PATH = "SOFTWARE\\Fenlanix Communications\\Fenlanix Updater\\Configs";
        public static string LANVIVO_REGNAME_INSTALLATION_INFORMATION = "InstallnData";

        // Forced upgrade options (minutes, counts)
        public static string XMLTAG_FORCED_UPGRADE_POPUP_WAIT_TIME = "ForcedUpgradePopUpWaitTime";
        public static string XMLTAG_FORCED_UPGRADE_MAX_DENY_COUNT = "ForcedUpgradeMaxDenyCount";
        public static string XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT = "DenyCount";
        public static string XMLTAG_FORCED_UPGRADE_SELECTED_DENY_INTERVAL = "SelectedDenyInterval";
        public static string XMLTAG_FORCED_UPGRADE_ELAPSED_TIME = "ElapsedTime";
        public static string XMLTAG_FORCED_UPGRADE_DELAY_TIME_INTERVAL_1 = "ForcedUpgradeDelayTimeInterval1";
        public static string XMLTAG_FORCED_UPGRADE_DELAY_TIME_INTERVAL_2 = "ForcedUpgradeDelayTimeInterval2";
        public static string XMLTAG_FORCED_UPGRADE_DELAY_TIME_INTERVAL_3 = "ForcedUpgradeDelayTimeInterval3";
    }

    /// <summary>
    /// Language codes kept in the PDS file.
    /// </summary>
    public static class CLanguages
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
}
