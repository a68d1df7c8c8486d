// Stand-in for the firmware images the vendors' update SDKs flash into a headset. The update
// server's stand-in images (stubs/server) carry their version as text: line 1 of a .fwu/.dfu file
// reads "VERSION=<version>", an .s37 patch holds the same text in its S0 header record. Flashing
// takes a few seconds, reports check, write and verify progress in steps and then writes that
// version into the device file; a flash stopped on the way writes nothing.
using System;
using System.IO;
using System.Threading;

namespace DeviceStandIn
{
    public static class CFirmwareImage
    {
        private const string VERSION_TAG = "VERSION=";

        // How long a flash of one part takes, in milliseconds.
        public const int FLASH_TIME_MS = 3000;

        // The version a "VERSION=<version>" text names (dotted, or one number as the BTROM devices'),
        // or null when it names none.
        public static string parseVersion(string f_hStrText)
        {
            Version l_hVersion;
            if ((null == f_hStrText) || !f_hStrText.StartsWith(VERSION_TAG)
                || !Version.TryParse(f_hStrText.Substring(VERSION_TAG.Length).Trim() + (f_hStrText.Contains(".") ? "" : ".0"), out l_hVersion))
            {
                return null;
            }
            return f_hStrText.Substring(VERSION_TAG.Length).Trim();
        }

        // The version a firmware file carries on line 1, or null when the file is missing or corrupt.
        public static string readVersion(string f_hStrFile)
        {
            if (string.IsNullOrEmpty(f_hStrFile) || !File.Exists(f_hStrFile))
            {
                return null;
            }
            using (StreamReader l_hReader = new StreamReader(f_hStrFile))
            {
                return parseVersion(l_hReader.ReadLine());
            }
        }

        // Writes the version into the device's part (Headset|Base|Dongle), reporting phase 0 check,
        // 1 write, 2 verify with their percent; false, writing nothing, when the device is gone
        // meanwhile or f_hStopped tells that the flash was stopped.
        public static bool flash(string f_hStrPath, string f_hStrPart, string f_hStrVersion, Action<int, uint> f_hProgress, Func<bool> f_hStopped)
        {
            for (int l_nPhase = 0; l_nPhase < 3; l_nPhase++)
            {
                for (uint l_nPercent = 0; l_nPercent <= 100; l_nPercent += 25)
                {
                    if ((null == CDeviceFile.find(f_hStrPath)) || f_hStopped())
                    {
                        return false;
                    }
                    f_hProgress(l_nPhase, l_nPercent);
                    Thread.Sleep(FLASH_TIME_MS / 15);
                }
            }
            return CDeviceFile.setVersion(f_hStrPath, f_hStrPart, f_hStrVersion);
        }
    }
}
