/*
 * Keeps the list of connected headsets and two model counters up to date, chooses which
 * firmware-update configuration the UI shows, decides whether upgrading may start, and copies
 * update metadata into a local server folder. A connected headset goes through
 * manageHeadsetInList, which calls addHeadsetToList, then addFWUConfig to load the model's config
 * file, then decideFWUConfig. decideFWUConfig sets m_eCurrentConfig and passes it to the UI
 * manager through displayCurrentConfiguration or setThisConfiguration, then calls
 * setStartUpgradeAccess. Shared state includes m_hlstHSList, m_eCurrentConfig and
 * m_boUpdatingFirmware; while m_boUpdatingFirmware is set, decideFWUConfig leaves the
 * configuration unchanged. The local-server methods pick entries from m_hFWUCollection by model
 * name and copy, download or rewrite files under per-model folders.
 */
using FWUModule;
using Microsoft.Win32;
using NordeTra;
using BelmeTro;
using WelbeBex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;

namespace BelmeTro
{
    public partial class CSDFUCore : IUIEventListener, IHSEventListener, FWUInterface.IFWUEventListener, IDisposable
    {

        /// <summary>
        /// Passes an update event, step number and percentage on to the UI manager, and does
        /// nothing when getUIManager returns null.
        /// </summary>
        private void showFirmwareUpdateStatus(
                                                NorreTro.FWUEvents f_eFWUEvent,
                                                int f_nCurrentStepNum,
                                                uint f_unPercentComplete
                                            )
        {

            CSDFUUIMgr l_hUIManager = null;

            l_hUIManager = getUIManager();

            if ( null != l_hUIManager )
            {
                l_hUIManager.showFirmwareUpdateStatus(
                                                        f_eFWUEvent,
                                                        f_nCurrentStepNum,
                                                        f_unPercentComplete
                                                    );
            }

        }

        private void actOnFWUpdateStatusEvent( NorreTro.FWUEvents f_eFWUpdateEvent )
        {

            // Ends a firmware update. The flag is cleared first, so later calls to decideFWUConfig
            // run again instead of returning early, and new headsets are no longer treated as
            // arriving during an upgrade.
            writeToLog( "BelmeTro::CSDFUCore::actOnFWUpdateStatusEvent", "Start" );
            m_boUpdatingFirmware = false;
            enableFWRead();
            m_hFWUManager.stop();
            // Every event is shown with step 0 and 100 percent, so a failed update also reports a
            // complete progress value to the UI.
            showFirmwareUpdateStatus( f_eFWUpdateEvent, 0, 100 );
            writeToLog( "BelmeTro::CSDFUCore::actOnFWUpdateStatusEvent", "End" );
        
        }

        /// <summary>
        /// Finds the version dictionary for a model by comparing it with the keys of
        /// m_hlstVersionInfo, ignoring case. Returns null when m_hlstVersionInfo is null or no key
        /// matches; if several keys differ only in case, the first one enumerated wins.
        /// </summary>
        private Dictionary< string, string > getVersionInfoOfThisModel( string f_hStrModel )
        {

            string                          l_hStrString    = null;
            IEnumerator< string >           l_hKeyIter      = null;
            Dictionary<string, string>      l_hVersionDict  = null;

            l_hKeyIter      = null;
            l_hStrString    = null;
            l_hVersionDict  = null;

            if ( null == m_hlstVersionInfo )
            {
                return null;
            }

            // The keys are scanned by hand so the match ignores case whatever comparer the
            // dictionary was built with. For example, "abc" matches a key "ABC".
            l_hKeyIter      = m_hlstVersionInfo.Keys.GetEnumerator();
            l_hStrString    = string.Empty;

            while ( l_hKeyIter.MoveNext() )
            {

                l_hStrString = l_hKeyIter.Current;
                if ( 0 == string.Compare( l_hStrString, f_hStrModel, true ))
                {
                    l_hVersionDict = m_hlstVersionInfo[ l_hStrString ];
                    break;
                }
                
            }

            return l_hVersionDict;

        }

        /// <summary>
        /// Adds a headset or updates a matching one. Two counters follow the list:
        /// m_NoOfNonRio3DevicesInUpgradeMode counts entries whose model equals the DFU-mode string,
        /// and m_NoOfRio3Devices counts entries whose model contains the VMX_200_II string. When a
        /// known headset changes model, its old category is decremented and its new one
        /// incremented.
        /// </summary>
        private void addHeadsetToList( RenneNex.CHeadsetInfo f_hHeadset )
        {

            RenneNex.CHeadsetInfo   l_hHeadset = null;
            int l_nIndex = 0;

            for ( l_nIndex = 0; l_nIndex < m_hlstHSList.Count; l_nIndex++ )
            {
                l_hHeadset = m_hlstHSList[ l_nIndex ];
                // Matching is done by CCommonUtilities.isSameHeadset, not by object identity, so a
                // new info object for a device already listed updates the existing entry.
                if ( CCommonUtilities.isSameHeadset( f_hHeadset, l_hHeadset ))
                {
                    // Counters change only when the model string changes. For example, an entry
                    // stored with the DFU-mode string that comes back with a VMX_200_II model
                    // lowers the DFU counter by one and raises m_NoOfRio3Devices by one.
                    if ( l_hHeadset.m_hStrModel != f_hHeadset.m_hStrModel )
                    {
                        if ( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING == l_hHeadset.m_hStrModel )
                        {
                            m_NoOfNonRio3DevicesInUpgradeMode--;
                            if ( f_hHeadset.m_hStrModel.Contains( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_VMX_200_II ) )
                            {
                                m_NoOfRio3Devices++;
                            }
                        }
                        else if ( l_hHeadset.m_hStrModel.Contains( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_VMX_200_II ) )
                        {
                            m_NoOfRio3Devices--;
                            if ( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING == f_hHeadset.m_hStrModel )
                            {
                                m_NoOfNonRio3DevicesInUpgradeMode++;
                            }
                        }
                    }

                    // The existing list object is kept and updated through op_Assign rather than
                    // replaced, so the list position and any reference to that entry remain valid.
                    l_hHeadset.op_Assign( f_hHeadset );

                    // Returning here skips both the add and the setIgnoreInputReportState call,
                    // which apply only to headsets not yet listed.
                    return;

                }

            }

            // A newly seen headset with a device handle has its input reports set to be ignored
            // before it is listed.
            if ( null != f_hHeadset.m_hHeadset )
            {
                f_hHeadset.m_hHeadset.setIgnoreInputReportState( true );
            }

            // This is reached only after the loop ran to the end without a match, so l_nIndex
            // equals Count and the block always runs.
            if ( l_nIndex >= m_hlstHSList.Count )
            {

                // The add is made while holding the monitor of m_hlstHSList itself.
                Monitor.Enter( m_hlstHSList );
                m_hlstHSList.Add( f_hHeadset );
                Monitor.Exit( m_hlstHSList );

                //DWC returns normal headset path it is not DW path
                m_hDictOfHeadsetsMarkedForUpgrade[ f_hHeadset.m_hStrUSBHSPath.ToLower() ] = false;

                // A new entry is counted with the same rules the update branch uses: the exact
                // DFU-mode string first, otherwise a model that contains the VMX_200_II string.
                if ( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING == f_hHeadset.m_hStrModel )
                {
                    m_NoOfNonRio3DevicesInUpgradeMode++;
                }
                else if ( f_hHeadset.m_hStrModel.Contains( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_VMX_200_II ) )
                {
                    m_NoOfRio3Devices++;
                }
            }

        }

