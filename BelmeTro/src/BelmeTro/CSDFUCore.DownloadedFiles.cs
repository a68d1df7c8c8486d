/*
 * Handles the work that follows finished downloads and drives the choice of which headset to
 * upgrade next. Downloaded config, executable and driver files are turned into lists of local
 * paths and sent to filesDownloaded. That method copies files or brackets a service command with
 * stop/start calls on m_hFWUManager, but only while m_boUpdatingFirmware is false. After the
 * update info file is read, the installed DFU-mode driver version is compared with the listed one
 * to decide on a driver download, and missing release notes are queued. Upgrade sequencing shares
 * m_hlstHSList, m_hDictOfHeadsetsMarkedForUpgrade (keyed by lower-cased USB path) and the success
 * and failed lists, which together decide which marked headsets are still pending.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using AppUpdateInterface;
using SylaZo;
using WelbeBex;
using NorreTro;
using NordeTra;
using RenneNex;
using TortaDex;

using FWUInterface;

namespace BelmeTro
{
    /// <summary>
    /// A class that implements the core process which updates the Firmware of Pelteza devices.
    /// </summary>
    public partial class CSDFUCore : IUIEventListener, IHSEventListener, IFWUEventListener, IDisposable
    {
        /// <summary>
        /// Gets called when downloading File
        /// </summary>
        /// <param name="f_eFileType"></param>
        /// <param name="f_hlstDownloadLocn"></param>
        private void filesDownloaded(DownloadFileType f_eFileType, List<string> f_hlstDownloadLocn)
        {
            // A null list returns at once. An empty list does not, so for CONFIG_FILES the
            // configuration data is still refreshed even when no file arrived.
            if (null == f_hlstDownloadLocn)
            {
                return;
            }

            switch (f_eFileType)
            {
                case DownloadFileType.CONFIG_FILES:
                    {
                        // While a firmware update is running, downloaded config files are left
                        // where they are and the FWU configuration is not re-decided. Only the
                        // collection's config data is reloaded.
                        if (false == this.m_boUpdatingFirmware)
                        {
                            // The true argument deletes each downloaded file after it is copied
                            // into the FWU config folder. Copying must come first because
                            // decideFWUConfig(true) is called right after and works on the
                            // installed configuration.
                            replaceFile(f_eFileType, f_hlstDownloadLocn, true);

                            decideFWUConfig(true);
                        }

                        // This runs in both branches, so config data is reloaded even in the
                        // middle of a firmware update.
                        this.m_hFWUCollection.updateConfigData();                        
                        break;                        
                    }

                case DownloadFileType.EXECUTABLE:
                    {
                        if (false == this.m_boUpdatingFirmware)
                        {
                            // The manager stops using files of this type before the service
                            // command runs and resumes afterwards. Keep the stop and start calls
                            // paired around the command so the manager is not left stopped.
                            this.m_hFWUManager.stopUsingFile(f_eFileType);

                            // The service status is checked before each command, which is the same
                            // pattern used in installDFUModeDriver.
                            this.m_hServiceManager.checkServiceStatus();
                            this.m_hServiceManager.executeCommand(147);

                            this.m_hFWUManager.startUsingFile(f_eFileType);
                        }

                        break;
                    }

                // Follows the same stop, status check, command, start sequence as EXECUTABLE and
                // differs only in the command code.
                case DownloadFileType.STA_DRIVERS:
                    {
                        if (false == this.m_boUpdatingFirmware)
                        {
                            this.m_hFWUManager.stopUsingFile(f_eFileType);

                            this.m_hServiceManager.checkServiceStatus();
                            this.m_hServiceManager.executeCommand(148);

                            this.m_hFWUManager.startUsingFile(f_eFileType);
                        }

                        break;
                    }                
            }
        }
      
        /// <summary>
        /// This function sets the AU State Variable 
        /// which will be used in the Work flow of the main thread.
        /// </summary>
        /// <param name="f_eUpdateEvent"></param>
        private void setSDFUUpdateState(AUState f_eUpdateEvent)
        {
            // The setter is a plain field write and takes no lock. The main-thread workflow reads
            // whatever value was assigned last.
            this.m_eAUState = f_eUpdateEvent;
        }

        /// <summary>
        /// Returns the AU State Variable which is used in the 
        /// main thread.
        /// </summary>
        /// <returns></returns>
        private AUState getSDFUUpdateState()
        {
            // Returns the current state value. AUState is passed by value, so callers cannot
            // change the field through the result.
            AUState eState = this.m_eAUState;

            return eState;
        }

        /// <summary>
        /// This function is used to check if driver installation process is 
        /// needed for the device in Dfu mode.
        /// If it is needed then driver installation will be carried out for device.
        /// </summary>
        private void installDFUModeDriver()
        {            
            writeToLog("BelmeTro::CSDFUCore::installDFUModeDriver", "Start");

            // The service status is checked first, and the command code is then chosen from the
            // target's bitness.
            this.m_hServiceManager.checkServiceStatus();

            if (true == this.m_boTargetIs64Bit)
            {
                this.m_hServiceManager.executeCommand(142);
            }
            else
            {
                this.m_hServiceManager.executeCommand(146);
            }

            writeToLog("BelmeTro::CSDFUCore::installDFUModeDriver", "End");
        }
    
        /// <summary>
        /// Decides whether the DFU-mode driver must be fetched. It looks up the 32-bit or 64-bit
        /// driver entry in the parsed update info file. An update is required when the driver is
        /// not installed, or when the installed version is lower than the version listed there.
        /// Every listed file is then queued for the download manager into a common driver folder.
        /// The method returns as soon as the download has been started or has failed to start, and
        /// it only logs the outcome.
        /// </summary>
        private void checkAndDownloadDriverUpdates()
        {
            string                                  strURL = null;
            DownloadFileType                        eFileType = DownloadFileType.UNKNOWN;
            int                                     nDV = -1;
            string                                  hStrCurrentDriverVersion        = null;
            string                                  strDriverPath                   = null;
            string                                  strDestnDirPath                 = null;
            string                                  strDestnPath                    = null;
            bool                                    boUpdateIsReqd                  = false;
            System.Version                          hVerFrmINI = null;
            List<CDownloadFileInfo>                 hlstDownloadFiles               = null;
            List<string>                            hlstDriverInFO                  = null;
            CFWUFileInformation                     hCFWUFileInformation            = null;
      
            hVerFrmINI = null;
            hCFWUFileInformation = null;
            hlstDownloadFiles = null;
            hlstDriverInFO = null;
            strDestnDirPath = null;
            strDriverPath = null;
            nDV               = -1;
            strDestnPath      = null;
      
            hCFWUFileInformation = null;
            strURL = null;
            
            writeToLog("BelmeTro::CSDFUCore::checkAndDownloadDriverUpdates", "End");

            // strURL is passed by reference to downloadTheseFiles and is logged as the failure
            // text when the call returns a negative value.
            strURL = string.Empty;
            hStrCurrentDriverVersion = string.Empty;
            boUpdateIsReqd = false;
            if(true == this.m_boTargetIs64Bit)
            {
                eFileType = DownloadFileType.DRIVERS64BIT;
            }
            else
            {
                eFileType = DownloadFileType.DRIVERS32BIT;
            }
            // A null result means the info file has no driver entry for this bitness, so nothing
            // is checked or downloaded.
            hCFWUFileInformation = this.m_hFWUFiles.getInfoOfThisFileType(eFileType);            
            if (null == hCFWUFileInformation)
            {
                writeToLog("BelmeTro::CSDFUCore::checkAndDownloadDriverUpdates", "No driver information in FWU info file");
                return;
            }
            // When the driver is found, isDriverInstalled fills hStrCurrentDriverVersion by
            // reference. That version is only parsed in the else branch.
            if(false == isDriverInstalled(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_DRIVER_PROVIDER_NAME, TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING, TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_VID, TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PID, ref hStrCurrentDriverVersion))
            {
                boUpdateIsReqd = true;
            }
            else
            {
              
                hVerFrmINI  = new System.Version(hStrCurrentDriverVersion);
                if (0 > hVerFrmINI.CompareTo(hCFWUFileInformation.getFileVersion()))
                {
                    boUpdateIsReqd = true;
                }
            }
            if (true == boUpdateIsReqd)
            {
                hlstDownloadFiles = new List<CDownloadFileInfo>();
                hlstDriverInFO    = hCFWUFileInformation.getDownloadFileList();
                // The two parts are joined with no separator added, so any path separator has to
                // come from the values themselves.
                strDestnDirPath   = string.Format("{0}{1}", CCommonUtilities.getAppCommonFilePath(), SylaZo.CAppUpdateStrings.DRIVER_UPDATE_INFO_COMMON_FOLDER);
                // Directory.CreateDirectory also creates missing parent folders, so a fresh
                // machine needs no extra setup.
                if(false == Directory.Exists(strDestnDirPath))
                {
                  Directory.CreateDirectory(strDestnDirPath);
                }                
              
                foreach (string hStrVar in hlstDriverInFO)
                {
                    strDriverPath  = hStrVar;
                    // Only the file name of each source is kept. Two listed sources with the same
                    // file name therefore map to the same destination, and the later one wins.
                    strDestnPath   = string.Format("{0}{1}", strDestnDirPath, Path.GetFileName(strDriverPath));
                    strDestnPath   = string.Format("{0}{1}", strDestnDirPath, Path.GetFileName(strDriverPath));
                    CDownloadFileInfo hVar = new CDownloadFileInfo(strDriverPath, strDestnPath);
                    hlstDownloadFiles.Add(hVar);
                }
                
                // A negative return means the download could not be started. Any other value is
                // logged as a started download.
                nDV = this.m_hDownloadMgr.downloadTheseFiles(hlstDownloadFiles, ref strURL, false, (int)eFileType);
                if(0 > nDV)
                {
                    writeToLog("BelmeTro::CSDFUCore::checkAndDownloadDriverUpdates", string.Concat("Ending as download failed: ", strURL));
                }
                else
                {
                    writeToLog("BelmeTro::CSDFUCore::checkAndDownloadDriverUpdates", string.Concat("Starting download: ", nDV.ToString()));
                }
            }        


            writeToLog("BelmeTro::CSDFUCore::checkAndDownloadDriverUpdates", "End");
        }
        /// <summary>
        /// Method to read the FWU info file and check for component updates.
        /// </summary>
        private void fwuInfoFileDownloaded()
        {
            writeToLog("BelmeTro::CSDFUCore::fwuInfoFileDownloaded", "Start");

            // Without the files object there is no info to read, so none of the three component
            // checks run.
            if (null == this.m_hFWUFiles)
            {
                return;
            }

            // The info file must be read before the checks below, because
            // checkAndDownloadDriverUpdates looks up the driver entry through
            // getInfoOfThisFileType on this same object.
            this.m_hFWUFiles.readFWUInfoFile();

            checkAndUpdatePeltezaParser();
            checkAndUpdateTestEngine();
            checkAndDownloadDriverUpdates();
        }
        /// <summary>
        /// Function to download  release notes 
        /// </summary>
        private void downloadReleaseNotes()
        {
            // Queues the main release note and each version's release note for download. The main
            // note is deleted and fetched again. A per-version note is fetched only if its
            // destination file is missing. All queued files go out in one downloadTheseFiles call
            // tagged RELEASE_NOTE.
            DownloadFileType                    eFileType;
            int                                 nDownload;
            string                              strRNSrc;
            string                              strRelNoteDestn;
            IFWUVersionInfo                     hFWUVersionInfo;
            List<IFWUVersionInfo>               hLstVersions = null;
            List<CDownloadFileInfo>             hLstDownloadFiles    = null;

            eFileType    = 0;
            hLstDownloadFiles    = null;
            strRNSrc     = null;
            strRelNoteDestn = null;

            writeToLog("BelmeTro::CSDFUCore::downloadReleaseNotes", "Start");

            // Both the main release note's URL and its destination come from m_hUpdateVersionInfo,
            // so nothing is done without it.
            if (null == this.m_hUpdateVersionInfo)
            {
                return;
            }
            // A null version list also skips the main release note, because everything below sits
            // inside this check.
            hLstVersions = this.m_hFWUCollection.getListOfFWUVersions();
            if (null != hLstVersions)
            {
                hLstDownloadFiles = new List<CDownloadFileInfo>();

                eFileType = DownloadFileType.RELEASE_NOTE;
                strRNSrc  = this.m_hUpdateVersionInfo.getReleaseNoteURL();
                strRelNoteDestn = this.m_hUpdateVersionInfo.getReleaseNoteDestnFileName();
                // The old main note is removed so a fresh copy is fetched. If the delete fails,
                // for example because the file is open, the error is only logged. The file then
                // still exists, and the next check leaves it out of the queue.
                if (File.Exists(strRelNoteDestn) == true)
                {   
                    try
                    {
                        File.Delete(strRelNoteDestn);
                    }
                    catch (Exception excp)
                    {
                        writeToLog("BelmeTro::CSDFUCore::downloadReleaseNotes", string.Concat("Exception: ", excp.Message));
                    }
                }
                if ((false == File.Exists(strRelNoteDestn)) && (false == string.IsNullOrEmpty(strRNSrc)))
                {

                    // A URL with no file-name part, such as one ending in a slash, is not queued.
                    // Path.GetFileName returns an empty string for it.
                    if (false == string.IsNullOrEmpty(Path.GetFileName(strRNSrc)))
                    {
                        hLstDownloadFiles.Add(new CDownloadFileInfo(strRNSrc, strRelNoteDestn));
                    }
                }

                foreach (var hFWUVersionVar in hLstVersions)
                {
                    string hStrSrcFilePath = null;
                    hFWUVersionInfo = hFWUVersionVar;
                    strRelNoteDestn = hFWUVersionVar.getReleaseNoteDestnPath();
                    // Per-version notes that already exist are kept, unlike the main note.
                    // File.Exists returns false for null, so a null destination reaches the
                    // emptiness check below.
                    if (File.Exists(strRelNoteDestn) == true)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(strRelNoteDestn) == true)
                    {
                        continue;
                    }

                    // The name is used only to reject destinations that end in a separator. The
                    // source URL itself comes from the version object.
                    hStrSrcFilePath = Path.GetFileName(strRelNoteDestn);
                    if (string.IsNullOrEmpty(hStrSrcFilePath) == true)
                    {
                        continue;
                    }
                    hLstDownloadFiles.Add(new CDownloadFileInfo(hFWUVersionVar.getReleaseNoteURL(), strRelNoteDestn));
                }
                // With nothing queued, the method returns before any download manager is created
                // or called.
                if (0 >= hLstDownloadFiles.Count)
                {
                    if (hLstDownloadFiles is IDisposable)
                    {
                        (hLstDownloadFiles as IDisposable).Dispose();
                    }

                    return;
                }
                // The download manager is created on demand here. checkAndDownloadDriverUpdates
                // has no such step and relies on m_hDownloadMgr already existing.
                if (this.m_hDownloadMgr == null)
                {
                    initializeDownloadMgr();
                }
                writeToLog("BelmeTro::CSDFUCore::downloadReleaseNotes", "Set file type as RELEASE_NOTE");

                string hStrErrMsg = string.Empty;
                // hStrErrMsg receives the failure text by reference and is logged when the return
                // value is negative.
                nDownload = this.m_hDownloadMgr.downloadTheseFiles(hLstDownloadFiles, ref hStrErrMsg, true, (int)eFileType);
                if (0 > nDownload)
                {
                    writeToLog("BelmeTro::CSDFUCore::downloadReleaseNotes", string.Concat("Error in download: ", hStrErrMsg));
                }
                else
                {
                    writeToLog("BelmeTro::CSDFUCore::downloadReleaseNotes", string.Concat("Starting download: ", nDownload.ToString()));
                }

                writeToLog("BelmeTro::CSDFUCore::downloadReleaseNotes", "End");
            }
        }

        /// <summary>
        /// This function returns the default URL path for the 
        /// firmware file depending upon the Mode Local or Cloud 
        /// </summary>
        /// <returns></returns>
        private string getHSImageDownloadURL()
        {        
            string hStrUpdateURL  = null;
            string hStrImageURL = null;

            hStrImageURL = string.Empty;
            hStrUpdateURL  = string.Empty;

            // The local server flag picks which base update URL is used for the image location.
            if (true == this.m_boConnectedToLocalServer)
            {
                hStrUpdateURL = CCommonUtilities.getLocalUpdateURL();
            }
            else
            {
                hStrUpdateURL = CCommonUtilities.getUpdateURL();
            }
            if (null != hStrUpdateURL)
            {
                if (true == hStrUpdateURL.Contains(SylaZo.CAppStrings.HSU_UPDATE_DOWNLOAD_URL_PART_UPDATE_FILE))
                {
                    hStrImageURL = hStrUpdateURL.Replace(SylaZo.CAppStrings.HSU_UPDATE_DOWNLOAD_URL_PART_UPDATE_FILE, SylaZo.CAppStrings.HSU_UPDATE_DOWNLOAD_URL_PART_IMAGE_FILE);
                }
                else
                {
                    hStrImageURL = string.Format("{0}{1}\\", hStrUpdateURL, SylaZo.CAppStrings.IMAGES_PATH_STRING);
                }
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::getHSImageDownloadURL", "Not able to retrieve HSU Update URL");
            }

            return hStrImageURL;
        }

        /// <summary>
        /// Return model name with fill as expected at sever
        /// </summary>
        private static string getFileNameAtServer(string f_hStrModel)
        {
            // A null model returns null. Otherwise underscore, hyphen and space are replaced in
            // that order, so text produced by an earlier replacement can be changed again by a
            // later one.
            string hStrServerModelName = null;

            if (null != f_hStrModel)
            {
                hStrServerModelName = f_hStrModel.Replace(SylaZo.CAppStrings.FILE_NAME_PART_UNDERSCORE, SylaZo.CAppStrings.FILE_NAME_PART_UNDERSCORE_AT_SERVER);
                hStrServerModelName = hStrServerModelName.Replace(SylaZo.CAppStrings.FILE_NAME_PART_HYPHEN, SylaZo.CAppStrings.FILE_NAME_PART_HYPHEN_AT_SERVER);
                hStrServerModelName = hStrServerModelName.Replace(SylaZo.CAppStrings.FILE_NAME_PART_SPACE, SylaZo.CAppStrings.FILE_NAME_PART_SPACE_AT_SERVER);
            }

            string hStrServerModelNameReturn = hStrServerModelName;
            return hStrServerModelNameReturn;
        }

        /// <summary>
        /// function invoked when ever a Pelteza Itslef 
        /// update firmware file is downloaded successfully.
        /// </summary>
        private void hsImageFileDownloaded()
        {
            writeToLog("BelmeTro::CSDFUCore::hsImageFileDownloaded", "Start");
    
            // Success is not handled here. It is passed on as an event to the app-update event
            // handling, bracketed by log lines.
            handleAppUpdateEvents(AUEvents.HS_IMAGE_FILE_DWNLD_SUCCESS);

            writeToLog("BelmeTro::CSDFUCore::hsImageFileDownloaded", "End");
        }

        /// <summary>
        /// Collects the downloaded files of the given type and passes
        /// them on for further processing.
        /// </summary>
        /// <param name="f_eFileType"></param>
        private void informDllAndDriverDownloaded(DownloadFileType f_eFileType)
        {
            // Builds the local paths of files just downloaded for one file type and passes them to
            // filesDownloaded. Config files are found by scanning their download folder for the
            // valid suffix. Driver, executable and STA driver paths are derived from the file
            // names listed in the info file, so the files themselves are not checked here.
            // FWU_INFO_FILE and HS_IMAGE_FILE need no action.
            List<string>                        hlstDownloadLocn                    = null;
            int                                 nVar                                ;
            string[]                            astrFile                            = null;
            CFWUFileInformation                 hHidUsbFUInfo                       = null;
            string                              strDownloadFileVar                  = null;
            string[]                            astrFiles                           = null;
            string                              strFullPathOfDriverFileAtNewLocation = null;
            string                              strDownloaderPath                   = null;
            string                              strFullFileNameVar                  = null;
            string                              strSearchPattern                    = null;
            string                              strSourceFile                       = null;
            string                              strDestFile                         = null;
            List<string>                        hlstOfDriverNamesOfCurrentHS        = null;
            CFWUFileInformation                 hFWUFiles                           = null;
            List<string>                        hlstOfDriverOfCurrentHS             = null;
            List<CFWUFileInformation>           hDriver                             = null;
            List<string>                        hlstDownloadedDLls                  = null;
            string                              strVar                              = null;

            hlstDownloadLocn = new List<string>();
            switch (f_eFileType)
            {                      
                case DownloadFileType.CONFIG_FILES:
                    {
                        hDriver                 = this.m_hFWUFiles.m_hlstDownloadFiles;
                        strDownloaderPath       = WelbeBex.CLorneDexeUtilities.getConfigFileDownloadPath();
                        strSearchPattern        = string.Format("*{0}", TortaDex.CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX);
                        // Directory.GetFiles throws if the config download folder is missing. That
                        // exception is not caught in this method.
                        astrFiles = Directory.GetFiles(strDownloaderPath, strSearchPattern);
                        foreach (var hStrVar in astrFiles)
                        {
                            strDownloadFileVar = hStrVar;
                            hlstDownloadLocn.Add(strDownloadFileVar);
                        }
                        filesDownloaded(f_eFileType, hlstDownloadLocn);
                        break;
                    }

                case DownloadFileType.DRIVERS32BIT:
                case DownloadFileType.DRIVERS64BIT:
                case DownloadFileType.EXECUTABLE:
                case DownloadFileType.STA_DRIVERS:
                    {                        
                        // If the info file has no entry for this type, nothing is forwarded.
                        hFWUFiles = this.m_hFWUFiles.getInfoOfThisFileType(f_eFileType);
                        if (null == hFWUFiles)
                        {
                            break;
                        }
                        hlstOfDriverNamesOfCurrentHS         = hFWUFiles.getDownloadFileList();
                        strDownloaderPath        = WelbeBex.CLorneDexeUtilities.getDownloadPath();
                        foreach (var hStrVar in hlstOfDriverNamesOfCurrentHS)
                        {
                            strFullFileNameVar = hStrVar;
                            // Each expected path is the download folder plus the listed file's
                            // name. filesDownloaded has no case for the two driver types, so for
                            // those types the call returns without action.
                            strDownloadFileVar = string.Format("{0}\\{1}", strDownloaderPath, Path.GetFileName(strFullFileNameVar));
                            hlstDownloadLocn.Add(strDownloadFileVar);
                        }
                        filesDownloaded(f_eFileType, hlstDownloadLocn);
                        break;
                    }

                case DownloadFileType.FWU_INFO_FILE:
                    break;

                case DownloadFileType.HS_IMAGE_FILE:
                    break;
            }
        }

        /// <summary>
        /// This function replaces a given file (within all directories which are
        /// within the parameters of this function).
        /// </summary>
        private void replaceFile(string f_hStrSourceFile, string f_hStrDestnFile)
        {
            Exception excp = null;
            try
            {
                // The existing destination is overwritten. A failure is only logged, and the
                // caller gets no signal.
                File.Copy(f_hStrSourceFile, f_hStrDestnFile, true);
            }
            catch (Exception excp1)
            {
                excp = excp1;
                writeToLog("BelmeTro::CSDFUCore::replaceFile", excp.Message);
            }
        }

        /// <summary>
        /// This function replaces a given file (within directories which are
        /// within the parameters of this function).
        /// </summary>
        private void replaceFile(DownloadFileType f_eDonwloadFileType, List<string> f_hlstDownloadLocn, bool f_boRemoveSourceFile)
        {
            // Copies every existing source in the list into a folder chosen by file type: the
            // executable folder for EXECUTABLE, the FWU config folder for CONFIG_FILES. With
            // f_boRemoveSourceFile set, each source is deleted after it is copied. Any other type
            // leaves strDestDir empty, so the destination becomes a backslash followed by the file
            // name.
            string                      strSourceFile                   = null;
            string                      strDestDir                      = null;
            string                      strDestFileToUpdate             = null;
            Exception excp = null;

            if (null == f_hlstDownloadLocn)
            {
                return;
            }
    
            // A single try covers the whole loop. The first failing copy or delete stops the
            // remaining files, while files already copied stay in place.
            try
            {
                strDestDir = string.Empty;
                if (DownloadFileType.EXECUTABLE == f_eDonwloadFileType)
                {
                    strDestDir = CCommonUtilities.getApplicationExecutablePath();
                }
                else if (DownloadFileType.CONFIG_FILES == f_eDonwloadFileType)
                {
                    strDestDir = CCommonUtilities.getFWUConfigFilesPath();
                }

                foreach (var hStrVar in f_hlstDownloadLocn)
                {
                    strSourceFile = hStrVar;
                    // Missing sources are skipped without logging. Only files that are present get
                    // copied.
                    if (false == File.Exists(strSourceFile))
                    {
                        continue;
                    }

                    strDestFileToUpdate = string.Format("{0}\\{1}", strDestDir, Path.GetFileName(strSourceFile));
                    File.Copy(strSourceFile, strDestFileToUpdate, true);
                    if (true == f_boRemoveSourceFile)
                    {
                        // A source is deleted only after its copy succeeded. A failed copy leaves
                        // it for a later attempt.
                        File.Delete(strSourceFile);
                    }
                }
            }
            catch (Exception excp1)
            {
                excp = excp1;
                writeToLog("BelmeTro::CSDFUCore::replaceFile", excp.Message);
            }
        }

        /// <summary>
        /// This function returns the list of firmware files found in the local folder 
        /// f_hStrDir with the passed search pattern
        /// </summary>        
        private FileInfo[] getFirmwareFileAtLocalServer(string f_hStrDir, string f_hStrSearchPattern)
        {
            string                              hSearchPattern      = null;
            List<string>                        hlstFile            = null;
            DirectoryInfo                       hDirInfo;
            FileInfo[]                          FilesInfo           = null;

            hSearchPattern = "";
            hlstFile = new List<string>();
            // Returns the matching files in the folder, or an empty array if none match.
            // DirectoryInfo.GetFiles throws if the folder does not exist.
            hDirInfo = new DirectoryInfo(f_hStrDir);
            FilesInfo = hDirInfo.GetFiles(f_hStrSearchPattern);
            return FilesInfo;
        }

        /// <summary>
        /// Function which updates missing data if any related to the Pelteza HS
        /// </summary>
        public void updateMissingThingsForApp()
        {
            // Refreshes each connected headset's adapter and firmware version and counts the
            // headsets that use the HID_USB adapter. With more than one such headset, an
            // asynchronous version read is started for all of them. With none, a pending forced
            // upgrade may start the notification app directly. m_boCallNotifyApp keeps the
            // forced-upgrade result for later use.
            CHeadsetInfo                    hCHeadsetInfo              = null;
            FWUAdapter                      eCurrentFirmwareAdapter    = FWUAdapter.DUMMY_ADAPTER;
            bool                            boCallAppShow              = false;
            int                             nDWODevices                = 0;
            List<string>                    hlstDevicePath             = null;
            List<int>                       hlstAdapter                = null;
            CHeadsetInfo                    hCHeadsetInfo1             = null;
            Dictionary<string, string>      hDictOfHeadsetFwVer        = null;
  
            hlstDevicePath = null;
            hlstAdapter    = null;
            hCHeadsetInfo1 = null;
            
            writeToLog("BelmeTro::CSDFUCore::updateMissingThingsForApp", "Start");

            // The version file is read and missing product configs are fetched before the loop, so
            // the checks below see current data.
            readHSUVersionFile();

            downloadMissingProductConfigs();

            nDWODevices     = 0;
        
            foreach(CHeadsetInfo hCHeadsetInfoVar in this.m_hlstHSList)
            {
                hCHeadsetInfo = hCHeadsetInfoVar;
                // The adapter is recomputed for each headset before it is read, because the
                // version read and the HID_USB count both depend on it.
                CCommonUtilities.updateFirmwareAdapter(hCHeadsetInfo);            
                eCurrentFirmwareAdapter = (FWUAdapter)hCHeadsetInfo.getFirmwareAdapter();
                switch(eCurrentFirmwareAdapter)
                {
                    // OUT_OF_BOX_RECOVERY and BT_ADAPTER headsets are not asked for their version
                    // here. Every other adapter gets its version dictionary from the FWU manager.
                    case FWUAdapter.OUT_OF_BOX_RECOVERY:
                        break;

                    case FWUAdapter.BT_ADAPTER:
                        break;

                    default:
                        {
                            hDictOfHeadsetFwVer  = this.m_hFWUManager.getFWVersion(eCurrentFirmwareAdapter);
                            hCHeadsetInfo.setCurrentVersion(hDictOfHeadsetFwVer);
                            break;
                        }
                }
                if(FWUAdapter.HID_USB == eCurrentFirmwareAdapter)
                {
                    nDWODevices++;
                }
                // The flag becomes true at the first headset with a forced upgrade available.
                // After that, the short-circuit && stops isFrcdUpgrdAvlbleForThisModel from being
                // called for the remaining headsets.
                if ((false == boCallAppShow) && (true == isFrcdUpgrdAvlbleForThisModel(hCHeadsetInfo, true)))
                {
                    boCallAppShow = true;
                }
            }
        
            // Both counters are reset before the new HID_USB count is stored, so older values are
            // not carried over.
            this.m_nCountOfDWODevices     = 0;
            this.m_nCountShowVerCalled    = 0;
            this.m_nCountOfDWODevices     = nDWODevices;
            // Only two or more HID_USB headsets trigger the batched read. The adapter list is
            // built in m_hlstHSList order and covers every headset, not only the HID_USB ones.
            if(this.m_nCountOfDWODevices > 1)
            {
                enableFWRead();

                hlstDevicePath = CCommonUtilities.getDevicePaths(this.m_hlstHSList);
                if(null != this.m_hFWUManager)
                {
                    hlstAdapter = new List<int>();
                    hlstAdapter.Clear();
                    foreach(var hCHeadsetInfo1Var in this.m_hlstHSList)
                    {
                        hCHeadsetInfo1 = hCHeadsetInfo1Var;
                        int Var = hCHeadsetInfo1.getFirmwareAdapter();
                        hlstAdapter.Add(Var);
                    }
                    this.m_hFWUManager.initiateReadFWVersion (hlstDevicePath, hlstAdapter, true);
                }
            }
            this.m_boCallNotifyApp = boCallAppShow;

            // With zero HID_USB headsets the notification decision is made here. With exactly one,
            // neither the batched read nor this notification runs in this method.
            if(nDWODevices == 0)
            {
                // A direct notification is also suppressed when the run came from a forced
                // upgrade, a background check or a window-message check for updates.
                if((true == boCallAppShow) && (false == this.m_boIsCallFromForcedUpgrade) && (false == this.m_boCalledFromBGAppForCheckForUpdates) && (false == this.m_boCalledFromWinMsgForCheckForUpdates))
                {
                  writeToLog("BelmeTro::CSDFUCore::updateMissingThingsForApp", "Calling StartNotification 4");
                  startNotificationApp();
                }
            }

            writeToLog("BelmeTro::CSDFUCore::updateMissingThingsForApp", "End");
        }
 
        public bool checkIfHeadsetPaired()
        {
            bool                                    boVar;
            // Delegates to the FWU manager. m_hFWUManager must be set before this is called.
            boVar = this.m_hFWUManager.checkIfHeadsetPaired();

            return boVar;
        }
        
        public void waitForDriversToInstall()
        {
            // The process check is repeated every 500 ms. The loop ends only when the process
            // named dinotify is no longer found.
            int nTimeOutSec = 500;
            int nTimeCount  = 0;

            writeToLog("BelmeTro::CSDFUCore::waitForDriversToInstall", "Thread started");
            while(true == CCommonUtilities.isProcessRunning("dinotify"))
            {
                Thread.Sleep(nTimeOutSec);
                if(false == CCommonUtilities.isProcessRunning("dinotify"))
                {
                    break;
                }
                nTimeCount ++;
            }
            writeToLog("BelmeTro::CSDFUCore::waitForDriversToInstall", "Thread ended");
        }
    
        /// <summary>
        /// Finds the headset currently being upgraded. When no model and no path are recorded, a
        /// headset is returned only if exactly one is connected.
        /// </summary>
        private CHeadsetInfo getHeadsetBeingUpgraded()
        {
            CHeadsetInfo                            hVar                           = null;
            CHeadsetInfo                            hCHeadsetInfo                  = null;
            hVar = null;

            // When a model or path is recorded, the match uses only the USB path, compared
            // case-insensitively, and the model name plays no part. A missing match returns null.
            if ((true == string.IsNullOrEmpty(this.m_hStrModelNameOfHeadsetBeingUpgraded)) && (true == string.IsNullOrEmpty(this.m_hStrPathOfHeadsetBeingUpgraded)))
            {
                if (1 == this.m_hlstHSList.Count)
                {
                    hVar = this.m_hlstHSList[0];
                }
            }
            else
            {
                foreach (var hCHeadsetInfoVar in this.m_hlstHSList)
                {
                    hCHeadsetInfo = hCHeadsetInfoVar;

                    if (0 == string.Compare(hCHeadsetInfo.m_hStrUSBHSPath, this.m_hStrPathOfHeadsetBeingUpgraded, true))
                    {
                        hVar = hCHeadsetInfo;
                        break;
                    }
                }
            }

            CHeadsetInfo hHeadsetBeingUpgradedReturn = hVar;
            return hHeadsetBeingUpgradedReturn;
        }
        
        /// <param name="f_hStrHeadsetName"></param>
        /// <returns></returns>
        private string getHeadsetModel(string f_hStrHeadsetName)
        {
            string                                  hVar = null;
            CHeadsetInfo                            hCHeadsetInfo                  = null;
            hVar         = null;

            // A null or empty name returns null. The name match below is case-sensitive, unlike
            // the path matches used elsewhere in this class.
            if((true == string.IsNullOrEmpty(f_hStrHeadsetName)) && (true == string.IsNullOrEmpty(f_hStrHeadsetName)))
            {
                return hVar;
            }

            foreach(CHeadsetInfo hCHeadsetInfoVar in this.m_hlstHSList)
            {
                hCHeadsetInfo = hCHeadsetInfoVar;

                if(0 == string.Compare(hCHeadsetInfo.m_hStrHSName, f_hStrHeadsetName))
                {
                    hVar = hCHeadsetInfo.m_hStrModel;
                    break;
                }
            }

            string hThisFunctionReturnVar = hVar;
            return hThisFunctionReturnVar;
        }
    
        /// <summary>
        /// Picks the first headset that is marked for upgrade and is in neither the success list
        /// nor the failed list. When the cancel option is chosen, it instead moves every such
        /// pending headset into the failed list and returns null, so the upgrade sequence ends.
        /// </summary>
        private CHeadsetInfo getNextDeviceToBeUpgraded()
        {
            CHeadsetInfo                            hCHeadsetInfo;
            CHeadsetInfo                            hCHeadsetInfoReturned   = null;
            string                                  hThisUsbAddress         = null;
            CHeadsetModelAndAddress                 hVar                    = null;
            CHeadsetInfo                            hHeadsetFound           = null;
            string                                  hBtPath                 = null;
            
            hThisUsbAddress                 = null;
            hVar                            = null;
            hHeadsetFound                   = null;
            hBtPath                         = null;
            hCHeadsetInfoReturned           = null;

            // With no headset list, null is returned before the cancel check or the marked-headset
            // dictionary is touched.
            if (null == this.m_hlstHSList)
            {
                CHeadsetInfo hCHeadsetInfoReturn = hCHeadsetInfoReturned;
                return hCHeadsetInfoReturn;
            }
            if(true == isCancelOptionSelectedToStopUpgradeOfMarkedHeadsets())
            {
                foreach(CHeadsetInfo hCHeadsetInfoVar1 in this.m_hlstHSList)
                {
                    hCHeadsetInfo = hCHeadsetInfoVar1;

                    hThisUsbAddress  = hCHeadsetInfo.m_hStrUSBHSPath;
                    // Dictionary keys are lower-cased USB paths. ContainsKey is tested before the
                    // indexer so that an unmarked path cannot throw KeyNotFoundException. A
                    // headset with a null path would throw at ToLower.
                    if(true == this.m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(hThisUsbAddress.ToLower()) && true == this.m_hDictOfHeadsetsMarkedForUpgrade[hThisUsbAddress.ToLower()] && false == isThisNameAndAddressPresentInSuccessfulUpgrade(hCHeadsetInfo.m_hStrHSName, hCHeadsetInfo.m_hStrUSBHSPath)
                        && false == isThisNameAndAddressPresentInFailedUpgrade(hCHeadsetInfo.m_hStrHSName, hCHeadsetInfo.m_hStrUSBHSPath))
                    {
                        hVar                = new CHeadsetModelAndAddress();
                        hVar.m_hStrModel    = hCHeadsetInfo.m_hStrModel;
                        hVar.m_hStrUsbAddress = hCHeadsetInfo.m_hStrUSBHSPath.ToLower();
                        // add to failed list
                        this.m_hlstOfDevicesWithFailedUpgrade.Add(hVar);
                        // Log
                        if (true == this.m_boLogStatusReportToCloud)
                        {
                            // The current simple-mode flag is copied for the cloud report together
                            // with the failed path and the step number reached.
                            this.m_boSimpleModeUpgradeForCloudLogging = this.m_boSimpleUpdateMode;
                            this.m_hlstFailedDevUsbPath.Add(hCHeadsetInfo.m_hStrUSBHSPath.ToLower());
                            if (null != this.m_hDictUpgradeFailedStepNum)
                            {
                                // The indexer assignment adds the entry or overwrites an existing
                                // one, so a repeated failure keeps the latest step number.
                                this.m_hDictUpgradeFailedStepNum[hCHeadsetInfo.m_hStrUSBHSPath.ToLower()] = this.m_nCurrentStepNum;
                            }
                        }
                    }
                }
                CHeadsetInfo hThisFunctionReturnVar = hCHeadsetInfoReturned;
                return hThisFunctionReturnVar;
            }
            hCHeadsetInfoReturned    = null;
    
            // Pending headsets are taken in m_hlstHSList order, and the first one wins.
            foreach(CHeadsetInfo hCHeadsetInfoVar in this.m_hlstHSList)
            {
                hCHeadsetInfo = hCHeadsetInfoVar;
                if(true == this.m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(hCHeadsetInfo.m_hStrUSBHSPath.ToLower()) && true == this.m_hDictOfHeadsetsMarkedForUpgrade[hCHeadsetInfo.m_hStrUSBHSPath.ToLower()] && false == isThisNameAndAddressPresentInSuccessfulUpgrade(hCHeadsetInfo.m_hStrHSName, hCHeadsetInfo.m_hStrUSBHSPath)
                    && false == isThisNameAndAddressPresentInFailedUpgrade(hCHeadsetInfo.m_hStrHSName, hCHeadsetInfo.m_hStrUSBHSPath))
                {
                    hCHeadsetInfoReturned    = hCHeadsetInfo;
                    break;
                }
            }
            // For a chosen headset reporting adapter value 2, the list is searched for an entry
            // whose path is the prefix joined to the chosen path. For example, path p looks for
            // prefix+p. If that entry is marked and still pending, it replaces the chosen headset,
            // and the last such match wins.
            if((null != hCHeadsetInfoReturned) && (2 == hCHeadsetInfoReturned.getFirmwareAdapter()))
            {
                // Bluetooth dongle
                hBtPath = string.Concat(NorreTro.CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX, hCHeadsetInfoReturned.m_hStrUSBHSPath);
                foreach(CHeadsetInfo hCHeadsetInfo1Var in this.m_hlstHSList)
                {
                    hCHeadsetInfo = hCHeadsetInfo1Var;
                    if(0 == string.Compare(hCHeadsetInfo.m_hStrUSBHSPath, hBtPath, true) && true == this.m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(hCHeadsetInfo.m_hStrUSBHSPath.ToLower()) && true == this.m_hDictOfHeadsetsMarkedForUpgrade[hCHeadsetInfo.m_hStrUSBHSPath.ToLower()] && false == isThisNameAndAddressPresentInSuccessfulUpgrade(hCHeadsetInfo.m_hStrHSName, hCHeadsetInfo.m_hStrUSBHSPath)
                        && false == isThisNameAndAddressPresentInFailedUpgrade(hCHeadsetInfo.m_hStrHSName, hCHeadsetInfo.m_hStrUSBHSPath))
                    {
                        hCHeadsetInfoReturned    = hCHeadsetInfo;
                    }
                }
            }

            CHeadsetInfo hThisFunctionReturnVar1 = hCHeadsetInfoReturned;
            return hThisFunctionReturnVar1;
        }
    
        /// <param name="f_hStrName"></param>
        /// <param name="f_hStrUSBPath"></param>
        /// <returns></returns>
        private bool isThisNameAndAddressPresentInSuccessfulUpgrade(string f_hStrName, string f_hStrUSBPath)
        {
            // The name argument is ignored. A headset counts as succeeded when any entry's USB
            // address equals the given path, compared case-insensitively. The loop does not stop
            // early, but the result is the same.
            bool                                    boVer;
            CHeadsetModelAndAddress                 hCHeadsetModelAndAddress = null;
            boVer    = false;

            foreach(CHeadsetModelAndAddress hCHeadsetModelAndAddressVar in this.m_hlstOfDevicesWithSuccessefulUpgrade)
            {
                hCHeadsetModelAndAddress = hCHeadsetModelAndAddressVar;
                if(0 == string.Compare(hCHeadsetModelAndAddress.m_hStrUsbAddress, f_hStrUSBPath, true))
                {
                    boVer    = true;
                }
            }

            bool hThisFunctionReturnVar = boVer;
            return hThisFunctionReturnVar;
        }

        /// <param name="f_hStrName"></param>
        /// <param name="f_hStrUSBPath"></param>
        /// <returns></returns>
        private bool isThisNameAndAddressPresentInFailedUpgrade(string f_hStrName, string f_hStrUSBPath)
        {
            // Uses the same case-insensitive USB-address-only test as the success check, applied
            // to the failed list.
            bool                                    boVer;
            CHeadsetModelAndAddress                 hCHeadsetModelAndAddress = null;
            boVer    = false;

            foreach(CHeadsetModelAndAddress hCHeadsetModelAndAddressVar in this.m_hlstOfDevicesWithFailedUpgrade)
            {
                hCHeadsetModelAndAddress = hCHeadsetModelAndAddressVar;
                if(0 == string.Compare(hCHeadsetModelAndAddress.m_hStrUsbAddress, f_hStrUSBPath, true))
                {
                    boVer    = true;
                }
            }

            bool hThisFunctionReturnVar = boVer;
            return hThisFunctionReturnVar;
        }
    
        /// <param name="f_hCHeadsetInfo"></param>
        private void putRemovedHSInFailedList(CHeadsetInfo f_hCHeadsetInfo)
        {
            CHeadsetModelAndAddress                 hVar                = null;
            
            // The headset must be non-null and have a USB path, or ToLower throws before any check
            // runs.
            hVar                = new CHeadsetModelAndAddress();
            hVar.m_hStrModel    = f_hCHeadsetInfo.m_hStrModel;
            hVar.m_hStrUsbAddress = f_hCHeadsetInfo.m_hStrUSBHSPath.ToLower();
            // The headset is added to the failed list only if it is marked for upgrade and is not
            // already in either list. Removing the same headset twice therefore records it only
            // once.
            if((null != this.m_hDictOfHeadsetsMarkedForUpgrade) && this.m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(hVar.m_hStrUsbAddress) && true == this.m_hDictOfHeadsetsMarkedForUpgrade[hVar.m_hStrUsbAddress] && null != this.m_hlstOfDevicesWithFailedUpgrade
                && (false == isThisNameAndAddressPresentInSuccessfulUpgrade(hVar.m_hStrModel, hVar.m_hStrUsbAddress)) && (false == isThisNameAndAddressPresentInFailedUpgrade(hVar.m_hStrModel, hVar.m_hStrUsbAddress)))
            {
                this.m_hlstOfDevicesWithFailedUpgrade.Add(hVar);
                // Log
                if (true == this.m_boLogStatusReportToCloud)
                {
                    this.m_boSimpleModeUpgradeForCloudLogging = this.m_boSimpleUpdateMode;
                    // The cloud-report entries use the lower-cased
                    // m_hStrPathOfHeadsetBeingUpgraded rather than the passed headset's path, and
                    // that field must be non-null here.
                    this.m_hlstFailedDevUsbPath.Add(this.m_hStrPathOfHeadsetBeingUpgraded.ToLower());
                    if (null != this.m_hDictUpgradeFailedStepNum)
                    {
                        this.m_hDictUpgradeFailedStepNum[this.m_hStrPathOfHeadsetBeingUpgraded.ToLower()] = this.m_nCurrentStepNum;
                    }
                }
            }
        }

        /// <summary>
        /// Is upgrade required for this PELTEZA device in forced mode.
        /// </summary>
        /// <param name="f_hStrHSModelName"></param>
        private bool isForcedUpgradeRequirdForThisHS(string f_hStrHSModelName)
        {
            // Reads an options XML file from local application data and returns true if it finds a
            // Model element equal to the given model, compared case-insensitively, followed by an
            // FUDone element whose text is "false". Any read or parse error is reported and gives
            // false.
            XmlTextReader                           hXmlTextReader          = null;
            string                                  hNodeSelectedValue      ;
            string                                  hDeviceModel            ;
            bool                                    boFoundTheItem          ;
            string                                  hXmlFile                = null;
            Exception excp = null;

            hNodeSelectedValue         = null;
            hDeviceModel               = null;
            hXmlFile                   = null;
            excp                       = null;

            // The path is built with string concatenation and no separators added, so the folder
            // constants must supply them.
            hXmlFile = string.Concat(string.Concat(string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER), TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER), "sdfu_fu_options.xml");

            try
            {
                hXmlTextReader = new XmlTextReader(hXmlFile);
                // With XmlResolver set to null, the reader does not resolve external resources
                // such as DTDs referenced by the file.
                hXmlTextReader.XmlResolver = null;
                boFoundTheItem = false;
                hNodeSelectedValue = "";
                hDeviceModel = "";
                // The outer loop only finds the first Device element. The inner loop then
                // continues through every later element in the file, whether or not it is inside
                // that Device.
                while (true == hXmlTextReader.Read() && false == boFoundTheItem)
                {
                    if (XmlNodeType.Element != hXmlTextReader.NodeType)
                    {
                        continue;
                    }
                    if (0 == hXmlTextReader.Name.CompareTo("Device"))
                    {
                        while (true == hXmlTextReader.Read() && false == boFoundTheItem)
                        {
                            if (XmlNodeType.Element != hXmlTextReader.NodeType)
                            {
                                continue;
                            }
                            if (0 == hXmlTextReader.Name.CompareTo("Model"))
                            {
                                // A new Model resets the FUDone value, so an earlier device's
                                // FUDone cannot match against this model.
                                hDeviceModel = hXmlTextReader.ReadString();
                                hNodeSelectedValue = "";
                            }
                            if (0 == hXmlTextReader.Name.CompareTo("FUDone"))
                            {
                                hNodeSelectedValue = hXmlTextReader.ReadString();
                                if (0 == string.Compare("true", hNodeSelectedValue, true))
                                {
                                    continue;
                                }
                            }
                            // Example: Model "A" then FUDone "false", with "a" passed in, returns
                            // true. FUDone "true" goes back to reading at once and never reaches
                            // this test.
                            if (0 == string.Compare("false", hNodeSelectedValue, true) && 0 == string.Compare(f_hStrHSModelName, hDeviceModel, true))
                            {
                                hXmlTextReader.Close();
                                writeToLog("BelmeTro::CSDFUCore::isForcedUpgradeRequirdForThisHS", f_hStrHSModelName.ToString());
                                return true;
                            }
                        }
                    }
                }
                hXmlTextReader.Close();
            }
            catch (Exception excp1)
            {
                excp = excp1;
                // Exceptions, for example a missing file or malformed XML, are passed to
                // printExceptionData and the method falls through to return false.
                this.printExceptionData(excp);
            }
            return false;
        }
    }
}
