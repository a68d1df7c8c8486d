using System;
using System.Runtime.InteropServices;

namespace NordeTra
{
    /// <summary>
    /// Reports the end of a download unit: state, the caller's file type, the download ID and the
    /// error text (empty on success).
    /// </summary>
    public delegate void downloadStatusDelegate([MarshalAs(UnmanagedType.U1)] bool f_boDownloadState, int f_nFileType, int f_nDownloadID, string f_hStrExcepn);

    /// <summary>
    /// Reports the answer to a size query: state, file name, size in bytes and the error text.
    /// </summary>
    public delegate void downloadSizeDelegate([MarshalAs(UnmanagedType.U1)] bool f_boResponseState, string f_hStrFileName, long f_LDownloadSize, string f_hStrExcepn);

    /// <summary>
    /// One file of a download: its source (http(s) URL, local path or %keyword% path) and the
    /// local path it is saved to.
    /// </summary>
    public class CDownloadFileInfo
    {
        public string m_hStrSourceURL;
        public string m_hStrDestnPath;

        public CDownloadFileInfo(string f_hStrSourceURL, string f_hStrDestnPath)
        {
            m_hStrSourceURL = f_hStrSourceURL;
            m_hStrDestnPath = f_hStrDestnPath;
        }
    }
}
