/// <summary>
/// Interface for technical updating.
/// </summary>
public interface IFWUStatusEventListener
{
    /// <summary>
    /// event to update firmware
    /// </summary>
    bool startFirmwareUpgrade();

    /// <summary>
    /// event to get the firmware file size
    /// </summary>
    bool getFirmwareFileSize();

    /// <summary>
    /// Function to cancel Firmware Upgradation
    /// </summary>
    /// <returns>true/false</returns>
    bool cancelOngoingFirmwareUpgrade(bool f_boCancelAll, bool f_bShowAlertOnUI, int f_nFwBinDonwnLoadID, int f_eFWUpdateCurrentFWUEvent);

    int getNoOfMarkedDevices();

    int startDownladingFWBinaries();

    void stopFirmwareUpdate(int f_eAdapter);

    /// <summary>
    /// Lets callers ask whether marked headsets are being upgraded and whether cancel was chosen to
    /// stop it.
    /// </summary>
    bool isUpgradeOfMarkedHeadsetsGoingOn();

    bool isCancelOptionSelectedToStopUpgradeOfMarkedHeadsets();

    void firmwareFileNotFound();

    /// <summary>
    /// Timeouts are read per adapter, passed as an int, with separate values for upgrade and binary
    /// download.
    /// </summary>
    int getTimeOut_FWUpgrade(int f_eFWUAdapter);

    int getTimeOut_FWBinDonwload(int f_eFWUAdapter);
}