        private void getAppDataFromPDS()
        {

            CDataManager l_hDataManager = null;

            writeToLog( "BelmeTro::CSDFUCore::getAppDataFromPDS", "Start" );
            // Reads the persisted application data through the CDataManager singleton.
            l_hDataManager = CDataManager.getInstance();

            l_hDataManager.read();
            // The launch-at-startup setting is applied only when this read created a new data
            // store, using the value held in that new store.
            if ( l_hDataManager.m_boNewPDSCreated )
            {
                updateLaunchOptionSettings( l_hDataManager.m_hPDSData.m_boAppLaunchAtStartup );
            }

            writeToLog( "BelmeTro::CSDFUCore::getAppDataFromPDS", "End" );

        }

        private void endApplication()
        {

            CSDFUUIMgr l_hUIManager = null;

            writeToLog( "BelmeTro::CSDFUCore::endApplication", "Start" );
            l_hUIManager = getUIManager();

            // Closes the application with EXIT_NORMAL through the UI manager. There is no null
            // check here, so a UI manager must already exist.
            l_hUIManager.endApplication( SylaZo.AppMessages.EXIT_NORMAL );

            writeToLog( "BelmeTro::CSDFUCore::endApplication", "End" );

        }

        /// <summary>
        /// Chooses m_eCurrentConfig from the headset list. If the count is not exactly one, it uses
        /// DEFAULT when available. If the single headset has no config file, it uses VALID_IN_USE.
        /// If the file exists and f_boReadFile is true, it uses VALID_NOT_IN_USE when readConfig
        /// succeeds, or DEFAULT otherwise. Any type the manager cannot supply becomes NONE.
        /// </summary>
        private void decideFWUConfig( [ MarshalAs ( UnmanagedType.U1 ) ] bool f_boReadFile )
        {
            CFWUConfiguration   l_hFWUConfig    = null;
            string              l_hStrFilePath  = null;
            RenneNex.CHeadsetInfo l_hHeadset = null;
            
            writeToLog( "BelmeTro::CSDFUCore::decideFWUConfig", "Start" );

            if ( null == m_hFWUManager )
            {
                writeToLog( "BelmeTro::CSDFUCore::decideFWUConfig", "Ending as FWU not supported." );
                return;
            }

            // While an update is running, the configuration and the UI are left as they are.
            if(m_boUpdatingFirmware)
            {
                return;
            }
            
            // For example, with zero or two headsets connected, no per-model config applies, so
            // the default configuration, if any, is shown.
            if ( m_hlstHSList.Count > 1 || 0 == m_hlstHSList.Count )
            {
                writeToLog( "BelmeTro::CSDFUCore::decideFWUConfig", string.Format( "Headset count: {0}", m_hlstHSList.Count ));
                l_hFWUConfig = m_hFWUManager.getConfigSettings( NorreTro.FWUConfigType.DEFAULT );
                if ( null != l_hFWUConfig )
                {
                    m_eCurrentConfig = NorreTro.FWUConfigType.DEFAULT;
                }
                else
                {
                    m_eCurrentConfig = NorreTro.FWUConfigType.NONE;
                }
                displayCurrentConfiguration();
                setStartUpgradeAccess();
                writeToLog( "BelmeTro::CSDFUCore::decideFWUConfig", "Ending as not VALID config" );
                return;
            }

            // Exactly one headset is connected here, so its model decides which config file is
            // used.
            l_hHeadset = m_hlstHSList[ 0 ];
            l_hStrFilePath = CCommonUtilities.getHeadsetConfigFile( l_hHeadset.m_hStrModel );

            // On this path setStartUpgradeAccess is not called, so the UI keeps whatever
            // start-upgrade access it had before.
            if ( !File.Exists( l_hStrFilePath ))
            {
                l_hFWUConfig = m_hFWUManager.getConfigSettings( NorreTro.FWUConfigType.VALID_IN_USE );
                if( null != l_hFWUConfig )
                {
                    m_eCurrentConfig = NorreTro.FWUConfigType.VALID_IN_USE;
                }
                else
                {
                    m_eCurrentConfig = NorreTro.FWUConfigType.NONE;
                }
                displayCurrentConfiguration();
                writeToLog( "BelmeTro::CSDFUCore::decideFWUConfig", "Display Default file as config file not found" );
                return;
            }

            writeToLog( "BelmeTro::CSDFUCore::decideFWUConfig", "Show Valid config" );
            // When f_boReadFile is false, the file is not read again, and the m_eCurrentConfig
            // left by an earlier call is shown as it is.
            if ( f_boReadFile )
            {
                if ( m_hFWUManager.readConfig( l_hStrFilePath ))
                {
                    m_eCurrentConfig = NorreTro.FWUConfigType.VALID_NOT_IN_USE;
                }
                else
                {
                    l_hFWUConfig = m_hFWUManager.getConfigSettings( NorreTro.FWUConfigType.DEFAULT );
                    if ( null != l_hFWUConfig )
                    {
                        m_eCurrentConfig = NorreTro.FWUConfigType.DEFAULT;
                    }
                    else
                    {
                        m_eCurrentConfig = NorreTro.FWUConfigType.NONE;
                    }
                }

                // Unlike displayCurrentConfiguration, this also passes the manager's config data
                // for the chosen type to the UI.
                setThisConfiguration( m_eCurrentConfig );
            }
            else
            {
                displayCurrentConfiguration();
            }
            
            setStartUpgradeAccess();
            writeToLog( "BelmeTro::CSDFUCore::decideFWUConfig", "End" );

        }

