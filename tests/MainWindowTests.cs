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
            Assert.True(m_hProgram.waitFor(() => 4 <= m_hProgram.rows().Count(r => r[0] != "Fenlanix Updater"), 30));
            string[][] hRows = m_hProgram.rows();
            Assert.Contains(hRows, r => r[0] == "SC 660 USB" && r[1] == "2.0.0.0");
            Assert.Contains(hRows, r => r[0] == "BTD 800 USB" && r[1] == "2.0.0");
            Assert.Contains(hRows, r => r[0] == "DW Office");
            Assert.Contains(hRows, r => r[0] == "MB Pro 2");
            Assert.DoesNotContain(hRows, r => r[0] == "Other vendor receiver");
        }
    }
}
