// Stand-in for the Windows USB HID headset stack: lists the headsets of the device file (stubs/devices) instead of the system's HID devices.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using HSAdapterInterface;
using HSStackInterface;
using PelteZaHSDefines;
using RenneNex;
using DeviceStandIn;

namespace PeltezaUsbHidAdapterImpl
{
    /// <summary>
    /// USB HID headset stack: lists the connected headsets of the supported VIDs (from the device
    /// stand-in, stubs/devices) and tells its listener of arrivals and removals.
    /// </summary>
    public class CUsbHidImpl : IStackInterface
    {
        /// <summary>
        /// Built by the first getInstance call and returned to every later caller.
        /// </summary>
        private static CUsbHidImpl ms_hActiveInstance;
        /// <summary>
        /// Taken by refreshDeviceList, setSupportedHSVID and getPairedHeadsetList, so the VID
        /// filter and the headset list are replaced or copied as a whole.
        /// </summary>
        private readonly object m_hLock = new object();
        private IHSEventListener m_hEventListener;
        /// <summary>
        /// Starts empty, so no device passes the filter until setSupportedHSVID fills it.
        /// </summary>
        private List<string> m_hlstStrSupportedVID = new List<string>();
        /// <summary>
        /// Each refresh swaps in a new list rather than editing this one.
        /// </summary>
        private List<CHeadsetInfo> m_hlstConnectedHS = new List<CHeadsetInfo>();
        private int m_nPresentDevices;
        private bool m_boDeviceInUpdateMode;

        public static CUsbHidImpl getInstance()
        {
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CUsbHidImpl();
            }
            return ms_hActiveInstance;
        }

        private CUsbHidImpl()
        {
            // Subscribed once, when the single instance is built, so every change of the device
            // file runs refreshDeviceList.
            CDeviceFile.changed += refreshDeviceList;
        }

        /// <summary>
        /// The VIDs are compared as hex numbers, so "047F" and "47f" both parse to 1151 and match.
        /// A string that is not hex throws a FormatException.
        /// </summary>
        private bool isSupportedVID(string f_hStrVID)
        {
            foreach (string hStrVID in m_hlstStrSupportedVID)
            {
                if (Convert.ToInt32(hStrVID, 16) == Convert.ToInt32(f_hStrVID, 16))
                {
                    return true;
                }
            }
            return false;
        }

        private CHeadsetInfo createHeadsetInfo(CStandInDevice f_hDevice)
        {
            CHeadsetInfo hHS = new CHeadsetInfo();
            hHS.m_hStrUSBHSPath = f_hDevice.Path;
            // A device in DFU mode gets the DFU-mode string as both its name and its model, so its
            // real name and model are not shown.
            hHS.m_hStrHSName = f_hDevice.DfuMode ? TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING : f_hDevice.Name;
            hHS.m_hStrModel = f_hDevice.DfuMode ? TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING : f_hDevice.Model;
            hHS.m_boIsUsb = f_hDevice.Usb;
            hHS.m_eHSType = f_hDevice.Usb ? HSType.UsbHeadset : HSType.BluetoothHeadset;
            hHS.m_boHSPaired = f_hDevice.Paired;
            hHS.m_boIsConnected = true;
            return hHS;
        }

