// Stand-in for the vendor's PeltezaParser.dll (the device parser the tray monitor opens through
// PeltezaParserWrapper): it reports, on every change of the device stand-in file
// (stubs/devices), how many devices are connected and whether one of them is in upgrade (DFU) mode.
using System.Collections.Generic;
using DeviceStandIn;

namespace PeltezaParserStandIn
{
    public delegate void ConnectionCallback(int f_nConnectedDevices, bool f_boDeviceInUpdateMode);

    public static class CPeltezaParser
    {
        private static bool ms_boOpen;
        private static ConnectionCallback ms_hCallback;

        // 0 = opened
        public static int open()
        {
            if (!ms_boOpen)
            {
                CDeviceFile.changed += reportConnections;
                ms_boOpen = true;
            }
            return 0;
        }

        public static int close()
        {
            if (ms_boOpen)
            {
                CDeviceFile.changed -= reportConnections;
                ms_boOpen = false;
            }
            return 0;
        }

        // The current state is reported at once; null removes the callback.
        public static void setConnectionCallback(ConnectionCallback f_hCallback)
        {
            ms_hCallback = f_hCallback;
            reportConnections();
        }

        private static void reportConnections()
        {
            ConnectionCallback hCallback = ms_hCallback;
            if (!ms_boOpen || (null == hCallback))
            {
                return;
            }
            List<CStandInDevice> hlstDevices = CDeviceFile.load();
            hCallback(hlstDevices.Count, hlstDevices.Exists(d => d.DfuMode));
        }
    }
}
