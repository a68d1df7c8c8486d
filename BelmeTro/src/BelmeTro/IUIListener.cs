/*
 * Declares two callback contracts that carry firmware update work between the screens and the code
 * behind them. Neither interface holds state or code, so the order of calls and the meaning of
 * each call are left to whoever implements them. Each bool parameter and bool return is marked
 * MarshalAs U1, so when a call is marshaled to native code the value crosses as one byte, not the
 * four-byte Windows BOOL that is the default. Several members appear in both interfaces with
 * matching signatures.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorreTro;

namespace BelmeTro
{
    /// <summary>
    /// Requests made toward the update side, such as starting an upgrade, changing language or
    /// mode, and reading back the upgrade result lists.
    /// </summary>
    public interface ITechnicalUpdateListener
    {
        void displayAllUI();
        /// <summary>
        /// Details come as a string-keyed dictionary of object values, so an implementer must cast
        /// each value it reads.
        /// </summary>
        void startUpgrade(IDictionary<string, object> f_hlstMessageDetails, string f_hStrCurrentHeadsetModel);
        void closeApplication();
        void informLanguageChanged( string f_hStrNewLanguage );
        void informAppLaunchOptionChanged([MarshalAs(UnmanagedType.U1)]bool f_boAppLaunchOption);
        /// <summary>
        /// The language comes back through the ref argument rather than as a return value, so the
        /// caller must pass an assignable variable; IUIEventListener instead returns it as a
        /// string.
        /// </summary>
        void getCurrentLanguage( ref string f_hStrLanguage );
        [return: MarshalAs(UnmanagedType.U1)]
        bool getAppLaunchOption();
        [return: MarshalAs(UnmanagedType.U1)]
        bool getShowFWUMode();
        /// <summary>
        /// The second argument is named for the case where the changes are applied while not
        /// resuming from standby.
        /// </summary>
        void applyUIChanges(IDictionary<string, object> f_hidUIChanges, [MarshalAs(UnmanagedType.U1)] bool f_boNotResumingFromStandby);
        void changeUpdateMode([MarshalAs(UnmanagedType.U1)] bool f_boSimpleMode);
        void manuallyCheckForUpdates();
        /// <summary>
        /// Returns a NorreTro.FWUUpdateErrors value instead of a bool, so a caller can tell one
        /// failure from another when checking the directory.
        /// </summary>
        NorreTro.FWUUpdateErrors checkForValidUpgradeFile(string f_hStrDirectory);
        void startCheckForUpdate();
        [return: MarshalAs(UnmanagedType.U1)]
        bool isDowngradeAllowed();
        [return: MarshalAs(UnmanagedType.U1)]
        bool canUpdateFirmware([MarshalAs(UnmanagedType.U1)] bool f_bIsCalledFromSimpleMode);
        void updateMarkedHeadsets();
        void recoverDFUModeDevice();
        void showDFUDeviceRecoverMessage();
        void closeRecoverDFUDeviceMessage();
        /// <summary>
        /// These three getters return List&lt;string&gt; rather than a read-only view, so a caller
        /// holding the result can change it.
        /// </summary>
        List<string> getListOfFailedUpgrade();
        List<string> getListOfSuccessfulUpgrade();
        List<string> getListOfSelectedHeadsets();
        void showSelectedHeadsetsList([MarshalAs(UnmanagedType.U1)] bool f_boCalledFromUpdateLocalServer);
        /// <summary>
        /// This setter and the ones below each take a single byte-marshaled bool for one button's
        /// status.
        /// </summary>
        void SetOKbtnvariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfOKBtn);
        [return: MarshalAs(UnmanagedType.U1)]
        bool getStatusOfOkBtn();
        void setVariableOfOkBtn([MarshalAs(UnmanagedType.U1)] bool f_statusOfOKBtn);
        void setBackbtnVariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfBackBtn);
        void setNextbtnVariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfNextBtn);
        void setCancelbtnVariable([MarshalAs(UnmanagedType.U1)] bool f_statusOfCancelBtn);
        void setCancelButtonOnFirstCapricornForm([MarshalAs(UnmanagedType.U1)] bool f_statusOfCancelBtn);
        [return: MarshalAs(UnmanagedType.U1)]
        bool showWarningMessageForCapricorn();
        [return: MarshalAs(UnmanagedType.U1)]
        bool isSDFUSelectedForUpgrade();
        void updateSDFUApplication();
        [return: MarshalAs(UnmanagedType.U1)]
        bool isBluetoothHeadsetConnectedOverUSB();
        void setVariableOfYesBtn([MarshalAs(UnmanagedType.U1)] bool f_statusOfYesBtn);
        void setVariableOfNoBtn([MarshalAs(UnmanagedType.U1)] bool f_statusOfNoBtn);
        void updateDevicesInForcedUpgradeList();        
        /// <summary>
        /// Like getCurrentLanguage above, the message is written into the ref argument.
        /// </summary>
        void getUpdatesAvailableMessageString(ref string f_hStrMessage);
        List<string> getListOfUpdateAvailableHeadsets();
        void checkForUpdate([MarshalAs(UnmanagedType.U1)] bool f_boCalledFromWinMsgForCheckForUpdates);
        string getModelOfThisHSName(string f_hStrHSName);
        void showNewDeviceDetectedMessage();
        [return: MarshalAs(UnmanagedType.U1)]
        bool checkIfAnyUpgradeIsOngoing();
    }
    
    /// <summary>
    /// Requests made during a firmware upgrade, covering step counts, timeouts, marking headsets,
    /// downloads, cancel and retry.
    /// </summary>
    public interface IUIEventListener
    {
        void displayAllUI();
        /// <summary>
        /// Several members come in pairs: one takes a headset name or path, the other takes no
        /// arguments, so the bare form has to work from what the implementer already holds.
        /// </summary>
        int getNumOfFWUSteps(string f_hStrHsName, string f_hStrUSBPath);
        int getNumOfFWUSteps();
        void setNameAndAddressOfHeadsetBeingUpgraded(string f_hStrHsModelName, string f_hStrHsPath);
        void setReconnectRequiredAfterUpgrade([MarshalAs(UnmanagedType.U1)] bool f_bValue);
        [return: MarshalAs(UnmanagedType.U1)]
        bool canThisHeadsetBeUpdated(string f_hStrName, string f_StrHeadsetPath);
        int getFirmwareUpdateTimeout(string f_hStrName);
        int getFirmwareUpdateTimeout();
        void closeApplication();
        /// <summary>
        /// Despite its name, it returns an int rather than a string.
        /// </summary>
        int getAdapterNameOfValidConfig(string f_hStrHsName);
        int getAdapterNameOfValidConfig();
        [return: MarshalAs(UnmanagedType.U1)]
        bool startFirmwareUpgrade();
        [return: MarshalAs(UnmanagedType.U1)]
        bool getFirmwareFileSize();
        [return: MarshalAs(UnmanagedType.U1)]
        bool cancelOngoingFirmwareUpgrade([MarshalAs(UnmanagedType.U1)] bool f_boCancelAll, int f_nFwBinDonwnLoadID);
        int getNoOfMarkedDevices();
        [return: MarshalAs(UnmanagedType.U1)]
        bool retryOngoingFirmwareUpgrade(int f_nFwBinDonwnLoadID);
        /// <summary>
        /// Returns an int rather than a bool.
        /// </summary>
        int startDownladingFWBinaries();
        /// <summary>
        /// The adapter is passed as a plain int here and in the two timeout getters further down,
        /// while setCurrentAdapter takes NorreTro.FWUAdapter, so callers convert between the two.
        /// </summary>
        void stopFirmwareUpdate(int f_eAdapter);
        void informLanguageChanged( string f_hStrNewLanguage );
        void informAppLaunchOptionChanged([MarshalAs(UnmanagedType.U1)]bool f_boAppLaunchOption);
        /// <summary>
        /// Returns the language directly, unlike the ref form in ITechnicalUpdateListener.
        /// </summary>
        string getCurrentLanguage();
        [return: MarshalAs(UnmanagedType.U1)]
        bool getAppLaunchOption();
        [return: MarshalAs(UnmanagedType.U1)]
        bool getShowFWUMode();
        [return: MarshalAs(UnmanagedType.U1)]
        bool canUpdateFirmware([MarshalAs(UnmanagedType.U1)] bool f_bIsCalledFromSimpleMode);
        void updateFirmwareOfThisHeadset(string f_hStrHSName, string f_hStrHSPath, [MarshalAs(UnmanagedType.U1)] bool f_boIsCallFromForcedUpgrade);
        /// <summary>
        /// The first argument carries a checkbox value, so the same call serves to mark and to
        /// unmark, depending on that value; name and path identify the component.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool markThisHeadsetForUpgrade([MarshalAs(UnmanagedType.U1)] bool f_bochkBoxval, string f_hStrComponentName, string f_hStrComponentPath);
        /// <summary>
        /// The device is looked up by path alone, without a name.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool isDeviceAlreadyPresentInList(string f_hStrComponentPath);
        void updateMarkedHeadsets();
        [return: MarshalAs(UnmanagedType.U1)]
        bool isUpgradeOfMarkedHeadsetsGoingOn();
        [return: MarshalAs(UnmanagedType.U1)]
        bool isCancelOptionSelectedToStopUpgradeOfMarkedHeadsets();
        void firmwareFileNotFound();
        [return: MarshalAs(UnmanagedType.U1)]
        bool isUpgradeReqForAssociatedHeadset();
        void setUndockedStatusOfDWOHeadset([MarshalAs(UnmanagedType.U1)] bool f_boDWOHeadsetUndocked);
        List<string> getListOfSuccessfulUpgrade();
        List<string> getListOfFailedUpgrade();
        List<string> getListOfSelectedHeadsets();
        [return: MarshalAs(UnmanagedType.U1)]
        bool areHeadsetsMarkedForUpgrade();          
        void applyUIChanges(IDictionary<string, object> f_hidUIChanges, [MarshalAs(UnmanagedType.U1)] bool f_boNotResumingFromStandby);
        void startDownload();
        void stopSDFUAppUpdateDownload();
        void getDownloadFileSize();
        void enableFWRead();
        void disableFWRead();
        void changeUpdateMode([MarshalAs(UnmanagedType.U1)] bool f_boSimpleMode);
        void manuallyCheckForApplicnUpdates(); 
        void displayUpdateComponents();
        [return: MarshalAs(UnmanagedType.U1)]
        bool updateHSImageFile(string f_hStrModel);
        NorreTro.FWUUpdateErrors checkForValidUpgradeFile(string f_hStrDirectory);
        [return: MarshalAs(UnmanagedType.U1)]
        bool isDowngradeAllowed();
        int getSDFUUpgradeTimeout();
        void changeHeadsetName([MarshalAs(UnmanagedType.U1)] bool f_boChangeHeadsetName, string f_hStrChangedHeadsetName);
        void addHeadsetInFailedList(string f_hStrHSName, string f_hStrHSPath);
        /// <summary>
        /// Getter paired with the setter below; together they hold a completion flag for the
        /// marked-headsets run.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool isMarkedHeadsetsUpgradeCompleted();
        void markedHeadsetsUpgradeCompleted([MarshalAs(UnmanagedType.U1)] bool f_boStatus);
        void initUpdateOfMarkedHeadsets();
        void setPathOfBluetoothHeadsetBeingUpgraded(string f_hStrHSPath);
        void setPairedHsUpgrade([MarshalAs(UnmanagedType.U1)] bool b_PairedHSUpgradeInitiated);
        [return: MarshalAs(UnmanagedType.U1)]
        bool isBluetoothHeadsetConnectedOverUSB();
        void setCurrentAdapter(NorreTro.FWUAdapter f_eAdapter);
        void setUpgradeCancelButtonStatus([MarshalAs(UnmanagedType.U1)] bool f_boStatus);
        [return: MarshalAs(UnmanagedType.U1)]
        bool getFWUMode();
        int getTimeOut_FWUpgrade(int f_eFWUAdapter);
        int getTimeOut_FWBinDonwload(int f_eFWUAdapter);
        string getHeadsetNameBeingUpgraded();
        void setNameOfHeadsetForUpgraded(string f_hStrHsModelName);
        [return: MarshalAs(UnmanagedType.U1)]
        bool getConnectedToLocalServerStatus();
        int getNoOfConnectedDevices();
        void setSDFUBusyStatus([MarshalAs(UnmanagedType.U1)] bool f_boIsSDFUBusy);
        void updateDevicesInForcedUpgradeList();
        List<string> getListOfUpdateAvailableHeadsets();
        void checkForDeviceFirmwareUpdate([MarshalAs(UnmanagedType.U1)] bool f_boCalledFromWinMsgForCheckForUpdates);
        /// <summary>
        /// Returns a concrete Dictionary with string keys and string values instead of an interface
        /// type.
        /// </summary>
        Dictionary<string, string> getHeadsetFWVersion();
        string getModelOfThisHSName(string f_hStrHSName);
        int getNoOfNonRio3DevicesInUpgradeMode();
        void recoverDFUModeDevice();
        void showNewDeviceDetectedMessage();
        [return: MarshalAs(UnmanagedType.U1)]
        bool checkIfAnyUpgradeIsOngoing();
    }
}