        /// <summary>
        /// Re-reads the connected devices; a new path (or a device reporting a new name/model)
        /// is an arrival, a path no longer present is a removal.
        /// </summary>
        private void refreshDeviceList()
        {
            // Events are gathered under the lock and raised after it is released, so other threads
            // are not held up while the listener handles them.
            List<KeyValuePair<HSEvents, CHeadsetInfo>> hlstEvents = new List<KeyValuePair<HSEvents, CHeadsetInfo>>();
            IHSEventListener hListener;
            lock (m_hLock)
            {
                List<CHeadsetInfo> hlstNow = new List<CHeadsetInfo>();
                foreach (CStandInDevice hDevice in CDeviceFile.load())
                {
                    if (!isSupportedVID(hDevice.Vid))
                    {
                        continue;
                    }
                    CHeadsetInfo hNew = createHeadsetInfo(hDevice);
                    // Matched by path. For example, if the headset at path P enters DFU mode, its
                    // name changes, so a new object is reported as an arrival. The old object for
                    // P is dropped without a removal event, because P is still present.
                    CHeadsetInfo hOld = m_hlstConnectedHS.Find(h => h.m_hStrUSBHSPath == hNew.m_hStrUSBHSPath);
                    if ((null != hOld) && (hOld.m_hStrHSName == hNew.m_hStrHSName) && (hOld.m_hStrModel == hNew.m_hStrModel) && (hOld.m_boIsUsb == hNew.m_boIsUsb))
                    {
                        hOld.m_boHSPaired = hNew.m_boHSPaired;
                        hlstNow.Add(hOld);
                        continue;
                    }
                    hlstNow.Add(hNew);
                    hlstEvents.Add(new KeyValuePair<HSEvents, CHeadsetInfo>(HSEvents.HS_DEVICE_ARRIVED, hNew));
                }
                foreach (CHeadsetInfo hOld in m_hlstConnectedHS)
                {
                    if (!hlstNow.Exists(h => h.m_hStrUSBHSPath == hOld.m_hStrUSBHSPath))
                    {
                        // Removals go to the front, so they always come before arrivals. Inserting
                        // at index 0 also reverses their order: if A and B are both gone, B is
                        // reported first.
                        hlstEvents.Insert(0, new KeyValuePair<HSEvents, CHeadsetInfo>(HSEvents.HS_DEVICE_REMOVED, hOld));
                    }
                }
                m_hlstConnectedHS = hlstNow;
                // Read under the lock, so events go to whichever listener is set at that moment.
                hListener = m_hEventListener;
            }
            if (null == hListener)
            {
                return;
            }
            foreach (KeyValuePair<HSEvents, CHeadsetInfo> hEvent in hlstEvents)
            {
                hListener.handleHSEvents(hEvent.Key, hEvent.Value);
            }
        }

        /// <summary>
        /// A null list gives 0. Otherwise the caller's list is cleared and filled with the same
        /// headset objects this class holds.
        /// </summary>
        public int getPairedHeadsetList(List<CHeadsetInfo> f_hlstHSList)
        {
            if (null == f_hlstHSList)
            {
                return 0;
            }
            lock (m_hLock)
            {
                f_hlstHSList.Clear();
                f_hlstHSList.AddRange(m_hlstConnectedHS);
            }
            return f_hlstHSList.Count;
        }

        /// <summary>
        /// This takes effect from the next refresh, and earlier arrivals are not reported again.
        /// </summary>
        public void setEventListener(IHSEventListener f_hEventListener)
        {
            m_hEventListener = f_hEventListener;
        }

        // The headsets of these VIDs present now are reported as arrivals.
        public void setSupportedHSVID(List<string> f_hlstStrVIDSupportedHS)
        {
            lock (m_hLock)
            {
                // The list is copied, so later changes to the caller's list do not change the
                // filter. A null argument throws.
                m_hlstStrSupportedVID = new List<string>(f_hlstStrVIDSupportedHS);
            }
            // Refreshing with the new filter also reports headsets of VIDs that were dropped as
            // removals.
            refreshDeviceList();
        }

        public void setPresentDevices(int f_nPresentDevices)
        {
            m_nPresentDevices = f_nPresentDevices;
        }

        /// <summary>
        /// The flag is marshalled as one byte when it is called through interop.
        /// </summary>
        public void informDeviceInUpdateMode([MarshalAs(UnmanagedType.U1)] bool f_boDeviceInUpdateMode)
        {
            m_boDeviceInUpdateMode = f_boDeviceInUpdateMode;
        }

        /// <summary>
        /// These members only fill out the interface: they report 0 or ignore their input and
        /// change no state.
        /// </summary>
        public int getDiscoveredHeadsetList(List<CHeadsetInfo> f_hlstHSList) { return 0; }
        public int connectHeadset(CHeadsetInfo f_hHeadset) { return 0; }
        public int disconnectHeadset() { return 0; }
        public int discoverHeadset() { return 0; }
        public int getName(byte[] f_hbBDAddress) { return 0; }
        public int pairHeadset(CHeadsetInfo f_hHeadset) { return 0; }
        public int unpairHeadset(CHeadsetInfo f_hHeadset) { return 0; }
        /// <summary>
        /// Always reports that a host device is present (1).
        /// </summary>
        public int isHostDevicePresent() { return 1; }
        public void setSupportedModels(List<string> f_hlstModels) { }
        public void setBluetoothPasskey(string f_hStrBTPasskey) { }
        public void enableCheckForUSBUsagePages() { }
        public void setAudioModeSupportedDevices(List<string> f_hlstStrHSModels) { }
    }
}
