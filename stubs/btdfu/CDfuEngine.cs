// Stand-in for the Bluetooth DFU engine the Capricorn and BTROM adapters drive (the vendor's
// DFU and test-engine DLLs). It works on the device file (stubs/devices): a device is of the kind
// its Adapter attribute names (CAPRICORN or BTROM). A download reads the firmware file's version
// (line 1, "VERSION=<version>"), reports its progress in percent and writes that version into
// the given part of the device; an abort ends it before, writing nothing.
using System;
using System.Collections.Generic;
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
        public const int DFU_ABORTED = 3;

        // Paths of the devices whose download was aborted.
        private static readonly HashSet<string> ms_hSetOfAborted = new HashSet<string>();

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
            lock (ms_hSetOfAborted)
            {
                ms_hSetOfAborted.Remove(f_hStrPath);
            }
            if (null == l_hStrVersion)
            {
                return DFU_ERROR_FILE;
            }
            if (CFirmwareImage.flash(f_hStrPath, f_hStrPart, l_hStrVersion,
                (l_nPhase, l_nPercent) => f_hProgress((uint)(l_nPhase * 100 + l_nPercent) / 3), () => isAborted(f_hStrPath)))
            {
                return DFU_OK;
            }
            return isAborted(f_hStrPath) ? DFU_ABORTED : DFU_ERROR_NO_DEVICE;
        }

        // Ends the download running into the device at the path: it returns DFU_ABORTED.
        public static void abort(string f_hStrPath)
        {
            lock (ms_hSetOfAborted)
            {
                ms_hSetOfAborted.Add(f_hStrPath);
            }
        }

        private static bool isAborted(string f_hStrPath)
        {
            lock (ms_hSetOfAborted)
            {
                return ms_hSetOfAborted.Contains(f_hStrPath);
            }
        }
    }
}
