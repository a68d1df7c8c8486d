using System.Collections.Concurrent;
using System.IO;
using NordeTra;
using Xunit;

namespace Tests
{
    // The download manager is a singleton on the main window's thread, as in the program: the tests
    // run beside the shared main program and put its delegates back afterwards.
    [Collection("main program")]
    public class DownloadTests : System.IDisposable
    {
        private readonly BlockingCollection<object[]> m_hResults = new BlockingCollection<object[]>();
        private readonly CDownloadManager m_hManager;
        private readonly MainProgram m_hProgram;
        private readonly downloadStatusDelegate m_hStatus;
        private readonly downloadSizeDelegate m_hSize;

        public DownloadTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
            m_hManager = m_hProgram.ui(() => CDownloadManager.getInstance());
            m_hStatus = m_hManager.m_hDownloadStatus;
            m_hSize = m_hManager.downloadSize;
            m_hManager.m_hDownloadStatus = (f_boOk, f_nType, f_nID, f_hStrError) => m_hResults.Add(new object[] { f_boOk, f_nType, f_nID });
            m_hManager.downloadSize = (f_boOk, f_hStrName, f_LSize, f_hStrError) => m_hResults.Add(new object[] { f_boOk, f_hStrName, f_LSize });
        }

        public void Dispose()
        {
            m_hManager.m_hDownloadStatus = m_hStatus;
            m_hManager.downloadSize = m_hSize;
        }

        private object[] download(string f_hStrSource, string f_hStrDestination)
        {
            string strError = null;
            int nID = m_hProgram.ui(() => m_hManager.downloadThisFile(new CDownloadFileInfo(f_hStrSource, f_hStrDestination), ref strError, false, 6));
            Assert.True(0 < nID, strError);
            object[] hResult;
            do
            {
                Assert.True(m_hResults.TryTake(out hResult, 30000), "no download status arrived");
            } while (!nID.Equals(hResult[2]));
            Assert.Equal(6, hResult[1]);
            return hResult;
        }

        // The queue is started by the manager's message to its own window, so a status arriving
        // also shows that the posted message reached its WndProc.
        [Fact]
        public void FileDownloadsFromServerAndMissingFileFails()
        {
            string strDestination = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "HeadSetupVersionInfo.xml");
            Assert.True((bool)download(StandIns.Url + "HeadSetupVersionInfo.xml", strDestination)[0]);
            Assert.Contains("<Model>DW Office</Model>", File.ReadAllText(strDestination));

            Assert.False((bool)download(StandIns.Url + "NoSuchFile.xml", strDestination + ".missing")[0]);
            Assert.False(File.Exists(strDestination + ".missing"));
        }

        [Fact]
        public void DownloadSizeOfUrlAndOfLocalPath()
        {
            string strLocal = Path.Combine(StandIns.Root, "stubs", "server", "HeadSetupVersionInfo.xml");
            foreach (string strSource in new[] { StandIns.Url + "HeadSetupVersionInfo.xml", strLocal })
            {
                string strError = null;
                Assert.True(m_hProgram.ui(() => m_hManager.getDownloadSize(strSource, ref strError)), strError);
                object[] hResult;
                do
                {
                    Assert.True(m_hResults.TryTake(out hResult, 30000), "no size arrived for " + strSource);
                } while (!(hResult[1] is string) || !strSource.EndsWith(System.IO.Path.GetFileName((string)hResult[1])));
                Assert.True((bool)hResult[0]);
                Assert.True((long)hResult[2] > 100);
            }
        }
    }
}
