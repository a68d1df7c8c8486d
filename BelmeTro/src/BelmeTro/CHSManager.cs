/*
 * Keeps one shared manager that owns the USB HID stack, caches the USB headsets the stack reports,
 * and forwards stack events to an outer listener. getInstance builds the single instance. Its
 * constructor registers itself as the stack's event listener and then fills the cache from the
 * stack's paired list. handleHSEvents keeps the cache in step with arrivals and removals before
 * passing each event on, while getPairedHeadsetList and updateUSBHeadsetInList refresh the cache
 * or copy it out for callers. freeAllResources, called directly or through Dispose, disposes the
 * cache and the stack and sets both fields to null; after that, the null-checked methods do
 * nothing or return 0 or false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RenneNex;
using HSStackInterface;
using RalteRia;
using PeltezaUsbHidAdapterImpl;
using PelteZaHSDefines;

namespace BelmeTro
{
    public class CHSManager : IHSEventListener,IDisposable 
    {
        /// <summary>
        /// Nothing here assigns it. While it is null, writeToLog drops every message, including all
        /// logging done during construction.
        /// </summary>
        public CLogManager m_hLogManager;

#region Constructors
        /// <summary>
        /// Constructor for the HS Manager Class
        /// </summary>
        CHSManager(object f_hHSEventListener)
        {
            List<CHeadsetInfo> hlstPairedHSList = null;               
            
            object objectRefToUSBStack=null;
            m_hUSBStack = null;

            // The stack gets this object as its listener before m_hlstUSBHS exists. An event
            // arriving in that gap finds the list null, and handleHSEvents returns false without
            // forwarding it.
            objectRefToUSBStack = CUsbHidImpl.getInstance();
            m_hUSBStack = (IStackInterface)objectRefToUSBStack;
            m_hUSBStack.setEventListener(this);

            m_hlstUSBHS = null;
            m_hlstUSBHS = new List<CHeadsetInfo>();
            m_nConnectedHSCount = 0;

            // This is a direct cast, so an argument that does not implement IHSEventListener
            // throws InvalidCastException. A null argument passes through and turns off forwarding
            // in handleHSEvents.
            m_hHSEventListener = (IHSEventListener)f_hHSEventListener; 
            String logFileAreaForHSManager = string.Format("{0}Logs\\HSManagerDeveloper", CCommonUtilities.getApplicationExecutablePath());
            hlstPairedHSList = new List<CHeadsetInfo>();
            // The stack fills this temporary list. manageConnectedHSList then caches and counts
            // only its USB entries.
            m_hUSBStack.getPairedHeadsetList(hlstPairedHSList);
            manageConnectedHSList(hlstPairedHSList);

            if (hlstPairedHSList is IDisposable)
                ((IDisposable)hlstPairedHSList).Dispose();
                                    

        }

        void cmp()
        {
            freeAllResources();
        }

        /// <summary>
        /// Creates the instance lazily on the first call, and later calls ignore their argument.
        /// freeAllResources does not clear m_hActiveInstance, so after it runs this still returns
        /// the freed instance.
        /// </summary>
        public static CHSManager getInstance(object f_hHSEventListener)
        {
            if (null == m_hActiveInstance)
            {
                m_hActiveInstance = new CHSManager(f_hHSEventListener);
            }
            CHSManager hInstanceToReturn = m_hActiveInstance;
            return hInstanceToReturn;
        }

        /// <summary>
        /// Each owned object is disposed when it implements IDisposable, and its field is then set
        /// to null. A second call therefore only writes the first and last log lines.
        /// </summary>
        public void freeAllResources()
        {
            writeToLog("Freeing headset resources");
            if (null != m_hlstUSBHS)
            {
                writeToLog("Delete list of USB headset");
                if (m_hlstUSBHS is IDisposable)
                    ((IDisposable)m_hlstUSBHS).Dispose();
                m_hlstUSBHS = null;
            }
            if (null != m_hUSBStack)
            {
                writeToLog("Delete USB stack");
                if (m_hUSBStack is IDisposable)
                    ((IDisposable)m_hUSBStack).Dispose();
                m_hUSBStack = null;
            }
            writeToLog("Completed freeing headset resources");
        }

        // common to all the stacks
        public void setSupportedHSVID(List<string> f_hlstStrVIDSupportedHS)
        {
            if (null != m_hUSBStack)
            {
                m_hUSBStack.setSupportedHSVID(f_hlstStrVIDSupportedHS);
            }
        }

        // common to all the stacks
        public int getPairedHeadsetList(List<CHeadsetInfo> f_hlstHSList)
        {
            // Returns 1 when the stack filled the caller's list, and 0 when that list is null or
            // the stack has been freed. On success the cache is cleared and refilled with the same
            // entries, and m_nConnectedHSCount grows by the number of entries: two reported
            // headsets add 2.
            int nRetVal = 0;
            CHeadsetInfo hIndividualHS = null;
            if (null == f_hlstHSList)
            {
                nRetVal = 0;
            }
            else if (null != m_hUSBStack)
            {

                m_hUSBStack.getPairedHeadsetList(f_hlstHSList);

               
                {
                    m_hlstUSBHS.Clear();
                    foreach (CHeadsetInfo hIndSubHS in f_hlstHSList)
                    {
                        hIndividualHS = hIndSubHS;
                        m_nConnectedHSCount = m_nConnectedHSCount + 1;
                        m_hlstUSBHS.Add(hIndividualHS); 
                    }
                }
                nRetVal = 1;
            }
            else
            {
                nRetVal = 0;
            }

            return nRetVal;
        }

        /// <summary>
        /// Paths are compared by string value, and only the first match is removed. Breaking right
        /// after Remove stops the foreach from moving on over a changed list, which would throw
        /// InvalidOperationException. The removed entry's m_hHeadset is disposed when it implements
        /// IDisposable.
        /// </summary>
        public void removeHeadsetAtThisPath(string f_hStrPath)
        {
            foreach (CHeadsetInfo hIndHS in m_hlstUSBHS)
            {
                if (hIndHS.m_hStrUSBHSPath == f_hStrPath)
                {
                    m_hlstUSBHS.Remove(hIndHS);
                    if (null != hIndHS.m_hHeadset)
                        if (hIndHS.m_hHeadset is IDisposable)
                            ((IDisposable)hIndHS.m_hHeadset).Dispose();
                    break;
                }
            }
        }

        // USB specific
        public void setPresentDevices(int f_nPresentDevices)
        {
            // Unlike setSupportedHSVID, this does not check m_hUSBStack, so it needs the stack not
            // yet freed. The same holds for informDeviceInUpdateMode.
            m_hUSBStack.setPresentDevices(f_nPresentDevices);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isConnectedToSDK()
        {
            // Always returns false here; it is virtual, so derived classes can override it.
            bool boRetVal = false;
            return boRetVal;
        }

        public void informDeviceInUpdateMode([MarshalAs(UnmanagedType.U1)] bool f_boDeviceInUpdateMode)
        {
            m_hUSBStack.informDeviceInUpdateMode(f_boDeviceInUpdateMode);
        }

        private List<CHeadsetInfo> m_hlstUSBHS;
        private IHSEventListener m_hHSEventListener;
        private static CHSManager m_hActiveInstance;
        private IStackInterface m_hUSBStack;
        private int m_nConnectedHSCount;

        public void updateUSBHeadsetInList(List<CHeadsetInfo> f_hlstUSBHSList)
        {
            if (null == f_hlstUSBHSList)
            {
                return;
            }
            // The caller's contents are replaced by the cached CHeadsetInfo references, in cache
            // order. The caller gets the same objects that the cache holds.
            f_hlstUSBHSList.Clear();

            for (int nIter = 0; nIter < m_hlstUSBHS.Count; nIter++)
            {
                f_hlstUSBHSList.Add(m_hlstUSBHS[nIter]);
            }
        }

#endregion

#region NewHsIntegration
        private void writeToLog(string f_hStrMessage)
        {
            if (null == m_hLogManager)
                return;
            if (null == f_hStrMessage)
                return;
            m_hLogManager.writeLog(LogTypes.LOG_DETAILED_LOG, f_hStrMessage);
        }
#endregion

#region HSEvents
        /// <summary>
        /// Function to add a Headset to the List
        /// </summary>
        /// <param name="f_hHeadsetInfo">
        /// Headset to add
        /// </param>
        /// <returns>
        /// false if no headset is given, otherwise true
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool addHeadsetToList(CHeadsetInfo f_hHeadsetInfo)
        {
            bool boRetVal = true;
            if (null == f_hHeadsetInfo)
            {
                return false;
            }
            writeToLog("Connect SUCCEEDED " +
                f_hHeadsetInfo.m_hStrHSName);
            // boRetVal is still true at this point, so only headsets with m_boIsUsb set are cached
            // and counted. A non-USB headset is logged and still returns true.
            if (boRetVal == f_hHeadsetInfo.m_boIsUsb)
            {
                m_nConnectedHSCount = m_nConnectedHSCount + 1;
                m_hlstUSBHS.Add(f_hHeadsetInfo);
            }
            return true;

        }

        /// <summary>
        /// The stack reports a headset (CHeadsetInfo) that arrived or was removed; the list follows
        /// and the event is passed on to the listener.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool handleHSEvents(HSEvents f_eHSEvent, object f_hObjHeadset)
        {
            // This is a direct cast, so an object that is not a CHeadsetInfo throws
            // InvalidCastException.
            CHeadsetInfo hHS = (CHeadsetInfo)f_hObjHeadset;
            if (null == m_hlstUSBHS)
            {
                return false;
            }
            writeToLog("HS event " + f_eHSEvent + " " + hHS.m_hStrUSBHSPath);
            // Removing first means an arrival for a path already cached replaces the old entry
            // instead of duplicating it. Any other event type just drops the entry.
            removeHeadsetAtThisPath(hHS.m_hStrUSBHSPath);
            if (HSEvents.HS_DEVICE_ARRIVED == f_eHSEvent)
            {
                addHeadsetToList(hHS);
            }
            if (null != m_hHSEventListener)
            {
                // Passes on the original object and returns the listener's answer. With no
                // listener, the event counts as handled.
                return m_hHSEventListener.handleHSEvents(f_eHSEvent, f_hObjHeadset);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool manageConnectedHSList(List<CHeadsetInfo> f_hlstHSList)
        {
            bool boRetVal = false;
            CHeadsetInfo hHS = null;
            if (null == f_hlstHSList)
            {
                return false;
            }
            boRetVal = true;
            foreach (CHeadsetInfo hIndHS in f_hlstHSList)
            {
                hHS = hIndHS;
                // Only the last headset's result is kept. The method returns false only when the
                // list is null or its last entry is null.
                boRetVal = addHeadsetToList(hHS);
            }

            return boRetVal;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if (disposing)
            {
                // When disposing is true, freeAllResources runs through cmp; when it is false,
                // nothing happens.
                this.cmp();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
