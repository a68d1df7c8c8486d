/*
 * Holds the shared file names, folder fragments, registry key paths, registry value names and XML
 * tag names that the update service combines into paths and lookups. The fields are static strings
 * that are built once and read by name.
 */
using System;

namespace SylaZo
{
    internal static class CAppUpdateStrings
    {                
        public static String SDFU_SETUP_FILE_NAME = @"Fenlanix_Updater.exe";
        public static String SDFU_SETUP_FILE_NAME_SOURCE_NAME = @"Fenlanix_Updater.exe";
        public static String XMLTAG_APP_UPDATE_DATA = "Application";
        public static String XMLTAG_APP_UPDATE_APPLICATION_NAME = "Name";
        public static String XMLTAG_APP_UPDATE_APPLICATION_APPURL = "AppURL";
        public static String XMLTAG_APP_UPDATE_APPLICATION_VERSION = "AppVersion";
        public static String XMLTAG_APP_UPDATE_RELEASE_NOTE_URL = "ReleaseNote";
        public static String XMLTAG_FW_UPDATE_HEADSET_DATA = "Headset";
        /// <summary>
        /// Relative to HKLM; the service reads and writes the status, installation information and
        /// destination directory values under this key.
        /// </summary>
        public static String SDFU_CONFIGS_REGISTRY_KEY_PATH = @"SOFTWARE\Fenlanix Communications\Fenlanix Updater\Configs";
        public static String SDFU_UPDATE_STATUS_REGISTRY_KEY = @"SDFUUpdateStatus";
        /// <summary>
        /// The service writes this value before launching the setup, and performUpdateThread runs
        /// the setup only when the stored status equals it exactly.
        /// </summary>
        public static String SDFU_REGVALUE_STATUS_START_SETUP = @"10";
        /// <summary>
        /// Written after the setup exits, so a later read of the status does not start the setup
        /// again.
        /// </summary>
        public static String SDFU_REGVALUE_STATUS_DO_NOTHING = @"00";
        public static String SDFU_REGNAME_CURRENT_VERSION = @"CurrentVersion";
        /// <summary>
        /// Same text as HSU_REGNAME_INSTALLATION_INFORMATION, so both names address one value: its
        /// first four characters give the setup language and its fifth space-separated field holds
        /// the redistributable marker.
        /// </summary>
        public static String SDFU_REGNAME_INSTALLATION_INFORMATION = "InstallnData";
        public static String PELTEZA_APPLICATION_REGNAME_DESTINATION_DIRECTORY = @"DestinationDir";
        public static String SDFU_REGNAME_DESTINATION_DIRECTORY = "DestinationDir";
        public static String SDFU_STATUS_EXE_FILENAME = @"SDFUUStatus.exe";
        public static String FWU_INFO_FILE_SECOMPARSER_DLL = @"PeltezaParser.dll";
        public static String FWU_INFO_FILE_TESTENGINE_DLL = @"TestEngine.dll";
        public static String PELTEZA_UPDATE_INFO_XML = "HeadSetupVersionInfo.xml";
        public static String PELTEZA_DFU_FILES_INFO_XML = "DFUFilesInfo.xml";
        public static String PELTEZA_DFU_FILES_URL = "DFUFiles/";
        public static String SDFU_APP_UPDATE_INFO_XML = "FenlanixUpdaterVersionInfo.xml";
        public static String XMLTAG_SDFU_APP_UPDATE_VERSION = "AppVersion";
        public static String XMLTAG_SDFU_APP_RELEASE_NOTE_URL = "ReleaseNote";
        public static String SDFU_UPDATE_SERVICE_NAME = "SDFUUpdateService";
        public static String SDFU_NOTIFY_APP_NAME = "NotiFu";
        public static String XMLTAG_PATH = "Path";
        public static String FU_REQUIRED_MODELS_FILE_NAME = "fu_required_models.xml";
        public static String PRESENCE_INSTARUCTION_IMAGE_FILE_NAME = "Presence_instruction.png";
        public static String MB_PRO_INSTARUCTION_IMAGE_FILE_NAME = "mb_pro_instruction.png";
        public static String MB_660_INSTARUCTION_IMAGE_FILE_NAME = "mb_660_instruction.png";
        public static String PELTEZA_APPLICATION_REGNAME_HSU_UPDATE_URL = @"UpdateURL";
        public static String UPDATER_PDS_FOLDER_NAME =  @"PDS";
        /// <summary>
        /// Static initializers run in textual order, so this field must stay below
        /// UPDATER_PDS_FOLDER_NAME; placed above it, the concatenation would see null and give only
        /// the "\ProductConfigs" part.
        /// </summary>
        public static String FIRMWARE_UPDATE_CONFIG_FOLDER_NAME =  UPDATER_PDS_FOLDER_NAME + @"\ProductConfigs";
        public static String SDFU_REGNAME_APP_UPDATE_URL = @"AppUpdateURL";
        /// <summary>
        /// Begins and ends with a backslash, so it fits between a GetFolderPath result, which has
        /// no trailing separator, and a following file or folder name.
        /// </summary>
        public static String SDFU_APP_UPDATE_INFO_COMMON_FOLDER = @"\Sennheiser\SDFUApp\";
        /// <summary>
        /// Ends with a backslash but does not begin with one, because it is appended after a
        /// fragment that already ends in a separator.
        /// </summary>
        public static String DRIVER_UPDATE_INFO_COMMON_FOLDER = @"CapricornUpdate\";
        public static String DRIVER_UPDATE_INSTALLER_FILE_NAME = @"dpinst.exe";
        /// <summary>
        /// The driver commands pick this or the 64-bit name below; the unsuffixed name above is not
        /// used by the service's driver path.
        /// </summary>
        public static String DRIVER_UPDATE_INSTALLER_FILE_NAME_32BIT = @"dpinst_x86.exe";
        public static String DRIVER_UPDATE_INSTALLER_FILE_NAME_64BIT = @"dpinst_amd64.exe";
        /// <summary>
        /// Run with the /Q argument by installDFUVcRedist from the driver folder under common
        /// program files.
        /// </summary>
        public static String DFU_VCREDIST_NAME = @"vcredist_2005.exe";
        /// <summary>
        /// The service reads the HSU value names below from the SDFU configs key, not from this
        /// path.
        /// </summary>
        public static String HSU_CONFIGS_REGISTRY_KEY_PATH = @"SOFTWARE\Fenlanix Communications\HeadSetup\Configs";
        public static String HSU_REGNAME_HSU_UPDATE_URL = @"HSUUpdateURL";
        public static String HSU_REGNAME_INSTALLATION_INFORMATION = "InstallnData";
        /// <summary>
        /// Read as the directory into which replaced DLLs are copied and under which the server
        /// executable is found.
        /// </summary>
        public static String HSU_REGNAME_DESTINATION_INFORMATION = "DestinationDir";
        public static String FIRMWARE_FILENAME_WITHOUT_PREFIX = "FWFile";
    }
}
