/*
 * Handles the UI's requests to the update core and builds that core. A batch upgrade runs through
 * updateMarkedHeadsets: the first call checks and orders the batch, and each later call takes the
 * next marked device until none is left, then reports the results and clears the batch state.
 * Marked devices are kept in m_hDictOfHeadsetsMarkedForUpgrade, keyed by lower-cased USB path, and
 * results go into the success and failure lists that the end of the batch empties. The private
 * constructor sets up logging, stored settings, the headset, firmware, download and service
 * managers, and a cloud logging thread, in an order where later steps use what earlier steps
 * created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using RenneNex;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using AppUpdateInterface;
using FWUInterface;
using NordeTra;
using RalteRia;
using BelmeTro;
using NorreTro;
using FWUModule;
using WelbeBex;
using System.Security.Cryptography;
using Microsoft.WindowsAzure.Storage.Table;
using System.ServiceProcess;


namespace BelmeTro
{
	public partial class CSDFUCore : IUIEventListener, IHSEventListener, IFWUEventListener, IDisposable
	{
		/// <summary>
		/// Returns true only when the lower-cased path is a key whose value is true; a null
		/// dictionary, a missing key or a stored false all give false.
		/// </summary>
		public virtual bool isDeviceAlreadyPresentInList(string f_hStrComponentPath)
		{
			bool boPresent;
			bool boTrue = true;
			bool boMarked = false;
			if (m_hDictOfHeadsetsMarkedForUpgrade == null)
			{
				boPresent = boMarked;
			}
			else
			{
				if (m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(f_hStrComponentPath.ToLower()))
				{
					bool item = m_hDictOfHeadsetsMarkedForUpgrade[f_hStrComponentPath.ToLower()];
					if (item == boTrue)
					{
						boMarked = true;
					}
				}
				boPresent = boMarked;
			}
			return boPresent;
		}
		
		/// <summary>
		/// On the first call of a batch the upgrade flag is still false, so setup runs once; later
		/// calls while the flag is set skip straight to taking the next device.
		/// </summary>
		public virtual void updateMarkedHeadsets()
		{
			bool boTrue = true;
			RenneNex.CHeadsetInfo cHeadsetInfo = null;
			CHeadsetModelAndAddress cHeadsetModelAndAddress;
			CHeadsetModelAndAddress cHeadsetModelAndAddress1 = null;
			cHeadsetModelAndAddress = null;
			frmCapricornDevList _frmCapricornDevList = null;
			string cNameOfNewHeadset = null;
			if (!this.m_boIsUpgreadeHappeningForMakrdHeadsets)
			{
				this.initUpdateOfMarkedHeadsets();
				// A device in DFU mode is moved to the end only when more than one headset is
				// marked.
				if (this.m_hDictOfHeadsetsMarkedForUpgrade.Count > 1)
				{
					this.moveDFUDeviceAtLastIfAny();
				}
				// A forced upgrade skips the canUpdateFirmware check; otherwise a failed check
				// disables the OK button and leaves the flag false, so nothing is started.
				if (!this.m_boIsCallFromForcedUpgrade)
				{
					bool boCanUpdate = this.canUpdateFirmware(true);
					if (!boCanUpdate)
					{
						this.getUIManager().SetOKbtnvariable(false);
						return;
					}
				}
			}
			this.m_boIsUpgreadeHappeningForMakrdHeadsets = true;
			this.getUIManager().setUpgradeProcessGoingOnStatus(true);
			this.updateDictOfDevicesSelectionForUpgradeStatus();
			// A null result means no device is left, and the batch-ending branch below runs.
			cHeadsetInfo = this.getNextDeviceToBeUpgraded();
			if (cHeadsetInfo == null)
			{
				this.m_boIsUpgreadeHappeningForMakrdHeadsets = false;
				// The model picked for a device in DFU mode (moved last in the batch) applies to
				// the firmware information only until the batch ends.
				this.changeHeadsetName(false, string.Empty);
				// The end-of-upgrade message and the optional cloud report appear only when at
				// least one device succeeded or failed; a batch with no results ends silently.
				if (this.m_hlstOfDevicesWithFailedUpgrade != null && this.m_hlstOfDevicesWithSuccessefulUpgrade != null && (this.m_hlstOfDevicesWithSuccessefulUpgrade.Count > 0 || this.m_hlstOfDevicesWithFailedUpgrade.Count > 0))
				{
					if (this.m_boLogStatusReportToCloud)
					{
						this.m_boStartCloudLoggingThreadAfterUpgrade = true;
						this.upgradeStatusCloudLogTimer();
					}
					this.getUIManager().showEndUpgradeMeassage(this.m_boIsUpgradeRequiredForAssociatedHeadset, this.m_boConnexantFUFailed);
					this.m_boConnexantFUFailed = false;
					this.m_boIsUpgradeRequiredForAssociatedHeadset = false;
				}
				// The forced flag is copied into the refresh flag before it is reset, so a forced
				// batch leaves a request to refresh the display behind.
				this.m_boIsRefreshDisplayRequired = this.m_boIsCallFromForcedUpgrade;
				this.m_boIsCallFromForcedUpgrade = false;
				this.m_hFWUManager.setForcedUpgradeMode(this.m_boIsCallFromForcedUpgrade);
				this.m_boIsCallFromBGApp = false;
				this.m_boManualStart = true;
				if (boTrue == this.m_boIsReconnectAfterUpgradeRequired && (this.m_hlstHSList.Count > 0)) 
				{
					this.getUIManager().showMessageBox(SylaZo.AppMessages.DFU_REVCOVERY_REBOOT_INFO_MSG, SylaZo.MessageBoxType.MSGBOX_INFO, SylaZo.MessageBoxButton.MSGBOX_OK);
				}

                // Entries that are null or do not implement IDisposable are skipped; the list is
                // cleared afterwards either way.
                List<CHeadsetModelAndAddress>.Enumerator enumerator = this.m_hlstOfDevicesWithFailedUpgrade.GetEnumerator();
				while (enumerator.MoveNext())
				{
					cHeadsetModelAndAddress = enumerator.Current;
					if (cHeadsetModelAndAddress == null)
					{
						continue;
					}
					IDisposable disposable = cHeadsetModelAndAddress as IDisposable;
					if (disposable == null)
					{
						continue;
					}
					disposable.Dispose();
					cHeadsetModelAndAddress = null;
				}
				this.m_hlstOfDevicesWithFailedUpgrade.Clear();
				List<CHeadsetModelAndAddress>.Enumerator enumerator1 = this.m_hlstOfDevicesWithSuccessefulUpgrade.GetEnumerator();
				while (enumerator1.MoveNext())
				{
					cHeadsetModelAndAddress1 = enumerator1.Current;
					if (cHeadsetModelAndAddress1 == null)
					{
						continue;
					}
					IDisposable disposable1 = cHeadsetModelAndAddress1 as IDisposable;
					if (disposable1 == null)
					{
						continue;
					}
					disposable1.Dispose();
					cHeadsetModelAndAddress1 = null;
				}


				this.m_hlstOfDevicesWithSuccessefulUpgrade.Clear();
				this.m_hDictOfHeadsetsMarkedForUpgrade.Clear();
				// The dictionary was just cleared, so ContainsValue(true) is false and the button
				// is disabled.
				this.getUIManager().enableOrDisableUpdateSelectedButton(this.m_hDictOfHeadsetsMarkedForUpgrade.ContainsValue(true));
				this.markedHeadsetsUpgradeCompleted(true);
				this.getUIManager().refreshHeadsetVersions(this.m_hUpdateVersionInfo, this.m_hlstHSList, this.m_hFWUCollection);
				this.getUIManager().setUpgradeProcessGoingOnStatus(false);
			}
			else
			{
				// A name beginning with the DFU mode string cannot identify the model, so the user
				// picks one; the pick is passed to the firmware collection until
				// changeHeadsetName(false) at the end of the batch.
				if (boTrue == cHeadsetInfo.m_hStrHSName.StartsWith(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING))
				{
					_frmCapricornDevList = new frmCapricornDevList(this.m_hPDSData.m_hStrLanguage);
					DialogResult dialogResult = _frmCapricornDevList.ShowDialog();
					if (dialogResult == System.Windows.Forms.DialogResult.OK)
					{
						cNameOfNewHeadset = _frmCapricornDevList.getSelectedDeviceName();
						this.changeHeadsetName(true, cNameOfNewHeadset);
					}
					else
					{
						// Cancelling the dialog clears the busy status and returns without
						// upgrading this device.
						this.setSDFUBusyStatus(false);
						return;
					}
				}
				this.getUIManager().updateFirmwareOfThisHeadset(cHeadsetInfo.m_hStrHSName, cHeadsetInfo.m_hStrUSBHSPath, this.m_boIsCallFromForcedUpgrade);
			}
        }
		
		/// <summary>
		/// Only adapter 3 is restricted: a headset on it can be updated only when exactly one
		/// headset uses that adapter. For example, two headsets on adapter 3 give 2, so the message
		/// is shown and false is returned; any other adapter gives true at once.
		/// </summary>
		public virtual bool canThisHeadsetBeUpdated(string f_hStrName, string f_StrHeadsetPath)
		{
			bool boCanUpdate;

            int nAdapter = this.getAdapterOfHeadsetAtThisPath(f_StrHeadsetPath);
            if (3 == nAdapter)
            {
                int nHeadsets = this.getNoOfHeadsetsWithThisAdapter(nAdapter);
                if (1 == nHeadsets)
                {
                    boCanUpdate = true;
                }
                else
                {
                    this.getUIManager().showMessageBox(SylaZo.AppMessages.DFU_SINGLE_RIO3_DEVICE_CAN_BE_USED, SylaZo.MessageBoxType.MSGBOX_INFO, SylaZo.MessageBoxButton.MSGBOX_OK);
                    boCanUpdate = false;
                }
            }
            else
            {
                boCanUpdate = true;
            }
            return boCanUpdate;
		}


        public virtual bool isUpgradeOfMarkedHeadsetsGoingOn()
		{
			return this.m_boIsUpgreadeHappeningForMakrdHeadsets;
		}
		
		public virtual bool isCancelOptionSelectedToStopUpgradeOfMarkedHeadsets()
		{
			return this.m_boCancelOptionSelectedToStopUpgradeOfMarkedHeadsets;
		}
		
		/// <summary>
		/// Records the headset being upgraded as failed, with its path lower-cased to match the
		/// path keys used elsewhere in this class.
		/// </summary>
		public virtual void firmwareFileNotFound()
		{
			CHeadsetModelAndAddress cHeadsetModelAndAddress = null;
			this.writeToLog("BelmeTro::CSDFUCore::firmwareFileNotFound", "FWUEVT_FILE_VALIDATION_FAILED");
			cHeadsetModelAndAddress = new CHeadsetModelAndAddress
			{
				m_hStrModel = this.m_hStrModelNameOfHeadsetBeingUpgraded,
				m_hStrUsbAddress = this.m_hStrPathOfHeadsetBeingUpgraded.ToLower()
			};
			this.m_hlstOfDevicesWithFailedUpgrade.Add(cHeadsetModelAndAddress);
			// For the cloud report, the current update mode, the failed path and the step number
			// reached are kept; the step is stored only if that dictionary exists.
			if (this.m_boLogStatusReportToCloud)
			{
				this.m_boSimpleModeUpgradeForCloudLogging = this.m_boSimpleUpdateMode;
				this.m_hlstFailedDevUsbPath.Add(this.m_hStrPathOfHeadsetBeingUpgraded.ToLower());
				if (this.m_hDictUpgradeFailedStepNum != null)
				{
					this.m_hDictUpgradeFailedStepNum[this.m_hStrPathOfHeadsetBeingUpgraded.ToLower()] = this.m_nCurrentStepNum;
				}
			}
		}
		
		public virtual bool isUpgradeReqForAssociatedHeadset()
		{
			return this.m_boIsUpgradeRequiredForAssociatedHeadset;
		}
		
		public virtual void setUndockedStatusOfDWOHeadset(bool f_boDWOHeadsetUndocked)
		{
			this.m_boIsUpgradeRequiredForAssociatedHeadset = f_boDWOHeadsetUndocked;
		}
		
		public virtual bool areHeadsetsMarkedForUpgrade()
		{
			bool boMarked;
			if (this.m_hDictOfHeadsetsMarkedForUpgrade.ContainsValue(true))
			{
				boMarked = true;
			}
			else
			{
				boMarked = false;
			}
			return boMarked;
		}
		
		/// <summary>
		/// True only when the stored headset info is set and its USB path equals the path being
		/// upgraded; the comparison is exact and case-sensitive.
		/// </summary>
		public virtual bool isBluetoothHeadsetConnectedOverUSB()
		{
			bool boConnectedOverUSB;
			if (this.m_hCHeadsetInfoOfConnectedHSWhoseImmediateDeviceIsRequested != null)
			{
				if (this.m_hStrPathOfHeadsetBeingUpgraded == this.m_hCHeadsetInfoOfConnectedHSWhoseImmediateDeviceIsRequested.m_hStrUSBHSPath)
				{
					boConnectedOverUSB = true;
				}
				else
				{
					boConnectedOverUSB = false;
				}
			}
			else
			{
				boConnectedOverUSB = false;
			}
			return boConnectedOverUSB;
		}
		
		public virtual bool getFWUMode()
		{
			return this.m_boSimpleUpdateMode;
		}
		
		public virtual int getNoOfNonRio3DevicesInUpgradeMode()
		{
			return this.m_NoOfNonRio3DevicesInUpgradeMode;
		}
		
		/// <summary>
		/// Marks and starts upgrading only the first headset whose model equals the DFU mode string
		/// exactly (case-sensitive), then stops looking; with no such headset nothing happens apart
		/// from closing the message.
		/// </summary>
		public virtual void recoverDFUModeDevice()
		{
			RenneNex.CHeadsetInfo cHeadsetInfo = null;
			this.getUIManager().closeRecoverDFUDeviceMessage();
			List<RenneNex.CHeadsetInfo>.Enumerator enumerator = this.m_hlstHSList.GetEnumerator();
			while (enumerator.MoveNext())
			{
				cHeadsetInfo = enumerator.Current;
				if (0 != string.Compare(cHeadsetInfo.m_hStrModel, TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING))
				{
					continue;
				}
				this.markThisHeadsetForUpgrade(true, cHeadsetInfo.m_hStrHSName, cHeadsetInfo.m_hStrUSBHSPath);
				this.updateMarkedHeadsets();
				break;
			}
		}
		
		/// <summary>
		/// Only the entry whose key equals the firmware update tag is acted on, and its value goes
		/// to the firmware manager as the check configuration. A value that is not a dictionary
		/// arrives as null after the as cast. An empty dictionary returns before the end is logged.
		/// </summary>
		public virtual void applyUIChanges(IDictionary<string, object> f_hidUIChanges, bool f_boNotResumingFromStandby)
		{
			string str;
			IEnumerator<string> enumerator = null;
			str = null;
			IDictionary<string, object> item;
			string str1 = null;
			item = null;
			this.writeToLog("BelmeTro::CSDFUCore::applyUIChanges", "Start");
			if (0 >= f_hidUIChanges.Count)
			{
				return;
			}
			else
			{
				enumerator = f_hidUIChanges.Keys.GetEnumerator();
				int num = 1;
				str = string.Empty;
				str1 = string.Empty;
				while (enumerator.MoveNext())
				{
					str = enumerator.Current;
					str1 = string.Empty;
					if (SylaZo.CPDSDataStrings.XMLTAG_FW_UPDATE == str)
					{
						this.writeToLog("BelmeTro::CSDFUCore::applyUIChanges", "Update options");
						if (null != this.m_hFWUManager)
						{
							item = f_hidUIChanges[str] as IDictionary<string, object>;
							this.m_hFWUManager.writeToConfig(FWUConfigType.FWUCFG_TYPE_CHECK_CONFIG, item);
						}
					}
				}
				this.writeToLog("BelmeTro::CSDFUCore::applyUIChanges", "End");
			}
		}

        public virtual void stopSDFUAppUpdateDownload()
		{
            this.writeToLog("BelmeTro::CSDFUCore::stopSDFUAppUpdateDownload", "Exception occured during downloading application update.");
			// The state is reset to none before the terminated event is handled, so the handler
			// sees no download in progress; the downloads are aborted after that.
			this.m_eAUState = (SylaZo.AUState)SylaZo.AUState.AU_STATE_NONE;
			this.writeToLog("BelmeTro::CSDFUCore::stopSDFUAppUpdateDownload", "Set file type as NONE");
			this.handleAppUpdateEvents(SylaZo.AUEvents.AU_EVENT_DOWNLOAD_TERMINATED);
			this.m_hDownloadMgr.abortAllDownloads();
		}
		
		/// <summary>
		/// The mode is stored and passed to the firmware manager; the headset versions are
		/// refreshed only when switching to simple mode.
		/// </summary>
		public virtual void changeUpdateMode(bool f_boSimpleMode)
		{
			bool boTrue = true;
			CSDFUUIMgr cSDFUUIMgr = null;
			this.m_boSimpleUpdateMode = f_boSimpleMode;
			this.m_hFWUManager.setFWUMode(this.m_boSimpleUpdateMode);
			if (boTrue == f_boSimpleMode)
			{
				cSDFUUIMgr = this.getUIManager();
				cSDFUUIMgr.refreshHeadsetVersions(this.m_hUpdateVersionInfo, this.m_hlstHSList, this.m_hFWUCollection);
			}
		}
		
		/// <summary>
		/// Clears the received-data flags, then starts an update check. In simple mode with the
		/// firmware manager present and any non-DFU device connected, it asks for firmware
		/// versions. In every other path m_boDeviceDataRecvd is set to true at once, so it stays
		/// false only when initiateReadFWVersion returns true.
		/// </summary>
		public virtual void manuallyCheckForApplicnUpdates()
		{
			bool boTrue = true;
			List<int> nums;
			RenneNex.CHeadsetInfo cHeadsetInfo = null;
			List<string> list = null;
			nums = null;
			cHeadsetInfo = null;
			this.m_boManuallyCheckForUpdate = true;
			this.m_boDeviceDataRecvd = false;
			this.m_boHSUUpdateDataRecvd = false;
			this.enableFWRead();
			this.checkForUpdates(false);
			if (this.m_boSimpleUpdateMode)
			{
				list = CCommonUtilities.getDevicePaths(this.m_hlstHSList);
				int aDWAdapter;
				bool boNonDFUDevicePresent = this.isAnyNoNDFUDevicePresent();
				if (null != this.m_hFWUManager && boTrue == boNonDFUDevicePresent)
				{
					nums = new List<int>();
					nums.Clear();
					// One adapter number is added per headset, in the order m_hlstHSList is
					// enumerated.
					List<RenneNex.CHeadsetInfo>.Enumerator enumerator = this.m_hlstHSList.GetEnumerator();
					while (enumerator.MoveNext())
					{
						cHeadsetInfo = enumerator.Current;
						aDWAdapter = cHeadsetInfo.getFirmwareAdapter();
						nums.Add(aDWAdapter);
					}
					if (!this.m_hFWUManager.initiateReadFWVersion(list, nums, true))
					{
						this.m_boDeviceDataRecvd = true;
						return;
					}
					else
					{
						return;
					}
				}
				else
				{
					this.m_boDeviceDataRecvd = true;
					return;
				}
			}
			else
			{
				this.m_boDeviceDataRecvd = true;
				return;
			}
		}
		
		public virtual void displayUpdateComponents()
		{
			this.getUIManager().showUpdates(this.m_hUpdateVersionInfo, this.m_hlstHSList, this.m_hFWUCollection);
		}
		
		/// <summary>
		/// Clears the downloaded flag for the app configuration, applies the new startup option and
		/// writes it to stored settings.
		/// </summary>
		public virtual void informAppLaunchOptionChanged(bool f_boAppLaunchOption)
		{
			this.writeToLog("BelmeTro::CSDFUCore::informAppLaunchOptionChanged", "Start");
			this.m_boAppConfigFileDownloaded = false;
			this.m_hPDSData.m_boAppLaunchAtStartup = f_boAppLaunchOption;
			this.updateLaunchOptionSettings(this.m_hPDSData.m_boAppLaunchAtStartup);
			CDataManager.getInstance().write(SylaZo.CPDSDataStrings.XMLTAG_START_UP_OPTION, this.m_hPDSData.m_boAppLaunchAtStartup);
			this.writeToLog("BelmeTro::CSDFUCore::informAppLaunchOptionChanged", "End");
		}
		
		public virtual void manuallyCheckForUpdates()
		{
			this.checkForUpdates(false);
		}
		
		/// <summary>
		/// Validation by the firmware manager runs only when the current config is the check
		/// configuration; any other config returns the validation failure without touching the
		/// directory.
		/// </summary>
		public virtual FWUUpdateErrors checkForValidUpgradeFile(string f_hStrDirectory)
		{
			FWUUpdateErrors fWUUpdateError;
			if (FWUConfigType.FWUCFG_TYPE_CHECK_CONFIG != this.m_eCurrentConfig)
			{
				this.writeToLog("BelmeTro::CSDFUCore::checkForValidUpgradeFile", "End as Current config is not valid");
				fWUUpdateError = FWUUpdateErrors.FWUEVT_FILE_VALIDATION_FAILED;
			}
			else
			{
				fWUUpdateError = this.m_hFWUManager.validateFWUFiles(f_hStrDirectory);
			}
			return fWUUpdateError;
		}
		
		public virtual bool isDowngradeAllowed()
		{
			return this.m_hPDSData.m_boAllowTechnicalDowngrade;
		}
		
		public virtual int getSDFUUpgradeTimeout()
		{
			return this.m_hPDSData.m_nDownloadTimeout;
		}
		
		/// <summary>
		/// Does nothing while the firmware collection is null, which initializeVariables creates.
		/// </summary>
		public virtual void changeHeadsetName(bool f_boChangeHeadsetName, string f_hStrChangedHeadsetName)
		{
			if (null == this.m_hFWUCollection)
			{
				return;
			}
			this.m_hFWUCollection.changeHeadsetName(f_boChangeHeadsetName, f_hStrChangedHeadsetName);
		}
		
		/// <summary>
		/// Checks only when there is no network connectivity. The first headset not in DFU mode
		/// (compared without case here) whose local server directory is missing counts as new; the
		/// loop stops there and the message is shown once.
		/// </summary>
		public virtual void showNewDeviceDetectedMessage()
		{
			RenneNex.CHeadsetInfo cHeadsetInfo;
			string str = null;
			cHeadsetInfo = null;
			this.writeToLog("BelmeTro::CSDFUCore::showNewDeviceDetectedMessage", "START");
			bool boNewDevice = false;
			str = string.Empty;
			if (this.m_boNoNewtworkConnectivity)
			{
				List<RenneNex.CHeadsetInfo>.Enumerator enumerator = this.m_hlstHSList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					cHeadsetInfo = enumerator.Current;
					if (0 == string.Compare(cHeadsetInfo.m_hStrModel, TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING, true))
					{
						continue;
					}
					str = CLorneDexeUtilities.getLocalServerPathOfThisModel(cHeadsetInfo.m_hStrModel);
					if (Directory.Exists(str))
					{
						continue;
					}
					boNewDevice = true;
					this.writeToLog("BelmeTro::CSDFUCore::showNewDeviceDetectedMessage", "NEW DEVICE DETECTED");
					break;
				}
			}
			if (boNewDevice)
			{
				this.writeToLog("BelmeTro::CSDFUCore::showNewDeviceDetectedMessage", Convert.ToString(this.m_boNoNewtworkConnectivity));
				this.getUIManager().showMessageBox(SylaZo.AppMessages.DFU_NEW_DEVICE_PLUGGED, SylaZo.MessageBoxType.MSGBOX_CONFIRM, SylaZo.MessageBoxButton.MSGBOX_OK);
			}
			this.writeToLog("BelmeTro::CSDFUCore::showNewDeviceDetectedMessage", "END");
		}
		
		public virtual bool checkIfAnyUpgradeIsOngoing()
		{
			return this.m_boUpdatingFirmware;
		}
		
		/// <summary>
		/// The log manager is created first because writeToLog does nothing while it is null.
		/// initializeVariables must run before checkAndInstallDFUVCRedist, which uses the service
		/// manager it creates. Stored settings are loaded before the FWU and download setup, which
		/// read m_hPDSData.
		/// </summary>
		private CSDFUCore(bool f_boManualStart, bool f_boCallFromNotifyApplication, bool f_boCalledFromBGApp, bool f_boCallFromBGAppForCheckForUpdates)
		{
            CSDFUUIMgr cSDFUUIMgr;
			List<int> nums;
            int index;
			List<string> strs;
			CDataManager dataManager;
			string str;
			RenneNex.CHeadsetInfo cHeadsetInfo;
			bool boTrue = true;

            this.m_hLogManager = new CLogManager("SDFUCore");
			this.writeToLog("BelmeTro::CSDFUCore::CSDFUCore", "Start");
			// Subscribes this instance to the system session-ending event through OnSessionEnding.
			SystemEvents.SessionEnding += new SessionEndingEventHandler(this.OnSessionEnding);
			this.m_boManualStart = f_boManualStart;
			this.m_boExit = false;
			this.m_boCheckedUpdateAtStart = false;
			this.m_boAppConfigFileDownloaded = false;
			this.m_boVersionFlag = false;
			this.m_boConnectedToLocalServer = false;
			this.m_boUpdateLocalServerStart = false;
			this.m_bofwVersionFilesDownloaded = false;
			this.m_boIsCallFromForcedUpgrade = f_boCallFromNotifyApplication;
			this.m_boIsCallFromBGApp = f_boCalledFromBGApp;
			this.m_boCalledFromBGAppForCheckForUpdates = f_boCallFromBGAppForCheckForUpdates;
			this.m_boIsRefreshDisplayRequired = false;
			this.m_boConnexantFUFailed = false;
			this.m_boDFUDevicePresent = false;
			this.m_boNoNewtworkConnectivity = false;
			this.m_boDWODeviceInRebootingState = false;
			this.initializeVariables();
			this.checkAndInstallDFUVCRedist();
			this.m_hStrExceptionString = string.Empty;
			this.m_boDownloadingAppSetup = false;
			dataManager = CDataManager.getInstance();
			this.m_hPDSData = dataManager.m_hPDSData;
			this.writeToLog("BelmeTro::CSDFUCore::CSDFUCore", "Read PDS");
			this.getAppDataFromPDS();
			dataManager.m_hAppConfigData.readConfigFile();
			this.m_boShowModeSelectionOption = this.m_hPDSData.m_boDisplayFWUModeOptions;
			this.m_boRDModeFlag = this.m_hPDSData.m_boRDMode;
			this.m_hHSManager = CHSManager.getInstance(this);
			this.m_hHSManager.setSupportedHSVID(this.m_hPDSData.m_hlstStrVIDSupportedHS);
			this.m_hServiceManager.checkServiceStatus();
			// The service is asked to stop other instances of this application before the firmware
			// manager is set up.
			this.m_hServiceManager.executeCommand(CAppUpdateServiceManager.ServiceCommand.SERVICE_COMMAND_STOP_OTHER_SDFU);
			this.m_hFWUManager = CFWUManager.getInstance(this);
			this.m_hFWUManager.setRDMode(this.m_boRDModeFlag);
			this.m_hFWUManager.setFWUMode(this.m_boSimpleUpdateMode);
			this.m_hlstConfigMissing = new Dictionary<int, string>();
			this.m_hlstConfigMissing.Clear();
			this.m_hDictOfFWBinDownloadCancelStatus = new Dictionary<int, bool>();
			this.m_hDictOfFWBinDownloadCancelStatus.Clear();
			this.m_hDictConfigsToBeUpdated = new Dictionary<int, string>();
			this.m_hDictConfigsToBeUpdated.Clear();
			this.m_hDictLocalFWBinDownloadStatus = new Dictionary<int, bool>();
			this.m_hDictLocalFWBinDownloadStatus.Clear();
			this.m_hlstConfig = new Dictionary<int, string>();
			this.m_hlstConfig.Clear();
			// A new marked-headset dictionary is created here, so isDeviceAlreadyPresentInList
			// sees an empty dictionary, not a null one, after construction.
			this.m_hDictOfHeadsetsMarkedForUpgrade = new Dictionary<string, bool>();
			this.m_hDictOfHeadsetsMarkedForUpgrade.Clear();
			this.setSDFUBusyStatus(false);
			this.m_NoOfRio3Devices = 0;
			this.m_NoOfNonRio3DevicesInUpgradeMode = 0;
			this.m_bDisplayMessgeboxOnlyOneRIO3DeviceAllowed = false;
			this.initializeHSSettings();
			this.initializeFWUSettings();
			this.initializeDownloadMgr();
			this.m_hStrOSVersion = this.getOSVersion();
			this.m_hStrMACID = this.getLocalMachineMACId();
			this.m_hStrAppVersion = CCommonUtilities.getApplicationVersion();
			this.m_hStrAppName = "Fenlanix Updater";
			// A queue for cloud log data is created and a thread running logMessageToAzureCloud is
			// started on it; m_boAlive is set right after Start.
			this.m_hCloudLoggingQueue = new CCloudDataQueue(this.m_hLogManager);
			this.m_hTSCloudLoggingQueue = new ThreadStart(this.logMessageToAzureCloud);
			this.m_hThreadForCloudLoggingQueue = new System.Threading.Thread(this.m_hTSCloudLoggingQueue);
			this.m_hThreadForCloudLoggingQueue.Start();
			this.m_boAlive = true;
			this.m_hDictUpgradeFailedStepNum = new Dictionary<string, int>();
			this.m_hDictUpgradeFailedStepNum.Clear();
			this.m_hDictDevicesSelectionForUpgradeStatus = new Dictionary<string, bool>();
			this.m_hDictDevicesSelectionForUpgradeStatus.Clear();
			this.m_hlstSuccessfulUpgradedDevUsbPath = new List<string>();
			this.m_hlstSuccessfulUpgradedDevUsbPath.Clear();
			this.m_hlstFailedDevUsbPath = new List<string>();
			this.m_hlstFailedDevUsbPath.Clear();
			this.m_hDictDisconnectedDevice = new Dictionary<string, string>();
			this.m_hDictDisconnectedDevice.Clear();
			this.m_boLogStatusReportToCloud = this.m_hPDSData.m_boLogReportsInCloud;
			this.m_boStartCloudLoggingThreadAfterUpgrade = false;
			this.setAzureTablePropertiesForCloudReports();
			// When checkFWVersionState is true, each device path is mapped to its adapter, and the
			// firmware manager is pinged for that adapter if a headset with it is present. Paths
			// that share an adapter each cause a ping.
			if (this.checkFWVersionState() && null != this.m_hFWUManager)
			{
				strs = CCommonUtilities.getDevicePaths(this.m_hlstHSList);
				nums = new List<int>();
				nums.Clear();
				List<RenneNex.CHeadsetInfo>.Enumerator enumerator = this.m_hlstHSList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					cHeadsetInfo = enumerator.Current;
					index = cHeadsetInfo.getFirmwareAdapter();
					nums.Add(index);
				}
				index = -1;
				List<string>.Enumerator enumerator1 = strs.GetEnumerator();
				while (enumerator1.MoveNext())
				{
					str = enumerator1.Current;
					index = this.getAdapterOfHeadsetAtThisPath(str);
					if (boTrue == CCommonUtilities.isHeadsetOfThisAdapterPresent(this.m_hlstHSList, index))
					{
						this.m_hFWUManager.pingHeadsetForFirmwareVersion(strs, index, nums);
					}
				}
			}
			cSDFUUIMgr = this.getUIManager();
			cSDFUUIMgr.setLogManagerInstance(this.m_hLogManager);
			cSDFUUIMgr.setRDModeStatus(this.m_boRDModeFlag);
			cSDFUUIMgr.refreshHeadsetVersions(this.m_hUpdateVersionInfo, this.m_hlstHSList, this.m_hFWUCollection);
			this.initializeOtherObjects();
			// The update check runs after the UI manager has the log manager, the mode and the
			// language.
			this.checkForUpdates(true);
			this.m_hlstPathsOfDevsToProcess = new List<string>();
			this.m_hlstPathsOfDevsToProcess.Clear();
			this.writeToLog("BelmeTro::CSDFUCore::CSDFUCore", "End");
		}
		
		/// <summary>
		/// Joins the source and the message with one space and writes them at info level; does
		/// nothing before the log manager exists.
		/// </summary>
		private void writeToLog(string f_hStrSource, string f_hMessage)
		{
			string str = null;
			if (null == this.m_hLogManager)
			{
				return;
			}
			else
			{
				str = string.Format("{0} {1}", f_hStrSource, f_hMessage);
				this.m_hLogManager.writeLog(LogTypes.INF, str);
				return;
			}
		}
		
		/// <summary>
		/// Resets the shared flags and creates the lists and collections. Simple mode is the
		/// default and the config starts as invalid, so checkForValidUpgradeFile fails until the
		/// config changes.
		/// </summary>
		private void initializeVariables()
		{
			this.writeToLog("BelmeTro::CSDFUCore::initializeVariables", "Start");
			CSDFUCore.ms_boUpdateMsgDisplayed = false;
			this.m_boApplnUpdating = false;
			this.m_boUpdatingFirmware = false;
			this.m_boSimpleUpdateMode = true;
			this.m_eCurrentConfig = FWUConfigType.FWUCFG_TYPE_INVALID;
			this.m_hlstHSList = new List<RenneNex.CHeadsetInfo>();
			this.m_hlstOfDevicesWithSuccessefulUpgrade = new List<CHeadsetModelAndAddress>();
			this.m_hlstOfDevicesWithFailedUpgrade = new List<CHeadsetModelAndAddress>();
			this.m_hlstFWBinaries = new List<string>();
            this.m_hFWUCollection = new CFWUCollection(this.m_hLogManager);
            // This instance listens for the firmware collection's download events.
            this.m_hFWUCollection.setDownloadEventListener(this);
            this.m_hUpdateVersionInfo = new CAppVersionInfo(this.m_hLogManager);
			this.m_hUpdateVersionInfo.setCurrentAppVersion(CCommonUtilities.getApplicationVersion());
            this.m_boAutoCheckingUpdates = true;
			this.m_boAppUpdateFileRead = false;
			this.m_boFrmUpdateFileRead = false;
			this.m_hServiceManager = new CAppUpdateServiceManager(SylaZo.CAppUpdateStrings.SDFU_UPDATE_SERVICE_NAME, this.m_hLogManager);
			this.m_boManuallyCheckForUpdate = false;
			this.m_boDeviceDataRecvd = false;
			this.m_boIsUpgreadeHappeningForMakrdHeadsets = false;
			this.m_boProcessComplete = false;
			this.m_nIndexOfCurrentDeviceBeingUpgraded = 0;
			this.m_hStrPathOfBluetoothHeadset = null;
			this.m_boCalledFromWinMsgForCheckForUpdates = false;
			this.m_boUpdateAvailableMessageShown = false;
		}
		
		/// <summary>
		/// Reads the installation information value from the registry and splits it on single
		/// spaces. When there are more than four tokens and the fifth differs from the installed
		/// marker, the service is asked to check for and install the runtime. For example, "a b c d
		/// e" gives "e" at index 4. Consecutive spaces yield empty tokens that shift the index, and
		/// a missing, empty or short value does nothing.
		/// </summary>
		private void checkAndInstallDFUVCRedist()
		{
			string[] strArrays;
			char[] chrArray = null;
			strArrays = null;
			string empty = string.Empty;
			if (!CCommonUtilities.getValueFromRegistry(SylaZo.CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, SylaZo.CAppUpdateStrings.HSU_REGNAME_INSTALLATION_INFORMATION, ref empty))
			{
				return;
			}
			else
			{
				if (string.IsNullOrEmpty(empty))
				{
					return;
				}
				else
				{
					chrArray = new char[] { ' ' };
					strArrays = empty.Split(chrArray);
					if (strArrays.Length > 4 && 0 != strArrays[4].CompareTo(SylaZo.CAppStrings.DFU_VCREDIST_INSTALLED_STRING))
					{
						this.m_hServiceManager.checkServiceStatus();
						this.m_hServiceManager.executeCommand(CAppUpdateServiceManager.ServiceCommand.SERVICE_COMMAND_CHECK_AND_INSTALL_MSVC);
						return;
					}
					else
					{
						return;
					}
				}
			}
		}
		
		private void initializeOtherObjects()
		{
			CSDFUUIMgr cSDFUUIMgr = null;
			cSDFUUIMgr = this.getUIManager();
			this.writeToLog("BelmeTro::CSDFUCore::initializeOtherObjects", "initialize other objects");
			this.getTargetMachineOSInfo();
            cSDFUUIMgr.makeChangesForThisLanguage(this.m_hPDSData.m_hStrLanguage);
		}
		
		/// <summary>
		/// Downgrade permission comes from stored settings, so m_hPDSData must already be set when
		/// this runs.
		/// </summary>
		private void initializeFWUSettings()
		{
			this.m_hFWUManager = CFWUManager.getInstance(this);
			this.m_hFWUManager.setLogManager(this.m_hLogManager);
			this.m_hFWUManager.initializeFWUConfig();
			this.m_hFWUManager.setCanDowngrade(this.m_hPDSData.m_boAllowTechnicalDowngrade);
            this.m_hlstVersionInfo = new Dictionary<string, Dictionary<string, string>>();
			this.enableFWRead();
		}
		
		private void initializeDownloadMgr()
		{
            this.writeToLog("BelmeTro::CSDFUCore::initializeDownloadMgr", "Start");
            this.m_hDownloadMgr = CDownloadManager.getInstance();
            this.writeToLog("BelmeTro::CSDFUCore::initializeDownloadMgr", "Download Manager initialized");
            // The download manager calls back into downloadStatus and getDownloadSize through
            // these delegates.
            this.m_hDownloadMgr.m_hDownloadStatus = new downloadStatusDelegate(this.downloadStatus);
            this.writeToLog("BelmeTro::CSDFUCore::initializeDownloadMgr", "Download status function set");
            this.m_hDownloadMgr.downloadSize = new downloadSizeDelegate(this.getDownloadSize);
            this.writeToLog("BelmeTro::CSDFUCore::initializeDownloadMgr", "get download size function set");
            // The timeout is divided by 60 and then by 1000, so 300000 becomes 5. Integer division
            // drops any remainder: 90000 becomes 1, and anything under 60000 becomes 0.
            int num = this.m_hPDSData.m_nDownloadTimeout / 60 / 1000;
			this.m_hDownloadMgr.setDownloadTimeOut(num);
			int nDownloadTimeout = this.m_hPDSData.m_nDownloadTimeout;
			this.writeToLog("BelmeTro::CSDFUCore::initializeDownloadMgr", string.Concat("Download time out set : ", nDownloadTimeout.ToString()));
			this.writeToLog("BelmeTro::CSDFUCore::initializeDownloadMgr", "End");
		}
	}
}
