//
//File:CAppUpdateStrings.cs
//
#region using directives

using System;

#endregion using directives

namespace SylaZo
{
    //
    //This class stores all App Updation related string constants and variables
    //used in this application
    //
    internal static class CAppUpdateStrings
    {
        #region App Update Related Declarations
        #region String Constants

        //
        //This string will store file name of Fenlanix Updater
        //
        public static string LANVIVO_SETUP_FILE_NAME = "Fenlanix_Updater.exe";

        //
        //This string will store file name of Fenlanix Updater at server
        //
        public static string LANVIVO_SETUP_FILE_NAME_SOURCE_NAME
            = "Fenlanix_Updater.exe";

        //
        //This string stores Tag In FenlanixUpdaterVersionInfo.XML file
        //

        public static string XMLTAG_APP_UPDATE_DATA = "Application";

        //
        //This string stores Tag In FenlanixUpdaterVersionInfo.XML file
        //

        public static string XMLTAG_APP_UPDATE_APPLICATION_NAME = "Name";

        //
        //This string stores Tag In FenlanixUpdaterVersionInfo.XML file
        //

        public static string XMLTAG_APP_UPDATE_APPLICATION_APPURL = "AppURL";

        //
        //This string stores Tag In FenlanixUpdaterVersionInfo.XML file
        //

        public static string XMLTAG_APP_UPDATE_APPLICATION_VERSION
            = "AppVersion";

        //
        //This string stores Tag In FenlanixUpdaterVersionInfo.XML file
        //

        public static string XMLTAG_APP_UPDATE_RELEASE_NOTE_URL
            = "ReleaseNote";

        //
        //This string stores Tag In FenlanixUpdaterVersionInfo.XML file
        //

        public static string XMLTAG_FW_UPDATE_HEADSET_DATA = "Headset";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //

        public static string XMLTAG_LANVIVO_APP_UPDATE_VERSION = "AppVersion";

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //

        public static string XMLTAG_LANVIVO_APP_RELEASE_NOTE_URL = "ReleaseNote";

        //
        //This string will store Registry Path of LANVIVO Configuration Dir
        //
        public static string LANVIVO_CONFIGS_REGISTRY_KEY_PATH
            = "SOFTWARE\\Fenlanix Communications\\Fenlanix Updater\\Configs";

        //
        //This string will store REGISTRY KEY to store Fenlanix Updater
        //Update Status
        //
        public static string LANVIVO_UPDATE_STATUS_REGISTRY_KEY
            = "LANVIVOUpdateStatus";

        //
        //This string will store REGISTRY Value to start Fenlanix Updater 
        //setup
        //
        public static string LANVIVO_REGVALUE_STATUS_START_SETUP = "10";

        //
        //This string will store REGISTRY Value to do nothing
        //
        public static string LANVIVO_REGVALUE_STATUS_DO_NOTHING = "00";


        //
        //LANVIVO Config Query Strings
        //

        //
        //This string will store REGISTRY string for Current Version
        //
        public static string LANVIVO_REGNAME_CURRENT_VERSION
            = "CurrentVersion";

        //
        //This string will store REGISTRY string for Installation Information
        //
        public static string LANVIVO_REGNAME_INSTALLATION_INFORMATION
            = "InstallnData";

        //
        //This string will store REGISTRY string for DestinationDirectory
        //
        public static string PELTEZA_APPLICATION_REGNAME_DESTINATION_DIRECTORY
            = "DestinationDir";


        //
        //HSU Config Query String Constants
        //

        //
        //This string will store REGISTRY string for Destination Directory
        //
        public static string LANVIVO_REGNAME_DESTINATION_DIRECTORY
            = "DestinationDir";

        //
        //This string will store Pelteza Status exe file name
        //
        public static string LANVIVO_STATUS_EXE_FILENAME
            = "SDFUUStatus.exe";

        //File name of dependent files

        //file name of PeltezaParser.dll
        //
        public static string FWU_INFO_FILE_SECOMPARSER_DLL = "PeltezaParser.dll";

        //
        //file name of TestEngine.dll
        //
        public static string FWU_INFO_FILE_TESTENGINE_DLL = "TestEngine.dll";

        //server file name for H/S version info
        //
        public static string PELTEZA_UPDATE_INFO_XML = "HeadSetupVersionInfo.xml";

        //
        //server file name for DFU files version info
        //
        public static string PELTEZA_DFU_FILES_INFO_XML = "DFUFilesInfo.xml";

        //
        //server folder name for DFU files
        //
        public static string PELTEZA_DFU_FILES_URL = "DFUFiles/";


        //
        //file name of Fenlanix Updater Version Info
        //
        public static string LANVIVO_APP_UPDATE_INFO_XML
            = "FenlanixUpdaterVersionInfo.xml";

