/// <summary>
/// Interface for handling update requests from the UI.
/// </summary>
public interface ISimpleUpdateListener
{
    //-------------------
    //Added for SDFU download
    //-------------------
    void updateSDFUSetup(string f_hStrFileDownloadLocn);

    /// <summary>
    /// Method to ask whether this headset can be updated or not?
    /// </summary>
    /// <returns>true/false depending upon the status.</returns>
    bool canUpdateFirmware(bool f_bIsCalledFromSimpleMode);

    /// <summary>
    /// Method to update firmware of this headset pushed for a technical update.
    /// </summary>
    /// <param name="f_hStrHSName">Headset Name.</param>
    /// <param name="f_hStrHSPath">USB path of the headset.</param>
    void updateFirmwareOfThisHeadset(string f_hStrHSName, string f_hStrHSPath, bool f_boIsCallFromForcedUpgrade);

    /// <summary>
    /// Method to mark this headset for upgrade (called from advanced mode).
    /// </summary>
    /// <param name="f_bochkBoxval">true/false value indicating whether marking or unmarking is being done.</param>
    /// <param name="f_hStrComponentName">Name of the firmware update component which is requested for update.</param>
    /// <param name="f_hStrComponentPath">USB path of the firmware update component which is requested for update.</param>
    /// <returns>true/false value depending upon the status.</returns>
    bool markThisHeadsetForUpgrade(bool f_bochkBoxval, string f_hStrComponentName, string f_hStrComponentPath);

    /// <summary>
    /// Method to check whether this device is already present in the combobox list or not...
    /// </summary>
    /// <param name="f_hStrComponentPath">Device's USB path.</param>
    /// <returns>true if already present else false</returns>
    bool isDeviceAlreadyPresentInList(string f_hStrComponentPath);

    /// <summary>
    /// Method to know whether headsets are marked for upgrade or not.
    /// </summary>
    /// <returns>true if there are headsets marked for upgrade representation else false.</returns>
    bool areHeadsetsMarkedForUpgrade();

    /// <summary>
    /// Shows the release note file for the headset at the given USB path. releaseNoteWndClosed is
    /// the matching call when that window closes.
    /// </summary>
    void displayReleaseNote(string f_hStrReleaseNoteFile, string f_hStrUSBPath);

    /// <summary>
    /// To delete the release note set-up files on closing the release note.
    /// </summary>
    void releaseNoteWndClosed();

    /// <summary>
    /// Called when the software update window closes.
    /// </summary>
    void swUpdateWndClosed();

    /// <summary>
    /// Starts a check for application updates at the user's request. stopCheckingForUpdates is the
    /// call that stops checking.
    /// </summary>
    void manuallyCheckForApplicnUpdates();

    /// <summary>
    /// To update the headset image file which is displayed on the UI.
    /// </summary>
    void updateHSImageFile(string m_hStrHSModel);

    void stopCheckingForUpdates();

    /// <summary>
    /// To change the headset's custom name as per the user's instructions.
    /// </summary>
    /// <param name="f_boChangeHeadsetName">To specify whether change headset name option has been invoked.</param>
    /// <param name="f_hStrChangedHeadsetName">Headset's custom name which user wants the headset to carry.</param>
    void changeHeadsetName(bool f_boChangeHeadsetName, string f_hStrChangedHeadsetName);

    /// <summary>
    /// Method to display a warning message before upgrading BelmeTro Application and its setup.
    /// </summary>
    /// <returns>true if user wants to go ahead with upgrade else false.</returns>
    bool showWarningMessageForAplicationUpgrade();

    /// <summary>
    /// To enable or disable the update/check-again button as and when required.
    /// </summary>
    /// <param name="f_boButtonStatus">button status as specified by the caller.</param>
    void enableOrDisableUpdateSelectedButton(bool f_boButtonStatus);

    /// <summary>
    /// Tells the logic whether the application itself is selected for upgrade.
    /// </summary>
    void setApplicationSelectedForUpgradeBoolean(bool f_boStatus);

    /// <summary>
    /// Method to check whether SDFU is selected for upgrade or not.
    /// </summary>
    /// <returns>true if selected else false.</returns>
    bool isSDFUSelectedForUpgrade();

    /// <summary>
    /// Marks a device by its USB path alone. markThisHeadsetForUpgrade instead takes a name and a
    /// mark or unmark flag.
    /// </summary>
    void MarkThisDeviceForFU(string f_hStrComponentPath);
}//End of Interface : ISimpleUpdateListener
