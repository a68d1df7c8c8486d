using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BelmeTro;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main window's Options menu: language, settings, About, Help and Exit (jobs 9 to 12, 16),
    /// clicked as the user would in the one running main program.
    /// </summary>
    [Collection("main program")]
    public class SettingsTests
    {
        private static readonly string ms_hStrPDSFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Fenlanix", "Fenlanix Updater", "PDS", "BelmeTro.dat");
        private readonly MainProgram m_hProgram;

        public SettingsTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
        }

        private object field(object f_hObject, string f_hStrName)
        {
            return f_hObject.GetType().GetField(f_hStrName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f_hObject);
        }

        private ToolStripMenuItem item(string f_hStrName)
        {
            return (ToolStripMenuItem)field(m_hProgram.MainForm, f_hStrName);
        }

        private string text(string f_hStrItem)
        {
            return m_hProgram.ui(() => item(f_hStrItem).Text);
        }

        // Job 10: a language from the menu changes the texts of the main window, the simple mode
        // and its rows, and is saved in BelmeTro.dat for the next start.
        [Fact]
        public void LanguageChangesTheOpenFormsAndIsSaved()
        {
            try
            {
                m_hProgram.clickMenu("m_hMnuStrpItemGerman");
                Assert.Equal("Optionen", text("m_hMnuStrpItemOptions"));
                Assert.Equal("Auswahl updaten", m_hProgram.ui(() => ((Button)field(m_hProgram.MainForm, "m_hBtnUpdateSelected")).Text));
                Assert.Equal("Aktuelle Version", m_hProgram.ui(() => ((ColumnHeader)field(field(m_hProgram.MainForm, "m_hfrmSimpleMode"), "m_hcolHdrCurrentVersion")).Text));
                Assert.Contains(m_hProgram.rows(), r => r[0] == "SC 660 USB");
                Assert.All(m_hProgram.ui(() => m_hProgram.MainForm.Controls.Find("m_hbtnUpdate", true).Select(b => b.Text).ToArray()), t => Assert.Equal("Aktualisieren", t));
                Assert.Equal("de", CCommonUtilities.readConfigFile(ms_hStrPDSFile, "Language"));
                Assert.EndsWith("Hält die Firmware Ihrer Headsets auf dem neuesten Stand.", aboutText("m_hlblAboutApplicationText"));
            }
            finally
            {
                m_hProgram.clickMenu("m_hMnuStrpItemEnglish");
            }
            Assert.Equal("Options", text("m_hMnuStrpItemOptions"));
            Assert.Equal("en", CCommonUtilities.readConfigFile(ms_hStrPDSFile, "Language"));
        }

        // Job 10: every language's table holds every id of the English one, so no text of a
        // chosen language falls back to English.
        [Fact]
        public void EveryLanguageHasEveryIdOfTheEnglishTable()
        {
            Func<string, string[]> ids = l => { XmlDocument d = new XmlDocument(); d.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Strings", l + ".xml")); return d.SelectNodes("/Strings/String/@id").Cast<XmlNode>().Select(n => n.Value).ToArray(); };
            Assert.Empty(new[] { "da", "de", "es", "fr", "it", "nl", "sv" }.SelectMany(l => ids("en").Except(ids(l)).Select(i => l + ": " + i)));
        }

        // Job 11: launch at start-up is the program's Run value in the user's registry and
        // LaunchOption in BelmeTro.dat; two clicks leave it as it was.
        [Fact]
        public void LaunchAtStartUpIsKeptInTheRunKeyAndTheSettings()
        {
            for (int nClick = 0; nClick < 2; nClick++)
            {
                m_hProgram.clickMenu("m_hMnuStrpItemLaunchApp");
                bool boChecked = m_hProgram.ui(() => item("m_hMnuStrpItemLaunchApp").Checked);
                string strRun = (string)Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").GetValue("BelmeTroApp");
                Assert.Equal(boChecked.ToString(), CCommonUtilities.readConfigFile(ms_hStrPDSFile, "LaunchOption"));
                Assert.Equal(boChecked ? "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorneDex") + "\" -calledFromBGAppForCheckForUpdates" : null, strRun);
            }
        }

        // Job 11: the install configuration is kept in BelmeTro.dat at the first start, and its
        // settings (here allow-downgrade) are read back from there.
        [Fact]
        public void AllowDowngradeIsReadBackFromTheSettings()
        {
            Assert.Equal("00", CCommonUtilities.readConfigFile(ms_hStrPDSFile, "AllowDowngrade"));
            Assert.Equal("Both", CCommonUtilities.readConfigFile(ms_hStrPDSFile, "ShowFWUModeOptions"));
            Assert.False(m_hProgram.Core.isDowngradeAllowed());
            Assert.True(m_hProgram.Core.getShowFWUMode());
            try
            {
                CDataManager.getInstance().write("AllowDowngrade", "01");
                CDataManager.getInstance().read();
                Assert.True(m_hProgram.Core.isDowngradeAllowed());
            }
            finally
            {
                CDataManager.getInstance().write("AllowDowngrade", "00");
                CDataManager.getInstance().read();
            }
        }

        // Job 9: technical mode shows its panel and disables Check for updates and Language;
        // simple mode brings them back.
        [Fact]
        public void ModeSwitchShowsThePanelOfTheMode()
        {
            try
            {
                m_hProgram.clickMenu("m_hMnuStrpItemTechnicalMode");
                Assert.True(m_hProgram.ui(() => ((Panel)field(m_hProgram.MainForm, "m_hPanelTech")).Visible && !((Panel)field(m_hProgram.MainForm, "m_hPanelSimple")).Visible));
                Assert.False(m_hProgram.ui(() => item("m_hMnuStrpItemChkForUpdates").Enabled || item("m_hMnuStrpItemLanguage").Enabled));
            }
            finally
            {
                m_hProgram.clickMenu("m_hMnuStrpItemSimpleMode");
            }
            Assert.True(m_hProgram.ui(() => ((Panel)field(m_hProgram.MainForm, "m_hPanelSimple")).Visible && item("m_hMnuStrpItemChkForUpdates").Enabled && item("m_hMnuStrpItemLanguage").Enabled));
        }

        // Job 12: About shows the application's version from the registry.
        [Fact]
        public void AboutShowsTheVersionFromTheRegistry()
        {
            string strVersion = (string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Fenlanix Communications\Fenlanix Updater\Configs").GetValue("CurrentVersion");
            Assert.Equal("Version " + strVersion, aboutText("m_hlblAppVersion"));
        }

        /// <summary>
        /// Opens About from the menu, reads the text of its label f_hStrLabel and closes it.
        /// </summary>
        private string aboutText(string f_hStrLabel)
        {
            FrmBelmeTroAbout hAbout = null;
            using (ExecutionContext.SuppressFlow())
            {
                m_hProgram.MainForm.BeginInvoke(new Action(() => item("m_hMnuStrpItemAbout").PerformClick()));
            }
            Assert.True(m_hProgram.waitFor(() => null != (hAbout = Application.OpenForms.OfType<FrmBelmeTroAbout>().FirstOrDefault()), 10), "About did not open");
            string strText = m_hProgram.ui(() => ((Label)field(hAbout, f_hStrLabel)).Text);
            // A close that comes while the dialog is still being shown is lost (Mono): closed until it is gone.
            Assert.True(m_hProgram.waitFor(() => !Application.OpenForms.OfType<FrmBelmeTroAbout>().Any() || closeAgain(hAbout), 10), "About stayed open");
            return strText;
        }

        /// <summary>Closes f_hForm once more; false, so that waitFor keeps waiting.</summary>
        private static bool closeAgain(Form f_hForm)
        {
            f_hForm.Close();
            return false;
        }

        // Job 12: Help shows the help file of the current language; a language change closes it.
        [Fact]
        public void HelpShowsTheFileOfTheLanguage()
        {
            Process hHelp = null;
            try
            {
                m_hProgram.clickMenu("m_hMnuStrpItemHelp");
                hHelp = m_hProgram.ui(() => (Process)field(m_hProgram.MainForm, "m_hHelpProcess"));
                Assert.EndsWith("Docs\\Help_en.txt", hHelp.StartInfo.FileName);
                Assert.False(hHelp.WaitForExit(1000), "the help viewer ended");
                m_hProgram.clickMenu("m_hMnuStrpItemGerman");
                Assert.True(hHelp.WaitForExit(5000), "the help stayed open");
                m_hProgram.clickMenu("m_hMnuStrpItemHelp");
                hHelp = m_hProgram.ui(() => (Process)field(m_hProgram.MainForm, "m_hHelpProcess"));
                Assert.EndsWith("Docs\\Help_de.txt", hHelp.StartInfo.FileName);
                Assert.False(hHelp.WaitForExit(1000), "the help viewer ended");
            }
            finally
            {
                m_hProgram.clickMenu("m_hMnuStrpItemEnglish");
            }
            Assert.True(hHelp.WaitForExit(5000), "the help stayed open");
        }

        // Job 16: Exit tells the tray monitor (a program of its own) to quit, ends NotiFu and ends
        // the program; the program's end is refused here, so the shared main program stays.
        [Fact]
        public void ExitEndsTheTrayMonitorNotiFuAndTheProgram()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            Process.Start("ln", "-f \"" + Process.GetCurrentProcess().MainModule.FileName + "\" \"" + Path.Combine(strBin, "monitorSDFU") + "\"").WaitForExit();
            Process hMonitor = Process.Start(new ProcessStartInfo(Path.Combine(strBin, "monitorSDFU"), "monitorSDFU.exe") { WorkingDirectory = strBin, UseShellExecute = false });
            Process hNotifier = TrayAndPopUp.startNamed("NotiFu");
            try
            {
                using (ExitGuard hExit = new ExitGuard())
                {
                    // The monitor hears the message once its window is up.
                    for (int nTry = 0; nTry < 20 && !hMonitor.HasExited; nTry++)
                    {
                        m_hProgram.clickMenu("m_hMnuStrpItemExit");
                        hMonitor.WaitForExit(1000);
                    }
                    Assert.True(hMonitor.HasExited, "the tray monitor did not exit");
                    Assert.True(hNotifier.WaitForExit(5000), "NotiFu was not ended");
                    Assert.True(hExit.Requested, "the program did not exit");
                }
            }
            finally
            {
                foreach (Process hProcess in new[] { hMonitor, hNotifier }.Where(p => !p.HasExited))
                {
                    hProcess.Kill();
                }
            }
        }
    }
}
