/*
 * Keeps the whole state of CSDFUCore as fields. The only two static fields are shared by every
 * instance in the process, and the rest belong to each instance. No field has an initializer, so
 * each reference starts null, each bool false and each number zero until a method assigns it.
 */
using System.Collections.Generic;
using System.Threading;
using AppUpdateInterface;
using FWUModule;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using NordeTra;
using NorreTro;
using RalteRia;
using RenneNex;
using WelbeBex;

namespace BelmeTro
{
    /// <summary>
    /// The fields the other CSDFUCore files use, with the types their use implies.
    /// </summary>
    public partial class CSDFUCore
    {
        /// <summary>
        /// Being static, this single reference is common to all CSDFUCore objects and reads null
        /// until something stores an instance in it.
        /// </summary>
        private static CSDFUCore m_hActiveInstance;
        /// <summary>
        /// Static, so once set it stays set for every instance in the process until it is cleared.
        /// </summary>
        private static bool ms_boUpdateMsgDisplayed;

        // managers and collections the core owns
        private CLogManager m_hLogManager;
        /// <summary>
        /// These manager references stay null until assigned, so each must be created before first
        /// use or the call throws NullReferenceException.
        /// </summary>
        private CPDSData m_hPDSData;
        private CHSManager m_hHSManager;
        private CFWUManager m_hFWUManager;
        private CFWUCollection m_hFWUCollection;
        private CAppVersionInfo m_hUpdateVersionInfo;
        private CAppUpdateServiceManager m_hServiceManager;
        private CDownloadManager m_hDownloadMgr;
        private CDownloadDFUFiles m_hFWUFiles;

        // cloud report
        private CCloudDataQueue m_hCloudLoggingQueue;
        /// <summary>
        /// Azure Storage Table client types; like the connection string below, they are null until
        /// built.
        /// </summary>
        private CloudStorageAccount m_hCloudStorageAccount;
        private CloudTableClient m_hTableClient;
        private string m_hStrAzureTableStorageConnectionString;
        /// <summary>
        /// The full namespace keeps this the System.Threading timer even if another imported
        /// namespace also declares a Timer. Its callback runs on a thread-pool thread, not on the
        /// thread that made it.
        /// </summary>
        private System.Threading.Timer m_hCloudLogTimer;
        private TimerCallback m_hCloudLogTimerCallBack;
        private ThreadStart m_hTSCloudLoggingQueue;
        /// <summary>
        /// A Thread runs the delegate it was constructed with only after Start is called, and Start
        /// may be called once per Thread object.
        /// </summary>
        private Thread m_hThreadForCloudLoggingQueue;
        private bool m_boAlive;
        private bool m_boCloudLoggingInProgress;
        private bool m_boLogStatusReportToCloud;
        private bool m_boSimpleModeUpgradeForCloudLogging;
        private bool m_boStartCloudLoggingThreadAfterUpgrade;
        private string m_hStrOSVersion;
        private string m_hStrMACID;
        private string m_hStrAppName;
        private string m_hStrAppVersion;
        private Dictionary<string, int> m_hDictUpgradeFailedStepNum;
        private Dictionary<string, bool> m_hDictDevicesSelectionForUpgradeStatus;
        private Dictionary<string, string> m_hDictDisconnectedDevice;
        private List<string> m_hlstSuccessfulUpgradedDevUsbPath;
        private List<string> m_hlstFailedDevUsbPath;
        private int m_nCurrentStepNum;