        /// <summary>
        /// Config files are loaded into the FWU manager only when they exist; a failed read is only
        /// logged. Nothing is done when m_hFWUManager is null.
        /// </summary>
        private void addFWUConfig( RenneNex.CHeadsetInfo f_hHeadset )
        {

            // The path comes from the model through CCommonUtilities.getHeadsetConfigFile, the
            // same lookup decideFWUConfig uses for the single connected headset.
            string l_hStrFilePath = null;

            if ( null == m_hFWUManager )
            {
                return;
            }

            l_hStrFilePath = CCommonUtilities.getHeadsetConfigFile( f_hHeadset.m_hStrModel );

            if ( !File.Exists( l_hStrFilePath ))
            {
                writeToLog( "BelmeTro::CSDFUCore::addFWUConfig", "Can not add Config Settings for " + f_hHeadset.m_hStrHSName + 
                                                                            " as this file not found " + l_hStrFilePath );
                return;
            }

            writeToLog( "BelmeTro::CSDFUCore::addFWUConfig", "Adding Config Settings for " + f_hHeadset.m_hStrHSName + 
                                                                    " from file " + l_hStrFilePath );
            if( m_hFWUManager.readConfig( l_hStrFilePath ))
            {
                writeToLog( "BelmeTro::CSDFUCore::addFWUConfig", "Added Config Settings for " + f_hHeadset.m_hStrHSName +
                                                                        " from file " + l_hStrFilePath );
            }
            else
            {
                writeToLog( "BelmeTro::CSDFUCore::addFWUConfig", "Could not add Config Settings for " + f_hHeadset.m_hStrHSName +
                                                                        " from file " + l_hStrFilePath );
            }

        }

        /// <summary>
        /// Shows firmware versions for the configuration loaded as VALID_NOT_IN_USE. The adapter
        /// used for the query comes from that configuration, and the model is the first listed
        /// headset's, or an empty string when the list is empty.
        /// </summary>
        private void showFirmwareVersion( NorreTro.FWUAdapter f_eAdapter = NorreTro.FWUAdapter.VOLUMIO_SPP_ADAPTER )
        {

            Dictionary< string, string >    l_hFWInformation   = null;
            CFWUConfiguration               l_hFWUConfig       = null;
            string                          l_hStrModel        = null;
            Dictionary< string, string >    l_hConfiguration   = null;
            CSDFUUIMgr                      l_hUIManager       = null;

            // The UI manager is fetched before the FWU manager check and is used later without a
            // null check.
            l_hUIManager        = getUIManager();
            l_hFWInformation    = null;
            l_hStrModel         = string.Empty;
            l_hFWUConfig        = null;
            l_hConfiguration    = null;

            writeToLog( "BelmeTro::CSDFUCore::showFirmwareVersion", "Start" );
            
            if ( null == m_hFWUManager )
            {
                writeToLog( "BelmeTro::CSDFUCore::showFirmwareVersion", "End as FWU not supported" );
                return;
            }

            if ( m_hlstHSList.Count > 0 )
            {
                l_hStrModel = m_hlstHSList[0].m_hStrModel;
            }

            // Without a configuration read from a file, there is no adapter to query, so nothing
            // is shown.
            l_hFWUConfig = m_hFWUManager.getConfigSettings( NorreTro.FWUConfigType.VALID_NOT_IN_USE );
            if( null == l_hFWUConfig )
            {
                writeToLog( "BelmeTro::CSDFUCore::showFirmwareVersion", "Failed as valid config not read." );
                return;
            }

            l_hFWInformation = m_hFWUManager.getFWVersion( l_hFWUConfig.m_eAdapter );
            if( null != l_hFWInformation )
            {
                // setHeadsetFWVersion combines the model with the reported version data, and its
                // result is what the UI displays.
                l_hConfiguration = setHeadsetFWVersion( l_hStrModel, l_hFWInformation );
                l_hUIManager.showFirmwareVersion( l_hConfiguration );
            }

            writeToLog( "BelmeTro::CSDFUCore::showFirmwareVersion", "End" );

        }
        
        /// <summary>
        /// Shows the current configuration type with the headset list only, without the
        /// configuration data that setThisConfiguration sends.
        /// </summary>
        private void displayCurrentConfiguration()
        {
            writeToLog( "BelmeTro::CSDFUCore::displayCurrentConfiguration", "" );
            getUIManager().showThisConfig( m_eCurrentConfig, m_hlstHSList );
        }


        /// <summary>
        /// Handler for a Windows session-ending notification. Only Logoff and SystemShutdown close
        /// the application; any other reason is logged and ignored.
        /// </summary>
        private void OnSessionEnding(object m_hObjSender, SessionEndingEventArgs m_hSessionEndEventData)
        {
            writeToLog("BelmeTro::CSDFUCore::OnSessionEnding", "Start");
            switch (m_hSessionEndEventData.Reason)
            {
                case SessionEndReasons.Logoff:
                case SessionEndReasons.SystemShutdown:
                    {
                        // In case user selects to Log-Off or Shutdown the system perform below task
                        // Terminate the Application properly by releasing all the resources
                        endApplication();
                        break;
                    }
            }
            writeToLog( "BelmeTro::CSDFUCore::OnSessionEnding", "End" );
        }

        /// <summary>
        /// Fetches the manager's data for the given type and shows it. m_hFWUManager must be
        /// non-null, which decideFWUConfig checks before it calls this.
        /// </summary>
        private void setThisConfiguration( 
                                            NorreTro.FWUConfigType f_eConfigType )
        {

            Dictionary<string,object> l_hConfiguration = null;

            l_hConfiguration = m_hFWUManager.getConfigData( f_eConfigType );
            getUIManager().showThisConfig( f_eConfigType, l_hConfiguration, m_hlstHSList ); 

        }

