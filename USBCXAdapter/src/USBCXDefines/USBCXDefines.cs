using System.Runtime.InteropServices;

namespace USBCXDefines
{
    /// <summary>Results of the CX audio SDK calls.</summary>
    public enum _CXDEV_STATUS
    {
        CX_STATUS_OK = 0,
        CX_STATUS_INVALID_PARAM = 1,
        CX_STATUS_FILE_ERROR = 2,
        CX_STATUS_INVALID_FILE = 3,
        CX_STATUS_NO_DEVICE = 4
    }

    /// <summary>
    /// What CxMemoryPatchCheckFile reads from an S37 patch file: its data records and data bytes,
    /// the address range and the S0 header text. cbSize is 52.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct __S37_FILE
    {
        public uint cbSize;
        public uint Records;
        public uint Bytes;
        public uint StartAddress;
        public uint EndAddress;
        public fixed byte Header[32];
    }

    /// <summary>A USB-CX headset found by the SDK.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _HID_DEV_INFO
    {
        public ushort VendorID;
        public ushort ProductID;
        public fixed char DevicePath[260];
        public fixed char ProductName[128];
    }

    /// <summary>An opened USB-CX headset.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ICxAudioHidDev
    {
        public fixed char DevicePath[260];
    }

    /// <summary>Customer data kept in the headset's EEPROM.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct __CXHID_EEPROM_CUSTOM_INFO
    {
        public uint cbSize;
        public fixed char ProductString[64];
    }

    /// <summary>
    /// Called by the SDK during a patch download with the bytes written so far; returns 0 to go on.
    /// </summary>
    public unsafe delegate int patchCallbackDelegate(void* f_pWindow, uint f_nBytes, void* f_pFeedback);

    /// <summary>Messages the USB-CX adapter posts to its own window.</summary>
    public enum eComFWUpdateWindowMessages
    {
        CODE_CXADAPTER_DOWNLOADPROGRESS = 0x8100,
        CODE_CXADAPTER_VERIFY_ERROR_HANDLING_PATCH_IN_PROG,
        CODE_CXADAPTER_START_UPDATE,
        CODE_CXADAPTER_UPDATE_IS_IN_PROGRESS,
        CODE_CXADAPTER_UPDATE_SUCCESSFUL,
        CODE_CXADAPTER_UPDATE_FAILED
    }
}
