/*
 * Gathers the keys and values for XML feature settings as public static strings, so every reader
 * and writer of that XML shares one spelling. Yes, No and None are value words, and the rest name
 * settings, softphones and media players. Several softphone entries reuse identifiers from
 * CPeltezaStrings, reached through the TortaDex import.
 */
using TortaDex;

namespace ZalveLin
{
    public static class CFeatureStrings
    {
        //MUST USE THESE STRINGS FOR XML FEATURES STRINGS. DIRECTLY CHANGING THE FEATURE STRING WILL CREATE INCONSISTENCY
        public static string FEATURE_STRING_SUPPORTED = "Yes";
        /// <summary>
        /// No is separate from None, so a feature marked No and one marked None are different
        /// values in the XML.
        /// </summary>
        public static string FEATURE_STRING_NONE_NOT_SUPPORTED = "No";
        public static string FEATURE_STRING_NONE = "None";
        /// <summary>
        /// These softphone keys take their text from CPeltezaStrings, so the XML spelling changes
        /// whenever that class changes, not here.
        /// </summary>
        public static string FEATURE_STRING_SOFTPHONE_SKYPE = CPeltezaStrings.SF_SKYPE_ID;
        public static string FEATURE_STRING_SOFTPHONE_AVAYA_IP = CPeltezaStrings.SF_AVAYA_ID;
        public static string FEATURE_STRING_SOFTPHONE_AVAYA1XC = CPeltezaStrings.SF_AVAYAONEX_ID;
        public static string FEATURE_STRING_SOFTPHONE_IBM_SAMETIME = CPeltezaStrings.SF_SAMETIME_ID;

        /// <summary>
        /// These variant keys are literals, so they do not follow CPeltezaStrings and must be kept
        /// in step by hand.
        /// </summary>
        public static string FEATURE_STRING_SOFTPHONE_AVAYA_IP_SP = "AvayaIPSP";
        public static string FEATURE_STRING_SOFTPHONE_AVAYA_IP_AGENT = "AvayaIPAgent";
        public static string FEATURE_STRING_SOFTPHONE_AVAYA1XAGENT = "Avaya1XAgent";
        public static string FEATURE_STRING_SOFTPHONE_IBM_SAMETIME_8_0_2 = "Sametime8.0.2";
        public static string FEATURE_STRING_SOFTPHONE_IBM_SAMETIME_8_5_1 = "Sametime8.5.1";
        /// <summary>
        /// This key sits after the literal group but still comes from CPeltezaStrings, so it
        /// follows that class rather than this file.
        /// </summary>
        public static string FEATURE_STRING_SOFTPHONE_CIPC = CPeltezaStrings.SF_CISCO_ID;

        /// <summary>
        /// The media player values are literals and do not come from CPeltezaStrings.
        /// </summary>
        public static string FEATURE_STRING_MEDIA_PLAYER_ITUNES = "iTunes";
        public static string FEATURE_STRING_MEDIA_PLAYER_WMP = "WindowsMediaPlayer";
        /// <summary>
        /// From here on the strings name settings rather than give values.
        /// </summary>
        public static string FEATURE_STRING_UPDATE_URL = "UpdateURL";
        public static string FEATURE_STRING_LANGUAGE = "InstallnLang";
        public static string FEATURE_STRING_RUN_AS_BACKGROUND_PROCESS = "RunInBackground";
        public static string FEATURE_STRING_ENABLE_AUTOMATIC_UPDATES = "SupportAutoUpdate";
        public static string FEATURE_STRING_LAUNCH_AT_WINDOWS_START = "StartWithWindows";
        public static string FEATURE_STRING_DISABLE_CALL_CONTROL_AS_MSOC_INSTALLED = "DisableControlForMSOC";
        public static string FEATURE_STRING_UNINSTALL_PREVIOUS_APPLICATION_VERSION = "UninstallPrevVersion";
        public static string FEATURE_STRING_PORT_NUMBER = "PortNumber";
        /// <summary>
        /// The list and item names come in plural and singular pairs: SupportedSoftphones with
        /// Softphone, and SupportedMediaPlayers with MediaPlayer.
        /// </summary>
        public static string FEATURE_STRING_APPLICATION_SUPPORT = "InstallApplication";
        public static string FEATURE_STRING_SUPPORTED_SOFTPHONES = "SupportedSoftphones";
        public static string FEATURE_STRING_SOFTPHONE = "Softphone";
        public static string FEATURE_STRING_SUPPORTED_MEDIA_PLAYERS = "SupportedMediaPlayers";
        public static string FEATURE_STRING_MEDIA_PLAYER = "MediaPlayer";

        /// <summary>
        /// These fields are static but neither readonly nor const, so any code can reassign one at
        /// run time and change every later lookup.
        /// </summary>
        public static string FEATURE_STRING_OUTPUT_FOLDER = "OutputFolder";
        public static string FEATURE_STRING_SAVE_CONFIG_AS_READONLY = "SaveConfigAsReadOnly";
        public static string FEATURE_STRING_DISPLAY_FWU_MODE_OPTIONS = "ShowFWUModeOptions";
    }
}