        /// <summary>
        /// Start-upgrade access is granted only in simple update mode or when a valid configuration
        /// was read from file (VALID_NOT_IN_USE). In every other case the UI manager is not called
        /// at all, so no access is removed here.
        /// </summary>
        private void setStartUpgradeAccess ()
        {

            bool l_boStart                          = false;
            bool l_boUpgradeNeeded                 = false;

            writeToLog( "BelmeTro::CSDFUCore::setStartUpgradeAccess", "" );
            if ( m_boSimpleUpdateMode )
            {
                l_boStart = true;
            }
            else if ( NorreTro.FWUConfigType.VALID_NOT_IN_USE == m_eCurrentConfig )
            {
                l_boStart = true;
            }

            l_boUpgradeNeeded = true;

            if ( l_boStart )
            {
                getUIManager().setStartUpgradeAccess( l_boUpgradeNeeded );
            }

        }
        
        /// <summary>
        /// On disconnect, firmware-version pinging stops for the QCC adapter once no listed headset
        /// uses that adapter, unless an upgrade of marked headsets is in progress.
        /// </summary>
        private void manageAppAsHSDisConnected( RenneNex.CHeadsetInfo f_hHeadset )
        {

            bool            l_boFWPingStateFlag = true;
            int             l_nAdapter          = 0;
            List<string>    l_hlstHeadsetsAdded = null;

            if ( null != m_hFWUManager )
            {
                l_hlstHeadsetsAdded = CCommonUtilities.getDevicePaths( m_hlstHSList );
                l_nAdapter = f_hHeadset.getFirmwareAdapter();
                if ( ( (int)NorreTro.FWUAdapter.QCC_ADAPTER == l_nAdapter  ) &&
                     ( !m_boIsUpgreadeHappeningForMakrdHeadsets ))
                {
                    // isHeadsetOfThisAdapterPresent is compared with true, so the stop happens
                    // only when it returns false. For example, if the last QCC headset was removed
                    // and no other one is listed, pinging for that adapter stops.
                    if ( l_boFWPingStateFlag != CCommonUtilities.isHeadsetOfThisAdapterPresent( m_hlstHSList, l_nAdapter ) )
                    {
                        m_hFWUManager.stopPingingThisAdapterForFirmwareVersion( l_nAdapter );
                    }
                }
            }

        }

        /// <summary>
        /// Overwrites the caller's headset name, model, USB path and current version with what the
        /// FWU manager reports for the device it is connected to. The version comes from the BT_ROM
        /// adapter. m_hFWUManager must be non-null.
        /// </summary>
        private void updateBTROMDetails( 
                                          ref RenneNex.CHeadsetInfo  f_hpHeadset
                                      )
        {

            Dictionary<string,string>   l_hBTROMInfo   = null;
            string                      l_hStrHSPath    = null, l_hStrHSName = null, l_hStrName = null;

            l_hStrHSPath    = null;
            l_hStrName      = null;
            l_hStrHSName    = null;
            l_hBTROMInfo    = null;

            l_hStrHSPath = m_hFWUManager.getPathOfDevice();
            l_hStrName   = m_hFWUManager.getNameOfDevice();
            l_hStrHSName = m_hFWUManager.getNameOfHeadset();
            l_hBTROMInfo = m_hFWUManager.getFWVersion( NorreTro.FWUAdapter.BT_ROM_ADAPTER );
            
            f_hpHeadset.m_hStrHSName        = l_hStrHSName;
            f_hpHeadset.m_hStrModel         = l_hStrName;
            f_hpHeadset.m_hStrUSBHSPath     = l_hStrHSPath;
            f_hpHeadset.setCurrentVersion( l_hBTROMInfo );

        }

        /// <summary>
        /// Returns the counter that addHeadsetToList keeps for models containing the VMX_200_II
        /// string.
        /// </summary>
        private int getNoOfRio3Devices()
        {

            int l_nDeviceCount = 0;

            l_nDeviceCount = m_NoOfRio3Devices;

            return l_nDeviceCount;

        }

        /// <summary>
        /// Counts from a fresh list filled by the headset manager, not from m_hlstHSList. Both
        /// categories count together: for example, one DFU-mode device and two VMX_200_II devices
        /// give 3.
        /// </summary>
        private int getNoOfDevicesInUpgradeModePresentInHSManger()
        {
            int                             l_nDeviceCount      = 0;
            List<RenneNex.CHeadsetInfo> l_hlstHeadsetList   = null;
            RenneNex.CHeadsetInfo       l_hHeadset          = null;

            l_hHeadset = null;
            l_hlstHeadsetList = new List<RenneNex.CHeadsetInfo>();

            // The headset manager fills this local list, so only the devices it knows of now are
            // counted.
            m_hHSManager.updateUSBHeadsetInList( l_hlstHeadsetList );
            l_nDeviceCount = 0;

            foreach( RenneNex.CHeadsetInfo l_hHeads in l_hlstHeadsetList )
            {

                if (    ( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING == l_hHeads.m_hStrModel ) ||
                        ( l_hHeads.m_hStrModel.Contains( TortaDex.CPeltezaStrings.PELTEZA_DEVICE_VMX_200_II ) ))
                {
                    l_nDeviceCount++ ;
                }
            }

            return l_nDeviceCount;

        }

        private void checkIfMultipleRio3DevicesToBeShown()
        {
        }

        /// <summary>
        /// Refreshes each listed headset's adapter and then sets a current version from the FWU
        /// manager only for adapters other than BT_ROM, QCC and VOLUMIO_SPP. Those three cases
        /// leave the headset's version unchanged.
        /// </summary>
        private void showCurrentVersionOfDownloadedConfig()
        {

            NorreTro.FWUAdapter                 l_eAdapter          = NorreTro.FWUAdapter.VOLUMIO_SPP_ADAPTER;
            RenneNex.CHeadsetInfo               l_hHeadset          = null;
            Dictionary< string, string >            l_hFWInformation    = null;

            foreach( RenneNex.CHeadsetInfo l_hHeadSetInfo in m_hlstHSList )
            {
                l_hHeadset = (RenneNex.CHeadsetInfo)l_hHeadSetInfo;
                // The adapter is updated before it is read, so the switch uses the value this call
                // just set.
                CCommonUtilities.updateFirmwareAdapter( l_hHeadset );
                l_eAdapter = (NorreTro.FWUAdapter)l_hHeadset.getFirmwareAdapter();
                switch ( l_eAdapter )
                {
                    case NorreTro.FWUAdapter.BT_ROM_ADAPTER:
                        break;

                    case NorreTro.FWUAdapter.QCC_ADAPTER:
                        break;

                    case NorreTro.FWUAdapter.VOLUMIO_SPP_ADAPTER:
                        break;

                    default:
                        l_hFWInformation = m_hFWUManager.getFWVersion( l_eAdapter );
                        l_hHeadset.setCurrentVersion( l_hFWInformation );
                        break;

                }

            }

        }


