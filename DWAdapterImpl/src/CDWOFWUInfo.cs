/*
 * Holds one record of settings: a part selector, path and PID strings, headset and base-station
 * prefixes, PIN and region byte arrays, and an integer timer. The constructor starts the strings
 * empty, the arrays null and the timer at zero. Dispose clears the strings and arrays again but
 * leaves the part selector and the timer as they were.
 */
using System;

namespace DWAdapterImpl
{
    internal class CDWOFWUInfo : IDisposable
    {
        // Constructors

        public CDWOFWUInfo()
        {
            // default(FWUPart) is the enum's zero value, whether or not a member is declared with
            // that value.
            this.m_ePart = default(DWAdapterDefs.FWUPart);
            // Strings start empty rather than null, which is the same state Cleanup restores.
            string sNull = string.Empty;
            this.m_hStrPath = sNull;
            this.m_hStrPID = sNull;
            this.m_hArrayPIN = null;
            this.m_hArrayRegion = null;
            this.m_hStrHeadsetPrefix = sNull;
            this.m_hStrBaseStationPrefix = sNull;
            this.m_nTimer = 0;
        }
        // Private members

        private DWAdapterDefs.FWUPart m_eFWUPart;
        private string m_sPath;
        private string m_sPID;
        /// <summary>
        /// The PIN and region arrays are public fields rather than properties, so callers can
        /// replace them or change their contents directly; null means not set.
        /// </summary>
        public Byte[] m_hArrayPIN;
        public Byte[] m_hArrayRegion;
        private string m_sHeadsetPrefix;
        private string m_sBaseStationPrefix;
        private int m_iTimer;

        // Properties
        public DWAdapterDefs.FWUPart m_ePart
        {
            get { return m_eFWUPart; }
            set { m_eFWUPart = value; }
        }

        public string m_hStrPath
        {
            get { return m_sPath; }
            set { m_sPath = value; }
        }

        public string m_hStrPID
        {
            get { return m_sPID; }
            set { m_sPID = value; }
        }

        public string m_hStrHeadsetPrefix
        {
            get { return m_sHeadsetPrefix; }
            set { m_sHeadsetPrefix = value; }
        }

        public string m_hStrBaseStationPrefix
        {
            get { return this.m_sBaseStationPrefix; }
            set { m_sBaseStationPrefix = value; }
        }

        public int m_nTimer
        {
            get { return m_iTimer; }
            set { m_iTimer = value; }
        }

        // Methods

        private void Cleanup()
        {
            // Cleanup compares by string value, so fields that are already empty are left alone.
            // m_eFWUPart and m_iTimer are not reset here.
            if (string.Empty != m_sPath) m_sPath = string.Empty; ;
            if (string.Empty != m_sPID) m_sPID = string.Empty;
            if (null != m_hArrayPIN) m_hArrayPIN = null;
            if (null != m_hArrayRegion) m_hArrayRegion = null;
            if (string.Empty != m_sHeadsetPrefix) m_sHeadsetPrefix = string.Empty;
            if (string.Empty != m_sBaseStationPrefix) m_sBaseStationPrefix = string.Empty;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path clears the fields; Dispose(false) changes nothing.
            if (disposing) Cleanup();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }//class CDWOFWUInfo
}//namespace DWAdapterImpl
