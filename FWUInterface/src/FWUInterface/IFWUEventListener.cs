using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace FWUInterface
{
    /// <summary>
    /// This interface is implemented by the FWU Engine User (FE/Dispatcher) to get notified of the FWU events.
    /// Examples : 1. Perform operation having relevance for BT_Read_Version, if BT_Read_Version is started.
    ///            2. Perform operation to download files of FW Update if USB_Update is required.
    ///            3. Modify certain column (with FW Version) in the race-model-device table after every 4th step is over during Legacy_BT_Headset FW Update. 
    ///            etc. 
    /// This interface should not be confused with the interface IFWUInterface.
    /// </summary>
    public interface IFWUEventListener
    {
        /// <summary>
        /// This method will be called to handle FWU events
        /// </summary>
        /// <param name="f_eAdapter"></param>
        /// <param name="f_eFWUEvents"></param>
        /// <param name="f_nCurrentStepNum"></param>
        /// <param name="f_unPercentComplete"></param>
        void handleFWUEvents(NorreTro.FWUAdapter f_eAdapter, NorreTro.FWUEvents f_eFWUEvents, int f_nCurrentStepNum, uint f_unPercentComplete);

        /// <summary>
        /// Reports the firmware versions read from the headset at this device path. The dictionary
        /// maps descriptions to versions, in the same form as getFWVersion returns.
        /// </summary>
        void headsetFWVersionRead(NorreTro.FWUAdapter f_eAdapter, string f_hStrHSDevicePath, Dictionary<string, string> f_hHeadsetVersion);

        /// <summary>
        /// When FWU Update is required, On DONGLE SIDE: There should be used a similar display as now when the RACE connects to the Blue Eagle / Bayonet dongle / 3S FWU / a headset in firmware update mode via the old FW update procedure: 
        /// So a subtask "Connecting to device" (and a progress bar windmill picture) should be triggered by the getFileSignal (with file type OTDB) directly after the MS driver has detected the device (which is the signal for the RACE to first send the ACTIVATE). 
        /// In the meantime FWU will perform all steps from DETECT to before doing the DOWNLOAD of the OTDB data (while this subtask is ongoing). 
        /// The "Connecting to device" subtask should then be de-activated when the download of the OTDB data begins.
        /// </summary>
        /// <param name="f_boDispRunningProgBar"></param>
        void manageRunningProgBarInFWUDisp([MarshalAs(UnmanagedType.U1)] bool f_boDispRunningProgBar);

        /// <summary>
        /// Asks the listener to download the files of the given type. The dictionary keys and
        /// values are passed through as they come and are not checked here.
        /// </summary>
        void downloadFilesForFWU(NorreTro.DownloadFileType f_eFileType, IDictionary<string, string> f_hlstFiles);

        /// <summary>
        /// When FWU Read Version is initiated (either by Dispatcher or by the AdapterWatcherComponent), This method would be called by FWU to request Dispatcher
        /// to download the config.xml of this HS Model. 
        /// If this config.xml is locally available, do not download the config.xml again, so that this file remains in the read-only format.
        /// </summary>
        /// <param name="f_hStrHSModel"></param>
        /// <param name="f_hStrUpdateURL"></param>
        void downloadConfigForThisHSModel(string f_hStrHSModel, string f_hStrUpdateURL);

        /// <summary>
        /// Adds a connected Bluetooth headset, keyed by the USB path of the immediate device. The
        /// same path is later passed to removeThisBluetoothHeadsetFromList to take it out again, so
        /// both calls must use the same path string.
        /// </summary>
        void addThisBluetoothHeadsetInList(NorreTro.FWUAdapter f_eAdapter, string f_hStrName, string f_hStrUSBPathOfImmediateDevice, Dictionary<string, string> f_hHeadsetVersion);
        
        /// <summary>
        /// The path must match the one given to addThisBluetoothHeadsetInList, or no entry is
        /// removed.
        /// </summary>
        void removeThisBluetoothHeadsetFromList(string f_hStrUSBPathOfImmediateDevice);

        /// <summary>
        /// Called when a scan finds the connected Bluetooth set unchanged, so the listener can keep
        /// its current list instead of rebuilding it.
        /// </summary>
        void informNoChangeInBTConnectedDevices();

        /// <summary>
        /// Records the immediate-device USB path of a headset connected directly over USB. This is
        /// the same kind of path used as the key for the Bluetooth headset list.
        /// </summary>
        void setImmediateDevicePathOfUSBConnecteHeadset(string f_hStrUSBPathOfImmediateDevice);

        /// <summary>
        /// This info is needed before somebody can ask for "Disconnect Headset", because only for some headsets, it will be supported.
        /// </summary>
        /// <param name="f_hStrPath"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool isDevicePresentAtThisPath(string f_hStrPath);

        /// <summary>
        /// When the FWU Update is required, This method will be called to request the Dispatcher to download the XML config file for the HS Model that is about to be 
        /// firmware updated. If the configXML is locally available from prior RACE sessions, do not download again, as this file would be requested to be
        /// kept in the 'Read Only' mode.
        /// </summary>
        /// <param name="f_hStrHSModel"></param>
        /// <param name="f_hStrUpdateURL"></param>
        /// <param name="f_boCallFromUpdateLocalServer"></param>
        void downloadConfigForThisHeadset(string f_hStrHSModel, string f_hStrUpdateURL, [MarshalAs(UnmanagedType.U1)] bool f_boCallFromUpdateLocalServer);

        /// <summary>
        /// When the adapter watcher component detects addition or a change in a device, the FWU is requested a Read Version after a gap of 2 seconds. If this 
        /// method returns -1, it can be assumed that FWU would choose its default value. However this value of some time, which would be followed by the FWU,
        /// will be received in this call.
        /// </summary>
        /// <param name="f_eAdapter"></param>
        /// <returns></returns>
        int readVersionAfterThisDuration(NorreTro.FWUAdapter f_eAdapter);

        /// <summary>
        /// When downgrade is required. This will be notified to FWU, which upon receiving in terms of PowerLost event, while the device is in in the appl 
        /// mode, will stop the Stream Engine and will send the response event to Dispatcher. Dispatcher will ignore power offs, until this response event is
        /// received from FWU.
        /// Similarly, when Dispatcher is done with the Downgrade operation, it will set the following flag to false.
        ///
        /// </summary>
        /// <param name="f_boDowngradeAccess"></param>
        void setCanDowngrade(bool f_boDowngradeAccess);

        /// <summary>
        /// Ths SEF_DFUMODE_PLUGIN_EVENT will request dispatcher to show unplug-then-plugin notification to the end user, when dispatcher has already shown an Undocking
        /// bullon notification to the user and after some interval, the headset goes into the DFU mode.
        /// So the notification requesting to unplug-and-plug would be displayed to the user. If this API would return 0, FWU would go in a while loop to detect addition
        /// of the valid interface. Dispatcher would add a cancel button to the notification dialoguebox, upon clicking which the return value will be -2. This should 
        /// be a way for the user to breakout of while loop from FWU, when there is no way to come out of this while loop. At this point FWU should take the clean exit
        /// by sending the for.cleaning event to the adapter which was currently adapter, so that after doing the cleaning, the FWU Engine second-time looping will start.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        ///         Added on 2013august19.
        ///         ANDROSDWO-3
        /// </remarks>
        int showDeviceGoneInToDFUodeMessage();

        /// <summary>
        /// Added on 2013august19 to address DWO overcome interim undocking undockings.
        /// ANDROSDWO-3.
        /// </summary>
        /// <param name="f_boDWOHeadsetUndocked"></param>
        void setUndockedStatusOfDWOHeadset([MarshalAs(UnmanagedType.U1)] bool f_boDWOHeadsetUndocked);
    }
}
