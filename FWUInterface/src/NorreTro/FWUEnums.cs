namespace NorreTro
{
    /// <summary>
    /// Firmware-update adapter kinds. Names that the parts use for the same adapter share a value;
    /// FirmwareAdapter in a config file holds the number.
    /// </summary>
    public enum FWUAdapter
    {
        NOT_SET = 0,
        FWU_ADAPTER_DRAGON = 1, FWU_ADAPTER_DWO = 1, DW_AP = 1, FWUADAPTER_USBHIDCLS = 1, HID_USB = 1,
        FWU_ADAPTER_CAPRICORN = 2, CAPRICORN = 2, FWUADAPTER_BT = 2, BT_ADAPTER = 2, USB_HID = 2, // USB_HID: the Capricorn row's USB dongle (FrmSimpleModeFWU)
        FWU_ADAPTER_BOSTON = 3, FWU_ADAPTER_CONNEXANT_BT = 3, FWUADAPTER_USBCXCLS = 3, EFWUA_COMRT = 3, // COMRT: the Conexant headsets (CSDFUCore.markThisHeadsetForUpgrade)
        FWU_ADAPTER_BTROM = 4, BTROM = 4, BT_ROM_ADAPTER = 4, FWUADAPTER_USBAUDCLS = 4,
        FWU_ADAPTER_RIO_3 = 5, RIO3 = 5, EFWUA_RIO3 = 5, EFWUA_RIO = 5,
        KALIMBA2 = 6, QCC_ADAPTER = 7, VOLUMIO_SPP_ADAPTER = 8, OUT_OF_BOX_RECOVERY = 9, DUMMY_ADAPTER = 10, EFWUA_COMRT_NO_ACK = 11
    }

    /// <summary>
    /// Events an adapter reports to its IFWUEventListener. The UI's FIRMWARE_* names come first
    /// (the cancel path compares the download events by their numbers 9 and 10); the adapters'
    /// names for the same outcome share its value.
    /// </summary>
    public enum FWUEvents
    {
        FIRMWARE_UPGRADE_READY = 0,
        FIRMWARE_UPGRADE_CMD_SENT = 1,
        FIRMWARE_UPGRADE_UPGRADING = 2,
        FIRMWARE_UPGRADE_SUCCESSFUL = 3, FWU_COMPLETED = 3, FW_UPDATE_SUCCESSFUL = 3, EVENT_FWU_COMPLETED = 3,
        FIRMWARE_UPGRADE_FAILED = 4, FWU_ERROR = 4, FW_UPDATE_FAILED = 4, EVENT_FWU_ERROR = 4, FWUEVENT_FAILED = 4,
        FW_UPDATE_IN_PROGRESS = 4, // USB-CX: its patch file failed the check (CUSBCXAdapter.verifyUpdate)
        FIRMWARE_VALIDATION_FAILED = 5, FW_UPDATE_ERROR_IN_FILE = 5,
        EFWUE_UPGRADE_FINISHED = 6,
        FWU_TIMEDOUT = 7,
        EVENT_FWU_NOT_STARTED = 8,
        FIRMWARE_DOWNLOAD_SUCCESSFUL = 9,
        FIRMWARE_DOWNLOAD_FAILED = 10,
        FWU_PROGRESS_MESSAGE = 11, FW_DownloadIsInProgress = 11, EVENT_FWU_PROGRESS = 11,
        FWU_VERIFY_MESSAGE = 12, FW_VerificationIsGoingOn = 12, EVENT_FWU_VERIFICATION_COMPLETED = 12,
        FWU_COMPLETED_PERCENTAGE_UPDATE = 13,
        FWU_AC_START = 14,
        FWU_COMPLETED_UNDOCKED = 15,
        FWU_HS_DETECTED_UNDOCKED = 16
    }

    /// <summary>
    /// Kinds of file handed to the download manager; it returns the number unchanged with the
    /// result, so a request name and the name its completion is handled under share a value.
    /// </summary>
    public enum DownloadFileType
    {
        NOT_INITIALIZED = 0, UNKNOWN = 0, UNKNOWN_FILE = 0,
        CONFIG_FILE = 1, DNLD_FILE_HSU_CONFIG = 1,
        CONFG_DLL_DAT = 4, HEADSET_VALIDATION_CONFIG = 4, CONFIG_FILES = 4,
        FW_VERSION_FILE = 5, FIRMWARE_BINARIES = 5, FWU_INFO_FILE = 5,
        FW_BIN_FILES = 6, FWU_IN_LOCAL_SERVER = 6,
        FW_FILE_CAP = 7, EXECUTABLE = 7, SECOMPARSER_DLL = 7,
        FW_FILE_BTROM = 8, STA_DRIVERS = 8, TE_DLL = 8,
        PELTEZA_SETUP_FILE = 9, DNLD_FILE_PELTEZA_SETUP_EXE = 9,
        DFU_INFO_FILE = 15, DFUINFO_FILE = 15,
        HS_IMAGE_FILE = 16, IMAGE_FILE = 16, HEADSET_IMAGE_FILES = 16,
        RELEASE_NOTE = 17, RELEASE_NOTES_FILE = 17,
        PRODUCT_CONFIG = 18, DownloadConfigFile = 18, SDFU_VERS_FILE = 18,
        VALID_CONFIGFILE_FOR_LOCAL_SERVER = 19,
        UPDATE_TOOL_XML = 20, APP_CONFIG_FILE = 20,
        USBCX_DRIVER1_FILE = 21, DRIVERS32BIT = 21,
        USBCX_DRIVER2_FILE = 22, DRIVERS64BIT = 22,
        DownloadFileType_ExtraFile = 23,
        SDU_DL = 24
    }

    public enum FWUUpdateErrors
    {
        FWUERROR_NONE = 0,
        FWUERROR_INVALID_FILE = 1, FWUEVT_FILE_VALIDATION_FAILED = 1,
        FWUERROR_CURRENT_FIRMWARE_VERSION = 2,
        FWUERROR_FILE_NOT_FOUND = 3,
        FWUERROR_INVALID_CONFIGURATION = 4,
        FWUERROR_DOWNGRADE_NOT_APPLICABLE = 5,
        ERROR_INVALID_PARAM = 6,
        ERROR_GENERAL = 7
    }

    /// <summary>
    /// Which parts of a device the firmware files are fetched for; the local server takes the QCC/BT
    /// image set, all of a model's files, for every adapter but Volumio's.
    /// </summary>
    public enum FWUDownloadPart
    {
        ALL = 0, HEADSET_AND_BASESTATION = 0, BothDongleAndHeadsetDownload = 0, FIRMWARE_IMAGE_QCC_BT = 0,
        HEADSET = 1, HeadsetDownload = 1,
        BASESTATION = 2, DongleDownload = 2,
        FIRMWARE_IMAGE_VOLUMIO = 4
    }

    public enum FEUEvents
    {
        FEU_NONE = 0
    }

    /// <summary>
    /// Which configuration a device runs under; the names the parts use for the same kind share a value.
    /// </summary>
    public enum FWUConfigType
    {
        NONE = 0, FWU_CONFIG_UNKNOWN = 0, FWU_TYPE_UNKONWN = 0, FFFF = 0,
        FWU_CONFIG_DEFAULT = 1, DEFAULT = 1, DEFAULT_CONFIG = 1, FCT_DEFAULT_CONFIG = 1, FWU_TYPE_DEFAULT_CONFIG_FILE = 1, VALID_IN_USE = 1,
        FWU_CONFIG_VALID = 2, VALID_CONFIG = 2, FCT_VALID_CONFIG = 2, FWU_TYPE_VALID_CONFIG_FILE = 2, FWUCFG_TYPE_CHECK_CONFIG = 2, VALID_NOT_IN_USE = 2, SERVER = 2,
        FWU_CONFIG_INVALID = 4, FWUCFG_TYPE_INVALID = 4,
        INFORM_CONFIG = 5,
        MCUB = 7
    }

    /// <summary>Kinds of element in a config file; readConfig and createElement name each kind differently.</summary>
    public enum ConfigFileElementType
    {
        FWU_ELEMENT_INVALID = 0,
        FWU_ELEMENT_SIMPLE = 1, CONFIG_FILE_ELEMENT_WITHOUT_VALUE = 1,
        FWU_ELEMENT_ELEMENT_WITH_VALUE = 2, CONFIG_FILE_ELEMENT_WITH_VALUE = 2,
        FWU_ELEMENT_LIST = 3, CONFIG_FILE_ELEMENT_WITH_LIST = 3,
        FWU_ELEMENT_DISPLAY_NODE = 4, CONFIG_FILE_MESSAGE_DETAILS = 4
    }
}
