namespace BelmeTro
{
    using RenneNex;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;

    #region CSDFUCore Class

    public partial class CSDFUCore : IUIEventListener, IHSEventListener,
        FWUInterface.IFWUEventListener, IDisposable
    {
        /// <summary>
        /// This method  will place the device in DFU mode at the last of the headset list
        /// As in the overlapped device, the device having already sent the file,
        /// should be sent to the last of the list of the headset.
        /// </summary>
        public void moveDFUDeviceAtLastIfAny()
        {
            bool DFU_MODE_ON = true;
            string headsetKey = null;

            // Matches are gathered first and moved afterwards, because changing m_hlstHSList while
            // the foreach enumerates it would throw InvalidOperationException.
            List<CHeadsetInfo> dFUHeadsetList = new List<CHeadsetInfo>();
            foreach (CHeadsetInfo obj in m_hlstHSList)
            {
                headsetKey = obj.m_hStrUSBHSPath;
                // Keys are the lower-cased USB path. ContainsKey is checked before the indexer,
                // since a missing key would throw KeyNotFoundException.
                if ((DFU_MODE_ON == m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(headsetKey.ToLower()))
                    && (DFU_MODE_ON == m_hDictOfHeadsetsMarkedForUpgrade[headsetKey.ToLower()])
                    && (DFU_MODE_ON == obj.m_hStrHSName.Contains(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING)))
                {
                    dFUHeadsetList.Add(obj);//Device in DFU
                }
            }


            if ((null != dFUHeadsetList) && (dFUHeadsetList.Count > 0))
            {
                // All matches are removed before any is appended, so the moved headsets keep their
                // original relative order at the end of the queue.
                foreach (CHeadsetInfo objHs in dFUHeadsetList)
                {
                    //Remove the device from allready present headset queue
                    if (DFU_MODE_ON == m_hlstHSList.Contains(objHs))
                    {
                        System.Threading.Monitor.Enter(m_hlstHSList);
                        m_hlstHSList.Remove(objHs);
                        System.Threading.Monitor.Exit(m_hlstHSList);
                    }
                }

                //Now add the device at the last of head set list
                foreach (CHeadsetInfo objHs in dFUHeadsetList)
                {
                    //Now re-insert it at the last of the list for upgradation
                    System.Threading.Monitor.Enter(m_hlstHSList);
                    m_hlstHSList.Add(objHs);
                    System.Threading.Monitor.Exit(m_hlstHSList);
                }
            }
        }

        /// <summary>
        /// This method returns the complete head Set Version Details
        /// </summary>
        public virtual Dictionary<string, string> getHeadsetFWVersion()
        {
            if (null != m_hlstHSList && (m_hlstHSList.Count > 0))
            {
                // Only the first queued headset's versions are reported, even when several are
                // connected.
                return m_hlstHSList[0].getCurrentVersion();
            }
            else
            {
                // Callers get null when there is no headset list or it is empty.
                return null;
            }
        }

        #region IDisposable Interface Implementation

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseManagedResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
    #endregion
}
