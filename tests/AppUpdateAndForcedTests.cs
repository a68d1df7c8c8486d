using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using BelmeTro;
using DeviceStandIn;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using Xunit;

namespace Tests
{
    [Collection("main program")]
    public class AppUpdateAndForcedTests
    {
        private const string MODEL = "SC 660 USB";
        private const string MODEL2 = "MB Pro 2";
        private const string APP = "Fenlanix Updater";
        private static string ms_hStrDataFolder
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "Fenlanix", "Fenlanix Updater"); }
        }
        private readonly MainProgram m_hProgram;

        public AppUpdateAndForcedTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
        }

        /// <summary>The application's row of the main window.</summary>
        private Control appRow()
        {
            return m_hProgram.ui(() => m_hProgram.row(APP));
        }

        private static Button updateButton(Control f_hRow)
        {
            return MainProgram.field<Button>(f_hRow, "m_hbtnUpdate");
        }

        /// <summary>
        /// Options / Check for updates, once no check runs (a check asked for while one runs is
        /// dropped).
        /// </summary>
        private void checkForUpdates()
        {
            m_hProgram.waitForNoCheck();
            m_hProgram.MainForm.BeginInvoke((Action)m_hProgram.Core.getUIManager().manuallyCheckForUpdates);
        }

        // Job 13 and its rule. The server's version equal to the installed one is not offered;
        // a newer one is: its Update downloads the setup in frmSDFUDownloadStatus (size, progress,
        // completion) and hands it to the update service, which runs it; the setup installs the
        // new version.
        [Fact]
        public void NewerAppVersionIsOfferedDownloadedAndInstalledByTheService()
        {
            string strVersionFile = Path.Combine(Path.GetTempPath(), "sdfu-server-" + StandIns.Port, "App", "FenlanixUpdaterVersionInfo.xml");
            string strServed = File.ReadAllText(strVersionFile);
            string strSetup = UpdateService.CommonAppData + "Fenlanix_Updater.exe";
            int nRuns = UpdateService.installerRuns().Length;
            Assert.True(m_hProgram.waitFor(() => null != m_hProgram.row(APP), 60), "no application row");
            try
            {
                File.WriteAllText(strVersionFile, strServed.Replace("1.1.0.0", "1.0.0.0"));
                checkForUpdates();
                Assert.True(m_hProgram.waitFor(() => "1.0.0.0" == MainProgram.label(m_hProgram.row(APP), "m_hlblNewVersion") || "-" == MainProgram.label(m_hProgram.row(APP), "m_hlblNewVersion"), 60), "the check did not read the server's version");
                Assert.False(m_hProgram.ui(() => updateButton(m_hProgram.row(APP)).Enabled), "the installed version is offered");

                // a version other than the one the server started with: the setup installs the version offered
                File.WriteAllText(strVersionFile, strServed.Replace("1.1.0.0", "1.2.0.0"));
                File.Copy(Path.Combine(StandIns.Root, "bin", "InstallerStandIn.exe"), Path.Combine(Path.GetDirectoryName(strVersionFile), "Fenlanix_Updater_v1.2.0.0.exe"), true);
                checkForUpdates();
                Assert.True(m_hProgram.waitFor(() => "1.2.0.0" == MainProgram.label(m_hProgram.row(APP), "m_hlblNewVersion") && updateButton(m_hProgram.row(APP)).Enabled, 60), "the newer version is not offered: " + string.Join(" ", m_hProgram.rows().First(r => APP == r[0])));

                using (new UpdateService())
                {
                    // the click opens the modal download window
                    Control hRow = appRow();
                    hRow.BeginInvoke((Action)(() => updateButton(hRow).PerformClick()));
                    Assert.True(UpdateService.waitFor(() => "1.2.0.0" == UpdateService.registryValue("CurrentVersion") && "00" == UpdateService.registryValue("SDFUUpdateStatus"), 60), "the service did not install the setup");
                    Assert.Equal(new FileInfo(Path.Combine(StandIns.Root, "bin", "InstallerStandIn.exe")).Length, new FileInfo(strSetup).Length);
                    Assert.Contains(UpdateService.installerRuns().Skip(nRuns), r => r.StartsWith("Fenlanix_Updater.exe /s /L1033"));
                    Assert.True(m_hProgram.waitFor(() => !Application.OpenForms.OfType<frmSDFUDownloadStatus>().Any(), 10), "the download window stays open");
                }
            }
            finally
            {
                File.WriteAllText(strVersionFile, strServed);
                UpdateService.setRegistryValue("CurrentVersion", "1.0.0.0");
                // the installed setup restarts the program: the shared one goes back to its state after a start
                typeof(CSDFUCore).GetField("m_eAUState", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m_hProgram.Core, SylaZo.AUState.IDLE);
                typeof(CSDFUCore).GetField("m_boApplnUpdating", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m_hProgram.Core, false);
            }
        }

        /// <summary>
        /// A second main program started as the forced-upgrade pop-up starts it (LorneDex.exe
        /// -callFromNotifyApp, under its own name as stubs/run.sh runs it) with the tests'
        /// stand-ins and the forced-upgrade options of MODEL and MODEL2, or as the tray monitor
        /// starts it (-calledFromBGApp, no forced upgrade) on a device file of its own; ended with
        /// what it started on Dispose.
        /// </summary>
        private sealed class SecondProgram : IDisposable
        {
            private Process m_hProcess;
            private readonly string m_hStrStorage, m_hStrDeviceFile;
            // A data folder of its own: two main programs saving one settings file (BelmeTro.dat)
            // at once can leave it empty.
            private readonly string m_hStrDataHome = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            private string DataFolder { get { return Path.Combine(m_hStrDataHome, "Fenlanix", "Fenlanix Updater"); } }

            /// <param name="f_boFresh">as on a fresh install: no local copy of the server</param>
            public SecondProgram(string f_hStrStorage, string f_hStrFlag = "-callFromNotifyApp", string f_hStrDeviceFile = null, bool f_boFresh = false)
            {
                // a copy of the shared program's (its settings and its mirror of the server, once
                // the check after its start has filled that)
                Assert.True(UpdateService.waitFor(MainProgram.localCopyFilled, 60), "the local copy of the server is not filled");
                Directory.CreateDirectory(Path.GetDirectoryName(DataFolder));
                Process.Start("cp", "-r \"" + ms_hStrDataFolder + "\" \"" + DataFolder + "\"").WaitForExit();
                File.Delete(Path.Combine(DataFolder, "fu_required_models.xml"));
                if (f_boFresh)
                {
                    Directory.Delete(Path.Combine(DataFolder, "LocalFirmwareServer"), true);
                }
                m_hStrStorage = f_hStrStorage;
                m_hStrDeviceFile = f_hStrDeviceFile ?? StandIns.DeviceFile;
                start(f_hStrFlag);
            }

            /// <summary>Starts the program with f_hStrFlag (and its forced-upgrade options) in this data folder.</summary>
            public void start(string f_hStrFlag)
            {
                File.WriteAllText(Path.Combine(DataFolder, "sdfu_fu_options.xml"), "<PelteZaAppFUOptions><ForcedUpgrade>" + ("-callFromNotifyApp" == f_hStrFlag ? "true" : "false") + "</ForcedUpgrade><ForcedUpgradeDevicesInfo><Device><Model>"
                    + MODEL + "</Model><FUDone>false</FUDone></Device><Device><Model>" + MODEL2 + "</Model><FUDone>false</FUDone></Device></ForcedUpgradeDevicesInfo><ForcedUpgradePopUpWaitTime>5</ForcedUpgradePopUpWaitTime></PelteZaAppFUOptions>");
                string strBin = Path.Combine(StandIns.Root, "bin");
                Process.Start("ln", "-f \"" + Process.GetCurrentProcess().MainModule.FileName + "\" \"" + Path.Combine(strBin, "LorneDex") + "\"").WaitForExit();
                ProcessStartInfo hInfo = new ProcessStartInfo(Path.Combine(strBin, "LorneDex"), "LorneDex.exe " + f_hStrFlag) { WorkingDirectory = strBin, UseShellExecute = false };
                hInfo.EnvironmentVariables["XDG_DATA_HOME"] = m_hStrDataHome;
                hInfo.EnvironmentVariables["SDFU_DEVICE_FILE"] = m_hStrDeviceFile;
                if (null != m_hStrStorage)
                {
                    hInfo.EnvironmentVariables["SDFU_STORAGE_CONNECTION_STRING"] = m_hStrStorage;
                }
                m_hProcess = Process.Start(hInfo);
            }

            /// <summary>
            /// Ends the process and the ones it started, and the ones these started (the pop-up may
            /// start yet another main program).
            /// </summary>
            private static void kill(int f_nPid)
            {
                foreach (string strChild in TrayAndPopUp.children(f_nPid))
                {
                    kill(int.Parse(Path.GetFileName(strChild)));
                }
                try
                {
                    Process.GetProcessById(f_nPid).Kill();
                }
                catch (Exception hException) when (hException is ArgumentException || hException is InvalidOperationException)
                {
                    // ended meanwhile
                }
            }

            /// <summary>Whether the device file shows both models at the server's versions within 120 s.</summary>
            public static bool updated()
            {
                return UpdateService.waitFor(() => "2.1.0.0" == CDeviceFile.load().First(d => d.Model == MODEL).HeadsetVersion
                    && "2.1.0" == CDeviceFile.load().First(d => d.Model == MODEL2).DongleVersion, 120);
            }

            public bool exited(int f_nSeconds)
            {
                return m_hProcess.WaitForExit(f_nSeconds * 1000);
            }

            public void Dispose()
            {
                kill(m_hProcess.Id);
                m_hProcess.WaitForExit();
                Directory.Delete(m_hStrDataHome, true);
            }
        }

        /// <summary>
        /// Puts the device file back as it was (the shared program never read the version the
        /// second program wrote).
        /// </summary>
        private static void restoreDevices(List<CStandInDevice> f_hlstDevices)
        {
            CDeviceFile.save(f_hlstDevices);
        }

        // Job 14. The program started by the pop-up (-callFromNotifyApp) while none runs updates
        // the connected devices of sdfu_fu_options.xml.
        [Fact]
        public void CallFromNotifyAppUpdatesTheListedDevices()
        {
            List<CStandInDevice> hlstDevices = CDeviceFile.load();
            try
            {
                using (new UpdateService())
                using (new SecondProgram(null))
                {
                    Assert.True(SecondProgram.updated(), "the listed devices were not updated");
                }
            }
            finally
            {
                restoreDevices(hlstDevices);
            }
        }

        // Fresh install (no local copy of the server): the tray's background start first, then
        // the pop-up's start still updates the listed devices.
        [Fact]
        public void CallFromNotifyAppAfterABackgroundStartOnAFreshInstallUpdatesTheListedDevices()
        {
            List<CStandInDevice> hlstDevices = CDeviceFile.load();
            try
            {
                using (new UpdateService())
                using (SecondProgram hProgram = new SecondProgram(null, "-calledFromBGApp", null, true))
                {
                    Assert.True(hProgram.exited(60), "the background start does not end");
                    hProgram.start("-callFromNotifyApp");
                    Assert.True(SecondProgram.updated(), "the listed devices were not updated");
                }
            }
            finally
            {
                restoreDevices(hlstDevices);
            }
        }

        // The tray's background start (-calledFromBGApp) ends by itself when its check is done
        // also with a Capricorn dongle that has no Bluetooth headset paired.
        [Fact]
        public void BackgroundStartWithADongleWithoutHeadsetEnds()
        {
            string strDevices = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(strDevices, File.ReadAllText(StandIns.DeviceFile).Replace("HeadsetName=\"Fenlanix MB Pro 2\"", ""));
            using (new UpdateService())
            using (SecondProgram hProgram = new SecondProgram(null, "-calledFromBGApp", strDevices))
            {
                Assert.True(hProgram.exited(60), "the background start does not end");
            }
            File.Delete(strDevices);
        }

        // Rule of job 14: a list naming no connected device marks and updates nothing.
        [Fact]
        public void ForcedUpgradeListWithoutConnectedDeviceDoesNothing()
        {
            string strDevices = File.ReadAllText(StandIns.DeviceFile);
            string strOptions = Path.Combine(ms_hStrDataFolder, "sdfu_fu_options.xml");
            File.WriteAllText(strOptions, "<PelteZaAppFUOptions><ForcedUpgrade>true</ForcedUpgrade><ForcedUpgradeDevicesInfo><Device><Model>SC 630 USB</Model><FUDone>false</FUDone></Device></ForcedUpgradeDevicesInfo></PelteZaAppFUOptions>");
            try
            {
                // what the main window does on the StartForcedUpgrade message
                m_hProgram.MainForm.BeginInvoke((Action)m_hProgram.Core.getUIManager().updateDevicesInForcedUpgradeList);
                System.Threading.Thread.Sleep(3000);
                Assert.False(m_hProgram.ui(() => Application.OpenForms.OfType<frmFWUpdateStatusWindow>().Any() || Application.OpenForms.OfType<frmUpdateStausOfHS>().Any()), "an update started");
                Assert.Equal(strDevices, File.ReadAllText(StandIns.DeviceFile));
            }
            finally
            {
                File.Delete(strOptions);
            }
        }

        // Job 15. With LogReportsInCloud on, the result of an upgrade is written to the
        // DeviceUpgradeJSONReport table (Azurite on a loopback port; the connection string from
        // the setting SDFU_STORAGE_CONNECTION_STRING).
        [Fact]
        public void UpgradeResultIsWrittenToTheCloudTable()
        {
            string strAzurite = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(':').Select(p => Path.Combine(p, "azurite-table")).FirstOrDefault(File.Exists);
            Assert.True(null != strAzurite, "azurite-table (npm package azurite) is not installed; .ci/run installs it");
            TcpListener hFree = new TcpListener(IPAddress.Loopback, 0);
            hFree.Start();
            int nPort = ((IPEndPoint)hFree.LocalEndpoint).Port;
            hFree.Stop();
            string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string strStorage = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;TableEndpoint=http://127.0.0.1:" + nPort + "/devstoreaccount1;";
            CloudTable hTable = CloudStorageAccount.Parse(strStorage).CreateCloudTableClient().GetTableReference(SylaZo.CAppStrings.DEVICE_UPGRADE_JSON_REPORT_TABLE_NAME);
            List<CStandInDevice> hlstDevices = CDeviceFile.load();
            Process hAzurite = Process.Start(new ProcessStartInfo(strAzurite, "--tableHost 127.0.0.1 --tablePort " + nPort + " --location \"" + strFolder + "\" --skipApiVersionCheck --silent") { UseShellExecute = false });
            try
            {
                CDataManager.getInstance().write(SylaZo.CPDSDataStrings.XMLTAG_LOG_REPORTS_IN_CLOUD, "yes");
                using (new UpdateService())
                using (new SecondProgram(strStorage))
                {
                    Assert.True(SecondProgram.updated(), "the listed devices were not updated");
                    List<DynamicTableEntity> hlstRows = null;
                    Assert.True(UpdateService.waitFor(() =>
                    {
                        hlstRows = hTable.Exists() ? hTable.ExecuteQuery(new TableQuery<DynamicTableEntity>()).ToList() : new List<DynamicTableEntity>();
                        return 0 < hlstRows.Count;
                    }, 30), "no row in the cloud table");
                    Assert.Contains(hlstRows, r => "DeviceUpgradeData" == r.PartitionKey && r.Properties["UpgradeStatus"].StringValue.Contains("\"" + MODEL + "\""));
                }
            }
            finally
            {
                hAzurite.Kill();
                CDataManager.getInstance().write(SylaZo.CPDSDataStrings.XMLTAG_LOG_REPORTS_IN_CLOUD, SylaZo.CPDSDataStrings.DEFAULT_VALUE_LOG_REPORTS_IN_CLOUD);
                restoreDevices(hlstDevices);
            }
        }
    }
}
