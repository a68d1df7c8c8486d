/*
 * Runs as a Windows service that waits for custom control codes and turns each recognized code
 * into one maintenance action. The actions are: launching a downloaded setup silently on a worker
 * thread, moving driver files and starting a driver installer, replacing two DLLs in a directory
 * read from the registry, registering a server executable, or installing a runtime redistributable
 * on its own thread. The threads share the static m_hboInstallSetup flag, which OnCustomCommand
 * sets, waitForCommand polls and performUpdateThread clears. They also share the status value
 * under the configs registry key, which OnCustomCommand sets to the start-setup value and
 * performUpdateThread checks and then resets. OnStart must run before the driver and
 * redistributable commands, because it fills m_hStrCommonProgramFiles, which their paths are built
 * from. Progress and errors go to an event log through writeToLog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using SylaZo;

using System.Text;


namespace SDFUUpdateService
{
    /// <summary>
    /// Update Service implementation
    /// </summary>
    public partial class CSDFUUpdateService : ServiceBase
    {
        /// <summary>
        /// own version
        /// </summary>
        private static readonly String UPDATE_SERVICE_CURRENT_VERSION = "1.1.0.0";
        /// <summary>
        /// flag for performing setup action
        /// </summary>
        private static Boolean m_hboInstallSetup = false;
        /// <summary>
        /// thread handle for firmware update
        /// </summary>
        private static Thread ms_hUpdateThread = null;
        /// <summary>
        /// thread handle for setup update
        /// </summary>
        private static Thread ms_hWaitForSetup = null;

        /// <summary>
        /// Created at most once by startInstallVCRedistThread and never set back to null, so later
        /// redistributable commands in the same service instance start no second install.
        /// </summary>
        private Thread m_hInstallVCRedistThread;

        /// <summary>
        /// Store common program files folder
        /// </summary>
        private static String m_hStrCommonProgramFiles;

        /// <summary>
        /// Set to false in the constructor and in the finally block of installDFUVcRedist; volatile
        /// so a write made on the install thread is seen by other threads without a lock.
        /// </summary>
        private volatile bool m_boWaitForVCRedist;

        /// <summary>
        /// Installer file name picked by the 32-bit or 64-bit driver command; it must be assigned
        /// before installDFUModeDriver builds its path from it.
        /// </summary>
        private String m_hDriverInstFileName;

        /// <summary>
        /// constructor
        /// </summary>
        public CSDFUUpdateService()
        {
            try
            {
                InitializeComponent();
                m_boWaitForVCRedist = false;
                m_hServiceEventLogs.EnableRaisingEvents = true;
                m_hServiceEventLogs.EnableRaisingEvents = true;
            }
            catch
            {
                // If InitializeComponent or the event log setup throws, the component container is
                // released before the exception is rethrown to the service host.
                Dispose();
                throw;
            }
        }
        /// <summary>
        /// create new thread and start it
        /// </summary>
        public void startUpdateThread()
        {
            // The polling loop runs on its own background thread, so OnStart returns at once and
            // this thread does not keep the process alive after the service ends.
            ms_hWaitForSetup = new Thread(waitForCommand);
            ms_hWaitForSetup.IsBackground = true;
            ms_hWaitForSetup.Start();
        }

        /// <summary>
        /// Handle start event
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // full path: Mono's CommonProgramFiles is "" and Mono starts no program from a path that begins with '\'
            m_hStrCommonProgramFiles = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\");
            // m_hStrCommonProgramFiles, set just above, ends in a separator because of the
            // appended backslash, so installDFUModeDriver and installDFUVcRedist can append folder
            // names straight after it.
            startUpdateThread();
        }

        /// <summary>
        /// Handle stop event
        /// </summary>
        protected override void OnStop()
        {
            // Only logs; the setup thread started by the download command keeps the default
            // IsBackground of false, so it can keep the process alive until the setup exits.
            writeToLog("Stopped");
        }

     

        /// <summary>
        /// perform action based on custom command
        /// the function will perform update
        /// </summary>
        /// <param name="f_nCommand">custom command code</param>
        protected override void OnCustomCommand(int f_nCommand)
        {
            // Every command first opens the configs key under HKLM, then the code is compared
            // against each ELorneDexeCommands value in turn; a code matching none of them only
            // writes the start and end log lines.
            RegistryKey hpKey = null, hpParentKey = null;
            String hStrAppName;
            Exception hcException = null, hcReadtingRegistryException = null;


            writeToLog("Custom command received - start");

            try
            {
                hpParentKey = Registry.LocalMachine;
                // CreateSubKey creates the key if it is absent and returns it writable, so the
                // status value can be written even on a machine where the key does not yet exist.
                hpKey = hpParentKey.CreateSubKey(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH);
                // The flag is set first so the waitForCommand loop ends; the status is written
                // before the thread starts because performUpdateThread runs the setup only when it
                // reads exactly this start-setup value ("10" rather than "00").
                if ((int)ELorneDexeCommands.SDFU_CMD_UPDATE_DOWNLOAD_SUCCESSFUL == f_nCommand)
                {
                    writeToLog("Custom command: SDFU_CMD_UPDATE_DOWNLOAD_SUCCESSFUL");
                    m_hboInstallSetup = true;
                    if (null != hpKey)
                    {
                        writeToLog("Setting value for update");
                        hpKey.SetValue(CAppUpdateStrings.SDFU_UPDATE_STATUS_REGISTRY_KEY, CAppUpdateStrings.SDFU_REGVALUE_STATUS_START_SETUP);
                        writeToLog("Setting value for update - Done");
                    }
                    writeToLog("Start update");

                    // The setup runs on its own thread, so this handler returns while that thread
                    // blocks until the installer exits.
                    ms_hUpdateThread = new Thread(performUpdateThread);
                    ms_hUpdateThread.Start();

                    writeToLog("Start update - done");
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_UPDATE_DRIVER_64 == f_nCommand)
                {
                    writeToLog("Custom command: UPDATE_DRIVER");

                    m_hDriverInstFileName = CAppUpdateStrings.DRIVER_UPDATE_INSTALLER_FILE_NAME_64BIT;

                    // Moves the downloaded driver files into the folder under common program files
                    // from which installDFUModeDriver then starts the chosen installer, so the
                    // move must come first.
                    renameAndCopyFiles();
                    installDFUModeDriver();
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_UPDATE_DRIVER_32 == f_nCommand)
                {
                    writeToLog("Custom command: UPDATE_DRIVER");

                    m_hDriverInstFileName = CAppUpdateStrings.DRIVER_UPDATE_INSTALLER_FILE_NAME_32BIT;

                    renameAndCopyFiles();
                    installDFUModeDriver();
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_UPDATE_SECOMPARSERDLL == f_nCommand)
                {
                    writeToLog("Custom command: SDFU_CMD_UPDATE_SECOMPARSERDLL");
                    replaceFiles();
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_UPDATE_TESTENGINEDLL == f_nCommand)
                {
                    writeToLog("Custom command: SDFU_CMD_UPDATE_TESTENGINEDLL");
                    replaceTestEngine();
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_SERVICE_STOP_REQUIRED == f_nCommand)
                {
                    writeToLog("Custom command: SDFU_CMD_SERVICE_STOP_REQUIRED");
                    // Asks the service controller to stop this service, which leads to OnStop.
                    Stop();
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_INSTALL_VCREDIST == f_nCommand)
                {
                    writeToLog("Custom command: SDFU_CMD_INSTALL_VCREDIST");
                    // The install waits for other installers and for the redistributable itself,
                    // so it runs on a separate thread instead of blocking this handler.
                    startInstallVCRedistThread();
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_UPDATE_DELETE_DIRECTORY_ON_EXIT == f_nCommand)
                {
                    writeToLog("Custom command: DELETE_DIRECTORY_ON_EXIT");                
                    hStrAppName = string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER);
                    try
                    {
                    }
                    catch (Exception hpDirectoryDeleteException)
                    {
                        hcException = hpDirectoryDeleteException;
                        writeToLog("DELETE_DIRECTORY_ON_EXIT exception: " + hcException.Message);
                    }
                    writeToLog("Custom command: DELETE_DIRECTORY_ON_EXIT");                    
                }
                else if ((int)ELorneDexeCommands.SDFU_CMD_REG_FWUAPI == f_nCommand)
                {
                    writeToLog("command = SDFU_CMD_REG_FWUAPI");
                    registerFWUApi();
                }
                writeToLog("Thread END");
                hpKey.Close();
                hpParentKey.Close();
                return;
            }
            catch (Exception hpExce)
            {
                // Exceptions from the registry access, and from replaceFiles, replaceTestEngine
                // and registerFWUApi (none of which catch their own), end up here and are only
                // logged; the service keeps running.
                hcReadtingRegistryException = hpExce;
                writeToLog("Exception: " + hcReadtingRegistryException.Message);
            }
            finally
            {                
                if (null != hpKey)
                    hpKey.Close();
                if (null != hpParentKey)
                    hpParentKey.Close();
            }
            // Reached only after an exception was caught, because the try block returns on
            // success.
            writeToLog("Custom command received - end");
        }

        /// <summary>
        /// This function is called from main thread when FU Service receice
        /// FU start notification from firmware update application.
        /// main role is to perform firmware update.
        /// </summary>
        protected static void performUpdateThread()
        {
            // Reads the status and installation values from the configs key. Only when the status
            // equals the start-setup value does it run the downloaded setup silently and wait for
            // it, then reset the status to the do-nothing value and clear m_hboInstallSetup.
            RegistryKey hpRegKey = null;
            RegistryKey hpParentKey = null;

            String hStrCmdParams = "1033", hStrRegValue, hStrSetupFilePath;
            String hStrLogPath;
            String hStrMsiLogFileName;
            String hStrSystem32Path;
            Object hcValueObj = null;
            Object hcRegValueObj = null;
            UInt32 nCount;

            String hStrAppName;

            Process hpProcess = null;
            Win32Exception hpWin32Exp = null;
            Exception hpException = null;
            Exception hpBaseException = null;

            writeToLog("PU - Start");

            try
            {
                hpParentKey = Registry.LocalMachine;
                // Opened without the writable flag, which is why the key is reopened with write
                // access before the status is reset.
                hpRegKey = hpParentKey.OpenSubKey(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH);
                writeToLog("PU- Creating key");

                
                hcValueObj = hpRegKey.GetValue(CAppUpdateStrings.SDFU_UPDATE_STATUS_REGISTRY_KEY);
                hStrRegValue = (String)hcValueObj;

                hcRegValueObj = hpRegKey.GetValue(CAppUpdateStrings.SDFU_REGNAME_INSTALLATION_INFORMATION);
                // The first four characters of the installation information value become the
                // language switch: a value starting "1033 ..." yields " /L1033". If the value is
                // missing or shorter than four characters, the cast or Substring throws, the outer
                // catch logs it, and no setup runs.
                hStrCmdParams = ((String)hcRegValueObj).Substring(0, 4);
                hStrCmdParams = " /L" + hStrCmdParams;

                // Plain string equality: any other status, such as the do-nothing value "00",
                // skips the setup and goes straight to the final log and return.
                if (hStrRegValue == CAppUpdateStrings.SDFU_REGVALUE_STATUS_START_SETUP)
                {
                    hStrAppName = string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER);
                    hStrSetupFilePath = hStrAppName + CAppUpdateStrings.SDFU_SETUP_FILE_NAME;
                    writeToLog("PU : " + hStrSetupFilePath);

                    hStrMsiLogFileName = "SDFUmsilog.txt";
                    hStrLogPath = String.Empty;
                    // On Windows XP (NT 5.1) only the bare log file name is passed; on other
                    // versions the log goes under the local application data folder of the account
                    // running the service.
                    if (isCurrentOSXP())
                    {
                        hStrLogPath = hStrMsiLogFileName;
                    }
                    else
                    {
                        hStrLogPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + hStrMsiLogFileName;
                    }

                    hpProcess = new Process();
                    try
                    {
                        hStrSystem32Path = Environment.GetFolderPath(Environment.SpecialFolder.System);
                        hpProcess.StartInfo.WorkingDirectory = hStrSystem32Path;

                        hpProcess.StartInfo.FileName = hStrSetupFilePath;
                        // With " /L1033" and log path P this yields: /s /L1033 /v/qn /v"
                        // REBOOT=ReallySuppress /l*v "P"". /qn, REBOOT=ReallySuppress and /l*v are
                        // Windows Installer switches for no UI, no reboot and a verbose log.
                        hpProcess.StartInfo.Arguments = "/s" + hStrCmdParams + @" /v/qn /v"" REBOOT=ReallySuppress /l*v """ + hStrLogPath + @"""""";

                        writeToLog("PU " + hpProcess.StartInfo.FileName + " " + hpProcess.StartInfo.Arguments);
                        hpProcess.Start();
                        writeToLog("performUpdate Setup start");
                        // Blocks this worker thread until the setup ends, so the registry is reset
                        // only after the installer has finished.
                        hpProcess.WaitForExit();
                        writeToLog("performUpdate Waiting For Exit");
                        
                        writeToLog("Resetting registry - Start");
                        hpRegKey.Close();
                        hpRegKey = null;
                        // Reopened with write access because the first handle was read-only.
                        hpRegKey = hpParentKey.OpenSubKey(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, true);

                        nCount = 0;
                        // OpenSubKey returns null while the key is absent; the loop polls every
                        // 500 ms with no upper bound until the key exists.
                        while (null == hpRegKey)
                        {
                            nCount = nCount + 1;
                            writeToLog("counter " + nCount + " Key " + CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH + " not found " + "Sleeping for 500 ms");
                            System.Threading.Thread.Sleep(500);
                            hpRegKey = hpParentKey.OpenSubKey(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, true);
                        }

                        hpRegKey.SetValue(CAppUpdateStrings.SDFU_UPDATE_STATUS_REGISTRY_KEY, CAppUpdateStrings.SDFU_REGVALUE_STATUS_DO_NOTHING);
                        writeToLog("Resetting registry - Done");

                        hpProcess.Close();
                        writeToLog("performUpdate Close");
                        
                        // Cleared only after the setup ran and the status was reset; if an
                        // exception occurs before this line, the flag stays true.
                        m_hboInstallSetup = false;

                    }
                    
                    catch (Win32Exception hpWin32Excep)
                    { 
                        // Process.Start throws Win32Exception when the setup file cannot be
                        // started, for example when it is missing; the native error code is logged
                        // for diagnosis.
                        hpWin32Exp = hpWin32Excep;
                        writeToLog("Error Message " + hpWin32Exp.Message + "\n ErrorCode" + hpWin32Exp.ErrorCode + "\n NativeError" + hpWin32Exp.NativeErrorCode + "\n StackTrace" +  hpWin32Exp.StackTrace + "\n Source" + hpWin32Exp.Source);
                        hpBaseException = hpWin32Exp.GetBaseException();
                        writeToLog(hpBaseException.Message);
                    }
                    
                    catch (Exception hpExce)
                    {
                        hpException = hpExce;
                        writeToLog("Exception: " + hpException.Message + " " + hpException.StackTrace);
                    }                    

                }

                writeToLog("performUpdate - Restore completed");
                return;

            }
            catch (Exception hpExce)
            {
                hpException = hpExce;
                writeToLog("performUpdate - Exception: " + hpException.Message);
                if (null != hpRegKey)
                    hpRegKey.Close();
                if (null != hpParentKey)
                    hpParentKey.Close();
            }
            finally
            {
                if (null != hpRegKey)
                    hpRegKey.Close();
                if (null != hpParentKey)
                    hpParentKey.Close();
            }
            // Reached only after the outer catch, because the try block returns on success.
            writeToLog("performUpdate - End");
        }

        /// <summary>
        /// Runs the server executable from a fixed relative path under the destination directory
        /// read from the registry, waits for it and logs its exit code. The directory value is
        /// appended directly, so it needs a trailing separator. Exceptions propagate to
        /// OnCustomCommand.
        /// </summary>
        protected void registerFWUApi()
        {
            Process hpProcess;
            String hStrFullPath = null;
            hpProcess = new Process();

            hStrFullPath = string.Empty;            

            getValueFromRegistry(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.HSU_REGNAME_DESTINATION_INFORMATION, ref hStrFullPath);
            hpProcess.StartInfo.FileName = hStrFullPath + @"Product firmware\DWOffice\FwuApi.exe";
            // /RegServer is the usual switch that makes a local server executable register itself
            // and exit.
            hpProcess.StartInfo.Arguments = " /RegServer";

            writeToLog("FWAPI Command : " + hpProcess.StartInfo.FileName + hpProcess.StartInfo.Arguments);

            hpProcess.StartInfo.CreateNoWindow = false;
            hpProcess.StartInfo.RedirectStandardOutput = false;
            hpProcess.StartInfo.UseShellExecute = false;
            hpProcess.Start();
            hpProcess.WaitForExit();

            String hStrExitCode;

            int nexitCode = hpProcess.ExitCode;
            hStrExitCode = nexitCode.ToString();
            writeToLog("Exit code : " + hStrExitCode);

            hpProcess.Close();

        }

        protected void startInstallVCRedistThread()
        {
            writeToLog("startInstallVCRedistThread.");
            // The null check limits the redistributable install to one run per service instance.
            if(null == m_hInstallVCRedistThread)
            {
                writeToLog("VC redist Thread Created.");
                m_hInstallVCRedistThread = new Thread(installDFUVcRedist);
                m_hInstallVCRedistThread.Start();
            }
        }


        /// <summary>
        /// NT version 5.1 identifies Windows XP; every other platform or version returns false.
        /// </summary>
        protected static Boolean isCurrentOSXP()
        {
            OperatingSystem hpOsInfo;

            hpOsInfo = Environment.OSVersion;
            if (hpOsInfo.Platform == PlatformID.Win32NT &&
                hpOsInfo.Version.Major == 5 &&
                hpOsInfo.Version.Minor == 1)
            {
                return true;
            }
            return false;
        }

        private void installDFUModeDriver()
        {
            Exception hpException = null;
            Process hpProcess = null;
            string hStrInstallerFileName;
                      

            writeToLog("Install driver - Start");
            // The installer path is common program files, then the shared update folder, the
            // driver subfolder and the chosen file name. If OnStart has not run, the null field
            // formats as empty and the path becomes relative.
            hStrInstallerFileName = string.Format("{0}{1}{2}{3}", m_hStrCommonProgramFiles, TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER, CAppUpdateStrings.DRIVER_UPDATE_INFO_COMMON_FOLDER, m_hDriverInstFileName);            
            writeToLog("Driver file name: " + hStrInstallerFileName);
            try
            {
                hpProcess = new Process();

                hpProcess.StartInfo.FileName = hStrInstallerFileName;

                hpProcess.StartInfo.CreateNoWindow = true;
                hpProcess.StartInfo.RedirectStandardOutput = false;
                hpProcess.StartInfo.UseShellExecute = false;

                writeToLog("Start installation");
                // Started without arguments and not waited on: the method returns as soon as the
                // installer is launched, and its exit code is never checked.
                hpProcess.Start();
            }
            catch (Exception hpExce)
            {
                hpException = hpExce;
                writeToLog("Driver installation error: " + hpException.Message);
            }
            writeToLog("Install driver - End");
        }

        /// <summary>
        /// Waits up to 30 seconds for a running Windows Installer process to end, then runs the
        /// redistributable with /Q and waits for it. Afterwards it rewrites the installation
        /// information value so that its fifth space-separated field holds the installed marker.
        /// The finally block clears m_boWaitForVCRedist on every path.
        /// </summary>
        private void installDFUVcRedist()
        {
            Exception hpException = null;
            Process hpProcess = null;
            String hStrInstallerFileName;
            String hStrCmdLine;
            char[] hcWhiteSpaces;

            RegistryKey hpRegKey = null;
            RegistryKey hpParentKey = null;

            object hcRegValue;
            String hStrVcRedistValue;
            String[] hpRegValueArr;
            StringBuilder hcRegValueStrBuilder;
            String hStrCorrectRegValue;

            
            
            
            writeToLog("Install DFU VcRedist - Start");
            writeToLog("Waiting for MSI setup to complete if running.");
            int nTimer = 0;            
            //wait for the MSI is completed
            if(isMSIRunning())
            {
                // 300 checks at 100 ms intervals give a 30-second limit; the loop ends early once
                // no installer process is found, and after the limit the install goes ahead
                // anyway.
                while (nTimer < 300)
                {
                    System.Threading.Thread.Sleep(100);
                    nTimer++;
                    if(!isMSIRunning())
                        break;
                }
            }

            hpParentKey = null;
            hpRegKey = null;


            hStrInstallerFileName = string.Format("{0}{1}{2}{3}", m_hStrCommonProgramFiles, TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER, CAppUpdateStrings.DRIVER_UPDATE_INFO_COMMON_FOLDER, CAppUpdateStrings.DFU_VCREDIST_NAME);
            writeToLog("File name: " + hStrInstallerFileName);

            hStrCmdLine = "/Q";
            try
            {
                hpProcess = new Process();

                hpProcess.StartInfo.FileName = hStrInstallerFileName;

                hpProcess.StartInfo.CreateNoWindow = true;
                hpProcess.StartInfo.Arguments = hStrCmdLine;
                hpProcess.StartInfo.RedirectStandardOutput = false;
                hpProcess.StartInfo.UseShellExecute = false;

                writeToLog("Start installation");
                hpProcess.Start();
                hpProcess.WaitForExit();

                hpParentKey = Registry.LocalMachine;
                hpRegKey = hpParentKey.CreateSubKey(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH);
                
                if (null != hpRegKey)
                {
                    // If the value is missing, the start-setup default "10" comes back: it splits
                    // into one field, nothing is replaced, and "10" is written back.
                    hcRegValue = hpRegKey.GetValue(CAppUpdateStrings.HSU_REGNAME_INSTALLATION_INFORMATION, CAppUpdateStrings.SDFU_REGVALUE_STATUS_START_SETUP);
                    if (null != hcRegValue)
                    {
                        hStrVcRedistValue = (String)hcRegValue;
                        hcWhiteSpaces = new Char[] { ' ' };
                        hpRegValueArr = hStrVcRedistValue.Split(hcWhiteSpaces);
                        // Index 4 is the fifth field: "a b c d e f" becomes "a b c d M f" with M
                        // the installed marker. Values with four or fewer fields are written back
                        // unchanged.
                        if (hpRegValueArr.Length > 4)
                        {
                            hpRegValueArr[4] = CAppStrings.DFU_VCREDIST_INSTALLED_STRING;
                        }
                        hcRegValueStrBuilder = new StringBuilder();

                        foreach (string hStrRegValue in hpRegValueArr)
                        {
                            hcRegValueStrBuilder = hcRegValueStrBuilder.Append(hStrRegValue);
                            hcRegValueStrBuilder = hcRegValueStrBuilder.Append(" ");
                        }

                        hStrCorrectRegValue = hcRegValueStrBuilder.ToString();
                        // Removes the space appended after the last field; consecutive spaces in
                        // the original produce empty fields and are kept as they were.
                        hStrCorrectRegValue = hStrCorrectRegValue.Trim();

                        writeToLog("Setting value for vcredist install");
                        hpRegKey.SetValue(CAppUpdateStrings.HSU_REGNAME_INSTALLATION_INFORMATION, hStrCorrectRegValue);
                    }
                    writeToLog("Setting value for update - Done");
                }                    

            }
            catch (Exception hpExce)
            {
                hpException = hpExce;
                writeToLog("Driver installation error: " + hpException.Message);
            }

            finally
            {
                if (null != hpRegKey)
                    hpRegKey.Close();
                if (null != hpParentKey)
                    hpParentKey.Close();
                m_boWaitForVCRedist = false;
            }
            writeToLog("Install DFU VcRedist - End");
        }
       

        /// <summary>
        /// Helper function to trace the messages to the event log
        /// </summary>
        /// <param name="l_hStrMsg"> </param>
        private static void writeToLog(String l_hStrMsg)
        {
            // A new EventLog object is made for each message, writing to a custom log and source
            // rather than to the designer-created instance. It is static so the static
            // performUpdateThread can use it. Each entry is prefixed with the short date and long
            // time.
            EventLog hcServiceEventLogs = new EventLog("SDFUNewLog1");
            hcServiceEventLogs.Source = "SDFU1";

            String hStrLogmessge;
            DateTime hcTime = DateTime.Now;

            hStrLogmessge = DateTime.Now.ToShortDateString() + " " + hcTime.ToLongTimeString() + " : " + l_hStrMsg;
            hcServiceEventLogs.WriteEntry(hStrLogmessge, System.Diagnostics.EventLogEntryType.Information);
        }        

        /// <summary>
        /// Moves every file directly inside the downloaded driver folder (subfolders are not
        /// included) into the driver folder under common program files. Each file is copied with
        /// overwrite and then deleted from the source. The first failure stops the loop, so files
        /// already moved stay moved and the rest remain in place.
        /// </summary>
        private void renameAndCopyFiles()
        {
            String[] hStrFwFilesPath = null;
            String hStrDestinationPath = null;
            String[] hStrFilesPath;
            String hStrSrcFilePath;
            String hStrDestFilePath;
            Exception hcException = null;
            {
                writeToLog("renameandCopyFiles");

                String hStrSrcDir =  string.Format("{0}{1}{2}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
                                                                CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER, 
                                                                CAppUpdateStrings.DRIVER_UPDATE_INFO_COMMON_FOLDER);
                try
                {
                    // Throws if the source folder is missing; the catch below only logs it.
                    hStrFwFilesPath = Directory.GetFiles(hStrSrcDir);

                    hStrDestinationPath = string.Format("{0}{1}{2}", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
                                                                    TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER,
                                                                    CAppUpdateStrings.DRIVER_UPDATE_INFO_COMMON_FOLDER);
                    
                    hStrFilesPath = hStrFwFilesPath;
                    

                    foreach (String hStrzfile in hStrFilesPath)
                    {
                        hStrSrcFilePath = hStrzfile;

                        // Skips entries that disappeared between listing and copying.
                        if (!File.Exists(hStrSrcFilePath))
                            continue;

                        hStrDestFilePath = String.Format(@"{0}\{1}", hStrDestinationPath, Path.GetFileName(hStrSrcFilePath));
                        // File.Copy throws if the destination folder does not exist; this method
                        // does not create it.
                        File.Copy(hStrSrcFilePath, hStrDestFilePath, true);
                        File.Delete(hStrSrcFilePath);

                    }
                }
                catch (Exception hpExFile)
                {
                    hcException = hpExFile;
                    writeToLog(hcException.Message);
                }
            }
        }

        /// <summary>
        /// thread will wait for event (software update setup command)
        /// </summary>
        private void waitForCommand()
        {
            // Polls the shared static flag once a second until OnCustomCommand sets it, logs once
            // and then lets the thread end; if the flag is already set, the loop is skipped.
            writeToLog("Started");

            // only do it if update has not been received before service instance started
            if (false == m_hboInstallSetup)
            {
                while (false == m_hboInstallSetup)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }

            if (m_hboInstallSetup)
            {
                writeToLog("Command Received");             
            }
        }

        /// <summary>
        /// Returns true only when the stored installation information has a fifth space-separated
        /// field equal to the installed marker. A failed read, an empty value or a missing field
        /// all return false. The end log line is written only when the field exists and differs or
        /// is missing.
        /// </summary>
        private Boolean isVCRedistInstalled()
        {
            String hStrRegValue = null;
            
            String[] hpRegValueArr;
            char[] hcWhiteSpaces;

            hStrRegValue = String.Empty;
            writeToLog("isVCRedistInstalled.");           		
            if (getValueFromRegistry(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.HSU_REGNAME_INSTALLATION_INFORMATION, ref hStrRegValue))
            {
                if(String.IsNullOrEmpty(hStrRegValue))
                {
                    return false;                
                }
                hcWhiteSpaces = new Char[] { ' ' };
                hpRegValueArr = hStrRegValue.Split(hcWhiteSpaces);
                if ((hpRegValueArr.Length > 4) && (0 == (hpRegValueArr[4].CompareTo(CAppStrings.DFU_VCREDIST_INSTALLED_STRING))))
                {
                    return true;                
                }
            }
            else
            {
                return false;
            }


            writeToLog("isVCRedistInstalled.end");
            return false;
        }

        private static Boolean getValueFromRegistry(String f_hStrKeyPath, String f_hStrValueName, ref String f_hStrValue)
        {
            // Delegates to a static helper elsewhere; the result and how f_hStrValue is filled are
            // decided there.
            return MonitorLANVIVO.CHSManager.getValueFromRegistry(f_hStrKeyPath, f_hStrValueName, ref f_hStrValue);
        }

        /// <summary>
        /// Returns true at the first process whose name contains the configured installer process
        /// name; the match is a case-sensitive substring test, and an empty process list gives
        /// false.
        /// </summary>
        private Boolean isMSIRunning()
        {
            int i;
            Process[] processlist;
            Boolean boMSIRunnin = false;
            processlist = Process.GetProcesses();
            i = 0;
            if (0 < processlist.Length)
            {
                do
                {
                    // getProcessName turns a process that exited since the snapshot into an empty
                    // name, which never matches.
                    if (getProcessName(processlist[i]).Contains(TortaDex.CPeltezaStrings.MSI_INSTALLER_PROCESS_NAME))
                    {
                        boMSIRunnin = true;
                        break;
                    }
                    i++;
                }while (i < processlist.Length);

            }

            return boMSIRunnin;

        }
        /// <summary>
        /// Mono reads a listed process's name only when asked: it throws for a process that has exited since
        /// </summary>
        private static String getProcessName(Process f_hProcess)
        {
            try
            {
                return f_hProcess.ProcessName;
            }
            catch (InvalidOperationException)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Moves the downloaded parser DLL from the common application data update folder into the
        /// destination directory read from the registry, overwriting any existing copy. There is no
        /// catch: a failure goes to OnCustomCommand, and if the copy fails the source file remains.
        /// </summary>
        private void replaceFiles()
        {
            
            String hStrDestinationPath = null;
            String hStrSrcFilePath;
            String hStrDestFilePath;
            
            writeToLog("replaceFiles");

            hStrDestinationPath = String.Empty;

            hStrSrcFilePath = string.Format("{0}{1}{2}{3}",Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER, TortaDex.CPeltezaStrings.PELTEZA_FIRMWARE_COMMON_FOLDER, CAppUpdateStrings.FWU_INFO_FILE_SECOMPARSER_DLL);
            writeToLog("1" + hStrSrcFilePath);
            
            getValueFromRegistry(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.HSU_REGNAME_DESTINATION_INFORMATION, ref hStrDestinationPath);

            hStrDestFilePath = string.Format(@"{0}\{1}", hStrDestinationPath, Path.GetFileName(hStrSrcFilePath));
            writeToLog("" + hStrDestFilePath);

            File.Copy(hStrSrcFilePath, hStrDestFilePath, true);
            File.Delete(hStrSrcFilePath);
            
        }

        /// <summary>
        /// Same move as replaceFiles, for the test engine DLL; a failed copy leaves the source in
        /// place and the exception reaches OnCustomCommand.
        /// </summary>
        private void replaceTestEngine()
        {

            String hStrDestinationPath = null;
            String hStrSrcFilePath;
            String hStrDestFilePath;

            writeToLog("replaceTestEngine");

            hStrDestinationPath = String.Empty;

            hStrSrcFilePath = string.Format("{0}{1}{2}{3}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER, TortaDex.CPeltezaStrings.PELTEZA_FIRMWARE_COMMON_FOLDER, CAppUpdateStrings.FWU_INFO_FILE_TESTENGINE_DLL);
            writeToLog("1" + hStrSrcFilePath);

            getValueFromRegistry(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.HSU_REGNAME_DESTINATION_INFORMATION, ref hStrDestinationPath);
            
            hStrDestFilePath = string.Format(@"{0}\{1}", hStrDestinationPath, Path.GetFileName(hStrSrcFilePath));            
            File.Copy(hStrSrcFilePath, hStrDestFilePath, true);
            File.Delete(hStrSrcFilePath);
        }

    }
    
}
