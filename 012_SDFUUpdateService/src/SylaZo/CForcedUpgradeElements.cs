namespace SylaZo
{
    /// <summary>
    /// This class holds the strings related to Forced upgrade Elements (the tray monitor's copy,
    /// 010 LANVIVOElements.cs; the options file is the one the updater and the pop-up use).
    /// </summary>
    static class CForcedUpgradeElements
    {
         public static string FU_XML_FILE_NAME = "sdfu_fu_options.xml";
         public static string FU_REQUIRED_MODELS_FILE_NAME = "fu_required_models.xml";
         public static string FU_HSU_VERSION_INFO_FILE_NAME = "HeadSetupVersionInfo.xml";
         public static string XMLTAG_FU_DEVICE_INFO_TAG = "ForcedUpgradeDevicesInfo";
         public static string XMLTAG_DEVICE = "Device";
         public static string XMLTAG_MODEL = "Model";
         public static string XMLTAG_FU_DONE = "FUDone";
         public static string XMLTAG_SELCTD_INTRVL = "SelectedDenyInterval";
         public static string XMLTAG_ELAPSED_TIME = "ElapsedTime";
         public static string XMLTAG_FU_ALL = "ForcedUpgradeAll";
    }
}
