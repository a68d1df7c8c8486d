using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace FWUInterface
{
    /// <summary>
    /// This interface is implemented by the FWU Engine and consumed by the FWU User: In FWU Dispatcher it is available through the FWUManager object (FWUMgr). 
    /// This interface should not be confused with the interface IFWUEventListener.
    /// </summary>
    public interface IFWUInterface
    {
        /// <summary>
        /// Called by the Dispatcher to tell the Engine to start Update.
        /// </summary>
        /// <param name="f_hUpdateElements">The list of FWU update elements</param>
        /// <param name="f_hlstFWFiles">The set of active FW Files that we have found</param>
        /// <param name="f_boTechUserMode">Are we in tech user mode</param>
        /// <param name="f_hStrDevicePath"></param>
        /// <returns>true if successful, else false</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool start(IDictionary<string, string> f_hUpdateElements, IDictionary<string, string> f_hlstFWFiles, 
                   [MarshalAs(UnmanagedType.U1)] bool f_boTechUserMode, string f_hStrDevicePath);

        /// <summary>
        /// Called by the Dispatcher to tell the Engine to stop
        /// </summary>
        /// <returns>true if successful, else false</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool stop();

        /// <summary>
        /// Fetches information about the Firmware.
        /// Called by the PreUpdate Engine.
        /// </summary>
        /// <param name="f_hStrDevicePath">String representation of the device path</param>
        /// <returns> hashtable with descriptions and firmware versions or null if no FWU device found </returns>
        Dictionary<string, string> getFWVersion(string f_hStrDevicePath);

        /// <summary>
        /// Fetches information about the Firmware from all devices
        /// Called by the PreUpdate Engine.
        /// </summary>
        /// <returns> hashtable with descriptions and firmware versions or null if no FWU device found </returns>
        Dictionary<string, string> getFWVersion();

        /// <summary>
        /// Retrieves the Pin from the phone - if any
        /// </summary>
        /// <returns> byte array containing the PIN from the phone if one is defined, else null</returns>
        byte[] getPIN();

        /// <summary>
        /// Ask if able to detect FW Version after inserting the device.
        /// </summary>
        /// <param name="f_hlstDevicePaths"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool initiateReadFWVersion(List<string> f_hlstDevicePaths);

        /// <summary>
        /// Turn the facility back on - because it has been disabled during DOWNLOAD.
        /// </summary>
        void enableReadFWVersion();

        /// <summary>
        /// Turn ability to retrieve version off - something happened that we don't wish to do this
        /// </summary>
        void disableReadFWVersion();

        /// <summary>
        /// Returns the number of steps of update on the latest device inserted that has due to be updated.
        /// </summary>
        /// <param name="f_hStrUSBPath"></param>
        /// <returns></returns>
        int getNumOfFWUSteps(string f_hStrUSBPath);

        /// <summary>
        /// Returns the number of steps of update on devices being updated.
        /// </summary>
        /// <returns></returns>
        int getNumOfFWUSteps();

        /// <summary>
        /// Remove the headset from connected (repaired) headset list at this device path.
        /// </summary>
        /// <param name="f_hStrPath"></param>
        void removeHeadsetAtThisPath(string f_hStrPath);

        /// <summary>
        /// To retrieve the USB path of the immediate device to the hub/system hub.
        /// Useful in while disconnecting a connected bluetooth headset from the 24 hour disconnect menu.
        /// </summary>
        /// <param name="f_hStrPath"></param>
        void retrieveUSBPathOfImmediateDevice(string f_hStrPath);

        /// <summary>
        /// Sets a hash-table to contain the Product Configuration. On Dispatcher Side: 
        /// This is new functionality for dispatcher; either we need to find this in the registry or we need to be able to be told this product 
        /// configurations per device.
        /// </summary>
        /// <param name="f_hProductConfig"> hashtable to contin the Product Configuration</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool getProductConfigurn(ref IDictionary<string, string> f_hProductConfig);

        /// <summary>
        /// Applies a new GAP code using the same update-element dictionary that start takes. It
        /// returns true on success.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool modifyGAPCode(IDictionary<string, string> f_hUpdateElements, string f_hStrNewGAPCode);

        /// <summary>
        /// Assures that the fw update mechanism switch to the given File Type. 
        /// This file would be downloaded if at any stage, the Timeout-per-sattelite occurs and FWU detects the new file.
        /// Mechanism name: Make-before-break files.
        /// e.g., The .stx_file would be downloaded when Stream Engine is about to get loaded.
        /// </summary>
        /// <param name="f_eFileType"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool startUsingFile(NorreTro.DownloadFileType f_eFileType);
        /// <summary>
        /// Counterpart to startUsingFile for the same file type. The U1 marshaling keeps the return
        /// a one-byte boolean for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool stopUsingFile(NorreTro.DownloadFileType f_eFileType);

        /// <summary>
        /// To be called when Adapter has stopped DJ-05509. For disconnecting headsets, the processAndPropagateV01Event() need not be used.
        /// </summary>
        /// <param name="f_hlstDevicePaths"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool pingHeadsetForFirmwareVersion(List<string> f_hlstDevicePaths);

        /// <summary>
        /// Check whether a upgrade file is available for a given device. Only then FWU should proceed for the phase 1 of FWU execute
        /// </summary>
        /// <param name="f_hUpdateElements">Update elements of the file that is mapped to given device</param>
        /// <returns>list of return codes of type FWUUpadateErrors</returns>
        NorreTro.FWUUpdateErrors isValidUpgradeFileAvailable(IDictionary<string, string> f_hUpdateElements);

        /// <summary>
        /// Sets downgrade attribute to the global object SEFWUCStats
        /// </summary>
        /// <param name="f_boDowngradeAccess"></param>
        void setCanDowngrade([MarshalAs(UnmanagedType.U1)] bool f_boDowngradeAccess);
    } 
    
    
}
