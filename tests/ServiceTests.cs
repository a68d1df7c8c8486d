using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The update service (SDFUUpdateService.exe) run by mono-service from bin/, as the README
    /// starts it, with the tests' registry and temp folder (where the service control manager
    /// stand-in names its port); its event log goes to the tests' folder. Stopped on Dispose.
    /// </summary>
    public sealed class UpdateService : IDisposable
    {
        public const string CONFIGS_KEY = @"SOFTWARE\Fenlanix Communications\Fenlanix Updater\Configs";
        public static readonly string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/Sennheiser/SDFUApp/";
        public readonly Process Process;

        public UpdateService()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), "sdfu-tests-" + Process.GetCurrentProcess().Id);
            string strBin = Path.Combine(StandIns.Root, "bin");
            string strScmFile = Path.Combine(Path.GetTempPath(), "SDFUUpdateService.scm");
            ProcessStartInfo hInfo = new ProcessStartInfo("mono-service", string.Format("--no-daemon \"-l:{0}/service.lock\" \"-d:{1}\" \"{1}/SDFUUpdateService.exe\"", strFolder, strBin)) { UseShellExecute = false };
            hInfo.EnvironmentVariables["TMPDIR"] = Path.GetTempPath().TrimEnd('/');
            hInfo.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(strFolder, "eventlog");
            Process = Process.Start(hInfo);
            // the stand-in writes its port and process id there once it takes commands
            Assert.True(waitFor(() => Process.HasExited || (File.Exists(strScmFile) && File.ReadAllText(strScmFile).EndsWith(" " + Process.Id)), 30) && !Process.HasExited, "the update service did not start");
        }

        /// <summary>A value of the updater's Configs key as the file-backed registry holds it now.</summary>
        public static string registryValue(string f_hStrName)
        {
            string strFile = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine", "software", "fenlanix communications", "fenlanix updater", "configs", "values.xml");
            XmlDocument hDoc = new XmlDocument();
            try
            {
                hDoc.Load(strFile);
            }
            catch (Exception hException) when (hException is IOException || hException is XmlException)
            {
                // being written by another process
                return null;
            }
            XmlNode hNode = hDoc.SelectSingleNode("/values/value[@name='" + f_hStrName + "']");
            return null == hNode ? null : hNode.InnerText;
        }

        public static void setRegistryValue(string f_hStrName, string f_hStrValue)
        {
            using (RegistryKey hKey = Registry.LocalMachine.CreateSubKey(CONFIGS_KEY))
            {
                hKey.SetValue(f_hStrName, f_hStrValue);
                hKey.Flush();
            }
        }

        /// <summary>The runs the installer stand-in recorded ("name arguments"), oldest first.</summary>
        public static string[] installerRuns()
        {
            string strFile = Path.Combine(Path.GetTempPath(), "sdfu-installers.log");
            return File.Exists(strFile) ? File.ReadAllLines(strFile) : new string[0];
        }

        /// <summary>Waits until f_hCondition holds, up to f_nSeconds.</summary>
        public static bool waitFor(Func<bool> f_hCondition, int f_nSeconds)
        {
            for (int nTry = 0; nTry < f_nSeconds * 10 && !f_hCondition(); nTry++)
            {
                Thread.Sleep(100);
            }
            return f_hCondition();
        }

        public void Dispose()
        {
            if (!Process.HasExited)
            {
                // mono-service stops the service on SIGTERM
                Process.Start("kill", Process.Id.ToString()).WaitForExit();
                if (!Process.WaitForExit(10000))
                {
                    Process.Kill();
                }
            }
        }
    }

    /// <summary>
    /// Each command the main program sends to the update service, through
    /// CAppUpdateServiceManager and the service control manager stand-in to the running service.
    /// </summary>
    [Collection("stand-ins")]
    public class ServiceTests
    {
        private readonly string m_hStrInstaller = Path.Combine(StandIns.Root, "bin", "InstallerStandIn.exe");

        public ServiceTests(StandIns f_hStandIns)
        {
        }

        private static bool send(int f_nCommand)
        {
            return new CAppUpdateServiceManager("SDFUUpdateService", null).executeCommand(f_nCommand);
        }

        private static void copy(string f_hStrSource, string f_hStrDestination)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(f_hStrDestination));
            File.Copy(f_hStrSource, f_hStrDestination, true);
        }

        // The downloaded setup is run with the installed language; SDFUUpdateStatus is "10" while
        // it runs and "00" after, and the setup installs the version offered.
        [Fact]
        public void DownloadedSetupIsInstalled()
        {
            copy(m_hStrInstaller, UpdateService.CommonAppData + "Fenlanix_Updater.exe");
            // the app version file downloaded beside it names the version it installs
            File.WriteAllText(UpdateService.CommonAppData + "FenlanixUpdaterVersionInfo.xml", "<PelteZaApp><AppVersion>1.1.0.0</AppVersion></PelteZaApp>");
            int nRuns = UpdateService.installerRuns().Length;
            try
            {
                using (new UpdateService())
                {
                    Assert.True(send(141));
                    Assert.True(UpdateService.waitFor(() => "10" == UpdateService.registryValue("SDFUUpdateStatus"), 10), "status is not 10 while the setup runs");
                    Assert.True(UpdateService.waitFor(() => "00" == UpdateService.registryValue("SDFUUpdateStatus"), 30), "status is not 00 after the setup");
                    Assert.Equal("1.1.0.0", UpdateService.registryValue("CurrentVersion"));
                    Assert.Contains(UpdateService.installerRuns().Skip(nRuns), r => r.StartsWith("Fenlanix_Updater.exe /s /L1033 /v/qn"));
                }
            }
            finally
            {
                UpdateService.setRegistryValue("CurrentVersion", "1.0.0.0");
            }
        }

        // The downloaded DFU drivers move to <CommonProgramFiles>\Fenlanix\CapricornUpdate\ and
        // the 64-bit, then the 32-bit installer runs there.
        [Fact]
        public void DriversAreInstalled()
        {
            string strDownloaded = UpdateService.CommonAppData + "CapricornUpdate/";
            int nRuns = UpdateService.installerRuns().Length;
            using (new UpdateService())
            {
                foreach (string strInstaller in new[] { "dpinst_amd64.exe", "dpinst_x86.exe" })
                {
                    copy(m_hStrInstaller, strDownloaded + strInstaller);
                    Assert.True(send("dpinst_amd64.exe" == strInstaller ? 142 : 146));
                    Assert.True(UpdateService.waitFor(() => UpdateService.installerRuns().Skip(nRuns).Any(r => r.StartsWith(strInstaller)), 20), strInstaller + " did not run");
                    Assert.False(File.Exists(strDownloaded + strInstaller));
                    Assert.True(File.Exists("/Fenlanix/CapricornUpdate/" + strInstaller));
                }
            }
        }

        // The downloaded parser and test-engine DLLs move to the program folder (DestinationDir).
        [Fact]
        public void DllsArePlacedInTheProgramFolder()
        {
            using (new UpdateService())
            {
                foreach (string strDll in new[] { "PeltezaParser.dll", "TestEngine.dll" })
                {
                    string strDownloaded = UpdateService.CommonAppData + "ProductFirmware/" + strDll;
                    string strPlaced = Path.Combine(StandIns.Root, "bin", strDll);
                    File.Delete(strPlaced);
                    copy(Path.Combine(StandIns.Root, "stubs", "server", "DFUFiles", strDll), strDownloaded);
                    Assert.True(send("PeltezaParser.dll" == strDll ? 147 : 148));
                    Assert.True(UpdateService.waitFor(() => File.Exists(strPlaced) && !File.Exists(strDownloaded), 20), strDll + " was not placed");
                }
            }
        }

        // The runtime is installed when the main program asks for it; the fifth field of
        // InstallnData then says so.
        [Fact]
        public void RuntimeIsInstalled()
        {
            int nRuns = UpdateService.installerRuns().Length;
            UpdateService.setRegistryValue("InstallnData", "1033 01 00 01 00");
            using (new UpdateService())
            {
                Assert.True(send(CAppUpdateServiceManager.ServiceCommand.SERVICE_COMMAND_CHECK_AND_INSTALL_MSVC));
                Assert.True(UpdateService.waitFor(() => "1033 01 00 01 01" == UpdateService.registryValue("InstallnData"), 30), "InstallnData does not say the runtime is installed");
                Assert.Contains("vcredist_2005.exe /Q", UpdateService.installerRuns().Skip(nRuns));
            }
        }

        // The FWU API in the program folder is registered.
        [Fact]
        public void FwuApiIsRegistered()
        {
            int nRuns = UpdateService.installerRuns().Length;
            using (new UpdateService())
            {
                Assert.True(send(145));
                Assert.True(UpdateService.waitFor(() => UpdateService.installerRuns().Skip(nRuns).Contains("FwuApi.exe /RegServer"), 20), "FwuApi.exe /RegServer did not run");
            }
        }

        // The stop command ends the service program.
        [Fact]
        public void StopCommandEndsTheService()
        {
            using (UpdateService hService = new UpdateService())
            {
                Assert.True(send(143));
                Assert.True(hService.Process.WaitForExit(15000), "the update service did not end");
                Assert.False(send(141), "a stopped service took a command");
            }
        }
    }
}
