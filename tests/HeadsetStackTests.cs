using System.Collections.Generic;
using System.Linq;
using BelmeTro;
using DeviceStandIn;
using RenneNex;
using Xunit;

namespace Tests
{
    [Collection("main program")]
    public class HeadsetStackTests
    {
        private readonly MainProgram m_hProgram;

        public HeadsetStackTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
        }

        // The paths of the headsets the core's HS manager (getInstance gives the one the core made) lists.
        private string[] listedPaths()
        {
            List<CHeadsetInfo> hlstHS = new List<CHeadsetInfo>();
            CHSManager.getInstance(null).updateUSBHeadsetInList(hlstHS);
            return hlstHS.Select(h => h.m_hStrUSBHSPath).OrderBy(p => p).ToArray();
        }

        // Removing a device from the file is an unplug, adding it back a plug-in: the list and the
        // main window's rows follow. The device of another VID in the file is never listed.
        [Fact]
        public void HSManagerListsTheDeviceFileAndFollowsUnplugAndPlugIn()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            string[] strSupported = hlstOriginal.Where(d => d.Vid == "0x1395").Select(d => d.Path).OrderBy(p => p).ToArray();
            string strVersion = hlstOriginal.First(d => d.Model == "SC 660 USB").HeadsetVersion;
            Assert.Contains(hlstOriginal, d => d.Vid != "0x1395");
            Assert.True(m_hProgram.waitFor(() => listedPaths().SequenceEqual(strSupported) && m_hProgram.rows().Any(r => r[0] == "SC 660 USB"), 30));
            try
            {
                CDeviceFile.save(hlstOriginal.Where(d => d.Model != "SC 660 USB").ToList());
                Assert.True(m_hProgram.waitFor(() => strSupported.Length - 1 == listedPaths().Length && !m_hProgram.rows().Any(r => r[0] == "SC 660 USB"), 30));

                CDeviceFile.save(hlstOriginal);
                Assert.True(m_hProgram.waitFor(() => listedPaths().SequenceEqual(strSupported) && m_hProgram.rows().Any(r => r[0] == "SC 660 USB" && r[1] == strVersion), 30));
            }
            finally
            {
                CDeviceFile.save(hlstOriginal);
            }
        }
    }
}
