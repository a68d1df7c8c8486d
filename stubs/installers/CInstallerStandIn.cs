// Stand-in for the programs the update service (SDFUUpdateService) starts: the downloaded application setup
// Fenlanix_Updater.exe, the DFU driver installers dpinst_amd64.exe / dpinst_x86.exe, the runtime
// installer vcredist_2005.exe and FwuApi.exe (/RegServer). One managed program copied under those
// names (Mono starts a managed .exe also without the execute bit). Each run appends
// "<file name> <arguments>" to <temp folder>/sdfu-installers.log. As the setup it takes some
// seconds and installs the version the update server offered, from its app version file that the
// updater downloaded beside the setup: it sets CurrentVersion of the updater's Configs registry key.
// Built by mcs (SDFUUpdateService's exe project).
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using Microsoft.Win32;

namespace InstallerStandIn
{
    internal static class CInstallerStandIn
    {
        private static void Main(string[] f_ahStrArgs)
        {
            string l_hStrName = Path.GetFileName(Assembly.GetEntryAssembly().Location);

            File.AppendAllText(Path.Combine(Path.GetTempPath(), "sdfu-installers.log"), l_hStrName + " " + string.Join(" ", f_ahStrArgs) + Environment.NewLine);
            if (0 == string.Compare(l_hStrName, "Fenlanix_Updater.exe", true))
            {
                XmlDocument l_hVersionFile = new XmlDocument();

                l_hVersionFile.Load(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "FenlanixUpdaterVersionInfo.xml"));
                Thread.Sleep(3000);
                using (RegistryKey l_hKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fenlanix Communications\Fenlanix Updater\Configs"))
                {
                    l_hKey.SetValue("CurrentVersion", l_hVersionFile.SelectSingleNode("//AppVersion").InnerText);
                }
            }
        }
    }
}
