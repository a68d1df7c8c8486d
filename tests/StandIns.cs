/*
 * Sets up, for the tests, what the programs expect to find. It points the Mono registry, the data
 * home and the device file at a per-process temp folder, fills the registry with setup.sh, and
 * starts the update server on a port derived from the process id. The server process is static, so
 * every StandIns instance shares it. serverStopped kills it and restarts it on dispose, and
 * Dispose ends it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts what the programs need from stubs/ for the tests: the installer's registry values
    /// (in a temporary Mono registry), the update server on a loopback port, and a copy of the
    /// device file.
    /// </summary>
    public class StandIns : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
        /// <summary>
        /// Ports fall in 18000 to 18999; for example, process id 4321 gives 18321.
        /// </summary>
        public static readonly int Port = 18000 + Process.GetCurrentProcess().Id % 1000;
        public static readonly string Url = "http://127.0.0.1:" + Port + "/";
        public static readonly string DeviceFile = Path.Combine(Path.GetTempPath(), "sdfu-tests-" + Process.GetCurrentProcess().Id, "devices.xml");
        private static Process ms_hServer;

        public StandIns()
        {
            // A second instance made while the server runs sets nothing up again; after Dispose
            // has cleared ms_hServer, the next instance repeats the whole setup.
            if (null != ms_hServer)
            {
                return;
            }
            string strTemp = Path.Combine(Path.GetTempPath(), "sdfu-tests-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(strTemp);
            // These variables are set before the child processes below are started, so setup.sh
            // and the server inherit them.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(strTemp, "registry"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(strTemp, "data"));
            File.Copy(Path.Combine(Root, "stubs", "devices", "devices.xml"), DeviceFile, true);
            Environment.SetEnvironmentVariable("SDFU_DEVICE_FILE", DeviceFile);
            // Waited for, so the registry values exist before the server starts and before any
            // test runs.
            run("sh", "\"" + Path.Combine(Root, "stubs", "setup", "setup.sh") + "\" " + Port).WaitForExit();
            startServer();
        }

        private static void startServer()
        {
            ms_hServer = run("sh", "\"" + Path.Combine(Root, "stubs", "server", "serve.sh") + "\" " + Port);
            // Polls every 100 ms for about 10 seconds; if the server never answers, the loop just
            // ends without an error.
            for (int nTry = 0; nTry < 100; nTry++)
            {
                try
                {
                    new WebClient().DownloadString(Url + "HeadSetupVersionInfo.xml");
                    break;
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private static Process run(string f_hStrFile, string f_hStrArgs)
        {
            ProcessStartInfo hInfo = new ProcessStartInfo(f_hStrFile, f_hStrArgs) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            return Process.Start(hInfo);
        }

        /// <summary>Stops the update server; disposing the result starts it again.</summary>
        public static IDisposable serverStopped()
        {
            // Needs a running server, since ms_hServer must not be null here.
            ms_hServer.Kill();
            ms_hServer.WaitForExit();
            return new Restart();
        }

        private sealed class Restart : IDisposable
        {
            public void Dispose()
            {
                startServer();
            }
        }

        public void Dispose()
        {
            if (!ms_hServer.HasExited)
            {
                // serve.sh execs python3, so the process is the server itself.
                ms_hServer.Kill();
            }
            ms_hServer = null;
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }
}
