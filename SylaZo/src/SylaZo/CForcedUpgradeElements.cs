/*
 * Holds the forced-upgrade file names, the XML element names of those files, a zero parser result
 * code and two name prefixes as plain literals. There is no logic; the fields are neither const
 * nor readonly, so each keeps its listed value unless some code assigns it.
 */
namespace SylaZo
{
    /// <summary>
    /// This class holds the strings related to Forced upgrade Elements
    /// </summary>
    static class CForcedUpgradeElements
    {
         /// <summary>
         /// Zero is the parser's success value.
         /// </summary>
         public static int SECOMPARSER_OK = 0;
         public static string FU_XML_FILE_NAME = "sdfu_fu_options.xml";
         /// <summary>
         /// Only a bare file name, with no folder.
         /// </summary>
         public static string FU_REQUIRED_MODELS_FILE_NAME = "fu_required_models.xml";
         /// <summary>
         /// Same file name as CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML. Both must change together.
         /// </summary>
         public static string FU_HSU_VERSION_INFO_FILE_NAME = "HeadSetupVersionInfo.xml";
         public static string XMLTAG_FU_DEVICE_INFO_TAG = "ForcedUpgradeDevicesInfo";
         public static string XMLTAG_DEVICE = "Device";
         public static string XMLTAG_MODEL = "Model";
         public static string XMLTAG_PATH = "Path";
         public static string XMLTAG_FU_DONE = "FUDone";
         public static string XMLTAG_DENY_COUNT = "DenyCount";
         public static string XMLTAG_SELCTD_INTRVL = "SelectedDenyInterval";
         public static string XMLTAG_ELAPSED_TIME = "ElapsedTime";
         public static string XMLTAG_LANVIVO_VERSION = "LANVIVOVersion";
         public static string XMLTAG_FU_ALL = "ForcedUpgradeAll";
         public static string XMLTAG_UPGRADE_CHECK_DURATION = "AutoUpgradeCheckDuration";
         public static string XMLTAG_ELAPSED_UPGRADE_CHECK_DURATION = "ElapsedAutoUpgradeCheckDuration";
         /// <summary>
         /// The literal is lower case.
         /// </summary>
         public static string BLUETOOTH_DONGLE_PREFIX = "fenlanix btd";
         /// <summary>
         /// Begins with a fixed text and ends in "@@".
         /// </summary>
         public static string BLUETOOTH_DEVICE_PATH_PREFIX = "Bluetooth_Headset@@";
         public static string XMLTAG_MAX_DENY_COUNT = "ForcedUpgradeMaxDenyCount";
         public static string XMLTAG_DELAY_INTERVAL3 = "ForcedUpgradeDelayTimeInterval3";

    }
}