        /// <summary>
        /// Handles version-info files for every collection entry whose config extra information
        /// equals the model name exactly, including case. A null model does nothing. A local-server
        /// call copies the entry's file into the model's local folder, and any other call queues a
        /// config-file download.
        /// </summary>
        private void downloadProductVersionFilesforDownloadedConfig( 
                                                                        string              f_hstrModelName,
                                                                        [ MarshalAs( UnmanagedType.U1 ) ]
                                                                        bool                f_boCallFromUpdateLocalServer
                                                                    )
        {

            string                                  l_hstFinalDestination       = null;
            string                                  l_hstrDownloadPath          = null;
            IFWUVersionInfo                         l_hFWUVersionInfo           = null;
            int                                     l_nDownloadID               = 0;
            string                                  l_hstrErrorMessage          = null;
            CDownloadFileInfo                       l_hDownloadFileInfo         = null;
            string                                  l_hStrModelName             = null;
            CFWUFileInformation                     l_hConfigFileInfo           = null;
            List<IFWUVersionInfo>                   l_hlstFWUVersionInfoList    = null;
            NorreTro.DownloadFileType           l_eDownloadFileType;

            // This is added to handle any new device which might not be there in file which is
            // available at servers.
            if ( null != f_hstrModelName )
            {
                // The model-specific version file is read first so the collection also holds
                // entries for models that may be missing from the file on the server.
                readHSUVersionFileSpecificToHeadsets( f_hstrModelName );

                l_hlstFWUVersionInfoList = m_hFWUCollection.getListOfFWUVersions();

                foreach ( IFWUVersionInfo l_hTempFWUVersionInfo in l_hlstFWUVersionInfoList )
                {
                    l_hFWUVersionInfo = l_hTempFWUVersionInfo;
                    l_hConfigFileInfo = l_hFWUVersionInfo.getConfigFileInfo();
                    l_hStrModelName = l_hConfigFileInfo.getExtraInformation();
                    if( l_hStrModelName == f_hstrModelName )
                    {
                        l_hstFinalDestination   = string.Empty;
                        l_hstrDownloadPath      = string.Empty;

                        if( f_boCallFromUpdateLocalServer )
                        {
                            l_hstFinalDestination = l_hFWUVersionInfo.getFWUFileLocation();
                            // The target is the version-info file name generated for the model
                            // inside its local server folder; the entry's file location is the
                            // source of the copy.
                            l_hstrDownloadPath = CLorneDexeUtilities.getLocalServerPathOfThisModel( f_hstrModelName );
                            l_hstrDownloadPath = CLorneDexeUtilities.generateFWUInfoFileName( f_hstrModelName, l_hstrDownloadPath );
                            replaceFile( l_hstFinalDestination, l_hstrDownloadPath );
                        }
                        else
                        {
                            l_hstFinalDestination       = l_hFWUVersionInfo.getFWUInfoFileName();
                            l_hstrDownloadPath          = l_hFWUVersionInfo.getFWUFileLocation();
                            l_eDownloadFileType         = NorreTro.DownloadFileType.CONFIG_FILE;
                            l_hDownloadFileInfo         = new CDownloadFileInfo( l_hstFinalDestination, l_hstrDownloadPath );
                            l_hstrErrorMessage          = string.Empty;
                            // The download manager returns an ID and fills the error text through
                            // the ref argument. The false argument and the config-file type are
                            // passed as they stand.
                            l_nDownloadID               = m_hDownloadMgr.downloadThisFile( 
                                                                                            l_hDownloadFileInfo,
                                                                                            ref l_hstrErrorMessage,
                                                                                            false,
                                                                                            (int)(l_eDownloadFileType) );

                            // A non-negative ID means the download was accepted; only a negative
                            // ID is logged, together with the error text.
                            if ( l_nDownloadID >= 0 )
                            {
                                continue;
                            }
                            writeToLog( "BelmeTro::CSDFUCore::downloadProductVersionFilesforDownloadedConfig",
                                        string.Format( "Download ID: {0} Error: {1}", l_nDownloadID, l_hstrErrorMessage ) );

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the model name of the first file in the config folder that the FWU collection
        /// does not list, skipping names "Default" and "Unknown". Returns null when no such file
        /// exists.
        /// </summary>
        private string detectDownloadedConfigFileModelName()
        {

            string                          l_hstrRequiredModel         = null;
            string                          l_hstrCheckableModelName    = null;
            string                          l_hstrConfigFilesPath       = null;
            string                          l_hstrLocalConfigFilePath   = null;
            string[]                        l_hstrConfigFilesList       = null;
            string                          l_hstrConfigFile            = null;
            bool                            l_boFileFound               = false;
            IFWUVersionInfo                 l_hFWUVersionInfo           = null;
            CFWUFileInformation             l_hConfigFileInfo           = null;
            List<IFWUVersionInfo>           l_hlstFWUVersionInfoList    = null;
            List<string>                    l_hlstModelStrings          = null;
            string                          l_hStrFWUInfoFileName       = null;
            string                          l_hStrCompleteFilePath      = null;

            l_hstrLocalConfigFilePath   = null;
            l_hstrRequiredModel         = null;
            l_hstrCheckableModelName    = null;

            l_hstrConfigFilesPath = CCommonUtilities.getFWUConfigFilesPath();

            // The model names of all collection entries are gathered first so each file can be
            // checked against them.
            l_hlstFWUVersionInfoList = m_hFWUCollection.getListOfFWUVersions();
            l_hlstModelStrings = new List<string>();

            foreach( IFWUVersionInfo l_hTempFWUVersionInfo in l_hlstFWUVersionInfoList )
            {
                l_hFWUVersionInfo = l_hTempFWUVersionInfo;
                l_hConfigFileInfo = l_hFWUVersionInfo.getConfigFileInfo();
                l_hStrFWUInfoFileName = l_hFWUVersionInfo.getFWUInfoFileName();
                l_hStrCompleteFilePath = l_hstrConfigFilesPath + l_hStrFWUInfoFileName;
                l_hstrRequiredModel = l_hConfigFileInfo.getExtraInformation();                
                l_hlstModelStrings.Add( l_hstrRequiredModel);
            }

            // Only the top folder is searched, and the first qualifying file in the order GetFiles
            // returns wins.
            l_hstrConfigFilesList = Directory.GetFiles( l_hstrConfigFilesPath );
            l_boFileFound = false;
            foreach ( string l_hstrConfigFilePath in l_hstrConfigFilesList )
            {
                l_hstrConfigFile = Path.GetFileNameWithoutExtension( l_hstrConfigFilePath );                
                // ".dat" is appended before searching for the valid-config suffix, and everything
                // from the suffix onward is removed, leaving the model part of the name. For a
                // name without the suffix, IndexOf gives -1, which Remove rejects with an
                // exception.
                l_hstrConfigFile = l_hstrConfigFile + ".dat";
                l_hstrConfigFile = l_hstrConfigFile.Remove(l_hstrConfigFile.IndexOf
                    (TortaDex.CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX));
                if ( true == l_hlstModelStrings.Contains( l_hstrConfigFile ))
                {
                    continue;
                }

                if ( l_hstrConfigFile == "Default" ||
                        l_hstrConfigFile == "Unknown" )
                {
                    continue;
                }

                l_hstrCheckableModelName = l_hstrConfigFile;
                l_boFileFound = true;
                break;
            }

            return l_hstrCheckableModelName;
        }

        /// <summary>
        /// Copies a model's release note into its local server folder. The first collection entry
        /// whose trimmed model matches, ignoring case, supplies the source path.
        /// </summary>
        private void downloadReleaseNoteForThisModel( string f_hStrModelName )
        {

            string                      l_hStrLocalFilePath         = null;
            IFWUVersionInfo             l_hFWUVersionInfo           = null;
            List< IFWUVersionInfo >     l_hlstFWUVersionInfoList    = null;
            string                      l_hStrDestPath              = null;
            string                      l_hStrUrlOfModel            = null;

            l_hFWUVersionInfo = null;
            l_hStrLocalFilePath = null;
            l_hStrDestPath = null;
            l_hStrUrlOfModel = null;

            writeToLog( "BelmeTro::CSDFUCore::downloadReleaseNoteForThisModel", "Start" );

            l_hlstFWUVersionInfoList = m_hFWUCollection.getListOfFWUVersions();

            // A null collection list ends the method at once, before the end log entry.
            if (null == l_hlstFWUVersionInfoList)
            {
                return;
            }

            foreach ( IFWUVersionInfo l_hFWUVersion in l_hlstFWUVersionInfoList )
            {
                // Only the stored model is trimmed, so surrounding spaces in f_hStrModelName
                // prevent a match.
                if ( 0 == string.Compare( l_hFWUVersion.getHSModel().Trim(), f_hStrModelName, true ))
                {
                    l_hFWUVersionInfo = l_hFWUVersion;
                    break;
                }
            }

            if ( null == l_hFWUVersionInfo )
            {
                writeToLog( "BelmeTro::CSDFUCore::downloadReleaseNoteForThisModel", "End as model not found" );
                return;
            }
            
            l_hStrDestPath = l_hFWUVersionInfo.getReleaseNoteDestnPath();
            l_hStrLocalFilePath = CLorneDexeUtilities.getLocalServerPathOfThisModel( f_hStrModelName );
            l_hStrLocalFilePath = CLorneDexeUtilities.generateReleaseNoteFileName( f_hStrModelName, l_hStrLocalFilePath );
            // Copies from the entry's release-note path to the release-note file name generated
            // for the model in its local folder.
            replaceFile( l_hStrDestPath, l_hStrLocalFilePath );
            writeToLog( "BelmeTro::CSDFUCore::downloadReleaseNoteForThisModel", "End" );
        }

        /// <summary>
        /// Ensures the model's local server folder exists and starts downloading its firmware files
        /// into it. A null or empty model does nothing.
        /// </summary>
        private void CreateMissingDirectoryAtLocalServer( string f_hstrModel )
        {

            NorreTro.FWUAdapter l_eFWUAdapter = NorreTro.FWUAdapter.VOLUMIO_SPP_ADAPTER;

            if( string.IsNullOrEmpty( f_hstrModel ) )
            {
                return;
            }

            l_eFWUAdapter = m_hFWUCollection.getProductAdapter( f_hstrModel );
            // Directory.CreateDirectory does nothing when the folder already exists, so repeated
            // calls are harmless.
            Directory.CreateDirectory( CLorneDexeUtilities.getLocalServerPathOfThisModel( f_hstrModel ));

            // VOLUMIO_SPP models get the Volumio firmware image; any other adapter returned for
            // the model gets the QCC/BT image.
            if( l_eFWUAdapter == NorreTro.FWUAdapter.VOLUMIO_SPP_ADAPTER )
            {
                downloadFirmwareFilesOfThisModel( f_hstrModel, true, NorreTro.FWUDownloadPart.FIRMWARE_IMAGE_VOLUMIO );
            }
            else
            {
                downloadFirmwareFilesOfThisModel( f_hstrModel, true, NorreTro.FWUDownloadPart.FIRMWARE_IMAGE_QCC_BT );
            }

        }

        /// <summary>
        /// Copies the update-info XML from the configurables folder into the headset-setup folder
        /// under the local server folder there, keeping the same file name.
        /// </summary>
        private void replaceHSUConfigFileAtLocalServer()
        {

            string          l_hStrSourceFile    = null;
            string          l_hStrDestFile      = null;

            l_hStrSourceFile    = null;
            l_hStrDestFile      = null;

            l_hStrSourceFile = string.Format( "{0}{1}",
                                                    CCommonUtilities.getConfigurablesFolder(),
                                                        SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML );

            l_hStrDestFile = string.Format( "{0}{1}{2}{3}",
                                                    CCommonUtilities.getConfigurablesFolder(),
                                                        TortaDex.CPeltezaStrings.SDFU_APP_LOCAL_SERVER_FOLDER,
                                                            TortaDex.CPeltezaStrings.SDFU_APP_LOCAL_SERVER_HEADSETUP_FOLDER,
                                                                SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML );

            replaceFile( l_hStrSourceFile, l_hStrDestFile);

        }

        /// <summary>
        /// Builds a local copy of the update-info XML: makes sure the folders exist, copies the
        /// source file, then points each firmware URL, the DFU info file URL and the app URL at
        /// local server paths, and saves the file back in place.
        /// </summary>
        private void modifyHSUConfigFileAtLocalServer()
        {

            XmlDocument             l_hXmlData          = null;
            string                  l_hStrModelName     = null;
            XmlNodeList             l_hXmlModelList     = null;
            XmlNodeList             l_hXmlFilelist      = null;
            string                  l_hStrTemp          = null;
            XmlNode                 l_hXmlNode          = null;
            int                     l_nIndex            = 0;
            IEnumerator             l_hXMLModelIterator = null;
            string                  l_hLocalServerPath  = null;
            XmlNodeList             l_hFiles            = null;
            string                  l_hStrURL           = null;
            string                  l_hStrappPath       = null;
            string                  l_hSTR              = null;

            l_hXmlData           = null;
            l_hStrModelName      = null;
            l_hXmlModelList      = null;
            l_hXmlFilelist       = null;
            l_hStrTemp           = null;
            l_hXmlNode           = null;
            l_hLocalServerPath   = null;
            l_hFiles             = null;
            l_hStrURL            = null;
            l_hStrappPath        = null;
            l_hSTR               = null;
            // The path is joined by plain concatenation, so the folder constants must carry their
            // own separators.
            l_hStrappPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            l_hStrappPath = l_hStrappPath +
                            TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER +
                            TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER +
                            TortaDex.CPeltezaStrings.SDFU_APP_LOCAL_SERVER_FOLDER;

            // The local update folder is created in both branches; the base folder is created only
            // when missing.
            if (!Directory.Exists(l_hStrappPath))
            {
                Directory.CreateDirectory(l_hStrappPath);
                Directory.CreateDirectory(CCommonUtilities.getLocalUpdateURL());
            }
            else if(!Directory.Exists(CCommonUtilities.getLocalUpdateURL()))
            {
                Directory.CreateDirectory(CCommonUtilities.getLocalUpdateURL());
            }

            // The copy must come before Load so the rewrite starts from a fresh copy of the
            // configurables file.
            replaceHSUConfigFileAtLocalServer();
            l_hXmlData = new XmlDocument();
            // With no XmlResolver, Load does not fetch external resources referenced by the
            // document.
            l_hXmlData.XmlResolver = null;

            l_hLocalServerPath = string.Empty;

            l_hLocalServerPath = string.Format( "{0}{1}{2}",
                                                    CCommonUtilities.getLocalServerPath(),
                                                        TortaDex.CPeltezaStrings.SDFU_APP_LOCAL_SERVER_HEADSETUP_FOLDER,
                                                            SylaZo.CAppUpdateStrings.PELTEZA_UPDATE_INFO_XML );

            l_hXmlData.Load( l_hLocalServerPath );
            // Model and FirmwareURL nodes are paired by position: the n-th Model's URL is the n-th
            // FirmwareURL node.
            l_hXmlModelList = l_hXmlData.SelectNodes( "/PelteZaApp/FWUpdate/Headset/Model" );
            l_hXmlFilelist = l_hXmlData.SelectNodes( "/PelteZaApp/FWUpdate/Headset/FirmwareURL" );
            l_nIndex = 0;

            l_hXMLModelIterator = l_hXmlModelList.GetEnumerator();

            while (l_hXMLModelIterator.MoveNext())
            {
                
                l_hXmlNode = (XmlNode)l_hXMLModelIterator.Current;
                if ( null != l_hXmlNode )
                {
                    l_hStrModelName = l_hXmlNode.InnerText;

                    // A Model with empty text keeps its original URL.
                    if ( !string.IsNullOrEmpty( l_hStrModelName ))
                    {
                        l_hStrTemp = CLorneDexeUtilities.getLocalServerPathOfThisModel( l_hStrModelName.Trim() );
                        if ( null != l_hXmlFilelist )
                        {
                            l_hXmlFilelist[ l_nIndex ].InnerText = l_hStrTemp;
                        }
                    }
                }
                // The index advances for every Model node, including skipped ones, so the pairing
                // with FirmwareURL nodes stays aligned.
                l_nIndex++;
            }

            // Only the first element with the DFU info file URL tag is rewritten.
            l_hFiles = l_hXmlData.GetElementsByTagName( TortaDex.CPeltezaStrings.XMLTAG_FW_UPDATE_DFU_INFO_FILE_URL );

            l_hStrURL = string.Format( "{0}{1}{2}",
                                                CCommonUtilities.getLocalServerPath(),
                                                    SylaZo.CAppUpdateStrings.PELTEZA_DFU_FILES_URL,
                                                        SylaZo.CAppUpdateStrings.PELTEZA_DFU_FILES_INFO_XML );

            if ( null != l_hFiles )
            {
                l_hFiles[0].InnerText = l_hStrURL;
            }

            l_hFiles = null;

            // Only the first AppURL element is rewritten, and it points at the common data
            // subfolder of the local server.
            l_hFiles = l_hXmlData.GetElementsByTagName( "AppURL" );

            l_hSTR = string.Format( "{0}{1}",
                                        CCommonUtilities.getLocalServerPath(),
                                            TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_SUB_FOLDER );

            if ( null != l_hFiles )
            {
                l_hFiles[0].InnerText = l_hSTR;
            }

            // The changes are saved over the same local copy that was loaded.
            l_hXmlData.Save( l_hLocalServerPath );
        }


        /// <summary>
        /// Builds a model's config folder URL by removing the spaces from the model name and
        /// appending it to the update URL with a trailing slash. For example, "Model X 10" gives
        /// "ModelX10/".
        /// </summary>
        private void downloadLocalConfigFileForThisModel(
                                                            string f_hStrModel
                                                        )
        {

            StringBuilder   l_hHSUpdateCommonURL    = null;
            IEnumerator     l_hSplitIterator        = null;
            char[]          l_hSplitParams          = null;
            string          l_hStrUrl               = null;
            string          l_hStrConfigFileUrl     = null;
            string[]        l_hModelSplitName       = null;

            l_hSplitIterator = null;
            l_hSplitParams = null;
            l_hStrUrl = null;
            l_hStrConfigFileUrl = null;
            l_hModelSplitName = null;

            l_hSplitParams = new char [ 1 ];
            l_hSplitParams[ 0 ] = ' ';

            // Splitting on single spaces turns runs of spaces into empty parts, which add nothing
            // when joined, so all spaces are removed.
            l_hModelSplitName = f_hStrModel.Split( l_hSplitParams );

            l_hSplitIterator = l_hModelSplitName.GetEnumerator();
            l_hHSUpdateCommonURL = new StringBuilder();
            while ( l_hSplitIterator.MoveNext() )
            {
                l_hHSUpdateCommonURL = l_hHSUpdateCommonURL.Append( l_hSplitIterator.Current );
            }

            l_hStrUrl = l_hHSUpdateCommonURL.ToString();

            l_hStrConfigFileUrl = string.Format( "{0}{1}{2}",
                                                        CCommonUtilities.getUpdateURL(),
                                                            l_hStrUrl,
                                                                "/" );

            // true is passed to downloadConfigForThisHeadset for this local-config download.
            downloadConfigForThisHeadset( f_hStrModel, l_hStrConfigFileUrl, true );

        }

        /// <summary>
        /// Lists the headset and refreshes the configuration. If it arrives while another device is
        /// being upgraded, and it is not a known result, not the device being upgraded, not a
        /// Bluetooth path, and not while the device is rebooting, the running upgrade is ended as
        /// failed unless its configuration uses the QCC adapter.
        /// </summary>
        private void manageHeadsetInList( RenneNex.CHeadsetInfo f_hHeadset )
        {

            CHeadsetModelAndAddress l_hFailedHeadsetDetails = null;

            addHeadsetToList( f_hHeadset );

            // The path comparison ignores case. A Bluetooth-prefixed path or a device in rebooting
            // state never interrupts the upgrade.
            if ( m_boUpdatingFirmware && 
                    !isThisNameAndAddressPresentInSuccessfulUpgrade( f_hHeadset.m_hStrHSName, f_hHeadset.m_hStrUSBHSPath ) && 
                        !isThisNameAndAddressPresentInFailedUpgrade( f_hHeadset.m_hStrHSName, f_hHeadset.m_hStrUSBHSPath ) &&
                            ( 0 != string.Compare( f_hHeadset.m_hStrUSBHSPath, m_hStrPathOfHeadsetBeingUpgraded, true ) ) &&
                                !f_hHeadset.m_hStrUSBHSPath.StartsWith( NorreTro.CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX )
                                  && !m_boDWODeviceInRebootingState )
            {
                NorreTro.FWUAdapter l_eAdapter;
                // The adapter is taken from the valid configuration of the model being upgraded,
                // not from the headset that just arrived.
                l_eAdapter = (NorreTro.FWUAdapter)getAdapterNameOfValidConfig( m_hStrModelNameOfHeadsetBeingUpgraded );

                // For QCC upgrades, a new headset only has its config loaded. decideFWUConfig then
                // returns early because the update flag is still set.
                if ( NorreTro.FWUAdapter.QCC_ADAPTER == l_eAdapter )
                {
                    addFWUConfig( f_hHeadset );
                    decideFWUConfig( true );
                    return;
                }
                writeToLog( "BelmeTro::CSDFUCore::manageHeadsetInList", "//Adding headset in failed list as it is connected while upgrade is going on for other device.");
                l_hFailedHeadsetDetails = new CHeadsetModelAndAddress();
                // The failure entry records the model and lower-cased path of the device being
                // upgraded, not the headset that just arrived.
                l_hFailedHeadsetDetails.m_hStrModel = m_hStrModelNameOfHeadsetBeingUpgraded;
                l_hFailedHeadsetDetails.m_hStrUsbAddress = m_hStrPathOfHeadsetBeingUpgraded.ToLower();//It should be normal device usb path if that is present in upgrade mode. if we add dw device path normal device it will never be reset
                if ( null != m_hlstOfDevicesWithFailedUpgrade )
                {
                    Monitor.Enter( m_hlstOfDevicesWithFailedUpgrade );
                    m_hlstOfDevicesWithFailedUpgrade.Add( l_hFailedHeadsetDetails );
                    Monitor.Exit( m_hlstOfDevicesWithFailedUpgrade );
                    // For cloud reporting, the upgrade mode, the failed device path and the step
                    // it had reached are kept, with the step stored under the lower-cased path.
                    if (m_boLogStatusReportToCloud)
                    {
                        m_boSimpleModeUpgradeForCloudLogging = m_boSimpleUpdateMode;
                        m_hlstFailedDevUsbPath.Add( m_hStrPathOfHeadsetBeingUpgraded.ToLower() );
                        if ( null != m_hDictUpgradeFailedStepNum )
                        {
                            //if entry not present for device add entry otherwise it will update
                            m_hDictUpgradeFailedStepNum[ m_hStrPathOfHeadsetBeingUpgraded.ToLower() ] = m_nCurrentStepNum;
                        }
                    }
                }

                // Standard behaviour is to show status on upgrading headset in error mode
                // and let user continue other firmware upgrades by resetting upgrade.
                actOnFWUpdateStatusEvent( NorreTro.FWUEvents.FWUEVENT_FAILED );
            }

            // Every path that does not return early ends by loading the new headset's config file
            // and choosing the configuration again.
            addFWUConfig( f_hHeadset );
            decideFWUConfig( true );

        }

        /// <summary>
        /// Finds the listed headset whose USB path equals the given headset's path exactly,
        /// including case. A headset not flagged as USB always gives null, and the first match
        /// wins.
        /// </summary>
        private RenneNex.CHeadsetInfo getHeadsetFromPairedList( RenneNex.CHeadsetInfo f_hpHeadset )
        {

            RenneNex.CHeadsetInfo l_hTemp          = null;
            RenneNex.CHeadsetInfo l_hReturnHeadset = null;

            foreach ( RenneNex.CHeadsetInfo l_hInfo in m_hlstHSList )
            {
                l_hTemp = (RenneNex.CHeadsetInfo)l_hInfo;

                if ( ( true == f_hpHeadset.m_boIsUsb ) && ( l_hTemp.m_hStrUSBHSPath == f_hpHeadset.m_hStrUSBHSPath ) )
                {
                    l_hReturnHeadset = l_hTemp;
                    break;
                }
            }

            return l_hReturnHeadset;
        }

    }
}
