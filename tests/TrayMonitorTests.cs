using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using HSStackInterface;
using MonitorLANVIVO;
using MonitorSDFU;
using PeltezaUsbHidAdapterImpl;
using PelteZaHSDefines;
using RenneNex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tray monitor (SylaZo) driven in this process through its own form and headset manager, on
    /// the main program's UI thread. The programs it starts are checked by their command lines and
    /// killed; the programs it ends are stood in for by processes of their names.
    /// </summary>
    [Collection("main program")]
    public class TrayMonitorTests : IDisposable
    {
        private readonly frmSystemTrayIcon m_hTray;

        public TrayMonitorTests(MainProgram f_hProgram)
        {
            // The monitor's headset manager takes the headset stack's one listener and its VIDs;
            // the stack is a singleton shared with the main program in this process, so both are
            // given back.
            CUsbHidImpl hStack = CUsbHidImpl.getInstance();
            IHSEventListener hListener = (IHSEventListener)TrayAndPopUp.field(hStack, "m_hEventListener");
            List<string> lstVID = (List<string>)TrayAndPopUp.field(hStack, "m_hlstStrSupportedVID");
            TrayAndPopUp.use(f_hProgram);
            m_hTray = TrayAndPopUp.ui(() => new frmSystemTrayIcon());
            hStack.setEventListener(hListener);
            hStack.setSupportedHSVID(lstVID);
            TrayAndPopUp.waitUntilUpdaterIdle();
        }

        public void Dispose()
        {
            TrayAndPopUp.killStarted();
            TrayAndPopUp.restore();
            TrayAndPopUp.ui(() => { m_hTray.Dispose(); return 0; });
        }

        private string[] menuTexts()
        {
            ToolStripMenuItem hOpen = (ToolStripMenuItem)TrayAndPopUp.field(m_hTray, "m_htlStrpMenuItmOpen");
            ToolStripMenuItem hExit = (ToolStripMenuItem)TrayAndPopUp.field(m_hTray, "m_htlStrpMenuItmExit");
            return new[] { hOpen.Text, hExit.Text, hExit.Enabled.ToString() };
        }

        private void clickIcon()
        {
            TrayAndPopUp.call(m_hTray, "m_hnotifyIconSysTray_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        [Fact]
        public void MenuIsInTheInstalledLanguage()
        {
            string strLanguage = TrayAndPopUp.setPDS("Language", "de");
            try
            {
                clickIcon();
                Assert.Equal(new[] { "Öffnen", "Beenden" }, new[] { menuTexts()[0], menuTexts()[1] });
            }
            finally
            {
                TrayAndPopUp.setPDS("Language", strLanguage);
            }
        }

        [Fact]
        public void OpenStartsTheMainWindow()
        {
            TrayAndPopUp.call(m_hTray, "m_htlStrpMenuItmOpen_Click", null, EventArgs.Empty);
            string strCommand = TrayAndPopUp.waitForStarted("LorneDex.exe", 10);
            Assert.NotNull(strCommand);
            Assert.DoesNotContain("-calledFromBGApp", strCommand);
        }

        // Exit is enabled only while the running updater is not busy (IsSDFUBusy in its PDS file),
        // and again once the updater has ended, even one that ended busy.
        [Fact]
        public void ExitIsDisabledWhileTheUpdaterIsBusy()
        {
            Process hUpdater = TrayAndPopUp.startNamed("LorneDex");
            try
            {
                TrayAndPopUp.setPDS("IsSDFUBusy", "true");
                clickIcon();
                Assert.Equal("False", menuTexts()[2]);
                TrayAndPopUp.setPDS("IsSDFUBusy", "false");
                clickIcon();
                Assert.Equal("True", menuTexts()[2]);
                TrayAndPopUp.setPDS("IsSDFUBusy", "true");
                clickIcon();
                hUpdater.Kill();
                hUpdater.WaitForExit();
                clickIcon();
                Assert.Equal("True", menuTexts()[2]);
            }
            finally
            {
                TrayAndPopUp.setPDS("IsSDFUBusy", "false");
                if (!hUpdater.HasExited)
                {
                    hUpdater.Kill();
                }
            }
        }

        [Fact]
        public void ExitEndsTheMainWindowTheNotifierAndItself()
        {
            Process hUpdater = TrayAndPopUp.startNamed("LorneDex");
            Process hNotifier = TrayAndPopUp.startNamed("NotiFu");
            using (ExitGuard hExit = new ExitGuard())
            {
                TrayAndPopUp.call(m_hTray, "m_htlStrpMenuItmExit_Click", null, EventArgs.Empty);
                Assert.True(hUpdater.WaitForExit(5000), "the main window was not ended");
                Assert.True(hNotifier.WaitForExit(5000), "the pop-up was not ended");
                Assert.True(hExit.Requested, "the tray monitor did not exit");
            }
        }

        // A connected headset listed for a forced upgrade (FUDone false), already there at start or
        // plugged in later, starts the main window in the background; one whose upgrade is done does not.
        [Fact]
        public void HeadsetNeedingAForcedUpgradeStartsTheMainWindowInTheBackground()
        {
            CHSManager hManager = CHSManager.getInstance();
            TrayAndPopUp.writeOptions(0, 5, "MB Pro 2", "true");
            hManager.actOnAlreadyConnectedDevices();
            Assert.Null(TrayAndPopUp.waitForStarted("LorneDex.exe", 2));

            TrayAndPopUp.writeOptions(0, 5, "MB Pro 2", "false");
            hManager.actOnAlreadyConnectedDevices();
            Assert.Contains("LorneDex.exe -calledFromBGApp -enableLog", TrayAndPopUp.waitForStarted("LorneDex.exe", 10));

            CHeadsetInfo hHeadset = new CHeadsetInfo { m_hStrModel = "MB Pro 2", m_hStrHSName = "MB Pro 2", m_hStrUSBHSPath = "test-path", m_boIsUsb = true };
            Assert.True(hManager.handleHSEvents(HSEvents.HS_DEVICE_ARRIVED, hHeadset));
            Assert.Contains("LorneDex.exe -calledFromBGApp -enableLog", TrayAndPopUp.waitForStarted("LorneDex.exe", 10));
            hManager.handleHSEvents(HSEvents.HS_DEVICE_REMOVED, hHeadset);
        }

        // Every minute while the updater lists devices for their forced upgrade and the pop-up is
        // closed, one more minute of the chosen postponement passes; when it is over the pop-up is started.
        [Fact]
        public void FileWatchStartsThePopUpWhenThePostponementIsOver()
        {
            TrayAndPopUp.writeOptions(1, 5, "MB Pro 2", "false");
            TrayAndPopUp.setValue(TrayAndPopUp.OptionsFile, "ElapsedTime", "13");
            TrayAndPopUp.writeRequiredModels("MB Pro 2");
            TrayAndPopUp.call(CHSManager.getInstance(), "watch_FrcUpgrdFile_Tick", null, EventArgs.Empty);
            Assert.Equal("14", CHSManager.getValueForThisKey(TrayAndPopUp.OptionsFile, "ElapsedTime"));
            Assert.Null(TrayAndPopUp.waitForStarted("NotiFu.exe", 2));

            TrayAndPopUp.call(CHSManager.getInstance(), "watch_FrcUpgrdFile_Tick", null, EventArgs.Empty);
            Assert.NotNull(TrayAndPopUp.waitForStarted("NotiFu.exe", 10));
        }

        // resertFUPopTimer (from the pop-up's program) restarts the monitor's one-minute watch.
        [Fact]
        public void ResetMessageRestartsTheForcedUpgradeWatch()
        {
            CHSManager hManager = CHSManager.getInstance();
            System.Windows.Forms.Timer hTimer = TrayAndPopUp.ui(() =>
            {
                hManager.enableTimerToMonitorXMLFile();
                System.Windows.Forms.Timer hNew = (System.Windows.Forms.Timer)TrayAndPopUp.field(hManager, "m_hWatch_FrcUpgrdFile_Timer");
                hNew.Stop();
                return hNew;
            });
            try
            {
                int nReset = 0;
                CWindowMessages.registerWindowsMessage("resertFUPopTimer", ref nReset);
                IntPtr hWnd = TrayAndPopUp.ui(() => m_hTray.Handle);
                Module1.PostMessageW(hWnd, (uint)nReset, 0, 0);
                Assert.True(TrayAndPopUp.waitFor(() => TrayAndPopUp.ui(() => hTimer.Enabled), 10), "the watch was not restarted");
            }
            finally
            {
                TrayAndPopUp.ui(() => { hTimer.Stop(); return 0; });
            }
        }
    }

    /// <summary>
    /// While alive, Application.Exit is refused by the open forms (so that a program's exit called
    /// in this process does not end the tests' windows) and noted in Requested.
    /// </summary>
    internal sealed class ExitGuard : IDisposable
    {
        private readonly List<Form> m_lstForms = new List<Form>();
        public volatile bool Requested;

        public ExitGuard()
        {
            foreach (Form hForm in Application.OpenForms)
            {
                m_lstForms.Add(hForm);
            }
            Assert.NotEmpty(m_lstForms);
            m_lstForms.ForEach(f => f.FormClosing += refuse);
        }

        private void refuse(object f_hObjSender, FormClosingEventArgs f_hArgs)
        {
            if (CloseReason.ApplicationExitCall == f_hArgs.CloseReason)
            {
                Requested = true;
                f_hArgs.Cancel = true;
            }
        }

        public void Dispose()
        {
            m_lstForms.ForEach(f => f.FormClosing -= refuse);
        }
    }

    /// <summary>
    /// The tray monitor and the pop-up beside the main program of the tests: the forced upgrade
    /// files and the PDS file they share in its data folder, and the programs they start or end.
    /// </summary>
    internal static class TrayAndPopUp
    {
        public static string Folder { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Fenlanix", "Fenlanix Updater"); } }
        public static string OptionsFile { get { return Path.Combine(Folder, "sdfu_fu_options.xml"); } }
        public static string RequiredModelsFile { get { return Path.Combine(Folder, "fu_required_models.xml"); } }
        private static string PDSFile { get { return Path.Combine(Folder, "PDS", "BelmeTro.dat"); } }
        private static MainProgram ms_hProgram;
        private static string ms_hStrOptions;

        /// <summary>
        /// Starts a test with the main program of the tests; keeps the options file (the
        /// installer's) for restore.
        /// </summary>
        public static void use(MainProgram f_hProgram)
        {
            ms_hProgram = f_hProgram;
            ms_hStrOptions = File.Exists(OptionsFile) ? File.ReadAllText(OptionsFile) : null;
        }

        /// <summary>
        /// Runs f_hFunc on the main program's UI thread: the forms of the tray monitor and the
        /// pop-up live there, as one UI thread draws all forms (libgdiplus is not safe for two).
        /// </summary>
        public static T ui<T>(Func<T> f_hFunc)
        {
            return ms_hProgram.ui(f_hFunc);
        }

        /// <summary>The forced upgrade options: max deny count 3, intervals 5/15/30 minutes, 15 chosen.</summary>
        public static void writeOptions(int f_nDenyCount, int f_nWaitMinutes, string f_hStrModel, string f_hStrFUDone)
        {
            write(OptionsFile, "<PelteZaApp><ForcedUpgrade>false</ForcedUpgrade><ForcedUpgradeDevicesInfo><Device><Model>" + f_hStrModel + "</Model><FUDone>" + f_hStrFUDone
                + "</FUDone></Device></ForcedUpgradeDevicesInfo><DenyCount>" + f_nDenyCount + "</DenyCount><SelectedDenyInterval>15</SelectedDenyInterval><ElapsedTime>0</ElapsedTime>"
                + "<ForcedUpgradeMaxDenyCount>3</ForcedUpgradeMaxDenyCount><ForcedUpgradePopUpWaitTime>" + f_nWaitMinutes + "</ForcedUpgradePopUpWaitTime><ForcedUpgradeDelayTimeInterval1>5</ForcedUpgradeDelayTimeInterval1>"
                + "<ForcedUpgradeDelayTimeInterval2>15</ForcedUpgradeDelayTimeInterval2><ForcedUpgradeDelayTimeInterval3>30</ForcedUpgradeDelayTimeInterval3></PelteZaApp>");
        }

        /// <summary>The devices the updater lists for their forced upgrade.</summary>
        public static void writeRequiredModels(params string[] f_hStrModels)
        {
            string strDevices = string.Empty;
            foreach (string strModel in f_hStrModels)
            {
                strDevices += "<Device><Model>" + strModel + "</Model><Path>path of " + strModel + "</Path></Device>";
            }
            write(RequiredModelsFile, "<PelteZaAppForcedUpgradeDevices>" + strDevices + "</PelteZaAppForcedUpgradeDevices>");
        }

        private static void write(string f_hStrFile, string f_hStrXml)
        {
            Directory.CreateDirectory(Folder);
            if (File.Exists(f_hStrFile))
            {
                File.SetAttributes(f_hStrFile, FileAttributes.Normal);
            }
            File.WriteAllText(f_hStrFile, f_hStrXml);
        }

        public static void deleteRequiredModels()
        {
            if (File.Exists(RequiredModelsFile))
            {
                File.SetAttributes(RequiredModelsFile, FileAttributes.Normal);
                File.Delete(RequiredModelsFile);
            }
        }

        public static void restore()
        {
            deleteRequiredModels();
            if (null != ms_hStrOptions)
            {
                write(OptionsFile, ms_hStrOptions);
            }
            else if (File.Exists(OptionsFile))
            {
                File.SetAttributes(OptionsFile, FileAttributes.Normal);
                File.Delete(OptionsFile);
            }
        }

        /// <summary>Sets the first element of this tag; returns its value before.</summary>
        public static string setValue(string f_hStrFile, string f_hStrTag, string f_hStrValue)
        {
            File.SetAttributes(f_hStrFile, FileAttributes.Normal);
            XmlDocument hDoc = new XmlDocument();
            hDoc.Load(f_hStrFile);
            XmlNode hNode = hDoc.GetElementsByTagName(f_hStrTag)[0];
            string strOld = hNode.InnerText;
            hNode.InnerText = f_hStrValue;
            hDoc.Save(f_hStrFile);
            return strOld;
        }

        public static string setPDS(string f_hStrTag, string f_hStrValue)
        {
            return setValue(PDSFile, f_hStrTag, f_hStrValue);
        }

        /// <summary>
        /// Waits (up to a minute) until the main program of the tests is not busy (its modal
        /// dialogs, e.g. while it fills its local firmware server, disable the other windows).
        /// </summary>
        public static void waitUntilUpdaterIdle()
        {
            Assert.True(waitFor(() => "false" == CHSManager.getValueForThisKey(PDSFile, "IsSDFUBusy"), 60), "the main program stays busy");
        }

        public static bool waitFor(Func<bool> f_hCondition, int f_nSeconds)
        {
            for (DateTime hEnd = DateTime.Now.AddSeconds(f_nSeconds); DateTime.Now < hEnd; Thread.Sleep(100))
            {
                if (f_hCondition())
                {
                    return true;
                }
            }
            return false;
        }

        public static object field(object f_hObject, string f_hStrName)
        {
            return f_hObject.GetType().GetField(f_hStrName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(f_hObject);
        }

        /// <summary>Calls a method of the object on the main program's UI thread, as its event would.</summary>
        public static object call(object f_hObject, string f_hStrMethod, params object[] f_hArgs)
        {
            return TrayAndPopUp.ui(() =>
            {
                // The tray monitor sets the thread's UI culture to the language it reads.
                System.Globalization.CultureInfo hCulture = Thread.CurrentThread.CurrentUICulture;
                try
                {
                    return f_hObject.GetType().GetMethod(f_hStrMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(f_hObject, f_hArgs);
                }
                finally
                {
                    Thread.CurrentThread.CurrentUICulture = hCulture;
                }
            });
        }

        /// <summary>
        /// A process named like a program of the suite (a copy of sleep under that name), for the
        /// checks of the programs whether it runs.
        /// </summary>
        public static Process startNamed(string f_hStrName)
        {
            string strFile = Path.Combine(Path.GetTempPath(), "sdfu-named-" + Process.GetCurrentProcess().Id, f_hStrName);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            Process.Start("cp", "/bin/sleep \"" + strFile + "\"").WaitForExit();
            Process hProcess = Process.Start(new ProcessStartInfo(strFile, "60") { UseShellExecute = false });
            Assert.True(waitFor(() => 1 == Process.GetProcessesByName(f_hStrName).Length, 5), "not one process named " + f_hStrName);
            return hProcess;
        }

        /// <summary>
        /// Waits for a process this process started whose command line names the program; kills
        /// it and returns its command line (null when none came).
        /// </summary>
        public static string waitForStarted(string f_hStrProgram, int f_nSeconds)
        {
            string strCommand = null;
            waitFor(() => null != (strCommand = killStarted(f_hStrProgram)), f_nSeconds);
            return strCommand;
        }

        /// <summary>The /proc folders of the processes that the process f_nPid started and that still run.</summary>
        public static List<string> children(int f_nPid)
        {
            List<string> hlstChildren = new List<string>();
            foreach (string strDir in Directory.GetDirectories("/proc"))
            {
                if (!char.IsDigit(Path.GetFileName(strDir)[0]))
                {
                    continue;
                }
                try
                {
                    // "pid (name) state ppid ...": a kernel without /proc/<pid>/task/<tid>/children has it too
                    string strStat = File.ReadAllText(strDir + "/stat");
                    if (f_nPid.ToString() == strStat.Substring(strStat.LastIndexOf(')') + 2).Split(' ')[1])
                    {
                        hlstChildren.Add(strDir);
                    }
                }
                catch (IOException)
                {
                    // A process that has ended meanwhile.
                }
            }
            return hlstChildren;
        }

        /// <summary>Kills the programs of the suite this process started; the last one's command line.</summary>
        public static string killStarted(string f_hStrProgram = ".exe")
        {
            string strFound = null;
            foreach (string strDir in children(Process.GetCurrentProcess().Id))
            {
                try
                {
                    string strCommand = File.ReadAllText(strDir + "/cmdline").Replace('\0', ' ').Trim();
                    if ((strCommand.Contains("LorneDex.exe") || strCommand.Contains("NotiFu.exe")) && strCommand.Contains(f_hStrProgram))
                    {
                        Process.GetProcessById(int.Parse(Path.GetFileName(strDir))).Kill();
                        // Gone (also as a zombie), so the programs no longer count it as running.
                        waitFor(() => !Directory.Exists(strDir), 5);
                        strFound = strCommand;
                    }
                }
                catch (Exception)
                {
                    // A process that has ended meanwhile.
                }
            }
            return strFound;
        }
    }
}
