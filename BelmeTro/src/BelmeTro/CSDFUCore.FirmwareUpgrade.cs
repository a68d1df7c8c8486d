/*
 * Handles the firmware-upgrade side of the core: it queues validation config files and headset
 * images for download, starts or retries an upgrade, reacts to failed downloads, exposes language
 * and option settings, and records which headsets the user marks for upgrade. Every download
 * request first creates m_hDownloadMgr if it is missing. The returned IDs are stored against the
 * model in m_hlstConfig or m_hlstConfigMissing. setNameAndAddressOfHeadsetBeingUpgraded stores the
 * model and path that startFirmwareUpgrade and getFirmwareUpdateTimeout later read.
 * retryOngoingFirmwareUpgrade and processDonwloadFailed share m_hDictOfFWBinDownloadCancelStatus,
 * so an ID marked cancelled by the first is ignored by the second.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Diagnostics;
using Microsoft.Win32;
using SylaZo;
using NorreTro;
using WelbeBex;
using TortaDex;
using FWUInterface;
using FWUModule;
using RalteRia;
using RenneNex;
using NordeTra;
using EFWUAdepters = NorreTro.FWUAdapter;

namespace BelmeTro
{
    public partial class CSDFUCore : IUIEventListener, IHSEventListener, IFWUEventListener, IDisposable
    {
        /// <summary>
        /// Queues the validation config file of one model for download into the model's headset
        /// config file path. An empty model or URL returns without any request. The download ID
        /// returned by the manager is negative on failure and is kept against the model in
        /// m_hlstConfigMissing.
        /// </summary>
        public virtual void downloadConfigForThisHSModel(string f_hStrHSModel, string f_hStrUpdateURL)
        {
            int nDownloadID;
            string strDownloadStatus;
            CDownloadFileInfo objConfigFileToDownload;

            string strLocalDestination;
            string strFileDownloadURL;

            strLocalDestination = null;
            strFileDownloadURL = null;
            objConfigFileToDownload = null;
            strDownloadStatus = null;

            if (true == ((string.IsNullOrEmpty(f_hStrHSModel)) ||
                (string.IsNullOrEmpty(f_hStrUpdateURL))))
            {
                return;
            }

            strLocalDestination = CCommonUtilities.getHeadsetConfigFile(f_hStrHSModel);
            // The parts are joined with no separator, so f_hStrUpdateURL must already end with
            // whatever separator the server path needs; e.g. base URL, server file name and suffix
            // are simply appended in that order.
            strFileDownloadURL = f_hStrUpdateURL + getFileNameAtServer(f_hStrHSModel) +
                              CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX;

            objConfigFileToDownload = new CDownloadFileInfo(strFileDownloadURL, strLocalDestination);

            // The download manager is created lazily on first use, and every download request in
            // this file makes the same check before calling it.
            if (null == m_hDownloadMgr)
            {
                initializeDownloadMgr();
            }

            DownloadFileType nFileType;

            nFileType = DownloadFileType.HEADSET_VALIDATION_CONFIG;
            strDownloadStatus = string.Empty;
            // The status string is filled in by reference and is only logged when the returned ID
            // is negative; the false argument and the config file type are passed straight to the
            // manager.
            nDownloadID = m_hDownloadMgr.downloadThisFile(objConfigFileToDownload, ref strDownloadStatus, false, (int)nFileType);
            // The ID is recorded whether or not the request failed; Dictionary.Add throws
            // ArgumentException if the same ID is already a key.
            m_hlstConfigMissing.Add(nDownloadID, f_hStrHSModel);
            if (nDownloadID < 0)
            {
                writeToLog("BelmeTro::CSDFUCore::downloadConfigForThisHSModel",
                           "------> Error in download: " + strDownloadStatus);
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::downloadConfigForThisHSModel",
                           "------> Starting download for " + f_hStrHSModel + " ID: " + nDownloadID);
            }
        }

        /// <summary>
        /// Queues a model's validation config file into one of two places: the model's folder on
        /// the local server when f_boCallFromUpdateLocalServer is true, otherwise a per-model
        /// folder under the download path. The ID returned by the manager is stored against the
        /// model in m_hlstConfig, with nothing logged.
        /// </summary>
        public virtual void downloadConfigForThisHeadset(string f_hStrHSModel,
                                                         string f_hStrUpdateURL,
                                                         bool   f_boCallFromUpdateLocalServer)
        {
            int nDownloadID;
            string strLocalDestination;
            string strLocalFilePath;
            string strFileDownloadURL;
            string[] strHSNames;
            char[] charSeparator = null;
            IEnumerator validIter = null;
            StringBuilder sb;
            string validFileName;
            string strDownloadStatus;
            CDownloadFileInfo objConfigFileToDownload;

            sb = null;
            validFileName = null;
            strLocalDestination = null;
            strLocalFilePath = null;
            strFileDownloadURL = null;
            objConfigFileToDownload = null;
            strDownloadStatus = null;

            if (true == ((string.IsNullOrEmpty(f_hStrHSModel)) ||
                (string.IsNullOrEmpty(f_hStrUpdateURL))))
            {
                return;
            }

            //--------Removing blank spaces from f_hStrHSModel ----------
            charSeparator = new char[] { ' ' };
            // Splitting on single spaces and appending the pieces removes every space, e.g. "Model
            // X 10" becomes "ModelX10"; runs of spaces give empty pieces that add nothing.
            strHSNames = f_hStrHSModel.Split(charSeparator);
            validIter = strHSNames.GetEnumerator();
            sb = new StringBuilder();

            while (validIter.MoveNext())
            {
                sb = sb.Append(validIter.Current);
            }
            validFileName = sb.ToString();

            if (true == f_boCallFromUpdateLocalServer)
            {
                //------- Setting the local file path which is used to update the local server --------
                strLocalDestination = CLorneDexeUtilities.getLocalServerPathOfThisModel(f_hStrHSModel);
                // The local server target is the model folder, the server-side file name and the
                // config suffix. string.Format with no arguments returns the text unchanged as
                // long as it contains no brace characters.
                strLocalFilePath = string.Format((strLocalDestination + getFileNameAtServer(f_hStrHSModel) +
                            CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX),
                            new object[] { });

                IFWUVersionInfo objHSInfo;

                objHSInfo = m_hFWUCollection.getThisHSModelInfo(f_hStrHSModel);
                // In this branch the caller's URL is replaced by the FWU URL the version
                // collection holds for the model, so the parameter only matters for the empty
                // check above.
                f_hStrUpdateURL = objHSInfo.getFWU_URL();
            }
            else
            {
                //------- Setting the local file path which is used to update the Updater application --------
                strLocalDestination = CLorneDexeUtilities.getDownloadPath();
                // The updater target is download path, space-free model folder, backslash,
                // original model name and suffix; e.g. path "D:\dl\" and model "Model X" give
                // "D:\dl\ModelX\Model X" followed by the suffix.
                strLocalFilePath = string.Format(string.Format("{0}{1}\\{2}{3}", new Object[]{strLocalDestination,
                    validFileName,
                    f_hStrHSModel,
                    CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX}),
                    new object[] { });
            }

            strFileDownloadURL = f_hStrUpdateURL + getFileNameAtServer(f_hStrHSModel) +
                              CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX;

            objConfigFileToDownload = new CDownloadFileInfo(strFileDownloadURL, strLocalFilePath);

            if (null == m_hDownloadMgr)
            {
                initializeDownloadMgr();
            }

            DownloadFileType nFileType;

            // The type sent with the request is the only thing that tells the download manager a
            // local-server copy apart from an updater copy.
            if (true == f_boCallFromUpdateLocalServer)
            {
                nFileType = DownloadFileType.VALID_CONFIGFILE_FOR_LOCAL_SERVER;
            }
            else
            {
                nFileType = DownloadFileType.HEADSET_VALIDATION_CONFIG;
            }
            strDownloadStatus = string.Empty;
            nDownloadID = m_hDownloadMgr.downloadThisFile(objConfigFileToDownload, ref strDownloadStatus, false, (int)nFileType);
            m_hlstConfig.Add(nDownloadID, f_hStrHSModel);
        }

        //enables FW version read/show
        public virtual void enableFWRead()
        {
            // Both toggles do nothing while m_hFWUManager is null, so they can be called before
            // the firmware manager exists.
            if (null != m_hFWUManager)
            {
                m_hFWUManager.enableReadFWVersion();
            }
        }

        //disables FW version read/show
        public virtual void disableFWRead()
        {
            if (null != m_hFWUManager)
            {
                m_hFWUManager.disableReadFWVersion();
            }
        }

        //called when logic layer is ready to show the main screen
        public virtual void displayAllUI()
        {
            // Prepares the main screen: settles the firmware-upgrade configuration, shows the
            // connected headset and refreshes the version list from m_hUpdateVersionInfo,
            // m_hlstHSList and m_hFWUCollection.
            CSDFUUIMgr objSDFUUIMgr = null;
            CHeadsetInfo objHSInfo;
            Boolean boPaired;
            CDataManager dataMngr = null;
            objHSInfo = null;

            writeToLog("BelmeTro::CSDFUCore::displayAllUI", "Start");
            objSDFUUIMgr = getUIManager();
            dataMngr = CDataManager.getInstance();

            // Both fixed configurations are applied in turn before decideFWUConfig(false) runs,
            // and the one left in m_eCurrentConfig is applied last, so it is the active
            // configuration when the UI is drawn.
            setThisConfiguration(FWUConfigType.MCUB);
            setThisConfiguration(FWUConfigType.FFFF);
            decideFWUConfig(false);
            setThisConfiguration(m_eCurrentConfig);
            objHSInfo = null;

            // Only with exactly one connected headset on the RIO adapter is the pairing state read
            // from the firmware manager and passed to the UI's headset check box; with several
            // headsets no pairing check is made.
            if( m_hlstHSList.Count > 0 )
            {
                if (m_hlstHSList.Count == 1)
                {
                    objHSInfo = m_hlstHSList[0];
                    if ((int)EFWUAdepters.EFWUA_RIO == m_hlstHSList[0].getFirmwareAdapter())
                    {
                        boPaired = m_hFWUManager.checkIfHeadsetPaired();
                        objSDFUUIMgr.disableHeadsetChkBoxState(boPaired);
                    }
                }
                // The first entry of m_hlstHSList is shown as connected whatever the count; an
                // empty list is shown as null.
                objSDFUUIMgr.showAsConnectedHeadset(m_hlstHSList[0]);
            }

            else
            {
                objSDFUUIMgr.showAsConnectedHeadset(null);
            }

            objSDFUUIMgr.refreshHeadsetVersions(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
            writeToLog("BelmeTro::CSDFUCore::displayAllUI", "End");
        }

        //application shutdown requested by UI (quit)
        public virtual void closeApplication()
        {
            // Application.Exit asks every message loop to end and closes the application's forms
            // after it returns.
            Application.Exit();
        }

        #region firmware upgrade methods

        //method that donwnloads the related image file from the server
        private bool updateHSImageFile(string f_hStrModel,
                                                    string f_hStrDestnDir,
                                                    List<string> f_hlstExtns)
        {
            // Builds one download entry per extension and hands the whole batch to the download
            // manager as image files. Returns false for an empty model or directory, a null or
            // empty extension list, a null image URL or an empty server file name. Otherwise it
            // returns true once the batch is handed over, even when the manager returns a negative
            // code, which is only logged.
            List<CDownloadFileInfo> objFilesToDownload = null;
            string   strImageNameAtServer, strFileExtn, strImageNameAtLocal;
            string   strImageDownloadURL = null;
            string strURL = null;

            strURL = null;
            strFileExtn = null;
            strImageNameAtServer = null;
            strImageNameAtLocal = null;

            if (true == (string.IsNullOrEmpty(f_hStrModel) ||
                (string.IsNullOrEmpty(f_hStrDestnDir))))
            {
                writeToLog("BelmeTro::CSDFUCore::updateHSImageFile",
                           "Invalid parameter");
                return false;
            }

            if ((null == f_hlstExtns) || (f_hlstExtns.Count <= 0))
            {
                writeToLog("BelmeTro::CSDFUCore::updateHSImageFile",
                           "Valid extension for the image files missing missing");
                return false;
            }

            writeToLog("BelmeTro::CSDFUCore::updateHSImageFile",
                       "Set file type as HEADSET_IMAGE_FILES");

            DownloadFileType nFileType;

            nFileType = DownloadFileType.HEADSET_IMAGE_FILES;

            objFilesToDownload = new List<CDownloadFileInfo>();
            objFilesToDownload.Clear();

            strImageDownloadURL = getHSImageDownloadURL();
            if (null == strImageDownloadURL)
            {
                return false;
            }

            strImageNameAtServer = getFileNameAtServer(f_hStrModel);
            if (true == string.IsNullOrEmpty(strImageNameAtServer))
            {
                return false;
            }

            foreach (string strExtn in f_hlstExtns)
            {
                // Example: extension ".png", directory "C:\img" and model "M1" give the URL image
                // base + server name + ".png" and the local file "C:\img\M1.png"; the local name
                // uses the model, not the server name.
                strURL = string.Format("{0}{1}{2}",
                                       strImageDownloadURL,
                                       strImageNameAtServer,
                                       strExtn);

                strImageNameAtLocal = string.Format("{0}\\{1}{2}",
                                                    f_hStrDestnDir,
                                                    f_hStrModel,
                                                    strExtn);

                objFilesToDownload.Add(new CDownloadFileInfo(strURL, strImageNameAtLocal));
                writeToLog("BelmeTro::CSDFUCore::updateHSImageFile",
                           "File to be downloaded:" + strImageNameAtLocal);

            }

            if (objFilesToDownload.Count <= 0)
            {
                return false;
            }

            if (null == m_hDownloadMgr)
            {
                initializeDownloadMgr();
            }

            string strStatus;
            int nRetCode;

            strStatus = string.Empty;
            // All entries go in one downloadTheseFiles call with true as the third argument, where
            // the single-file config requests above pass false.
            nRetCode = m_hDownloadMgr.downloadTheseFiles(objFilesToDownload, ref strStatus, true, (int)nFileType);

            if (0 > nRetCode)
            {
                writeToLog("BelmeTro::CSDFUCore::updateHSImageFile",
                           "Error in download: " + strStatus);
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::updateHSImageFile",
                           "Starting download: " + nRetCode);
            }

            return true;
        }

        //method that donwnloads the related image file from the server
        public virtual bool updateHSImageFile(string f_hStrModel)
        {
            // Asks for the model image in four formats, PNG, BMP, JPG and JPEG, all stored in the
            // common images directory under the model name.
            List<string> objImagesList = null;
            bool boRet = false;

            objImagesList = new List<string>();
            objImagesList.Add(CAppStrings.PNG_FORMAT_STRING);
            objImagesList.Add(CAppStrings.BMP_FORMAT_STRING);
            objImagesList.Add(CAppStrings.JPG_FORMAT_STRING);
            objImagesList.Add(CAppStrings.JPEG_FORMAT_STRING);

            boRet = updateHSImageFile(f_hStrModel,
                                      CCommonUtilities.getImagesDownloadDir(),
                                      objImagesList);
            return boRet;
        }

        //get number of steps in the current fw upgrade
        public virtual int getNumOfFWUSteps(string f_hStrHsName,
                                            string f_hStrUSBPath)
        {
            // Resolves the model from the headset name and asks the manager for the step count
            // only when that model has a SERVER configuration; an empty model or a missing
            // configuration gives 0.
            string strHSModel = null;

            CFWUConfiguration objConfig = null;
            int nRetVal;

            strHSModel = getHeadsetModel(f_hStrHsName);
            objConfig = null;
            nRetVal = 0;

            if (false == string.IsNullOrEmpty(strHSModel))
            {
                objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER, strHSModel);
            }

            if (null != objConfig)
            {
                nRetVal = m_hFWUManager.getNumOfFWUSteps(strHSModel, f_hStrUSBPath);
            }

            return nRetVal;
        }

        //get number of steps in the current fw upgrade
        public virtual int getNumOfFWUSteps()
        {
            // Uses the SERVER configuration without a model; 0 when none exists.
            int nRetVal;
            CFWUConfiguration objConfig = null;

            nRetVal = 0;

            objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER);

            if (null != objConfig)
            {
                nRetVal = m_hFWUManager.getNumOfFWUSteps();
            }

            return nRetVal;
        }

        //method that sets the name of the headset beign upgraded
        public virtual void setNameAndAddressOfHeadsetBeingUpgraded(string f_hStrHsModelName, string f_hStrHsPath)
        {
            // startFirmwareUpgrade falls back to the model-free SERVER configuration only when
            // both values are empty, and getFirmwareUpdateTimeout(string) reads its model from
            // here.
            m_hStrModelNameOfHeadsetBeingUpgraded = f_hStrHsModelName;
            m_hStrPathOfHeadsetBeingUpgraded = f_hStrHsPath;
        }

        //get max time allocated for current fw upgrade
        public virtual int getFirmwareUpdateTimeout(string f_hStrName)
        {
            // The model comes from m_hStrModelNameOfHeadsetBeingUpgraded, not from f_hStrName. If
            // that field is empty or the model has no SERVER configuration, the timeout returned
            // is 0; otherwise it is the configuration's m_lUpgradeTimeout.
            CFWUConfiguration objConfig;
            string strHSModel = null;
            int nRetVal;

            objConfig = null;
            strHSModel = m_hStrModelNameOfHeadsetBeingUpgraded;

            objConfig = null;

            if (false == string.IsNullOrEmpty(strHSModel))
            {
                objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER, strHSModel);
            }

            if (null != objConfig)
            {
                nRetVal = objConfig.m_lUpgradeTimeout;
            }
            else
            {
                nRetVal = 0;
            }
            return nRetVal;
        }

        //get max time allocated for current fw upgrade
        public virtual int getFirmwareUpdateTimeout()
        {
            // Returns m_lUpgradeTimeout of the model-free SERVER configuration, or 0 if none
            // exists; the model field read below does not take part in the result.
            int nRetVal;
            CFWUConfiguration objConfig = null;
            string strHSModel = null;

            objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER);
            strHSModel = m_hStrModelNameOfHeadsetBeingUpgraded;

            if (null != objConfig)
            {
                nRetVal = objConfig.m_lUpgradeTimeout;
            }
            else
            {
                nRetVal = 0;
            }

            return nRetVal;
        }

        //get adapter corresponding to the server mode config
        public virtual int getAdapterNameOfValidConfig(string f_hStrHsName)
        {
            // Returns the adapter of the model's SERVER configuration as an int, or the int value
            // of FWUAdapter.NOT_SET when the name resolves to no model or the model has no such
            // configuration.
            CFWUConfiguration objConfig;
            string strHSModel;
            FWUAdapter eRetVal;

            objConfig = null;
            strHSModel = getHeadsetModel(f_hStrHsName);

            objConfig = null;
            if (false == string.IsNullOrEmpty(strHSModel))
            {
                objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER, strHSModel);
            }

            eRetVal = FWUAdapter.NOT_SET;
            if (null != objConfig)
            {
                eRetVal = objConfig.m_eAdapter;
            }
            return (int)eRetVal;
        }

        //get adapter corresponding to the server mode config
        public virtual int getAdapterNameOfValidConfig()
        {
            // Same result from the model-free SERVER configuration, again NOT_SET when it is
            // missing.
            CFWUConfiguration objConfig = null;
            objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER);

            FWUAdapter eRetVal;
            eRetVal = FWUAdapter.NOT_SET;

            if (null != objConfig)
            {
                eRetVal = objConfig.m_eAdapter;
            }
            return (int)eRetVal;
        }

        //checks and starts the FWU
        public virtual bool startFirmwareUpgrade()
        {
            // Checks that an upgrade can run, chooses the firmware images to send and starts the
            // firmware manager on the headset being upgraded. Returns false when cancel-all is
            // selected, no headset or configuration is found, no images are available or the
            // manager does not start. Downloaded binaries in m_hlstFWBinaries are deleted on the
            // no-headset path and on the start-failure path.
            IDictionary<string, string> objFWUImagesList;
            CHeadsetInfo objHsToBeUpgraded;
            Boolean bIsRIORDMode, boRet;
            CFWUConfiguration objConfig = null;
            FWUAdapter eFWUadapter;
            bool boIsPaired = false;
            bool boSimpleAtRDMode = false;
            bool boIsBSFWRead, boIsHSFWRead;
            IDictionary<string, string> objRDExtCmdData;
            string strModelNameOfDeviceToBeUpgraded = null;
            string strBasestationFW = null, strHandsetFW = null;
            CSDFUUIMgr objMgr = null;
            IFWUVersionInfo objLorneDexeInfo = null;
            string  downloadedFile = null;

            objLorneDexeInfo = null;
            objFWUImagesList = null;
            objHsToBeUpgraded = null;
            objConfig = null;
            eFWUadapter = FWUAdapter.NOT_SET;
            strBasestationFW = null;
            bool boRetV = true;

            writeToLog("BelmeTro::CSDFUCore::startFirmwareUpgrade", "Start");
            //if hs doesn't have any FW files Cancel Upgrade for all and quit the process
            if (boRetV == isCancelOptionSelectedToStopUpgradeOfMarkedHeadsets())
            {
                return false;
            }

            objConfig = null;
            // With neither a model nor a path stored by setNameAndAddressOfHeadsetBeingUpgraded,
            // the model-free SERVER configuration is used; otherwise the configuration is looked
            // up by the stored model.
            if ((true == string.IsNullOrEmpty(m_hStrModelNameOfHeadsetBeingUpgraded))
                && (true == string.IsNullOrEmpty(m_hStrPathOfHeadsetBeingUpgraded)))
            {
                objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER);
            }
            else
            {
                strModelNameOfDeviceToBeUpgraded = m_hStrModelNameOfHeadsetBeingUpgraded;
                // A device reported under the DFU model string is upgraded in simple mode when
                // neither simple nor forced mode is already on. boSimpleAtRDMode records that this
                // call switched simple mode on, so the no-images return and the normal end switch
                // it off again.
                if ((null != strModelNameOfDeviceToBeUpgraded) && (0 == strModelNameOfDeviceToBeUpgraded.CompareTo(
                    CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING)))
                {
                    if (false == m_boSimpleUpdateMode)
                    {
                        if (false == m_boIsCallFromForcedUpgrade)
                        {
                            writeToLog("BelmeTro::CSDFUCore::startFirmwareUpgrade", "DFU device in Technical & RD Mode");
                            //---------------   upgrade in RD/technical Mode ------
                            m_boSimpleUpdateMode = true;
                            boSimpleAtRDMode = true;
                        }
                    }
                }

                if (false == string.IsNullOrEmpty(strModelNameOfDeviceToBeUpgraded))
                {
                    objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER,
                                                                strModelNameOfDeviceToBeUpgraded);
                }
            }

            objFWUImagesList = new Dictionary<string, string>();

            eFWUadapter = FWUAdapter.NOT_SET;

            if (null != objConfig)
            {
                eFWUadapter = objConfig.m_eAdapter;
            }

            // bIsRIORDMode starts from m_boRDModeFlag and is cleared in simple or forced mode, so
            // the three RD blocks below apply only to an upgrade outside those modes.
            bIsRIORDMode = m_boRDModeFlag;

            objHsToBeUpgraded = getHeadsetBeingUpgraded();
            //start fw update only if there is an hs to be updated
            if ((null == objHsToBeUpgraded)
                || (null == objConfig))
            {
                // Without a headset or a configuration the upgrade is reported finished, version
                // reading is enabled again, and each file in m_hlstFWBinaries is deleted and
                // removed, front first, until the list is empty.
                showFirmwareUpdateStatus(FWUEvents.EFWUE_UPGRADE_FINISHED, 0, 100);
                enableFWRead();
                m_boUpdatingFirmware = false;
                if (null != m_hlstFWBinaries)
                {
                    while (m_hlstFWBinaries.Count > 0)
                    {

                        downloadedFile = m_hlstFWBinaries[0];
                        CCommonUtilities.deleteThisFile(downloadedFile);
                        m_hlstFWBinaries.RemoveAt(0);
                    }
                }
                return false;
            }
            // The stored path is replaced by the path of the headset actually chosen, so later
            // calls see the same device.
            m_hStrPathOfHeadsetBeingUpgraded = objHsToBeUpgraded.m_hStrUSBHSPath;

            // Every early return from here on first calls informDeviceInUpdateMode(false) to undo
            // this.
            m_hHSManager.informDeviceInUpdateMode(true);

            //in simple or forced mode the downloaded firmware files are used
            if ((true == m_boSimpleUpdateMode) || (true == m_boIsCallFromForcedUpgrade))
            {
                bIsRIORDMode = false;

                if (null != objHsToBeUpgraded)
                {
                    objLorneDexeInfo = m_hFWUCollection.getThisHSModelInfo(objHsToBeUpgraded.m_hStrModel);
                }
                // In simple or forced mode the images are the files already downloaded for the
                // headset's model, as returned by its version info; an empty set ends the call.
                objFWUImagesList = objLorneDexeInfo.getDownloadedFiles();

                if (objFWUImagesList.Count <= 0)
                {
                    if (true == boSimpleAtRDMode)
                    {
                        m_boSimpleUpdateMode = false;
                    }
                    m_hHSManager.informDeviceInUpdateMode(false);
                    return false;
                }
            }
            else
            {
                // Outside simple or forced mode setFWUMode(false) is called; if none of the RD
                // blocks below applies, the manager is started with the empty dictionary created
                // above.
                m_hFWUManager.setFWUMode(false);
            }

            // For RIO in RD mode the manager is stopped, the base station file chosen in the UI is
            // always offered and the handset file only when the headset is paired.
            // setFWFileExistInRD is told which were given; e.g. paired with only a handset file
            // chosen gives one HS entry and flags (true, false).
            if (true == bIsRIORDMode && FWUAdapter.EFWUA_RIO == eFWUadapter)
            {
                CSDFUUIMgr objUiMgr = getUIManager();

                m_hFWUManager.stop();
                objRDExtCmdData = new Dictionary<string, string>();
                boIsHSFWRead = false;
                boIsBSFWRead = false;
                boIsPaired = m_hFWUManager.checkIfHeadsetPaired();
                strBasestationFW = objUiMgr.getBSFWFilenameRD();
                strHandsetFW = string.Empty;
                if (true == boIsPaired)
                {
                    strHandsetFW = objUiMgr.getHSFWFilenameRD();
                }

                if (false == string.IsNullOrEmpty(strBasestationFW))
                {
                    objRDExtCmdData.Add(CFWUpdateStrings.FWU_VERSION_INFO_BASESTATION_FW_FILE, strBasestationFW);
                    boIsBSFWRead = true;
                }
                if (false == string.IsNullOrEmpty(strHandsetFW))
                {
                    objRDExtCmdData.Add(CFWUpdateStrings.FWU_VERSION_INFO_HS_FW_FILE, strHandsetFW);
                    boIsHSFWRead = true;
                }
                m_hFWUManager.setFWFileExistInRD(boIsHSFWRead, boIsBSFWRead);
                objFWUImagesList = objRDExtCmdData;
                if (objFWUImagesList.Count <= 0)
                {
                    m_hHSManager.informDeviceInUpdateMode(false);
                    return false;
                }
            }

            // For both COMRT adapters only the handset file chosen in the UI is used, under the
            // headset prefix key; with no file chosen the earlier empty dictionary stays and the
            // call ends.
            if ((true == bIsRIORDMode) &&
                (FWUAdapter.EFWUA_COMRT == eFWUadapter || FWUAdapter.EFWUA_COMRT_NO_ACK == eFWUadapter))
            {
                writeToLog("BelmeTro::CSDFUCore::startFirmwareUpgrade", "Capricon and Conexant Device in RD Mode");
                objMgr = getUIManager();
                string strCapricornHSFW;
                IDictionary<string, string> objRDCapricornExtCmdData;

                strCapricornHSFW = objMgr.getHSFWFilenameRD();
                objRDCapricornExtCmdData = new Dictionary<string, string>();
                if (false == string.IsNullOrEmpty(strCapricornHSFW))
                {
                    objRDCapricornExtCmdData.Add(CFWUpdateStrings.FWU_HEADSET_PREFIX, strCapricornHSFW);
                    objFWUImagesList = objRDCapricornExtCmdData;
                }

                if (objFWUImagesList.Count <= 0)
                {
                    m_hHSManager.informDeviceInUpdateMode(false);
                    return false;
                }
            }

            // For RIO3 the handset file chosen in the UI is sent under the dongle prefix key
            // instead, with the same empty-selection exit.
            if ((true == bIsRIORDMode)
                && (FWUAdapter.EFWUA_RIO3 == eFWUadapter))
            {
                writeToLog("BelmeTro::CSDFUCore::startFirmwareUpgrade", "Rio3 Device in RD Mode");
                CSDFUUIMgr objMgr2;
                objMgr2 = getUIManager();
                string strHSFW;
                IDictionary<string, string> objRDDongleExtCmdData;

                strHSFW = objMgr2.getHSFWFilenameRD();
                objRDDongleExtCmdData = new Dictionary<string, string>();
                if (false == string.IsNullOrEmpty(strHSFW))
                {
                    objRDDongleExtCmdData.Add(CFWUpdateStrings.FWU_DONGLE_PREFIX, strHSFW);
                    objFWUImagesList = objRDDongleExtCmdData;
                }

                if (objFWUImagesList.Count <= 0)
                {
                    m_hHSManager.informDeviceInUpdateMode(false);
                    return false;
                }
            }

            // Version reading stays disabled while the upgrade runs; the start-failure path below
            // enables it again.
            m_boUpdatingFirmware = true;
            disableFWRead();


            //------------- Marking the Device for Update Process -------------------------
            if ((false == m_boSimpleUpdateMode) && (null != m_hDictDevicesSelectionForUpgradeStatus) &&
                (false == objHsToBeUpgraded.m_hStrUSBHSPath.ToLower().Contains(CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_PATH_STRING)) &&
                (false == objHsToBeUpgraded.m_hStrUSBHSPath.ToLower().Contains(CPeltezaStrings.PELTEZA_MODI_DEVICE_IN_DFU_MODE)))
            {
                // Outside simple mode the device's lowercased path is marked as selected, except
                // for paths containing either DFU path marker.
                m_hDictDevicesSelectionForUpgradeStatus[objHsToBeUpgraded.m_hStrUSBHSPath.ToLower()] = true;
            }

            // The adapter passed is the configuration's own; objConfig is non-null here because
            // the null case returned earlier.
            boRet = m_hFWUManager.start(objConfig.m_eAdapter,
                                        objFWUImagesList, objHsToBeUpgraded.m_hStrUSBHSPath);

            if (false == boRet)
            {
                showFirmwareUpdateStatus(FWUEvents.EFWUE_UPGRADE_FINISHED, 0, 100);
                enableFWRead();
                m_boUpdatingFirmware = false;
                //----- removing the temp .bin files if process exited
                if (null != m_hlstFWBinaries)
                {
                    while (m_hlstFWBinaries.Count > 0)
                    {

                        downloadedFile = m_hlstFWBinaries[0];
                        CCommonUtilities.deleteThisFile(downloadedFile);
                        m_hlstFWBinaries.RemoveAt(0);
                    }
                }
            }
            // Simple mode switched on above for a DFU device is switched off whether the start
            // succeeded or not.
            if (true == boSimpleAtRDMode)
            {
                m_boSimpleUpdateMode = false;
            }

            writeToLog("BelmeTro::CSDFUCore::startFirmwareUpgrade", "End");
            return boRet;
        }

        //marks the ongoing fw binary download as cancelled and re-evaluates the FWU config
        public virtual bool retryOngoingFirmwareUpgrade(int f_nFwBinDonwnLoadID)
        {
            // Marks the download ID as cancelled if it is known and not yet cancelled, reports the
            // upgrade as finished, then reruns decideFWUConfig(true). The result is false in every
            // case. Because the ID is marked first, processDonwloadFailed only logs a later
            // failure report for it.
            bool boRetVal;

            boRetVal = false;
            if (( m_hDictOfFWBinDownloadCancelStatus.ContainsKey( f_nFwBinDonwnLoadID ) ) && 
                ( false == m_hDictOfFWBinDownloadCancelStatus[ f_nFwBinDonwnLoadID ] ))
            {
                m_hDictOfFWBinDownloadCancelStatus[ f_nFwBinDonwnLoadID ] = true;
            }
            actOnFWUpdateStatusEvent(FWUEvents.EFWUE_UPGRADE_FINISHED);
            
            decideFWUConfig(true);

            return boRetVal;
        }

        #endregion firmware upgrade methods

        #region download methods

        public void processDonwloadFailed( int f_nDonwloadId )
        {
            // Reports a failed download to the UI only when cancel-all is off, the ID is in
            // m_hDictOfFWBinDownloadCancelStatus and it is not marked cancelled; every other case
            // is only logged. Unknown IDs are caught before the cancelled check, so that indexer
            // never meets a missing key.
            bool boTrueFlag = true;
            
            if ( boTrueFlag == m_boCancelOptionSelectedToStopUpgradeOfMarkedHeadsets )
            {
                writeToLog("BelmeTro::CSDFUCore::processDonwloadFailed",
                           ("Fw Binaries Downloaded for Id " + f_nDonwloadId + " . But CancelAll Option is selected. returning - doing nothing") );
            }
            else if (!m_hDictOfFWBinDownloadCancelStatus.ContainsKey(f_nDonwloadId))
            {
                writeToLog("BelmeTro::CSDFUCore::processDonwloadFailed",
                           ("Fw Binaries Downloaded for Id " + f_nDonwloadId + " is not initiated. returning - Do nothing"));
            }
            else if( boTrueFlag == m_hDictOfFWBinDownloadCancelStatus[ f_nDonwloadId ])
            {
                writeToLog("BelmeTro::CSDFUCore::processDonwloadFailed",
                           ("Fw Binaries Downloaded for Id " + f_nDonwloadId + " is cancelled. Hence no need to send any info to UI. returning - Do nothing"));
            }
            else
            {
                CSDFUUIMgr objUIMgr = null;

                objUIMgr = getUIManager();
                // In simple mode the UI is told which download failed and the updating flag is
                // cleared; otherwise a config-download warning is shown. Either way the manual
                // update check flag is cleared.
                if (m_boSimpleUpdateMode)
                {
                    objUIMgr.downloadFailed(f_nDonwloadId);
                    if (m_boUpdatingFirmware)
                    {
                        m_boUpdatingFirmware = false;
                    }
                }
                else
                {
                    objUIMgr.showMessageBox(AppMessages.DOWNLOADING_CONFIG_FAILED,
                                            MessageBoxType.WARNING,
                                            MessageBoxButton.BUTTON_OK);
                }
                m_boManuallyCheckForUpdate = false;
            }
        }

        /// <summary>
        /// Returns true as soon as one connected headset's name lacks the DFU marker; an empty list
        /// or a list of DFU devices only gives false.
        /// </summary>
        public Boolean isAnyNoNDFUDevicePresent()
        {
            foreach (CHeadsetInfo objCheckHeadset in m_hlstHSList)
            {
                if( false == objCheckHeadset.m_hStrHSName.Contains(CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING ))
                {
                    return true;
                }
            }
            return false;
        }

        //download specific fw file(s) on-demand
        public virtual int startDownladingFWBinaries()
        {
            // Returns -1 when no headset is connected; otherwise downloads every part of the
            // firmware for the model of the headset being upgraded, skipping common files, and
            // returns that call's result.
            int nRetVal;
            CHeadsetInfo objUpdateReqHeadset = null;

            if( m_hlstHSList.Count <= 0 )
            {
                nRetVal = -1;
            }
            else
            {
                objUpdateReqHeadset = getHeadsetBeingUpgraded();
                nRetVal = downloadFirmwareFilesOfThisModel(objUpdateReqHeadset.m_hStrModel,
                                                            false,   // do not download common files
                                                            FWUDownloadPart.ALL);
            }

            return nRetVal;
        }
        #endregion download methods

        //language of the application has been changed by the user
        public virtual void informLanguageChanged(string f_hStrNewLanguage)
        {
            // Rejects an empty or invalid language name with a log entry and no change. A valid
            // name is stored in m_hPDSData, applied to the UI, written to the data manager under
            // the language tag, and the firmware version display is refreshed when a SERVER
            // configuration exists.
            CFWUConfiguration objConfig = null;
            CSDFUUIMgr objMngr = null;

            objConfig = null;

            writeToLog("BelmeTro::CSDFUCore::informLanguageChanged", "Start");

            if (true == string.IsNullOrEmpty(f_hStrNewLanguage))
            {
                writeToLog("BelmeTro::CSDFUCore::informLanguageChanged", "Invalid data");
                return;
            }

            if (false == CCommonUtilities.checkIfLanguageIsValid(f_hStrNewLanguage))
            {
                writeToLog("BelmeTro::CSDFUCore::informLanguageChanged", "Language data is not valid.");
                return;
            }

            m_hPDSData.m_hStrLanguage = f_hStrNewLanguage;

            objMngr = getUIManager();

            objMngr.makeChangesForThisLanguage(m_hPDSData.m_hStrLanguage);

            CDataManager.getInstance().write(CPDSDataStrings.XMLTAG_LANGUAGE_USED,
                                             m_hPDSData.m_hStrLanguage);

            objConfig = m_hFWUManager.getConfigSettings(FWUConfigType.SERVER);
            if (null != objConfig)
            {
                showFirmwareVersion(objConfig.m_eAdapter);
            }
            writeToLog("BelmeTro::CSDFUCore::informLanguageChanged", "End");
        }

        //returns the language used at present
        public virtual string getCurrentLanguage()
        {
            string strVal;

            // These getters return values held in m_hPDSData; informLanguageChanged is the only
            // method here that writes to it.
            strVal = m_hPDSData.m_hStrLanguage;

            return strVal;
        }

        //returns if the fw upgrade method option can be shown
        public virtual Boolean getShowFWUMode()
        {
            Boolean boRetVal;

            boRetVal = m_hPDSData.m_boDisplayFWUModeOptions;

            return boRetVal;
        }

        //returns the option whether to launch the application during boot
        public virtual Boolean getAppLaunchOption()
        {
            Boolean boRetVal;

            boRetVal = m_hPDSData.m_boAppLaunchAtStartup;

            return boRetVal;
        }

        //check if the application can proceed for fw update
        public virtual Boolean canUpdateFirmware(Boolean f_bIsCalledFromSimpleMode)
        {
            // Asks the user to close other applications and refuses on a No answer. If the process
            // named by HEADSETUP_PROCESS_NAME is running, an error is shown and false returned.
            // Outside simple mode the upgrade is allowed only while the current configuration is
            // SERVER.
            CSDFUUIMgr objSDFUUIMgr = null;
            int nOption = 0;

            objSDFUUIMgr = getUIManager();
            nOption = objSDFUUIMgr.showMessageBox(AppMessages.CLOSE_OTHER_APPS, MessageBoxType.QUESTION,
                                       MessageBoxButton.BUTTON_COUNT_2);

            // Any answer other than the No index counts as consent.
            if ((int)EMessageBoxIndex.BASE_INDEX_NO == nOption)
            {
                return false;
            }
            else if (true == CCommonUtilities.isProcessRunning(CPeltezaStrings.HEADSETUP_PROCESS_NAME))
            {
                objSDFUUIMgr.showMessageBox(AppMessages.UPGRADE_NOT_ALLOWED,
                                            MessageBoxType.ERROR,
                                            MessageBoxButton.BUTTON_OK);
                return false;
            }

            if ((false == f_bIsCalledFromSimpleMode) && (FWUConfigType.SERVER != m_eCurrentConfig))
            {
                return false;
            }

            return true;
        }

        public virtual void updateFirmwareOfThisHeadset(string f_hStrHSName, string f_hStrHSPath, Boolean f_boIsCallFromForcedUpgrade)
        {
        }

        //mark this headset for upgrade
        public virtual Boolean markThisHeadsetForUpgrade(Boolean f_bochkBoxval, string f_hStrComponentName, string f_hStrComponentPath)
        {
            // Stores a check-box change in m_hDictOfHeadsetsMarkedForUpgrade keyed by lowercased
            // path and returns false when the change is refused: a DFU device while
            // m_NoOfNonRio3DevicesInUpgradeMode is above 1, a COMRT headset with another
            // connected, or a second DW headset.
            Boolean boRetVal = true;// assuming ok

            // This check runs before any mark is written, so a refused DFU device leaves every
            // mark unchanged.
            if (true == f_hStrComponentName.Contains(CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING) && m_NoOfNonRio3DevicesInUpgradeMode > 1)
            {
                getUIManager().showDFUDeviceRecoverMessage();
                return false;
            }


            if (null != m_hDictOfHeadsetsMarkedForUpgrade && false == string.IsNullOrEmpty(f_hStrComponentName))
            {
                // The mark is written first and undone below when an adapter rule refuses it.
                m_hDictOfHeadsetsMarkedForUpgrade[f_hStrComponentPath.ToLower()] = f_bochkBoxval;

                //--------For individual device selection
                if (null != m_hDictDevicesSelectionForUpgradeStatus &&
                    (false == f_hStrComponentPath.ToLower().Contains( "vid_1395&pid_ffff" ) ) &&
                    (false == f_hStrComponentPath.ToLower().Contains( "vid_1395&pid_ff81" )))
                {
                    // Paths containing either of the two literal ID strings are kept out of the
                    // per-device selection map.
                    m_hDictDevicesSelectionForUpgradeStatus[f_hStrComponentPath.ToLower()] = f_bochkBoxval;
                }


                int nAdapter = getAdapterOfHeadsetAtThisPath(f_hStrComponentPath);
                int nNumberOfHSWithThisAdapter = getNoOfHeadsetsWithThisAdapter(nAdapter);

                // Ticking a COMRT headset while more than one is connected clears the marks of
                // every connected COMRT headset and deselects them in the UI. Example: with A and
                // B connected and B marked, ticking A leaves both unmarked and returns false.
                if ((nAdapter == (int)EFWUAdepters.EFWUA_COMRT)
                    && (nNumberOfHSWithThisAdapter > 1)
                    && (true == f_bochkBoxval))
                {
                    Boolean boRetValue = canThisHeadsetBeUpdated(f_hStrComponentName, f_hStrComponentPath);
                    m_hDictOfHeadsetsMarkedForUpgrade[f_hStrComponentPath.ToLower()] = false;
                    foreach (CHeadsetInfo objCheckHeadset in m_hlstHSList)
                    {
                        if ((int)EFWUAdepters.EFWUA_COMRT == objCheckHeadset.getFirmwareAdapter())
                        {
                            m_hDictOfHeadsetsMarkedForUpgrade[objCheckHeadset.m_hStrUSBHSPath.ToLower()] = false;
                            getUIManager().deselectOtherConexantHS(objCheckHeadset.m_hStrHSName.ToLower(), objCheckHeadset.m_hStrUSBHSPath.ToLower());
                        }
                    }
                    getUIManager().enableOrDisableUpdateSelectedButton(m_hDictOfHeadsetsMarkedForUpgrade.ContainsValue(true));
                    return false;
                }

                // Only one DECT (DW) headset may be marked at a time: ticking a second one tells
                // the user and leaves it unmarked.
                if ((nAdapter == (int)FWUAdapter.FWU_ADAPTER_DWO)
                    && (1 < getNoOfMarkedHeadsetsWithThisAdapter(nAdapter))
                    && (true == f_bochkBoxval))
                {
                    m_hDictOfHeadsetsMarkedForUpgrade[f_hStrComponentPath.ToLower()] = false;
                    getUIManager().showMessageBox(AppMessages.APPMSG_MORE_THAN_ONE_DECT_DEVICE_SELECTED, MessageBoxType.MSGBOX_INFO, MessageBoxButton.MSGBOX_OK);
                    getUIManager().enableOrDisableUpdateSelectedButton(m_hDictOfHeadsetsMarkedForUpgrade.ContainsValue(true));
                    return false;
                }
            }

            // ContainsValue(true) enables the update-selected button whenever at least one headset
            // is still marked.
            getUIManager().enableOrDisableUpdateSelectedButton(m_hDictOfHeadsetsMarkedForUpgrade.ContainsValue(true));
            return boRetVal;
        }
    }
}
