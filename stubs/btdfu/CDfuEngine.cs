// Stand-in for the Bluetooth DFU engine the Capricorn and BTROM adapters drive (the vendor's
// DFU and test-engine DLLs). It works on the device file (stubs/devices): a device is of the kind
// its Adapter attribute names (CAPRICORN or BTROM). A download reads the firmware file's version
// (line 1, "VERSION=<version>"), reports its progress in percent and writes that version into
// the given part of the device.
using System;
using DeviceStandIn;

namespace DfuEngine
{
    public static class CDfuEngine
    {
        public const string CAPRICORN = "CAPRICORN";
        public const string BTROM = "BTROM";
        public const int DFU_OK = 0;
        public const int DFU_ERROR_FILE = 1;
        public const int DFU_ERROR_NO_DEVICE = 2;

        // The device at the path when it is of the kind, else null.
        public static CStandInDevice findDevice(string f_hStrPath, string f_hStrKind)
        {
            CStandInDevice l_hDev = CDeviceFile.find(f_hStrPath);
            return ((null != l_hDev) && (l_hDev.Adapter == f_hStrKind)) ? l_hDev : null;
        }

        // Downloads the firmware file into the part (Dongle|Headset) of the device; blocks until done.
        public static int download(string f_hStrPath, string f_hStrPart, string f_hStrFile, Action<uint> f_hProgress)
        {
            string l_hStrVersion = CFirmwareImage.readVersion(f_hStrFile);
            if (null == l_hStrVersion)
            {
                return DFU_ERROR_FILE;
            }
            return CFirmwareImage.flash(f_hStrPath, f_hStrPart, l_hStrVersion,
                (l_nPhase, l_nPercent) => f_hProgress((uint)(l_nPhase * 100 + l_nPercent) / 3)) ? DFU_OK : DFU_ERROR_NO_DEVICE;
        }
    }
}