        //
        //This string stores name of the app update service
        //
        public static string LANVIVO_UPDATE_SERVICE_NAME = "LANVIVOUpdateService";

        //
        //This string stores name of the notification app
        //
        public static string LANVIVO_NOTIFY_APP_NAME = "NotiFu";

        //
        //Feature Update Strings
        //

        //
        //This string stores Tag In ApplicationUpdateInfo.XML file
        //
        public static string XMLTAG_PATH = "Path";

        //Constants used in FWU module

        //
        //This string stores file name of required model prodcut configuration
        //file name
        //
        public static string FU_REQUIRED_MODELS_FILE_NAME
            = "fu_required_models.xml";

        //
        //This is file name of an instruction image
        //
        public static string PRESENCE_INSTARUCTION_IMAGE_FILE_NAME
            = "Presence_instruction.png";

        //
        //This is file name of an instruction image
        //
        public static string MB_PRO_INSTARUCTION_IMAGE_FILE_NAME
            = "mb_pro_instruction.png";

        //
        //This is file name of an instruction image
        //
        public static string MB_660_INSTARUCTION_IMAGE_FILE_NAME
            = "mb_660_instruction.png";

        //
        //Constants used in Auto Start configuration
        //

        //
        //This string will store REGISTRY string for Fenlanix Updator Of AppData
        //
        public static string PELTEZA_APPLICATION_REGNAME_HSU_UPDATE_URL
            = "UpdateURL";

        //
        //This string will store Name of PDS Folder Name
        //
        public static string UPDATER_PDS_FOLDER_NAME = "PDS";
      
        //
        //This will hold the HS Product Configuration directory name
        //
        public static string FIRMWARE_UPDATE_CONFIG_FOLDER_NAME
            = UPDATER_PDS_FOLDER_NAME + "\\ProductConfigs";

        //
        //This string will store REGISTRY string for HSUpdator Update Url
        //
        public static string LANVIVO_REGNAME_APP_UPDATE_URL
            = "AppUpdateURL";

        //
        //This is folder name of driver update information
        //
        public static string LANVIVO_APP_UPDATE_INFO_COMMON_FOLDER
            = "\\Fenlanix\\LANVIVOApp\\";

        //
        //This is folder name of driver update information
        //
        public static string DRIVER_UPDATE_INFO_COMMON_FOLDER = "CapricornUpdate\\";

        //
        //This is driver installer file name
        //
        public static string DRIVER_UPDATE_INSTALLER_FILE_NAME = "dpinst.exe";

        //
        //This is driver installer file name at 32 bit platform
        //
        public static string DRIVER_UPDATE_INSTALLER_FILE_NAME_32BIT = "dpinst_x86.exe";
        
        //
        //This is driver installer file name at 64 bit platform
        //
        public static string DRIVER_UPDATE_INSTALLER_FILE_NAME_64BIT = "dpinst_amd64.exe";

        /// <summary>
        /// Installer file name for the vcredist package. CAppStrings.DFU_VCREDIST_INSTALLED_STRING
        /// holds the "01" value that goes with its installation information. All fields in this
        /// class are public static but not readonly or const, so any code can reassign them at
        /// runtime, and each change is seen by every later reader. Several values are defined
        /// twice: DestinationDir appears under PELTEZA_, LANVIVO_ and HSU_ names, InstallnData
        /// appears twice, and the PeltezaParser.dll and TestEngine.dll names are also in
        /// CFWUpdateStrings in another namespace. Changing one copy does not change the others.
        /// </summary>
        public static string DFU_VCREDIST_NAME = "vcredist_2005.exe";

        //
        //This string will store Registry Path of HSU Configuration Dir
        //
        public static string HSU_CONFIGS_REGISTRY_KEY_PATH
            = "SOFTWARE\\Fenlanix Communications\\HeadSetup\\Configs";

        //
        //HSU Config Query String Constants
        //

        //
        //This string will store REGISTRY string for HSUpdator Update Url
        //
        public static string HSU_REGNAME_HSU_UPDATE_URL
            = "HSUUpdateURL";

        //
        //This string will store REGISTRY string for Installation Information
        //
        public static string HSU_REGNAME_INSTALLATION_INFORMATION
            = "InstallnData";

        //
        //This string will store REGISTRY string for DestinationDirectory
        //
        public static string HSU_REGNAME_DESTINATION_INFORMATION
            = "DestinationDir";

        //
        //name of Firmware package file name
        //
        public static string FIRMWARE_FILENAME_WITHOUT_PREFIX
            = "FWFile";

        #endregion String Constants

        #endregion App Update Related Declarations

    } // CAppUpdateStrings class
} // SylaZo namespace
