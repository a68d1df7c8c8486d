/*
 * Runs a hidden Windows Forms window as a single-instance download queue and as a probe for file
 * sizes. Download requests wrap one or more CDownloadFileInfo entries in a CDownloadUnit, append
 * it under a lock to a shared list and post a private message to the window. WndProc then starts
 * the first queued unit when none is running, and each unit's completion clears the running flag,
 * posts the message again and forwards the result to m_hDownloadStatus, so units start one at a
 * time in the order they were queued. Size queries first check that a URL answers OK, or that a
 * local path exists after a leading %folder% keyword is expanded. They then send an asynchronous
 * HEAD request whose callback adds up Content-Length and, for a list of files, chains the next
 * request before reporting one total through downloadSize. The window handle is created in the
 * private constructor, so that thread must keep pumping messages for queued downloads to start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using RalteRia;
using System.Collections.Generic;

namespace NordeTra
{
	/// <summary>
	/// The Form is used for its window handle and message loop; getInstance hands out the one
	/// instance built by the private constructor.
	/// </summary>
	public class CDownloadManager : System.Windows.Forms.Form
	{
        private System.ComponentModel.Container components;

        /// <summary>
        /// Units waiting to start. Both add paths and startDownload take a Monitor lock on this
        /// list, and startDownload removes a unit as soon as it has started it, so a running unit
        /// is no longer here.
        /// </summary>
        private List<CDownloadUnit> m_hlstDownloadUnit;
        /// <summary>
        /// Timeout in minutes, ten by default, handed to each CDownloadUnit when it is built, so a
        /// change affects only units created afterwards.
        /// </summary>
        private int m_nDownloadTimeOutInMin;
        /// <summary>
        /// Handle of this window, the target of every WM_START_DOWNLOAD post.
        /// </summary>
        private static IntPtr ms_hHwndThisWindow;
        /// <summary>
        /// True from the moment WndProc starts a unit until that unit reports completion or fails
        /// to start; while it is set, further start messages are only logged.
        /// </summary>
        private bool m_boDownloading;
        private static IntPtr ms_hCallerWndHandle;
        /// <summary>
        /// The one HEAD request in flight; getDownloadSize refuses a new query while this is
        /// non-null, and the callback clears it.
        /// </summary>
        private WebRequest m_hSizeRequest;
        private const string HEADER_DEFN_FOR_LENGTH = "HEAD";            /* Prepare to get header only instead of complete file*/
        /// <summary>
        /// Private message id this window posts to itself to ask WndProc to start the next queued
        /// unit.
        /// </summary>
        private const int WM_START_DOWNLOAD = 2225;

        /// <summary>
        /// Receives each unit's result as success, file type, download ID and error text, after the
        /// queue has already been told to move on.
        /// </summary>
        public downloadStatusDelegate m_hDownloadStatus;
        /// <summary>
        /// Raised once per size query, single or multi-file, with success, the last file name seen,
        /// the accumulated byte total and error text.
        /// </summary>
        public downloadSizeDelegate downloadSize;

        private int m_nNextDownloadFileIndex;
        /// <summary>
        /// Files of a multi-file size query; m_nNextFileIndex points at the next one to request,
        /// and both are reset, the index to -1, when the chain ends.
        /// </summary>
        private List<string> m_hlstFiles;
        private bool m_boFilesRemaining;
        private int m_nNextFileIndex;
        /// <summary>
        /// Running sum of Content-Length values; set to zero at the start of a new query and on any
        /// failure.
        /// </summary>
        private long m_LTotalFileSize;
        /// <summary>
        /// While true, the single-query resets of m_LTotalFileSize are skipped so replies add up
        /// across the list.
        /// </summary>
        private bool m_boGettingSizeOfMultipleFiles;

        /// <summary>
        /// Shared by every instance; created in the constructor and disposed by
        /// clearInstanceResources, after which writeToLog writes nothing.
        /// </summary>
        private static RalteRia.CLogManager ms_hLogManager;
        private static CDownloadManager m_hActiveInstance;
        /// <summary>
        /// Next ID to hand out; it starts at 1 and goes up by one each time a unit is constructed,
        /// even if adding its files then throws.
        /// </summary>
        private static int ms_nDownloadID;

        /// <summary>
        /// PostMessage queues the message for the window's thread and returns at once, so a start
        /// is deferred to WndProc instead of running inside the caller.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessageW")]
        private static extern bool PostMessage(IntPtr f_hHwnd, uint f_nMsg, IntPtr f_hWParam, IntPtr f_hLParam);

		#region Interface impl

        protected override void Dispose(bool f_boDisposing)
        {
            // Managed cleanup runs only on an explicit Dispose; base.Dispose is reached in both
            // branches, and through the finally even when clearing resources throws.
            if (f_boDisposing)
            {
                try
                {
                    // Logged before clearInstanceResources, because that call disposes the shared
                    // log manager and silences writeToLog from then on.
                    writeToLog("~CDownloadManager()", " ");

                    this.clearInstanceResources();

                    if( components != null )
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
		}

        /// <summary>
        /// Disposes every queued unit, then any pending HEAD request, then the shared log manager;
        /// each field is nulled so a second call skips it.
        /// </summary>
        public void clearInstanceResources()
        {
            writeToLog("clearInstanceResources()", "Start");
            if (null != m_hlstDownloadUnit)
            {
                foreach (var t_hDownloadUnit in m_hlstDownloadUnit)
                {
                    if(null != t_hDownloadUnit)
                    {
                        t_hDownloadUnit.Dispose();
                    }
                }
                IDisposable t_hDisposableList = m_hlstDownloadUnit as IDisposable;
                if (null != t_hDisposableList)
                {
                    t_hDisposableList.Dispose();
                }
                m_hlstDownloadUnit = null;
            }
            // Copied into a local so the null test and the dispose both act on the same object,
            // even if the callback clears the field in between.
            WebRequest t_hSizeRequest = m_hSizeRequest;
            if (null != t_hSizeRequest)
            {
                IDisposable t_hDisposableRequest = t_hSizeRequest as IDisposable;
                if (null != t_hDisposableRequest)
                {
                    t_hDisposableRequest.Dispose();
                }
                m_hSizeRequest = null;
            }
            writeToLog("clearInstanceResources()", "End");

            // The log manager goes last so the End message above is still written.
            if (null != ms_hLogManager)
            {
                ms_hLogManager.Dispose();
                ms_hLogManager = null;
            }
        }

        /// <summary>
        /// Creates the instance, and with it the window and the log, on the first call; the thread
        /// making that call becomes the window's thread.
        /// </summary>
        public static CDownloadManager getInstance()
        {
            if(null == m_hActiveInstance)
            {
                m_hActiveInstance = new CDownloadManager();
            }
            return m_hActiveInstance;
        }

        /// <summary>
        /// Returns true only when the URL passed the checks and an asynchronous HEAD request was
        /// placed; the size itself arrives later through downloadSize. f_hStrException is written
        /// only when an exception is caught, while other failures are reported through the log
        /// alone.
        /// </summary>
        public bool getDownloadSize(string f_hStrURL, ref string f_hStrException)
        {
            bool t_boSuccess = true;

            string t_hStrExcepn = null;

            writeToLog("getDownloadSize()", "Start");

            // Null or empty input returns false without touching the shared query state.
            if (true == string.IsNullOrEmpty(f_hStrURL))
            {
                writeToLog("getDownloadSize()", "Error reading parameters");
                return false;
            }

            HttpWebRequest t_hRequest = null;
            HttpWebResponse t_hResponse = null;
            try
            {
                // t_boSuccess is still true here, so each comparison just tests whether the URL
                // starts with the scheme.
                if (t_boSuccess == f_hStrURL.StartsWith("http://") || t_boSuccess == f_hStrURL.StartsWith("https://"))
                {
                    // A full GET through the default proxy, with the user's default credentials,
                    // checks that the server answers OK before the HEAD request below is placed;
                    // the finally disposes the response.
                    t_hRequest = (HttpWebRequest)HttpWebRequest.Create(f_hStrURL);
                    t_hRequest.Proxy = WebRequest.DefaultWebProxy;
                    t_hRequest.Credentials = CredentialCache.DefaultCredentials;
                    t_hRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    t_hResponse = (HttpWebResponse)t_hRequest.GetResponse();
                    if (t_hResponse.StatusCode != HttpStatusCode.OK)
                    {
                        writeToLog("NordeTra::CDownloadManager::getDownloadSize",
                            "Error - File:" + f_hStrURL + ", " + "Status Code: " + Convert.ToString((int)(t_hResponse.StatusCode)));
                        return false;
                    }
                }
                else
                {
                    // A leading %keyword% is swapped for a known folder. Example: for
                    // "%AppData%\x.txt" the text after the first % is "AppData%\x.txt", whose %
                    // sits at index 7, so the keyword is the first 9 characters, "%AppData%",
                    // matched in lower case and replaced by the roaming application data folder.
                    if(f_hStrURL.StartsWith("%"))
                    {
                        String t_hStrFileName = f_hStrURL.Substring(1);

                        int t_nindexOfPercent = t_hStrFileName.IndexOf(("%"));
                        // Without a second % the index is -1 and the keyword is just the leading
                        // %. A keyword outside the list below maps to an empty string, so Replace
                        // removes its occurrences from the path.
                        string t_hStrKeyword = f_hStrURL.Substring(0, t_nindexOfPercent + 2);
                        string t_hStrMapPath = null;
                        if (String.IsNullOrEmpty(t_hStrKeyword) == false)
                        {
                            String t_hStrLocalKeyword = t_hStrKeyword.ToLower();
                            t_hStrMapPath = "";
                            if (t_hStrLocalKeyword == "%programdata%" || t_hStrLocalKeyword == "%allusersprofile%")
                            {
                                t_hStrMapPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                            }
                            else if (t_hStrLocalKeyword == "%localappdata%")
                            {
                                t_hStrMapPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                            }
                            else if (t_hStrLocalKeyword == "%appdata%")
                            {
                                t_hStrMapPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                            }
                            else if (t_hStrLocalKeyword == "%programfiles%" || t_hStrLocalKeyword == "%programfiles(x86)%")
                            {
                                t_hStrMapPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                            }

                            // Every occurrence of the keyword, in its original casing, is
                            // replaced, and the expanded path is what the existence check and the
                            // HEAD request below use.
                            f_hStrURL = f_hStrURL.Replace(t_hStrKeyword, t_hStrMapPath);
                        }
                    }

                    // A local path must exist; a missing file ends the query with false and no
                    // callback.
                    if (false == File.Exists(f_hStrURL))
                    {
                        writeToLog("NordeTra::CDownloadManager::getDownloadSize", "Error - File:" + f_hStrURL + " does not exist ");
                        return false;
                    }
                }
            }
            catch (Exception t_hExcepn)
            {
                // Any exception from these checks, including a failed GetResponse, returns false
                // with its message in f_hStrException.
                t_hStrExcepn = t_hExcepn.Message;
                f_hStrException = t_hStrExcepn;
                writeToLog("NordeTra::CDownloadManager::getDownloadSize", "returning false as Exception received : " + t_hStrExcepn);
                return false;
            }
            finally
            {
                /* cleanup the memory allocated if any */
                if (null != t_hResponse)
                {
                    ((IDisposable)t_hResponse).Dispose();
                    t_hResponse = null;
                }
                if (null != t_hRequest)
                {
                    IDisposable t_hDisposableRequest = t_hRequest as IDisposable;
                    if (null != t_hDisposableRequest)
                    {
                        t_hDisposableRequest.Dispose();
                    }
                    t_hRequest = null;
                }
            }

            // Only one size request may be in flight, and a call while one is pending returns
            // false without sending anything. In a multi-file chain the callback clears this field
            // before requesting the next file, so the chain is not blocked here.
            if (null != m_hSizeRequest)
            {
                writeToLog("getDownloadSize()", "Returning as already processing.");
                return false;
            }

            // A single query starts from zero; inside a multi-file query the running total is
            // kept.
            if (false == m_boGettingSizeOfMultipleFiles)
            {
                m_LTotalFileSize = 0;
            }

            try
            {
                writeToLog("getDownloadSize()", "Create and place request");
                writeToLog("getDownloadSize()", "URL: " + f_hStrURL);

                // WebRequest.Create picks the request type from the URL's scheme. HEAD asks for
                // headers only, and the request itself travels as the async state.
                m_hSizeRequest = WebRequest.Create(f_hStrURL);
                m_hSizeRequest.Method = HEADER_DEFN_FOR_LENGTH;
                // The callback may run before this call returns or later on another thread; either
                // way, downloadSize is raised from the callback, not from here.
                m_hSizeRequest.BeginGetResponse(getDownloadSizeAsyncCallback, m_hSizeRequest);
            }
            catch (Exception t_hExcepn)
            {
                t_hStrExcepn = string.Format("Error: {0}", t_hExcepn.Message);
                f_hStrException = t_hStrExcepn;

                writeToLog("getDownloadSize()", "Returning as exception " + t_hStrExcepn);
                return false;
            }

            writeToLog("getDownloadSize()", "End");

            return true;
        }

        /// <summary>
        /// Starts a chained size query over a list. Example: for three files of 100, 200 and 300
        /// bytes, the index reads 1, 2 and 3 as each request is placed. The callback for the third
        /// file finds 3 not below 3, ends the chain and reports 600 once.
        /// </summary>
        public bool getDownloadSizeOfTheseFiles(List<string> f_hlstFiles, ref string f_hStrException)
        {
            writeToLog("getDownloadSizeOfTheseFiles()", "Start");

            if (null != f_hlstFiles && f_hlstFiles.Count > 0)
            {
                bool t_boExcepn = false;
                m_LTotalFileSize = 0;
                m_hlstFiles = f_hlstFiles;
                m_boFilesRemaining = true;
                m_nNextFileIndex = 0;
                m_boGettingSizeOfMultipleFiles = true;

                string t_hStrExcepn = string.Empty;
                // The post-increment moves the index to 1 before the request, so the callback
                // chain continues from the second file even when the first reply (a local file)
                // arrives at once; a chain already ended has reset the index and the list.
                if (false == getDownloadSize(f_hlstFiles[m_nNextFileIndex++], ref t_hStrExcepn))
                {
                    t_boExcepn = true;
                    writeToLog("getDownloadSizeOfTheseFiles()", "Download failed");
                }

                // A failed first request resets the chain state and returns false; no callback
                // follows for it, so downloadSize is not raised.
                if (m_nNextFileIndex <= f_hlstFiles.Count && t_boExcepn == false)
                {
                    writeToLog("getDownloadSizeOfTheseFiles()", "End");
                    return true;
                }
                else
                {
                    writeToLog("getDownloadSizeOfTheseFiles()", "Terminate function");
                    m_nNextFileIndex = -1;
                    m_boFilesRemaining = false;
                    m_hlstFiles = null;
                    writeToLog("getDownloadSizeOfTheseFiles()", "Returning");
                    return false;
                }
            }
            else
            {
                writeToLog("getDownloadSizeOfTheseFiles()", "Returning as file list is either null or empty.");
                return false;
            }
        }

        /// <summary>
        /// Wraps one file in a new unit carrying the type, the missing-file flag, the current
        /// timeout, the shared log and the next download ID, which is passed back through
        /// f_nDownloadID. A start message is posted whatever the outcome, so WndProc picks the unit
        /// up once no other unit is running.
        /// </summary>
        private bool downloadThisFile(CDownloadFileInfo f_hFileDownloadInfo, ref string f_hStrException, bool f_boIgnoreMissingFiles, int f_nDownloadFileType, ref int f_nDownloadID)
        {
            CDownloadUnit t_hDownloadUnit = null;
            bool t_boReturn = false;
            bool t_boLockTaken = false;
            Exception t_hExcepn = null;

            writeToLog("downloadThisFile()", "Start");

            if (null == f_hFileDownloadInfo)
            {
                writeToLog("downloadThisFile()", "Download info is null");
                f_hStrException = "Download info is null";
            }

            try
            {
                t_hDownloadUnit = new CDownloadUnit(f_nDownloadFileType, f_boIgnoreMissingFiles, m_nDownloadTimeOutInMin, ms_hLogManager, ms_nDownloadID);

                f_nDownloadID = ms_nDownloadID;
                ++ms_nDownloadID;

                t_hDownloadUnit.addFileToDownloadList(f_hFileDownloadInfo);
                writeToLog("downloadThisFile()", "Add to download list: " + f_hFileDownloadInfo.m_hStrSourceURL);

                // The lock guards the list against startDownload and the other add path; the flag
                // tells the finally whether an Exit is owed.
                Monitor.Enter(m_hlstDownloadUnit, ref t_boLockTaken);
                m_hlstDownloadUnit.Add(t_hDownloadUnit);

                t_boReturn = true;
            }
            catch (Exception t_hExcepn1)
            {
                t_hExcepn = t_hExcepn1;
                f_hStrException = string.Format("Exception: {0}", t_hExcepn.Message);
            }
            finally
            {
                if (t_boLockTaken)
                {
                    Monitor.Exit(m_hlstDownloadUnit);
                }
            }

            writeToLog("downloadThisFile()", "File added to queue");

            PostMessage(ms_hHwndThisWindow, (uint)WM_START_DOWNLOAD, IntPtr.Zero, IntPtr.Zero);
     
            return t_boReturn;
        }

        /// <summary>
        /// Returns the ID given to the new unit, counting from 1, or -1 when queuing threw.
        /// </summary>
        public int downloadThisFile(CDownloadFileInfo f_hFileDownloadInfo, ref string f_hStrException, bool f_boIgnoreMissingFiles, int f_nDownloadFileType)
        {
            writeToLog("downloadThisFile() 2", "Start");
            int t_nDownloadID = 0;

            /* Call first version of downloadThisFile */
            if (true == downloadThisFile(f_hFileDownloadInfo, ref f_hStrException, f_boIgnoreMissingFiles, f_nDownloadFileType, ref t_nDownloadID))
            {
                writeToLog("downloadThisFile() 2", "Downloading ID " + Convert.ToString(t_nDownloadID));
                return t_nDownloadID;
            }
            else
            {
                writeToLog("downloadThisFile() 2", "End as download failed");
                return -1;
            }
        }

        /// <summary>
        /// Works like the single-file path but puts every entry of the list into one unit, so the
        /// files share one download ID and run as one queue item.
        /// </summary>
        private bool downloadTheseFiles(List<CDownloadFileInfo> f_hlstFileDownloadInfo, ref string f_hStrException, bool f_boIgnoreMissingFiles, int f_nDownloadFileType, ref int f_nDownloadID)
        {
            CDownloadUnit t_hDownloadUnit = null;
            bool t_boReturn = false;
            bool t_boLockTaken = false;
            Exception t_hExcepn = null;
            CDownloadFileInfo t_hFileDownloadInfo = null;
            t_hExcepn = null;

            writeToLog("downloadTheseFiles()", "Start");

            if (null == f_hlstFileDownloadInfo || 0 >= f_hlstFileDownloadInfo.Count)
            {
                writeToLog("downloadThisFile()", "Download info is null");
                f_hStrException = "Download info is null";
            }

            try
            {
                t_hDownloadUnit = new CDownloadUnit(f_nDownloadFileType, f_boIgnoreMissingFiles, m_nDownloadTimeOutInMin, ms_hLogManager, ms_nDownloadID);

                f_nDownloadID = ms_nDownloadID;
                ++ms_nDownloadID;

                // Entries are added in list order; an exception from any of them drops the whole
                // unit, which is then never queued.
                foreach (var t_hIterFileInfo in f_hlstFileDownloadInfo)
                {
                    t_hFileDownloadInfo = t_hIterFileInfo;
                    t_hDownloadUnit.addFileToDownloadList(t_hFileDownloadInfo);
                }

                Monitor.Enter(m_hlstDownloadUnit, ref t_boLockTaken);
                m_hlstDownloadUnit.Add(t_hDownloadUnit);

                t_boReturn = true;
            }
            catch (Exception t_hExcepn1)
            {
                t_hExcepn = t_hExcepn1;
                f_hStrException = string.Format("Exception: {0}", t_hExcepn.Message);
            }
            finally
            {
                if (t_boLockTaken)
                {
                    Monitor.Exit(m_hlstDownloadUnit);
                }
            }

            writeToLog("downloadThisFile()", "Files added to queue");

            PostMessage(ms_hHwndThisWindow, (uint)WM_START_DOWNLOAD, IntPtr.Zero, IntPtr.Zero);

            return t_boReturn;
        }

        /// <summary>
        /// Returns the unit's ID, or -1 when queuing threw.
        /// </summary>
        public int downloadTheseFiles(List<CDownloadFileInfo> f_hlstFileDownloadInfo, ref string f_hStrException, bool f_boIgnoreMissingFiles, int f_nDownloadFileType)
        {
            writeToLog("downloadTheseFiles() 2", "Start");

            int t_nDownloadID = 0;
            if (true == downloadTheseFiles(f_hlstFileDownloadInfo, ref f_hStrException, f_boIgnoreMissingFiles, f_nDownloadFileType, ref t_nDownloadID))
            {
                writeToLog("downloadTheseFiles()", "Ending as download started: " + Convert.ToString(t_nDownloadID));
                return t_nDownloadID;
            }
            else
            {
                writeToLog("downloadTheseFiles() 2", "End as download failed");
                return -1;
            }
        }

        /// <summary>
        /// No range check is made; the value reaches units built after this call, not ones already
        /// queued.
        /// </summary>
        public void setDownloadTimeOut(int f_nDownloadTimeOutInMin)
        {
            writeToLog("function :: setDownloadTimeOut", "Start");

            int t_nDownloadTimeOutInMin = f_nDownloadTimeOutInMin;

            writeToLog("function :: setDownloadTimeOut :: setting download time out to : ", Convert.ToString(t_nDownloadTimeOutInMin) + " minutes.");
            m_nDownloadTimeOutInMin = f_nDownloadTimeOutInMin;

            writeToLog("function :: setDownloadTimeOut", "End");
        }

        /// <summary>
        /// Completes the pending HEAD request and adds its Content-Length to the total. It then
        /// either chains the next file of a multi-file query or reports once through downloadSize,
        /// and afterwards resets all chain state.
        /// </summary>
        public void getDownloadSizeAsyncCallback(IAsyncResult f_hAsyncResult)
        {
            WebRequest t_hRequestWrapper;
            WebResponse t_hResponse = null;
            bool t_boReturn = true;
            Exception t_hExcepn = null;
            string t_hFileName = null;

            writeToLog("getDownloadSizeAsyncCallback()", "Start");

            // With no pending request, as after clearInstanceResources, nothing is reported.
            if (null == m_hSizeRequest)
            {
                writeToLog("getDownloadSizeAsyncCallback()", "Request is invalid.");
            }
            else
            {
                long t_nContentLength = 0;
                t_boReturn = true;
                string t_hStrException = string.Empty;
                t_hFileName = string.Empty;
                try
                {
                    t_hResponse = m_hSizeRequest.EndGetResponse(f_hAsyncResult);
                    t_nContentLength = t_hResponse.ContentLength;
                    // Only this reply's file name is kept, so a multi-file report carries the name
                    // of the last file.
                    t_hFileName = Path.GetFileName(t_hResponse.ResponseUri.AbsolutePath);
                    t_hResponse.Close();

                    if (false == m_boGettingSizeOfMultipleFiles)
                    {
                        m_LTotalFileSize = 0;
                    }
                    m_LTotalFileSize += t_nContentLength;
                    writeToLog("getDownloadSizeAsyncCallback()", string.Format("TotalFileSize: {0}", m_LTotalFileSize));
                }
                catch (Exception t_hExcepn1)
                {
                    // A failure zeroes the total and blocks chaining below, so the report carries
                    // false and zero.
                    t_hExcepn = t_hExcepn1;
                    t_boReturn = false;
                    t_hStrException = t_hExcepn.Message;
                    m_LTotalFileSize = 0;
                    writeToLog("getDownloadSizeAsyncCallback()", string.Format("Error: {0}", t_hExcepn.Message));
                }
                finally
                {
                    // Cleared here, before the next file is requested, because getDownloadSize
                    // will not start while the field is set.
                    WebRequest t_hRequest = m_hSizeRequest;
                    if (null != t_hRequest)
                    {
                        IDisposable t_hDisposableRequest = t_hRequest as IDisposable;
                        if (null != t_hDisposableRequest)
                        {
                            t_hDisposableRequest.Dispose();
                        }
                        m_hSizeRequest = null;
                    }
                }

                // Only a success inside a multi-file query chains on. getSizeOfNextFile also
                // returns false when the list is finished, and in that case it has already cleared
                // m_boFilesRemaining.
                if (t_boReturn == true && true == m_boFilesRemaining)
                {
                    writeToLog("getDownloadSizeAsyncCallback()", "Files remaining");

                    if (true == getSizeOfNextFile())
                    {
                        writeToLog("getDownloadSizeAsyncCallback()", "Processing next file");
                        writeToLog("getDownloadSizeAsyncCallback()", "End");
                        // Returning here skips the report; the callback of the newly placed
                        // request carries the chain on.
                        return;
                    }
                    // Files still remaining means the next request could not be placed.
                    if (true == m_boFilesRemaining)
                    {
                        t_boReturn = false;
                        m_LTotalFileSize = 0;
                    }
                }

                writeToLog("getDownloadSizeAsyncCallback()", "As NOT processing next file inform caller.");
                // The delegate is raised on whatever thread ran this callback; with no delegate
                // set, the result is dropped.
                if (null != downloadSize)
                {
                    writeToLog("getDownloadSizeAsyncCallback()", "Invoking delegate");
                    downloadSize(t_boReturn, t_hFileName, m_LTotalFileSize, t_hStrException);
                }

                /* cleanup the memory allocated if any */
                t_hRequestWrapper = m_hSizeRequest;
                if (null != t_hRequestWrapper)
                {
                    IDisposable t_hDisposableWrapper = t_hRequestWrapper as IDisposable;
                    if (null != t_hDisposableWrapper)
                    {
                        t_hDisposableWrapper.Dispose();
                    }
                    m_hSizeRequest = null;
                }
                // Chain state is reset after the report, so the next query, single or multi-file,
                // starts clean.
                m_boGettingSizeOfMultipleFiles = false;
                m_boFilesRemaining = false;
                m_nNextFileIndex = -1;
                m_hlstFiles = null;

                writeToLog("getDownloadSizeAsyncCallback()", "End");
            }
        }

        /// <summary>
        /// Stops, disposes and removes queued units from the front until the list is empty. Only
        /// units still waiting are reached, since startDownload takes a unit off this list when it
        /// starts it.
        /// </summary>
        public void abortAllDownloads()
        {
            if (0 < m_hlstDownloadUnit.Count)
            {
                do
                {
                    CDownloadUnit t_hDownloadUnit2 = m_hlstDownloadUnit[0];
                    t_hDownloadUnit2.stopDownload();
                    if (t_hDownloadUnit2 is IDisposable)
                    {
                        t_hDownloadUnit2.Dispose();
                    }
                    m_hlstDownloadUnit.RemoveAt(0);
                } while (0 < m_hlstDownloadUnit.Count);
            }
        }


        /// <summary>
        /// Returns the last write time of a local file, or the Last-Modified header of a GET reply
        /// for http and https. On a null info or URL, or a caught exception, the default DateTime
        /// comes back, with any exception message in f_hStrException.
        /// </summary>
        public DateTime getLastModifiedTime(CDownloadFileInfo f_hFileDownloadInfo, ref string f_hStrException)
        {
            bool t_boReturn = true;
            DateTime t_hLastModifiedTime = new DateTime();
            if (null == f_hFileDownloadInfo)
            {
                writeToLog("NordeTra::CDownloadManager::getLastModifiedTime", "FileDownloadInfo is nullptr");
                return t_hLastModifiedTime;
            }
            else if ((string)null == f_hFileDownloadInfo.m_hStrSourceURL)
            {
                writeToLog("NordeTra::CDownloadManager::getLastModifiedTime", "FileDownloadInfo::SourceURL is nullptr");
                return t_hLastModifiedTime;
            }

            HttpWebRequest t_hRequest = null;
            HttpWebResponse t_hResponse = null;
            try
            {
                // t_boReturn is true, so this branch runs when the URL starts with neither scheme;
                // the path is used as given, with no %keyword% expansion.
                if (t_boReturn != f_hFileDownloadInfo.m_hStrSourceURL.StartsWith("http://")
                    && t_boReturn != f_hFileDownloadInfo.m_hStrSourceURL.StartsWith("https://"))
                {
                    string t_hStrSourceURL = f_hFileDownloadInfo.m_hStrSourceURL;
                    if (File.Exists(t_hStrSourceURL) == false)
                    {
                        string t_hStrExcepn = "Source File : " + t_hStrSourceURL + " not found";
                        f_hStrException = t_hStrExcepn;
                        writeToLog("NordeTra::CDownloadManager::getLastModifiedTime", "Exception received : " + t_hStrExcepn);
                    }
                    t_hLastModifiedTime = File.GetLastWriteTime(t_hStrSourceURL);
                }
                else
                {
                    t_hRequest = (HttpWebRequest)HttpWebRequest.Create(f_hFileDownloadInfo.m_hStrSourceURL);
                    t_hRequest.Proxy = WebRequest.DefaultWebProxy;
                    t_hRequest.Credentials = CredentialCache.DefaultCredentials;
                    t_hRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    t_hResponse = (HttpWebResponse)t_hRequest.GetResponse();

                    t_hLastModifiedTime = t_hResponse.LastModified;
                }
            }
            catch (Exception t_hExcepn)
            {
                string t_hStrExcepn = t_hExcepn.Message;
                f_hStrException = t_hStrExcepn;
                writeToLog("NordeTra::CDownloadManager::getLastModifiedTime", "Exception received : " + t_hStrExcepn);
            }
            finally
            {
                /* cleanup the memory allocated if any */
                if (null != t_hResponse)
                {
                    ((IDisposable)t_hResponse).Dispose();
                }
                if (null != t_hRequest)
                {
                    IDisposable t_hDisposableRequest = t_hRequest as IDisposable;
                    if (null != t_hDisposableRequest)
                    {
                        t_hDisposableRequest.Dispose();
                    }
                }
            }
            return t_hLastModifiedTime;
        }

        /// <summary>
        /// Only WM_START_DOWNLOAD is handled, and every message still goes on to the base window
        /// procedure. A start message that finds a unit running or the queue empty is only logged;
        /// the running unit's completion posts a new one.
        /// </summary>
        protected override void WndProc(ref Message f_mMsg)
        {
            switch (f_mMsg.Msg)
            {
                case WM_START_DOWNLOAD:
                    {
                        if (false == m_boDownloading)
                        {
                            if (0 < m_hlstDownloadUnit.Count)
                            {
                                // The flag is set before startDownload so start messages that
                                // arrive meanwhile are ignored.
                                m_boDownloading = true;
                                writeToLog("WndProc", "Starting download");
                                startDownload();
                            }
                            else
                            {
                                writeToLog("WndProc", "Cant download now as pending downloads");
                            }
                        }
                        else
                        {
                            writeToLog("WndProc", "Cant download now as download in progress");
                        }
                    }
                    break;
            }

            base.WndProc(ref f_mMsg);
        }

		#endregion

		/// <summary>
		/// Built only through getInstance; each build makes a new shared log and resets the
		/// download ID to 1. Reading Handle creates the window on this thread so PostMessage has a
		/// target, and if any step throws, the finally disposes the form while the exception still
		/// reaches the caller.
		/// </summary>
		private CDownloadManager()
		{
            bool t_hCompleteInit = false;
            try
            {
                ms_hLogManager = new RalteRia.CLogManager("DownloadMgr");
                ms_nDownloadID = 1;

                writeToLog("CDownloadManager()", "Start");

                InitializeComponent();

                m_hlstDownloadUnit = new List<CDownloadUnit>();
                m_boDownloading = false;
                m_nDownloadTimeOutInMin = 10;
                ms_hHwndThisWindow = Handle;

                m_hSizeRequest = null;
                m_nNextDownloadFileIndex = -1;
                m_hlstFiles = null;
                m_boFilesRemaining = false;
                m_nNextFileIndex = 0;
                m_boGettingSizeOfMultipleFiles = false;

                writeToLog("CDownloadManager()", "End");
                t_hCompleteInit = true;
            }
            finally
            {
                if (false == t_hCompleteInit)
                {
                    base.Dispose(true);
                }
            }
		}

        /// <summary>
        /// Writes one Info line as "function: message". It does nothing when the shared log is gone
        /// or either argument is null, so logging calls during and after disposal do not throw.
        /// </summary>
        private static void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            if (null != ms_hLogManager && (string)null != f_hStrFuncnName&& (string)null != f_hStrMessage)
            {
                string t_hStrMessageDetails = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                ms_hLogManager.writeLog(RalteRia.LogTypes.Info, t_hStrMessageDetails);
            }
        }

        /// <summary>
        /// Places the HEAD request for the next file of a multi-file query. It acts only while a
        /// list is set, files remain and the index is above 0, which holds only after
        /// getDownloadSizeOfTheseFiles has requested the first file. Past the end it clears the
        /// chain and returns false; otherwise it moves the index on and returns getDownloadSize's
        /// result.
        /// </summary>
        private bool getSizeOfNextFile()
        {
            writeToLog("getSizeOfNextFile()", "Start");

            List<string> t_hlstFiles = m_hlstFiles;

            if (null != t_hlstFiles && true == m_boFilesRemaining && 0 < m_nNextFileIndex)
            {
                int t_nNextFileIndex = m_nNextFileIndex;

                if (t_nNextFileIndex < t_hlstFiles.Count)
                {
                    writeToLog("getSizeOfNextFile()", string.Format("Next file index: {0}", t_nNextFileIndex));
                }
                else
                {
                    writeToLog("getSizeOfNextFile()", "All files downloaded.");
                	m_nNextFileIndex = -1;
                	m_boFilesRemaining = false;
                	m_hlstFiles = null;
                	writeToLog("getSizeOfNextFile()", "No more files");
                    writeToLog("getSizeOfNextFile()", "End");
                    return false;
                }
                writeToLog("getSizeOfNextFile()", "Getting next file");
                string t_hStrException = string.Empty;
                return getDownloadSize(t_hlstFiles[m_nNextFileIndex++], ref t_hStrException);
            }
            else
            {
                writeToLog("getSizeOfNextFile()", "Ending as there is no file");
                return false;
            }
        }

        /// <summary>
        /// Takes the head of the queue under the list lock and starts it. The unit leaves the queue
        /// whether or not the start succeeds, so a unit that fails to start is not tried again.
        /// </summary>
        private void startDownload()
        {
            writeToLog("startDownload()", "Start");

            List<CDownloadUnit> t_hlstDownloadUnit = m_hlstDownloadUnit;
            if (null != t_hlstDownloadUnit && 0 < t_hlstDownloadUnit.Count)
            {
                CDownloadUnit t_hDownloadUnit = null;
                try
                {
                    Monitor.Enter(m_hlstDownloadUnit);

                    t_hDownloadUnit = m_hlstDownloadUnit[0];
                    // Set before the start so the unit's completion reaches unitDownloadCompleted,
                    // which moves the queue on.
                    t_hDownloadUnit.m_hDownloadStatusDelegate = unitDownloadCompleted;
                    // When the start fails, the flag is cleared and the next start is posted; a
                    // success leaves the flag to unitDownloadCompleted.
                    if (false == t_hDownloadUnit.startDownload())
                    {
                        m_boDownloading = false;
                        PostMessage(ms_hHwndThisWindow, (uint)WM_START_DOWNLOAD, IntPtr.Zero, IntPtr.Zero);
                    }
                    m_hlstDownloadUnit.Remove(t_hDownloadUnit);
                }
                catch (Exception t_hExcepn)
                {
                    // An exception also drops the unit and posts the next start, so one throwing
                    // unit does not stall the queue.
                    m_boDownloading = false;
                    writeToLog("startDownload()", t_hExcepn.Message);
                    if (null != t_hDownloadUnit)
                    {
                        m_hlstDownloadUnit.Remove(t_hDownloadUnit);
                    }
                    PostMessage(ms_hHwndThisWindow, (uint)WM_START_DOWNLOAD, IntPtr.Zero, IntPtr.Zero);
                }
                finally
                {
                    Monitor.Exit(m_hlstDownloadUnit);
                }
            }
            else
            {
                // Empty queue: nothing runs, so the flag is cleared for the next post.
                writeToLog("downloadSingleFile()", "Returning as no download unit in queue");
                m_boDownloading = false;
                return;
            }
        }

        /// <summary>
        /// Called by a unit when it finishes. It clears m_boDownloading and posts the next start
        /// before raising m_hDownloadStatus, so the queue moves on even if the caller's handler
        /// throws; such an exception is caught and logged here.
        /// </summary>
        private void unitDownloadCompleted(bool downloadState, int f_nFileType, int f_nDownloadID, string f_hStrExcepn)
        {
            Exception t_hExcepn = null;
            try
            {
                if (true == downloadState)
                {
                    writeToLog("downloadUnitCompleted()", string.Format(" Download ID: {0} of File Type {1} done!",
                        f_nDownloadID, Convert.ToString(f_nFileType)));
                }
                else
                {
                    writeToLog("downloadUnitCompleted()", string.Format(" Download ID: {0} of File Type {1} failed with Exception: {2}",
                        f_nDownloadID, Convert.ToString(f_nFileType), f_hStrExcepn));
                }

                m_boDownloading = false;
                PostMessage(ms_hHwndThisWindow, (uint)WM_START_DOWNLOAD, IntPtr.Zero, IntPtr.Zero);

                if (null == m_hDownloadStatus)
                {
                    writeToLog("downloadUnitCompleted()", "Ending as delegate not set.");
                    return;
                }
                m_hDownloadStatus(downloadState, f_nFileType, f_nDownloadID, f_hStrExcepn);
            }
            catch (Exception t_hExcepn1)
            {
                t_hExcepn = t_hExcepn1;
                writeToLog("downloadUnitCompleted()", "Exception: " + t_hExcepn.Message);
            }
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300,300);
            this.Text = "CDownloadManager";
            this.Padding = new System.Windows.Forms.Padding(0);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
	#endregion
	}
}
