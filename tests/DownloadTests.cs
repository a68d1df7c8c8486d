using System.Collections.Concurrent;
using System.IO;
using NordeTra;
using Xunit;

namespace Tests
{
    [Collection("stand-ins")]
    public class DownloadTests
    {
        private readonly BlockingCollection<object[]> m_hResults = new BlockingCollection<object[]>();
        private readonly CDownloadManager m_hManager;

        public DownloadTests(StandIns f_hStandIns)
        {
            m_hManager = UiThread.invoke(() => CDownloadManager.getInstance());
            m_hManager.m_hDownloadStatus = (f_boOk, f_nType, f_nID, f_hStrError) => m_hResults.Add(new object[] { f_boOk, f_nType, f_nID });
            m_hManager.downloadSize = (f_boOk, f_hStrName, f_LSize, f_hStrError) => m_hResults.Add(new object[] { f_boOk, f_hStrName, f_LSize });
        }

        private object[] download(string f_hStrSource, string f_hStrDestination)
        {
            string strError = null;
            int nID = UiThread.invoke(() => m_hManager.downloadThisFile(new CDownloadFileInfo(f_hStrSource, f_hStrDestination), ref strError, false, 6));
            Assert.True(0 < nID, strError);
            object[] hResult;
            Assert.True(m_hResults.TryTake(out hResult, 30000), "no download status arrived");
            Assert.Equal(nID, hResult[2]);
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
                Assert.True(UiThread.invoke(() => m_hManager.getDownloadSize(strSource, ref strError)), strError);
                object[] hResult;
                Assert.True(m_hResults.TryTake(out hResult, 30000), "no size arrived for " + strSource);
                Assert.True((bool)hResult[0]);
                Assert.True((long)hResult[2] > 100);
            }
        }
    }
}
