// Stand-in for the Windows service control manager (SCM), which carries ServiceController's
// Status / Start / Continue / ExecuteCommand to a service: Mono's ServiceController throws
// NotImplementedException for them. The service program (run by mono-service) calls
// CServiceControlManager.serve(service) before ServiceBase.Run: it listens on a loopback port,
// written with its process id to <temp folder>/<ServiceName>.scm, and hands each command number
// it receives to the service's OnCustomCommand. CServiceController (used by BelmeTro's
// CAppUpdateServiceManager in place of ServiceController) reaches the service through that file.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;

namespace ScmStandIn
{
    public static class CServiceControlManager
    {
        [DllImport("libc")]
        internal static extern int kill(int f_nProcessId, int f_nSignal);

        internal static string getServiceFile(string f_hStrServiceName)
        {
            return Path.Combine(Path.GetTempPath(), f_hStrServiceName + ".scm");
        }

        /// <summary>
        /// Carries the commands sent to f_hService to its OnCustomCommand, one after the other.
        /// ServiceBase.Stop() ends the service as the SCM does: mono-service stops it on SIGTERM.
        /// </summary>
        public static void serve(ServiceBase f_hService)
        {
            TcpListener l_hListener = new TcpListener(IPAddress.Loopback, 0);
            MethodInfo l_hOnCustomCommand = typeof(ServiceBase).GetMethod("OnCustomCommand", BindingFlags.Instance | BindingFlags.NonPublic);
            ManualResetEvent l_hStopEvent = new ManualResetEvent(false);
            int l_nProcessId = Process.GetCurrentProcess().Id;

            // Mono's ServiceBase.Stop() sets this event when it has one, else it only calls OnStop
            typeof(ServiceBase).GetField("stop_event", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f_hService, l_hStopEvent);
            startThread(delegate
            {
                l_hStopEvent.WaitOne();
                kill(l_nProcessId, 15);
            });

            l_hListener.Start();
            File.WriteAllText(getServiceFile(f_hService.ServiceName), ((IPEndPoint)l_hListener.LocalEndpoint).Port + " " + l_nProcessId);
            startThread(delegate
            {
                while (true)
                {
                    int l_nCommand;
                    using (TcpClient l_hClient = l_hListener.AcceptTcpClient())
                    using (StreamReader l_hReader = new StreamReader(l_hClient.GetStream()))
                    {
                        if (false == int.TryParse(l_hReader.ReadLine(), out l_nCommand))
                        {
                            continue;
                        }
                    }
                    l_hOnCustomCommand.Invoke(f_hService, new object[] { l_nCommand });
                }
            });
        }

        private static void startThread(ThreadStart f_hStart)
        {
            Thread l_hThread = new Thread(f_hStart);
            l_hThread.IsBackground = true;
            l_hThread.Start();
        }
    }

    /// <summary>
    /// ServiceController of one service, through CServiceControlManager.
    /// </summary>
    public class CServiceController
    {
        private string m_hStrServiceName;

        public CServiceController(string f_hStrServiceName)
        {
            m_hStrServiceName = f_hStrServiceName;
        }

        /// <summary>
        /// Running while the service answers, else Stopped.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                try
                {
                    send(null);
                    return ServiceControllerStatus.Running;
                }
                catch (Exception)
                {
                    return ServiceControllerStatus.Stopped;
                }
            }
        }

        /// <summary>
        /// Starts the service program of the program folder under mono-service, its lock file
        /// beside the service file; does not wait.
        /// </summary>
        public void Start()
        {
            string l_hStrFolder = AppDomain.CurrentDomain.BaseDirectory;
            Process.Start("mono-service", string.Format("\"-d:{0}\" \"-l:{1}\" \"{2}\"", l_hStrFolder,
                Path.ChangeExtension(CServiceControlManager.getServiceFile(m_hStrServiceName), ".lock"), Path.Combine(l_hStrFolder, m_hStrServiceName + ".exe")));
        }

        /// <summary>
        /// mono-service continues a paused service on SIGUSR2.
        /// </summary>
        public void Continue()
        {
            CServiceControlManager.kill(int.Parse(readServiceFile()[1]), 12);
        }

        public void ExecuteCommand(int f_nCommand)
        {
            send(f_nCommand.ToString());
        }

        public void Close()
        {
        }

        /// <summary>
        /// Status asks the service each time, so there is nothing cached to refresh.
        /// </summary>
        public void Refresh()
        {
        }

        private string[] readServiceFile()
        {
            return File.ReadAllText(CServiceControlManager.getServiceFile(m_hStrServiceName)).Split(' ');
        }

        private void send(string f_hStrLine)
        {
            using (TcpClient l_hClient = new TcpClient("127.0.0.1", int.Parse(readServiceFile()[0])))
            using (StreamWriter l_hWriter = new StreamWriter(l_hClient.GetStream()))
            {
                if (null != f_hStrLine)
                {
                    l_hWriter.WriteLine(f_hStrLine);
                }
            }
        }
    }
}
