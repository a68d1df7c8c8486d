using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    [Collection("stand-ins")]
    public class MessageTests
    {
        public MessageTests(StandIns f_hStandIns)
        {
        }

        // The main window's Exit broadcasts the registered "exitBGApp" to every top-level window;
        // the tray monitor, a second process, ends on it.
        [Fact]
        public void BroadcastExitMessageEndsTheTrayMonitor()
        {
            int nFirst = 0, nSecond = 0;
            Assert.True(CWindowMessages.registerWindowsMessage("exitBGApp", ref nFirst));
            CWindowMessages.registerWindowsMessage("exitBGApp", ref nSecond);
            Assert.Equal(nFirst, nSecond);

            // Started as stubs/run.sh does: mono under the program's name, from bin/.
            string strBin = Path.Combine(StandIns.Root, "bin");
            Process.Start("ln", "-f \"" + Process.GetCurrentProcess().MainModule.FileName + "\" \"" + Path.Combine(strBin, "monitorSDFU") + "\"").WaitForExit();
            ProcessStartInfo hInfo = new ProcessStartInfo(Path.Combine(strBin, "monitorSDFU"), "monitorSDFU.exe") { WorkingDirectory = strBin, UseShellExecute = false };
            Process hMonitor = Process.Start(hInfo);
            try
            {
                Assert.False(hMonitor.WaitForExit(3000), "the tray monitor ended by itself");
                // A message sent before the monitor's window exists is lost, so it is sent again
                // until the monitor ends.
                for (int nTry = 0; nTry < 30 && !hMonitor.WaitForExit(1000); nTry++)
                {
                    Module1.SendNotifyMessageW(0xffff, (uint)nFirst, 0, 0);
                }
                Assert.True(hMonitor.HasExited, "the tray monitor did not end on the broadcast");
                Assert.Equal(0, hMonitor.ExitCode);
            }
            finally
            {
                if (!hMonitor.HasExited)
                {
                    hMonitor.Kill();
                }
            }
        }
    }
}
