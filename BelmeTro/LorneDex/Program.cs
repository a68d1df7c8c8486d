using System;
using System.Linq;
using System.Windows.Forms;
using BelmeTro;
using RalteRia;
using SylaZo;

namespace LorneDex
{
    /// <summary>
    /// Start of the main updater window (LorneDex). The flags tell how it was started: by the user
    /// (none of the three call flags), by the forced-upgrade pop-up (-callFromNotifyApp) or by the
    /// tray monitor (-calledFromBGApp, -calledFromBGAppForCheckForUpdates); -noSplash skips the
    /// splash screen and -enableLog turns logging on.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] f_hStrArgs)
        {
            bool boCallFromNotifyApp = f_hStrArgs.Contains(CAppStrings.CALL_FORM_NOTIFY_APP_FLAG);
            bool boCalledFromBGApp = f_hStrArgs.Contains(CAppStrings.CALL_FORM_BG_APP_FLAG);
            bool boCalledFromBGAppForCheckForUpdates = f_hStrArgs.Contains(CAppStrings.CALL_FORM_BG_APP_CHECK_FOR_UPDATES_FLAG);
            bool boShowSplash = !f_hStrArgs.Contains(CAppStrings.NO_SPLASH_SCREEN_FLAG);
            bool boManualStart = !(boCallFromNotifyApp || boCalledFromBGApp || boCalledFromBGAppForCheckForUpdates);
            CSDFUCore hCore = null;

            if (f_hStrArgs.Contains(CAppStrings.SDFU_ENABLE_LOGS_FLAG))
            {
                CLogManagerOptions.getInstance().setLogEnableStatus(true);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            hCore = CSDFUCore.getInstance(boManualStart, boCallFromNotifyApp, boCalledFromBGApp, boCalledFromBGAppForCheckForUpdates);
            // The splash runs its own message loop and returns when it has faded out. The update
            // check the core started runs in that loop (each download starts on a posted message),
            // so a start from the pop-up shows it too: the main window's Shown blocks its thread
            // for 2 s and then updates the forced-upgrade models from the check's results.
            if (boShowSplash && (boManualStart || boCallFromNotifyApp))
            {
                new FrmSplashDialog(hCore.getCurrentLanguage(), hCore.getLogManager());
            }
            hCore.updateMissingThingsForApp();
            Application.Run(hCore.getUIManager().getMainFormHandle(boShowSplash, boManualStart, hCore.getShowFWUMode(), boCallFromNotifyApp, 0, hCore.getCurrentLanguage()));
            hCore.Dispose();
        }
    }
}