        // headsets and the upgrade of marked headsets
        private List<CHeadsetInfo> m_hlstHSList;
        /// <summary>
        /// Despite its lst prefix this is a nested map: each outer string key owns its own
        /// string-to-string dictionary, so the inner dictionary must exist before an entry can be
        /// set in it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_hlstVersionInfo;
        /// <summary>
        /// A key may be present with the value false, so ContainsKey and the stored value answer
        /// different questions.
        /// </summary>
        private Dictionary<string, bool> m_hDictOfHeadsetsMarkedForUpgrade;
        private List<CHeadsetModelAndAddress> m_hlstOfDevicesWithSuccessefulUpgrade;
        private List<CHeadsetModelAndAddress> m_hlstOfDevicesWithFailedUpgrade;
        private List<string> m_hlstPathsOfDevsToProcess;
        private CHeadsetInfo m_hCHeadsetInfoOfConnectedHSWhoseImmediateDeviceIsRequested;
        private string m_hStrModelNameOfHeadsetBeingUpgraded;
        private string m_hStrPathOfHeadsetBeingUpgraded;
        private string m_hStrNameOfHeadsetForUpgraded;
        private string m_hStrPathOfBluetoothHeadset;
        /// <summary>
        /// Starts at 0, which is also the first valid list index, so 0 by itself does not show that
        /// no device is in progress.
        /// </summary>
        private int m_nIndexOfCurrentDeviceBeingUpgraded;
        private int m_NoOfRio3Devices;
        private int m_NoOfNonRio3DevicesInUpgradeMode;
        private int m_nCountOfDWODevices;
        private int m_nCountShowVerCalled;
        private bool m_bDisplayMessgeboxOnlyOneRIO3DeviceAllowed;
        private bool m_boIsUpgreadeHappeningForMakrdHeadsets;
        private bool m_boCancelOptionSelectedToStopUpgradeOfMarkedHeadsets;
        private bool m_boIsUpgradeRequiredForAssociatedHeadset;
        private bool m_boIsReconnectAfterUpgradeRequired;
        private bool m_boConnexantFUFailed;
        private bool m_boProcessComplete;
        private bool m_boUpdatingFirmware;
        private bool m_boDWODeviceInRebootingState;
        private bool m_boDFUDevicePresent;
        private bool m_boWaitForBTHs;
        private bool m_boHSSupportsFeatures;

        // downloads
        private Dictionary<int, string> m_hlstConfig;
        private Dictionary<int, string> m_hlstConfigMissing;
        private Dictionary<int, string> m_hDictConfigsToBeUpdated;
        /// <summary>
        /// TryGetValue yields false both for a missing key and for a stored false; only its return
        /// value tells the two apart.
        /// </summary>
        private Dictionary<int, bool> m_hDictLocalFWBinDownloadStatus;
        private Dictionary<int, bool> m_hDictOfFWBinDownloadCancelStatus;
        private List<string> m_hlstFWBinaries;
        /// <summary>
        /// An int holds at most 2,147,483,647, so a byte count kept here must stay below 2 GiB or
        /// it overflows.
        /// </summary>
        private int m_LFileSize;
        private string m_hStrExceptionString;

        // start mode, settings and update-check state
        private SylaZo.AUState m_eAUState;
        /// <summary>
        /// An enum field with no initializer starts at the underlying value 0.
        /// </summary>
        private FWUConfigType m_eCurrentConfig;
        private bool m_boManualStart;
        private bool m_boExit;
        private bool m_boIsCallFromForcedUpgrade;
        private bool m_boIsCallFromBGApp;
        private bool m_boCalledFromBGAppForCheckForUpdates;
        private bool m_boCalledFromWinMsgForCheckForUpdates;
        private bool m_boCallNotifyApp;
        private bool m_boSimpleUpdateMode;
        private bool m_boShowModeSelectionOption;
        private bool m_boRDModeFlag;
        private bool m_boTargetIs64Bit;
        private bool m_boVersionFlag;
        private bool m_boApplnUpdating;
        private bool m_boDownloadingAppSetup;
        private bool m_boAutoCheckingUpdates;
        private bool m_boManuallyCheckForUpdate;
        private bool m_boCheckedUpdateAtStart;
        private bool m_boAppConfigFileDownloaded;
        private bool m_boAppUpdateFileRead;
        private bool m_boFrmUpdateFileRead;
        private bool m_bofwVersionFilesDownloaded;
        private bool m_boConnectedToLocalServer;
        private bool m_boUpdateLocalServerStart;
        private bool m_boNoNewtworkConnectivity;
        private bool m_boDeviceDataRecvd;
        private bool m_boHSUUpdateDataRecvd;
        private bool m_boIsRefreshDisplayRequired;
        private bool m_boIsFrcdUpgradeToBeDoneForDWODevice;
        private bool m_boUpdateAvailableMessageShown;
    }
}
