using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using SylaZo;

namespace MonitorSDFU
{
    public partial class frmSystemTrayIcon
    {
        /// <summary>
        /// Starts the updater by hand (no flags), unless it runs already.
        /// </summary>
        private void startSDFUProcess()
        {
            m_hCHSManager.startLANVIVOForForcedUpgrade(CAppStrings.EMPTY_STRING);
        }

        /// <summary>
        /// Ends every process of this name (without ".exe").
        /// </summary>
        private void killProcess(string f_hStrProcessName)
        {
            foreach (Process l_hProcess in Process.GetProcessesByName(f_hStrProcessName))
            {
                l_hProcess.Kill();
            }
        }

        /// <summary>
        /// Text of this form's resource in the current language; empty when there is none.
        /// </summary>
        private string getFrmStringLiteral(string f_hStrLiteralId)
        {
            ComponentResourceManager l_hResourceManager = new ComponentResourceManager(typeof(frmSystemTrayIcon));
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_hStrCurrentLanguage);
            string l_hStrLiteralValue = l_hResourceManager.GetString(f_hStrLiteralId);
            return (null == l_hStrLiteralValue) ? string.Empty : l_hStrLiteralValue;
        }
    }
}
