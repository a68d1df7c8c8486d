/*
 * Keeps process-wide logging settings in one lazily created instance: whether logging is enabled,
 * whether timestamps include milliseconds, and an optional custom log folder. Callers get that
 * instance through getInstance and read or change each setting through its getter and setter, so
 * every caller sees the same values.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RalteRia
{
    /// <summary>
    /// Shared logging options
    /// </summary>
    public class CLogManagerOptions : IDisposable
    {
        private static CLogManagerOptions ms_hActiveInstance = null;
        private bool m_boLoggingEnabled = false;
        private bool m_boShowMilliseconds = false;
        private string m_hStrCustomLogFolder = string.Empty;

        public static CLogManagerOptions getInstance()
        {
            // The instance is created on the first call and kept afterwards; later calls return
            // that same object.
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CLogManagerOptions();
            }
            return ms_hActiveInstance;
        }

        /// <summary>
        /// U1 marshals the bool as a single byte for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool getLogEnableStatus()
        {
                return (this.m_boLoggingEnabled);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool getMillisecondLogStatus()
        {
            return (this.m_boShowMilliseconds);
        }

        public void setLogEnableStatus(
            [MarshalAs(UnmanagedType.U1)]bool f_boLoggingStatus
            )
        {
            this.m_boLoggingEnabled = f_boLoggingStatus;
        }

        public void setMillisecondLogging(
            [MarshalAs(UnmanagedType.U1)]bool f_boLoggingStatus
            )
        {
            this.m_boShowMilliseconds = f_boLoggingStatus;
        }

        public void setCustomLogFolder(string f_hStrCustomLogFolder)
        {
            // Null or empty input is ignored, so the previous folder stays and a set folder cannot
            // be reset to empty.
            if (false == string.IsNullOrEmpty(f_hStrCustomLogFolder)) {
                this.m_hStrCustomLogFolder = f_hStrCustomLogFolder;
            }
        }

        public string getCustomLogFolder()
        {
            return this.m_hStrCustomLogFolder;
        }

        private void Reserved()
        {  }

        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        private CLogManagerOptions()
        {
            m_boLoggingEnabled = false;
            m_hStrCustomLogFolder = string.Empty;            
        }

        #region IDisposable Members

        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)]bool disposing)
        {
        }


        /// <summary>
        /// <see cref="IDisposable.Dispose()"/>
        /// </summary>
        public void Dispose()  // IDisposable member
        {
            // Disposing does not clear the shared instance, so getInstance still returns this
            // object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
