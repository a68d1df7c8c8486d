// Stand-in for the Windows HID calls the feature-update part (FeatureUpdate) made through its native module:
// the HID arrival/removal notification (HidNotify) and feature reports (HidD_GetFeature). It works
// on the device file (stubs/devices): each listed DECT base station (Adapter="DW") gets a handle and
// is reported as arrived, one gone from the file as removed; feature report 0xFF40 holds in byte 3
// whether the headset is paired with its base station.
using System.Collections.Generic;
using System.Linq;

namespace DeviceStandIn
{
    public delegate void HidNotifyCallback(bool f_boArrived, int f_nHandle, string f_hStrPath, ushort f_nVid, ushort f_nPid);

    public static class CHidStandIn
    {
        private const ushort DECT_STATUS_FEATURE_ID = 0xFF40;
        private static readonly object ms_hLock = new object();
        private static readonly Dictionary<string, int> ms_hHandles = new Dictionary<string, int>();
        private static int ms_nNextHandle = 0x100;
        private static HidNotifyCallback ms_hCallback;

        // Reports every base station now listed, then each arrival and removal.
        public static void notifyInit(HidNotifyCallback f_hCallback)
        {
            lock (ms_hLock)
            {
                if (null == ms_hCallback)
                {
                    CDeviceFile.changed += scan;
                }
                ms_hCallback = f_hCallback;
            }
            scan();
        }

        private static void scan()
        {
            List<CStandInDevice> l_hlstDevices = CDeviceFile.load().Where(d => d.Adapter == "DW").ToList();
            lock (ms_hLock)
            {
                foreach (string l_hStrPath in ms_hHandles.Keys.ToList())
                {
                    if (!l_hlstDevices.Any(d => d.Path.ToLower() == l_hStrPath))
                    {
                        int l_nHandle = ms_hHandles[l_hStrPath];
                        ms_hHandles.Remove(l_hStrPath);
                        ms_hCallback(false, l_nHandle, l_hStrPath, 0, 0);
                    }
                }
                foreach (CStandInDevice l_hDev in l_hlstDevices)
                {
                    if (!ms_hHandles.ContainsKey(l_hDev.Path.ToLower()))
                    {
                        ms_hHandles[l_hDev.Path.ToLower()] = ms_nNextHandle++;
                        ms_hCallback(true, ms_hHandles[l_hDev.Path.ToLower()], l_hDev.Path,
                            System.Convert.ToUInt16(l_hDev.Vid, 16), System.Convert.ToUInt16(l_hDev.Pid, 16));
                    }
                }
            }
        }

        // Fills the feature report of the device with this handle; false when it is gone.
        public static unsafe bool getFeature(int f_nHandle, ushort f_nReportId, byte* f_pBuffer, uint f_nLength)
        {
            string l_hStrPath;
            lock (ms_hLock)
            {
                l_hStrPath = ms_hHandles.FirstOrDefault(h => h.Value == f_nHandle).Key;
            }
            CStandInDevice l_hDev = (null != l_hStrPath) ? CDeviceFile.find(l_hStrPath) : null;
            if ((null == l_hDev) || (DECT_STATUS_FEATURE_ID != f_nReportId) || (f_nLength < 4))
            {
                return false;
            }
            for (uint l_nIndex = 0; l_nIndex < f_nLength; l_nIndex++)
            {
                f_pBuffer[l_nIndex] = 0;
            }
            f_pBuffer[3] = (byte)(l_hDev.Paired ? 1 : 0);
            return true;
        }
    }
}
