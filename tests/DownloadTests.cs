/*
 * These tests drive the program's download manager while keeping the program's own results
 * flowing. The constructor saves the manager's status and size callbacks and puts wrappers in
 * their place; Dispose puts the saved ones back. A test first records the download ID or file name
 * it expects in a concurrent dictionary, and then starts the request. A wrapper that finds a
 * matching key removes it and queues the result for the test; any other result goes to the saved
 * program callback. Each test then takes one result from the queue, waiting up to 30 s.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using NordeTra;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The download manager of the main program of the tests, while the program runs: the results
    /// of the tests' own downloads (and sizes) are taken here, the others still reach the program.
    /// </summary>
    [Collection("main program")]
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// Each entry is {ok, type, id} for a status or {ok, name, size} for a size, so index 2
        /// holds the ID or the size.
        /// </summary>
        private readonly BlockingCollection<object[]> m_hResults = new BlockingCollection<object[]>();
        /// <summary>
        /// A key is removed at its first status, so any later status for the same ID goes on to the
        /// program.
        /// </summary>
        private readonly ConcurrentDictionary<int, bool> m_hDictOwnIDs = new ConcurrentDictionary<int, bool>();
        /// <summary>
        /// Keyed by file name only, so two sources with the same file name are claimed by whichever
        /// size arrives first.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> m_hDictOwnSizes = new ConcurrentDictionary<string, bool>();
        private readonly MainProgram m_hProgram;
        private readonly CDownloadManager m_hManager;
        /// <summary>
        /// These are the program's callbacks: they are restored in Dispose and receive every result
        /// the tests did not claim.
        /// </summary>
        private readonly downloadStatusDelegate m_hProgramStatus;
        private readonly downloadSizeDelegate m_hProgramSize;

        public DownloadTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
            m_hManager = f_hProgram.ui(() => CDownloadManager.getInstance());
            m_hProgramStatus = m_hManager.m_hDownloadStatus;
            m_hProgramSize = m_hManager.downloadSize;
            m_hManager.m_hDownloadStatus = (f_boOk, f_nType, f_nID, f_hStrError) =>
            {
                bool boOwn;
                // TryRemove claims a result only once, even if the callback runs on several
                // threads.
                if (m_hDictOwnIDs.TryRemove(f_nID, out boOwn))
                {
                    m_hResults.Add(new object[] { f_boOk, f_nType, f_nID });
                }
                else
                {
                    m_hProgramStatus(f_boOk, f_nType, f_nID, f_hStrError);
                }
            };
            m_hManager.downloadSize = (f_boOk, f_hStrName, f_LSize, f_hStrError) =>
            {
                bool boOwn;
                if (m_hDictOwnSizes.TryRemove(f_hStrName, out boOwn))
                {
                    m_hResults.Add(new object[] { f_boOk, f_hStrName, f_LSize });
                }
                else
                {
                    m_hProgramSize(f_boOk, f_hStrName, f_LSize, f_hStrError);
                }
            };
        }

        public void Dispose()
        {
            // If these were not restored, later fixtures would still route the program's results
            // through this object's dictionaries.
            m_hManager.m_hDownloadStatus = m_hProgramStatus;
            m_hManager.downloadSize = m_hProgramSize;
        }

        private object[] download(string f_hStrSource, string f_hStrDestination)
        {
            string strError = null;
            // The ID is registered inside the same UI call that starts the download, so it is in
            // the dictionary before the manager's posted message can run on that thread and report
            // the status.
            int nID = m_hProgram.ui(() =>
            {
                int nNew = m_hManager.downloadThisFile(new CDownloadFileInfo(f_hStrSource, f_hStrDestination), ref strError, false, 6);
                m_hDictOwnIDs[nNew] = true;
                return nNew;
            });
            // A non-positive ID means the start failed, and the message filled in through ref
            // strError is shown.
            Assert.True(0 < nID, strError);
            object[] hResult;
            Assert.True(m_hResults.TryTake(out hResult, 30000), "no download status arrived");
            Assert.Equal(nID, hResult[2]);
            // The type in the status must match the 6 passed to downloadThisFile above.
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

            // A missing source must report false and leave no file at the destination.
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
                // The name is registered before the request, because the size can arrive as soon
                // as getDownloadSize runs.
                m_hDictOwnSizes[Path.GetFileName(strSource)] = true;
                // one size request at a time: the program's own may still run
                Assert.True(m_hProgram.waitFor(() => m_hManager.getDownloadSize(strSource, ref strError), 60), strSource + ": " + strError);
                object[] hResult;
                Assert.True(m_hResults.TryTake(out hResult, 30000), "no size arrived for " + strSource);
                Assert.True((bool)hResult[0]);
                Assert.True((long)hResult[2] > 100);
            }
        }
    }
}
