using System;
using System.Windows.Forms;

namespace MonitorSDFU
{
    static class Program
    {
        /// <summary>
        /// Tray monitor: the tray icon, the headset watch and the one-minute forced upgrade watch.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            frmSystemTrayIcon l_hfrmSystemTrayIcon = new frmSystemTrayIcon();
            MonitorLANVIVO.CHSManager l_hHSManager = MonitorLANVIVO.CHSManager.getInstance();
            l_hHSManager.enableTimerToMonitorXMLFile();
            l_hHSManager.actOnAlreadyConnectedDevices();
            Application.Run(l_hfrmSystemTrayIcon);
        }
    }
}
