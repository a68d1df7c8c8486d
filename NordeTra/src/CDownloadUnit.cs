/*
 * Runs one download job. The owner fills the file list with addFileToDownloadList, sets
 * m_hDownloadStatusDelegate and calls startDownload, which captures the caller's
 * SynchronizationContext and starts downloadFiles on a background thread. downloadFiles walks the
 * list through downloadFile, which maps %keyword% sources with mapPath, streams each source into a
 * .part file and moves it over the destination. getRemainingTime turns one shared deadline into
 * request timeouts and a per-chunk check. stopDownload and Dispose run on other threads and reach
 * the worker only through the volatile m_boStopped flag and the m_hRequest field, whose abort
 * makes a blocked GetResponse or read throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using RalteRia;

namespace NordeTra
{
    /// <summary>
    /// One queued download job of CDownloadManager. startDownload fetches its files in order on a
    /// worker thread, over http(s) or by copying a local or %keyword% path, within the timeout, and
    /// reports once through m_hDownloadStatusDelegate. The report is posted to the thread that
    /// called startDownload (the manager's window thread) when it has a synchronization context.
    /// </summary>
    public class CDownloadUnit : IDisposable
    {
        /// <summary>
        /// downloadFiles copies this into a local before calling it, so Dispose clearing it on
        /// another thread cannot cause a null call between the check and the invoke.
        /// </summary>
        public downloadStatusDelegate m_hDownloadStatusDelegate;

        private List<CDownloadFileInfo> m_hlstFiles;
        private int m_nFileType;
        private bool m_boIgnoreMissingFiles;
        private int m_nTimeOutInMin;
        private CLogManager m_hLogManager;
        private int m_nDownloadID;
        /// <summary>
        /// Volatile because stopDownload sets it from another thread while the worker polls it
        /// between chunks and when it builds the error text.
        /// </summary>
        private volatile bool m_boStopped;
        /// <summary>
        /// Set only while an http(s) file is in flight, so stopDownload can abort it; it is null
        /// between files and during local copies.
        /// </summary>
        private WebRequest m_hRequest;
        private SynchronizationContext m_hContext;

        public CDownloadUnit(int f_nFileType, bool f_boIgnoreMissingFiles, int f_nTimeOutInMin, CLogManager f_hLogManager, int f_nDownloadID)
        {
            m_hlstFiles = new List<CDownloadFileInfo>();
            m_nFileType = f_nFileType;
            m_boIgnoreMissingFiles = f_boIgnoreMissingFiles;
            m_nTimeOutInMin = f_nTimeOutInMin;
            m_hLogManager = f_hLogManager;
            m_nDownloadID = f_nDownloadID;
        }

        public void addFileToDownloadList(CDownloadFileInfo f_hFileDownloadInfo)
        {
            m_hlstFiles.Add(f_hFileDownloadInfo);
        }

        /// <summary>
        /// Returns true once the worker runs; its result arrives later through the delegate.
        /// </summary>
        public bool startDownload()
        {
            if (m_boStopped)
            {
                return false;
            }
            // Captured here on the calling thread, because SynchronizationContext.Current on the
            // new worker thread would be null.
            m_hContext = SynchronizationContext.Current;
            Thread t_hThread = new Thread(downloadFiles);
            t_hThread.IsBackground = true;
            t_hThread.Start();
            return true;
        }

        /// <summary>
        /// Aborts the request in progress; the unit then reports failure.
        /// </summary>
        public void stopDownload()
        {
            m_boStopped = true;
            // Copied to a local because the worker may set m_hRequest to null between the check
            // and the Abort call.
            WebRequest t_hRequest = m_hRequest;
            if (null != t_hRequest)
            {
                t_hRequest.Abort();
            }
        }

        public void Dispose()
        {
            // Cleared before stopping, so a worker that has not yet read the delegate ends without
            // reporting the failure that the abort causes.
            m_hDownloadStatusDelegate = null;
            stopDownload();
        }

        /// <summary>
        /// Succeeds when no file failed and at least one was saved; with f_boIgnoreMissingFiles a
        /// source that does not exist is skipped.
        /// </summary>
        private void downloadFiles()
        {
            int t_nSaved = 0;
            string t_hStrError = string.Empty;
            // A timeout of zero or less means no deadline, and DateTime.MaxValue marks that for
            // getRemainingTime. A timeout of 5 gives one deadline 5 minutes away, shared by all
            // files, not 5 minutes per file.
            DateTime t_hDeadline = (0 < m_nTimeOutInMin) ? DateTime.Now.AddMinutes(m_nTimeOutInMin) : DateTime.MaxValue;
            try
            {
                foreach (CDownloadFileInfo t_hFileInfo in m_hlstFiles)
                {
                    if (downloadFile(t_hFileInfo, t_hDeadline))
                    {
                        ++t_nSaved;
                    }
                }
                // Reached when the list was empty or every file was skipped as missing; that is
                // reported as failure.
                if (0 == t_nSaved)
                {
                    t_hStrError = "No file to download";
                }
            }
            catch (Exception t_hExcepn)
            {
                // Any exception ends the whole job and discards earlier successes in the report,
                // although files already moved into place stay on disk.
                t_nSaved = 0;
                // After stopDownload the abort surfaces as a WebException, or as the
                // OperationCanceledException thrown between chunks; both get one fixed text.
                t_hStrError = m_boStopped ? "Download stopped" : t_hExcepn.Message;
            }
            writeToLog("downloadFiles()", string.Format("ID {0} done: {1} {2}", m_nDownloadID, t_nSaved, t_hStrError));

            downloadStatusDelegate t_hDelegate = m_hDownloadStatusDelegate;
            if (null == t_hDelegate)
            {
                return;
            }
            if (null != m_hContext)
            {
                // Posted rather than sent, so the worker does not wait for the window thread.
                m_hContext.Post(delegate { t_hDelegate(0 < t_nSaved, m_nFileType, m_nDownloadID, t_hStrError); }, null);
            }
            else
            {
                t_hDelegate(0 < t_nSaved, m_nFileType, m_nDownloadID, t_hStrError);
            }
        }

        /// <summary>
        /// Saves one file through a ".part" file. Returns false for a missing source that is
        /// ignored; throws on any other failure, on stopDownload and when the deadline passes.
        /// </summary>
        private bool downloadFile(CDownloadFileInfo f_hFileInfo, DateTime f_hDeadline)
        {
            string t_hStrSource = mapPath(f_hFileInfo.m_hStrSourceURL);
            // The destination is replaced only after a complete copy exists; the finally deletes
            // any leftover .part file.
            string t_hStrTemp = f_hFileInfo.m_hStrDestnPath + ".part";
            Stream t_hInput = null;
            WebResponse t_hResponse = null;
            writeToLog("downloadFile()", t_hStrSource + " -> " + f_hFileInfo.m_hStrDestnPath);
            try
            {
                // The prefix check is case-sensitive. Any other source, including a mapped
                // %keyword% path, is treated as a file path.
                if (t_hStrSource.StartsWith("http://") || t_hStrSource.StartsWith("https://"))
                {
                    HttpWebRequest t_hRequest = (HttpWebRequest)WebRequest.Create(t_hStrSource);
                    t_hRequest.Proxy = WebRequest.DefaultWebProxy;
                    t_hRequest.Credentials = CredentialCache.DefaultCredentials;
                    // Each request gets only what is left of the job's deadline. This throws
                    // before the request is made if the deadline has already passed.
                    t_hRequest.Timeout = getRemainingTime(f_hDeadline);
                    t_hRequest.ReadWriteTimeout = t_hRequest.Timeout;
                    m_hRequest = t_hRequest;
                    try
                    {
                        t_hResponse = t_hRequest.GetResponse();
                    }
                    catch (WebException t_hExcepn)
                    {
                        HttpWebResponse t_hErrorResponse = t_hExcepn.Response as HttpWebResponse;
                        // Only an HTTP 404 with ignoring on is skipped. Other statuses, timeouts
                        // and aborts are rethrown and end the whole job.
                        if (m_boIgnoreMissingFiles && null != t_hErrorResponse && HttpStatusCode.NotFound == t_hErrorResponse.StatusCode)
                        {
                            writeToLog("downloadFile()", "Skipping missing file " + t_hStrSource);
                            // Closed here because t_hResponse was never set, so the finally cannot
                            // close this response.
                            t_hErrorResponse.Close();
                            return false;
                        }
                        throw;
                    }
                    t_hInput = t_hResponse.GetResponseStream();
                }
                else
                {
                    if (false == File.Exists(t_hStrSource))
                    {
                        if (m_boIgnoreMissingFiles)
                        {
                            writeToLog("downloadFile()", "Skipping missing file " + t_hStrSource);
                            return false;
                        }
                        throw new FileNotFoundException("Source File : " + t_hStrSource + " not found");
                    }
                    t_hInput = File.OpenRead(t_hStrSource);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(f_hFileInfo.m_hStrDestnPath));
                using (FileStream t_hOutput = File.Create(t_hStrTemp))
                {
                    byte[] t_abyBuffer = new byte[65536];
                    int t_nRead;
                    while (0 < (t_nRead = t_hInput.Read(t_abyBuffer, 0, t_abyBuffer.Length)))
                    {
                        // Checked only after a read returns. A read blocked on the network is
                        // ended by the abort in stopDownload instead.
                        if (m_boStopped)
                        {
                            throw new OperationCanceledException("Download stopped");
                        }
                        // Called only for its throw, so the deadline is checked once per chunk of
                        // up to 64 KB.
                        getRemainingTime(f_hDeadline);
                        t_hOutput.Write(t_abyBuffer, 0, t_nRead);
                    }
                }
                // File.Move does not overwrite, so an existing destination is deleted first.
                if (File.Exists(f_hFileInfo.m_hStrDestnPath))
                {
                    File.Delete(f_hFileInfo.m_hStrDestnPath);
                }
                File.Move(t_hStrTemp, f_hFileInfo.m_hStrDestnPath);
                return true;
            }
            finally
            {
                m_hRequest = null;
                if (null != t_hInput)
                {
                    t_hInput.Close();
                }
                if (null != t_hResponse)
                {
                    t_hResponse.Close();
                }
                // After a successful Move the .part file is gone, so this only removes partial
                // data from a failed or stopped file.
                if (File.Exists(t_hStrTemp))
                {
                    File.Delete(t_hStrTemp);
                }
            }
        }

        /// <summary>
        /// Milliseconds left until the deadline (Timeout.Infinite without one); throws once it has
        /// passed.
        /// </summary>
        private int getRemainingTime(DateTime f_hDeadline)
        {
            if (DateTime.MaxValue == f_hDeadline)
            {
                return Timeout.Infinite;
            }
            double t_dRemaining = (f_hDeadline - DateTime.Now).TotalMilliseconds;
            if (0 >= t_dRemaining)
            {
                throw new TimeoutException(string.Format("Download timed out after {0} minutes", m_nTimeOutInMin));
            }
            // A deadline 90 s away gives 90000. The Min keeps spans over int.MaxValue milliseconds
            // from overflowing the cast.
            return (int)Math.Min(t_dRemaining, int.MaxValue);
        }

        /// <summary>
        /// Replaces a leading %programdata%, %allusersprofile%, %localappdata%, %appdata%,
        /// %programfiles% or %programfiles(x86)% keyword by its folder, as
        /// CDownloadManager.getDownloadSize does.
        /// </summary>
        private static string mapPath(string f_hStrPath)
        {
            // The path is returned unchanged when it does not start with %, or has no second %, as
            // in "%appdata\x".
            if (null == f_hStrPath || !f_hStrPath.StartsWith("%") || 0 > f_hStrPath.IndexOf('%', 1))
            {
                return f_hStrPath;
            }
            // The keyword keeps both % signs. For "%AppData%\x\y.bin" it is "%AppData%", which the
            // switch matches case-insensitively, and the result is the ApplicationData folder
            // followed by "\x\y.bin".
            string t_hStrKeyword = f_hStrPath.Substring(0, f_hStrPath.IndexOf('%', 1) + 1);
            Environment.SpecialFolder t_eFolder;
            switch (t_hStrKeyword.ToLower())
            {
                case "%programdata%":
                case "%allusersprofile%":
                    t_eFolder = Environment.SpecialFolder.CommonApplicationData;
                    break;
                case "%localappdata%":
                    t_eFolder = Environment.SpecialFolder.LocalApplicationData;
                    break;
                case "%appdata%":
                    t_eFolder = Environment.SpecialFolder.ApplicationData;
                    break;
                case "%programfiles%":
                case "%programfiles(x86)%":
                    // Both keywords map to the same folder; for a 32-bit process on 64-bit Windows
                    // this folder is the x86 one.
                    t_eFolder = Environment.SpecialFolder.ProgramFiles;
                    break;
                default:
                    // Unknown keywords such as %temp% are left in the path as they are.
                    return f_hStrPath;
            }
            return Environment.GetFolderPath(t_eFolder) + f_hStrPath.Substring(t_hStrKeyword.Length);
        }

        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            if (null != m_hLogManager)
            {
                m_hLogManager.writeLog(LogTypes.Info, string.Format("CDownloadUnit::{0}: {1}", f_hStrFuncnName, f_hStrMessage));
            }
        }
    }
}
