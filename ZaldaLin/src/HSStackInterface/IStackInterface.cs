/*
 * Declares the operations a headset stack component offers: void methods take configuration and an
 * event listener, while headset operations return an int, and headset lists are passed in as List
 * arguments that the caller owns.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using RenneNex;

namespace HSStackInterface
{
    public interface IStackInterface
    {
        int getDiscoveredHeadsetList(List<CHeadsetInfo> f_hlstHSList);
        int connectHeadset(CHeadsetInfo f_hHeadset);
        int disconnectHeadset();
        int discoverHeadset();
        int getName(byte[] f_hbBDAddress);
        int pairHeadset(CHeadsetInfo f_hHeadset);
        int unpairHeadset(CHeadsetInfo f_hHeadset);
        int getPairedHeadsetList(List<CHeadsetInfo> f_hlstHSList);
        void setPresentDevices(int f_nPresentDevices);
        /// <summary>
        /// The U1 attribute marshals this bool as one byte whenever the call crosses into or out of
        /// unmanaged code.
        /// </summary>
        void informDeviceInUpdateMode([MarshalAs(UnmanagedType.U1)] bool f_boDeviceInUpdateMode);
        int isHostDevicePresent();
        void setEventListener(IHSEventListener f_hEventListener);
        void setSupportedModels(List<string> f_hlstModels);
        void setBluetoothPasskey(string f_hStrBTPasskey);
        void setSupportedHSVID(List<string> f_hlstStrVIDSupportedHS);
        void enableCheckForUSBUsagePages();
        void setAudioModeSupportedDevices(List<string> f_hlstStrHSModels);
    }
}
