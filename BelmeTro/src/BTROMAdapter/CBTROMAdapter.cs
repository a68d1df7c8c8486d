using System;
using DeviceStandIn;
using DfuEngine;
using FWUInterface;
using NorreTro;

namespace BTROMAdapter
{
    /// <summary>
    /// Firmware update of the Bluetooth dongles that the DFU engine reaches in their ROM boot
    /// mode: the Capricorn update, plus the name, model and path of the BTROM device found last.
    /// </summary>
    public class CBTROMAdapter : CapricornAdapter.CCapricornAdapter
    {
        private static CBTROMAdapter ms_hActiveInstance;

        private String m_hStrDeviceName;
        private String m_hStrHeadsetName;

        public static new CBTROMAdapter getInstance(IFWUEventListener f_hListener)
        {
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CBTROMAdapter(f_hListener);
            }
            return ms_hActiveInstance;
        }

        private CBTROMAdapter(IFWUEventListener f_hListener)
            : base(f_hListener, FWUAdapter.FWU_ADAPTER_BTROM, CDfuEngine.BTROM)
        {
        }

        //! True for a BTROM device at the path; it becomes the device the names are given for.
        public virtual Boolean isBTROMDevice(String f_hStrDevicePath)
        {
            CStandInDevice l_hDevice = CDfuEngine.findDevice(f_hStrDevicePath, m_hStrDeviceKind);
            if (null == l_hDevice)
            {
                return false;
            }
            m_hStrCurrentDevicePath = f_hStrDevicePath.ToLower();
            m_hStrDeviceName = l_hDevice.Model;
            m_hStrHeadsetName = l_hDevice.Name;
            return true;
        }

        public virtual String getPathOfDevice()
        {
            return m_hStrCurrentDevicePath ?? String.Empty;
        }

        //! Model of the device.
        public virtual String getNameOfDevice()
        {
            return m_hStrDeviceName ?? String.Empty;
        }

        //! Product name of the device.
        public virtual String getNameOfHeadset()
        {
            return m_hStrHeadsetName ?? String.Empty;
        }
    }
}
