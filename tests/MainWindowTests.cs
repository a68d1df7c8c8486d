using System.Linq;
using Xunit;

namespace Tests
{
    [Collection("main program")]
    public class MainWindowTests
    {
        private readonly MainProgram m_hProgram;

        public MainWindowTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
        }

        // Job 1: the start, as Main joins it, lists the device file's headsets in simple mode.
        [Fact]
        public void StartListsTheHeadsetsOfTheDeviceFile()
        {
            // The DW headset and base answer the version read after the device arrived (10 s).
            Assert.True(m_hProgram.waitFor(() => 4 <= m_hProgram.rows().Count(r => r[0] != "Fenlanix Updater" && r[1] != "-"), 40));
            string[][] hRows = m_hProgram.rows();
            Assert.Contains(hRows, r => r[0] == "SC 660 USB" && r[1] == "2.0.0.0");
            Assert.Contains(hRows, r => r[0] == "BTD 800 USB" && r[1] == "1");
            Assert.Contains(hRows, r => r[0] == "DW Office" && r[1] == "2.0.0");
            Assert.Contains(hRows, r => r[0] == "MB Pro 2" && r[1] == "2.0.0");
            Assert.DoesNotContain(hRows, r => r[0] == "Other vendor receiver");
        }
    }
}
