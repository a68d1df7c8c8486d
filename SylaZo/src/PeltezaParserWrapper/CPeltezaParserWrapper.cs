using System;
using RalteRia;
using MonitorLANVIVO;
using PeltezaParserStandIn;

namespace PeltezaParserWrapper
{
    /// <summary>
    /// Wraps the vendor's parser DLL for the tray monitor: opens and closes its service and passes
    /// what its connection listener reports (connected devices, a device in upgrade mode) to the
    /// headset manager.
    /// </summary>
    public class CPeltezaParserWrapper
    {
        private static CPeltezaParserWrapper ms_hActiveInstance = null;
        private CLogManager m_hLogManager;
        private CHSManager m_hHSManager;

        public static CPeltezaParserWrapper getInstance(CLogManager f_hLogManager, CHSManager f_hHSManager)
        {
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CPeltezaParserWrapper();
            }
            ms_hActiveInstance.m_hLogManager = f_hLogManager;
            ms_hActiveInstance.m_hHSManager = f_hHSManager;
            return ms_hActiveInstance;
        }

        public bool initDll()
        {
            // The stand-in of the parser DLL is part of this program, so it is always loaded.
            writeToLog("Parser DLL loaded");
            return true;
        }

        public int peltezaParserOpen()
        {
            return CPeltezaParser.open();
        }

        public void peltezaParserClose()
        {
            CPeltezaParser.close();
        }

        public void addConnectionListener()
        {
            CPeltezaParser.setConnectionCallback(onConnectionChanged);
        }

        public void removeConnectionListener()
        {
            CPeltezaParser.setConnectionCallback(null);
        }

        private void onConnectionChanged(int f_nConnectedDevices, bool f_boDeviceInUpdateMode)
        {
            writeToLog("Connected devices: " + f_nConnectedDevices + ", device in update mode: " + f_boDeviceInUpdateMode);
            m_hHSManager.setPresentDevices(f_nConnectedDevices);
            m_hHSManager.informDeviceInUpdateMode(f_boDeviceInUpdateMode);
        }

        private void writeToLog(string f_hStrMessage)
        {
            if (null != m_hLogManager)
            {
                m_hLogManager.writeLog(LogTypes.LOG_INFO, "PeltezaParserWrapper::CPeltezaParserWrapper " + f_hStrMessage);
            }
        }
    }
}
