namespace SDFUUpdateService
{
    /// <summary>
    /// Custom commands the updater (LorneDex, CAppUpdateServiceManager.executeCommand) sends to the
    /// service (OnCustomCommand); custom command codes are 128-255.
    /// </summary>
    public enum ELorneDexeCommands
    {
        SDFU_CMD_UPDATE_DOWNLOAD_SUCCESSFUL = 141,
        SDFU_CMD_UPDATE_DRIVER_64 = 142,
        SDFU_CMD_SERVICE_STOP_REQUIRED = 143,
        SDFU_CMD_INSTALL_VCREDIST = 144,
        SDFU_CMD_REG_FWUAPI = 145,
        SDFU_CMD_UPDATE_DRIVER_32 = 146,
        SDFU_CMD_UPDATE_SECOMPARSERDLL = 147,
        SDFU_CMD_UPDATE_TESTENGINEDLL = 148,
        SDFU_CMD_UPDATE_DELETE_DIRECTORY_ON_EXIT = 149
    }
}
