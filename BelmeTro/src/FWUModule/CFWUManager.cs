using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using FWUInterface;
using NorreTro;
using RalteRia;

namespace FWUModule
{
    // Dragon headset FWU related work is taken care by this class where necessary
    public partial class CFWUManager : IDisposable
    {
        #region Members
        private DWAdapterImpl.CDWAdapterImpl m_hDWAdapter;

        private CapricornAdapter.CCapricornAdapter m_hCapricornAdapter;

        private USBCXAdapter.CUSBCXAdapter m_hBostonFWUAdapter;

        private BTROMAdapter.CBTROMAdapter m_hBTROMFWUAdapter;

        private FWUInterface.IFWUInterface m_hCurrentAdapter;

        private static CFWUManager m_hActiveInstance;

        private CFWUDataManager m_hFWUDataMgr;

        private CLogManager m_hLogManager;

        private bool m_boSimpleUpdateMode;

        private bool m_boRDModeState;

        private bool m_boForcedUpgradeMode;
        #endregion Members

        #region Constructor and Destructors
        /// <summary>
        /// Constructor.
        /// </summary>
        private CFWUManager(IFWUEventListener f_hListener)
        {
            m_hFWUDataMgr = CFWUDataManager.getInstance();
            m_hCurrentAdapter = null;

            // Inside this create all adapters.
            m_hDWAdapter = DWAdapterImpl.CDWAdapterImpl.getInstance(f_hListener);
            // All four adapters are created here with the same listener. m_boSimpleUpdateMode and
            // m_boRDModeState keep their default of false until their setters are called.
            m_hCapricornAdapter = CapricornAdapter.CCapricornAdapter.getInstance(f_hListener);
            m_hBostonFWUAdapter = USBCXAdapter.CUSBCXAdapter.getInstance(f_hListener);
            m_hBTROMFWUAdapter = BTROMAdapter.CBTROMAdapter.getInstance(f_hListener);
            m_boForcedUpgradeMode = false;            
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        private void releaseAdapters()
        {
            // Each adapter is disposed once and then set to null, so the null checks in the other
            // methods skip it after release.
            if (null != m_hBostonFWUAdapter)
            {
                m_hBostonFWUAdapter.Dispose();
                m_hBostonFWUAdapter = null;
            }

            if (null != m_hDWAdapter)
            {
                m_hDWAdapter.Dispose();
                m_hDWAdapter = null;
            }

            if (null != m_hCapricornAdapter)
            {
                m_hCapricornAdapter.Dispose();
                m_hCapricornAdapter = null;
            }

            if (null != m_hBTROMFWUAdapter)
            {
                m_hBTROMFWUAdapter.Dispose();
                m_hBTROMFWUAdapter = null;
            }

            m_hCurrentAdapter = null;
            // Clearing the static instance means the next getInstance call builds a new manager
            // and asks for its adapters again.
            m_hActiveInstance = null;
        }
        #endregion Constructor and Destructors

        #region API calls

         /// <summary>
        /// Returns the single instance of the manager
        /// </summary>
        public static CFWUManager getInstance(IFWUEventListener f_hListener)
        {
            // Create instance to start.
            if (null == m_hActiveInstance)
            {
                // The listener is used only when the instance is first created. Later calls return
                // the existing manager and ignore their argument, until releaseAdapters clears
                // m_hActiveInstance.
                m_hActiveInstance = new CFWUManager(f_hListener);
            }

            return m_hActiveInstance;
        }

        /// <summary>
        /// Start FWU operation through the selected adapter
        /// </summary>
        public bool start(FWUAdapter f_eAdapter, IDictionary<string, string> f_hlstUpdateFiles,
            string f_hStrDevicePath)
        {
            // Create Adapters instance.
            // Select adapter based on config input
            IDictionary<String, String> updateFWFeatureElements = null;
            Boolean boIsNormalUpdate = false;

            if (FWUAdapter.FWU_ADAPTER_DRAGON == f_eAdapter)
            {
                // An adapter value that matches no branch leaves m_hCurrentAdapter as it was from
                // an earlier call.
                m_hCurrentAdapter = m_hDWAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_CAPRICORN == f_eAdapter)
            {
                m_hCurrentAdapter = m_hCapricornAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BOSTON == f_eAdapter)
            {
                m_hCurrentAdapter = m_hBostonFWUAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BTROM == f_eAdapter)
            {
                m_hCurrentAdapter = m_hBTROMFWUAdapter;
            }
			
            // The update and feature elements are read fresh on every start, so changes made
            // through writeToConfig take effect on the next start.
            updateFWFeatureElements = m_hFWUDataMgr.getUpdateFWAndFeatureElements();

            // The update is "normal" only when neither simple mode (setFWUMode) nor forced mode
            // (setForcedUpgradeMode) is on. For example, simple=false and forced=true gives false.
            // Both flags must be set before start is called, because they are read here.
            if ((!m_boSimpleUpdateMode) && (!m_boForcedUpgradeMode))
            {
                boIsNormalUpdate = true;
            }

            return m_hCurrentAdapter.start(updateFWFeatureElements, f_hlstUpdateFiles, boIsNormalUpdate, f_hStrDevicePath);
        }
        /// <summary>
        /// Stop FWU operation through the current adapter
        /// </summary>
        public bool stop()
        {
            // This returns false when start or setCurrentAdapter has not yet chosen an adapter.
            if (null != m_hCurrentAdapter)
            {
                return m_hCurrentAdapter.stop();
            }

            return false;
        }

        /// <summary>
        /// Get the FW version of connected HS whose path is passed.
        /// </summary>
        public Dictionary<String, String> getFWVersion(FWUAdapter f_eAdapter
            , String f_hStrDevicePath)
        {
            FWUInterface.IFWUInterface hFWUAdapter = null;
            
            hFWUAdapter = null;
            if (FWUAdapter.FWU_ADAPTER_DRAGON == f_eAdapter)
            {
                hFWUAdapter = m_hDWAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_CAPRICORN == f_eAdapter)
            {
                hFWUAdapter = m_hCapricornAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BOSTON == f_eAdapter)
            {
                hFWUAdapter = m_hBostonFWUAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BTROM == f_eAdapter)
            {
                hFWUAdapter = m_hBTROMFWUAdapter;
            }
            // This returns null when the adapter value matches none of the four adapters.
            if (null != hFWUAdapter)
            {
                return hFWUAdapter.getFWVersion(f_hStrDevicePath);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get the FW version of connected HS on the given adapter.
        /// </summary>
        public Dictionary<String, String> getFWVersion(FWUAdapter f_eAdapter)
        {
            FWUInterface.IFWUInterface hFWUAdapter = null;

            hFWUAdapter = null;
            if (FWUAdapter.FWU_ADAPTER_DRAGON == f_eAdapter)
            {
                hFWUAdapter = m_hDWAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_CAPRICORN == f_eAdapter)
            {
                hFWUAdapter = m_hCapricornAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BOSTON == f_eAdapter)
            {
                hFWUAdapter = m_hBostonFWUAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BTROM == f_eAdapter)
            {
                hFWUAdapter = m_hBTROMFWUAdapter;
            }
            // This returns null when the adapter value matches none of the four adapters.
            if (null != hFWUAdapter)
            {
                return hFWUAdapter.getFWVersion();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get PIN intimated from CVC managed.
        /// </summary>
        public byte[] getPIN(FWUAdapter f_eAdapter)
        {
            FWUInterface.IFWUInterface hFWUAdapter = null;

            hFWUAdapter = null;

            // Only Dragon provides a PIN. Every other adapter value returns null.
            if (FWUAdapter.FWU_ADAPTER_DRAGON == f_eAdapter)
            {
                hFWUAdapter = m_hDWAdapter;
            }

            if (null != hFWUAdapter)
            {
                return hFWUAdapter.getPIN();
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Initiate read FW version
        /// </summary>
        public bool initiateReadFWVersion(List<string> f_hlstDevicePaths, List<int> f_hListOfAdapters, bool f_bIsCalledFromManuallyCheckForUpdates)
        {
            bool boSuccess = false;
            bool boReadVersionInDW = true;
            bool boResultInDW = false;
            bool boResultInCap = false;
            bool boResultInBosn = false;
            bool boResultInBTROM = false;
            List<string> lstPath = null;
            int nIndex = 0;
            string strDevicePath = null;
        
            boResultInDW = false;
            boResultInCap = false;
            boResultInBosn = false;
            boResultInBTROM = false;

            // An empty or null path list, or an empty or null adapter list, returns false without
            // contacting any adapter.
            if ((null == f_hlstDevicePaths) ||
                (f_hlstDevicePaths.Count <= 0))
            {
                boSuccess = false;
            }
            else if ((null == f_hListOfAdapters) ||
                (f_hListOfAdapters.Count <= 0))
            {
                boSuccess = false;
            }
            else
            {
                if (null != m_hDWAdapter)
                {
                    if (!f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_DRAGON))
                    {
                        boResultInDW = false;
                    }
                    else if (boReadVersionInDW == f_bIsCalledFromManuallyCheckForUpdates)
                    {
                        boResultInDW = m_hDWAdapter.initiateReadFWVersionForMnuallyCheckForUpgrade(f_hlstDevicePaths);
                    }
                    else
                    {
                        boResultInDW = m_hDWAdapter.initiateReadFWVersion(f_hlstDevicePaths); 
                    }
                }

                if (null != m_hCapricornAdapter)
                {
                    if (!f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_CAPRICORN))
                    {
                        boResultInCap = false;
                    }

                    else
                    {

                        //Capricorn wants Device path in lower case only for comparison, so converting it only for capricorn
                        lstPath = new List<string>();
                        lstPath.Clear();
                        nIndex = 0;
                        foreach (string f_hPath in f_hlstDevicePaths)
                        {
                            strDevicePath = f_hPath;
                        
                            // f_hListOfAdapters is read by position, so it must list the adapter
                            // for each device path in the same order and have at least as many
                            // entries as there are paths. Only paths tagged as Capricorn are
                            // passed on, lowercased; the other adapters get the full, unchanged
                            // path list.
                            int iAdapter = f_hListOfAdapters[nIndex];
                            if ((int)FWUAdapter.FWU_ADAPTER_CAPRICORN == iAdapter)
                            {
                                lstPath.Add(strDevicePath.ToLower());
                            }
                            nIndex++;
                        }
                        
                        boResultInCap = m_hCapricornAdapter.initiateReadFWVersion(lstPath);
                    }
                }

                if (null != m_hBostonFWUAdapter)
                {
                    if (!f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_BOSTON))
                    {
                        boResultInBosn = false;
                    }
                    else
                    {
                        boResultInBosn = m_hBostonFWUAdapter.initiateReadFWVersion(f_hlstDevicePaths);
                    }
                }

                if (null != m_hBTROMFWUAdapter)
                {
                    if (!f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_BTROM))
                    {
                        boResultInBTROM = false;
                    }
                    else
                    {
                        boResultInBTROM = m_hBTROMFWUAdapter.initiateReadFWVersion(f_hlstDevicePaths);
                    }
                }

                // An adapter type missing from f_hListOfAdapters does not count as a success, so
                // the result is true only when at least one requested adapter reads successfully.
                if (false == (boResultInDW || boResultInCap || boResultInBosn || boResultInBTROM))
                {
                    boSuccess = false;
                }
                else
                {
                    boSuccess = true;
                }
            }
            return boSuccess;
        }

        /// <summary>
        /// Initiate read FW version
        /// </summary>
        public bool initiateReadFWVersion(List<string> f_hlstDevicePaths, List<int> f_hListOfAdapters)
        {
            bool boSuccess = false;
            bool boResultInDW = false;
            bool boResultInCap = false;
            bool boResultInBosn = false;
            bool boResultInBTROM = false;
            List<string> lstPath = null;
            int nIndex = 0;
            string strDevicePath = null;
            
            boResultInDW = false;
            boResultInCap = false;
            boResultInBosn = false;
            boResultInBTROM = false;

            // An empty or null path list, or an empty or null adapter list, returns false without
            // contacting any adapter.
            if ((null == f_hlstDevicePaths) ||
                (f_hlstDevicePaths.Count <= 0))
            {
                boSuccess = false;
            }
            else if ((null == f_hListOfAdapters) ||
                (f_hListOfAdapters.Count <= 0))
            {
                boSuccess = false;
            }
            else
            {
                if (null != m_hDWAdapter)
                {
                    if (false == f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_DRAGON))
                    {
                        boResultInDW = false;
                    }
                    else
                    {
                        boResultInDW = m_hDWAdapter.initiateReadFWVersion(f_hlstDevicePaths);
                    }
                }

                if (null != m_hCapricornAdapter)
                {

                    if (false == f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_CAPRICORN))
                    {
                        boResultInCap = false;
                    }
                    else
                    {
                        //Capricorn wants Device path in lower case only for comparison, so converting it only for capricorn
                        lstPath = new List<string>();
                        lstPath.Clear();
                        nIndex = 0;
                        foreach (string f_hPath in f_hlstDevicePaths)
                        {
                            strDevicePath = f_hPath;

                            // The same positional pairing applies here: paths and adapter ids must
                            // be parallel lists, and only the Capricorn-tagged paths are
                            // lowercased and passed on.
                            int iAdapter = f_hListOfAdapters[nIndex];
                            if ((int)FWUAdapter.FWU_ADAPTER_CAPRICORN == iAdapter)
                            {
                                lstPath.Add(strDevicePath.ToLower());
                            }
                            nIndex++;
                        }

                        boResultInCap = m_hCapricornAdapter.initiateReadFWVersion(lstPath);
                    }
                }

                if (null != m_hBostonFWUAdapter)
                {
                    if (false == f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_BOSTON))
                    {
                        boResultInBosn = false;
                    }
                    else
                    {
                        boResultInBosn = m_hBostonFWUAdapter.initiateReadFWVersion(f_hlstDevicePaths);
                    }
                }

                if (null != m_hBTROMFWUAdapter)
                {
                    if (false == f_hListOfAdapters.Contains((int)FWUAdapter.FWU_ADAPTER_BTROM))
                    {
                        boResultInBTROM = false;
                    }
                    else
                    {
                        boResultInBTROM = m_hBTROMFWUAdapter.initiateReadFWVersion(f_hlstDevicePaths);
                    }
                }

                // Adapters that are not requested do not count as succeeded here either, so only a
                // successful read on a requested adapter returns true.
                if (false == (boResultInDW || boResultInCap || boResultInBosn || boResultInBTROM))
                {
                    boSuccess = false;
                }
                else
                {
                    boSuccess = true;
                }
            }
            return boSuccess;
        }

        /// <summary>
        /// Enables read FW version functionality of all adapters
        /// </summary>
        public void enableReadFWVersion()
        {
            if (null != m_hDWAdapter)
            {
                m_hDWAdapter.enableReadFWVersion();
            }

            if (null != m_hCapricornAdapter)
            {
                m_hCapricornAdapter.enableReadFWVersion();
            }

            if (null != m_hBostonFWUAdapter)
            {
                m_hBostonFWUAdapter.enableReadFWVersion();
            }

            if (null != m_hBTROMFWUAdapter)
            {
                m_hBTROMFWUAdapter.enableReadFWVersion();
            }
        }

        /// <summary>
        /// Disables read FW version functionality of all adapters
        /// </summary>
        public void disableReadFWVersion()
        {
            if (null != m_hDWAdapter)
            {
                m_hDWAdapter.disableReadFWVersion();
            }

            if (null != m_hCapricornAdapter)
            {
                m_hCapricornAdapter.disableReadFWVersion();
            }

            if (null != m_hBostonFWUAdapter)
            {
                m_hBostonFWUAdapter.disableReadFWVersion();
            }


            if (null != m_hBTROMFWUAdapter)
            {
                m_hBTROMFWUAdapter.disableReadFWVersion();
            }
        }

        /// <summary>
        /// From this number of steps to execute FW part 2 can be retrieved
        /// for each HS.
        /// </summary>
        public int getNumOfFWUSteps(string f_hStrHsName, string f_hStrUSBPath)
        {
            IFWUInterface hAdapter = null;
            int nSteps = 0;

            hAdapter = getAdapterOfValidConfig(f_hStrHsName);
            // This returns 0 when no adapter matches the named headset's valid configuration.
            if (null != hAdapter)
            {
                nSteps = hAdapter.getNumOfFWUSteps(f_hStrUSBPath);
            }
            int nreturn = nSteps;
            return nreturn;
        }

        /// <summary>
        /// From this number of steps to execute FW part 2 can be retrieved
        /// for each HS.
        /// </summary>
        public int getNumOfFWUSteps()
        {
            IFWUInterface hAdapter = null;
            int nSteps = 0;

            hAdapter = getAdapterOfValidConfig();
            // This returns 0 when no adapter is resolved from the current valid configuration.
            if (null != hAdapter)
            {
                nSteps = hAdapter.getNumOfFWUSteps();
            }
            return nSteps;
        }

        /// <summary>
        /// To set the exact USB path of the DuoHilo
        /// </summary>
        public void retrieveUSBPathOfImmediateDevice(string f_hStrPath, FWUAdapter f_eAdapter)
        {
            // The adapter argument is not used. The path always goes to the Capricorn adapter.
            m_hCapricornAdapter.retrieveUSBPathOfImmediateDevice(f_hStrPath);
        }

        /// <summary>
        /// set the current adapter on which valid HS is connected
        /// </summary>
        public void setCurrentAdapter(FWUAdapter f_eFWUAdapter)
        {
            if (FWUAdapter.FWU_ADAPTER_DRAGON == f_eFWUAdapter)
            {
                m_hCurrentAdapter = m_hDWAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_CAPRICORN == f_eFWUAdapter)
            {
                m_hCurrentAdapter = m_hCapricornAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BOSTON == f_eFWUAdapter)
            {
                m_hCurrentAdapter = m_hBostonFWUAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BTROM == f_eFWUAdapter)
            {
                m_hCurrentAdapter = m_hBTROMFWUAdapter;
            }            
        }

        public void setLogManager(CLogManager f_hLogManager)
        {
            // A null log manager is ignored, so the one already set, if any, stays in use.
            if (null == f_hLogManager)
            {
                return;
            }
            m_hLogManager = f_hLogManager;
            // The data manager gets the same log manager, so both write to one log.
            m_hFWUDataMgr.setLogManager(f_hLogManager);
        }

        /// <summary>
        /// On FWU process start gets the input on what to be updated.
        /// If part 2 is enabled then this API is initiated with TRUE else
        /// FALSE
        /// </summary>
        public void setFWUMode(bool f_boFWPart2Update)
        {
            // This flag is used in two places: start reads it to decide on a normal update, and
            // only the Dragon adapter is told about it directly.
            m_boSimpleUpdateMode = f_boFWPart2Update;            
            m_hDWAdapter.setSimpleModeFlag(m_boSimpleUpdateMode);
        }

        /// <summary>
        /// On FWU process start gets the input on what to be updated.
        /// If RD flag is true then adapters are reset to notify start of RD FW update
        /// </summary>
        public void setRDMode(bool f_boRDModeState)
        {
            // The RD state is pushed to all four adapters at once, so they must all exist when
            // this is called.
            m_boRDModeState = f_boRDModeState;
            Boolean boRDMode = f_boRDModeState;

            m_hCapricornAdapter.setRDModeValue(boRDMode);
            m_hDWAdapter.setRDModeValue(boRDMode);
            m_hBostonFWUAdapter.setRDModeValue(boRDMode);
            m_hBTROMFWUAdapter.setRDModeValue(boRDMode);
        }

         /// <summary>
        /// FWU module informs about availablilty of FW files in RD.
        /// This API has to be initiated prior to update setting, so that
        /// we can ignore retrieving FW files in RD
        /// </summary>
        public void setFWFileExistInRD(bool f_boHSFile, bool f_boBSFile)
        {
            // Only the Dragon adapter is told whether the headset and base files already exist.
            m_hDWAdapter.setFWFileExistInRD(f_boHSFile, f_boBSFile);
        }

        /// <summary>
        /// Upon connection to DW device, confirms if the device is paired
        /// The DW adapter will be the current adapter when the API is called
        /// </summary>        
        public bool checkIfHeadsetPaired()
        {
            bool bRetVal = false;

            // The Dragon adapter is asked directly, whichever adapter is current.
            bRetVal = m_hDWAdapter.checkIfHeadsetPaired();

            return bRetVal;
        }
        /// <summary>
        /// To set the pairing status to capricorn adapter before FW upgrade
        /// </summary>
        public void setPairedHsUpgrade(Boolean f_bPairedHsUpgrade)
        {
            // Only the Capricorn adapter takes the pairing status.
            m_hCapricornAdapter.setPairedHsUpgrade(f_bPairedHsUpgrade);
        }

        #endregion API calls

        #region Utility Internal functions
        /// <summary>
        /// get the data that needs to be displayed in UI
        /// </summary>
        public Dictionary<String, Object> getConfigData(FWUConfigType f_eConfigType)
        {
            Dictionary<String, Object> hlstUpdatedFWUConfigValue = null;

            hlstUpdatedFWUConfigValue = new Dictionary<String, Object>();
            // An invalid config type returns an empty dictionary, never null, so callers can read
            // it without a null check.
            if (FWUConfigType.FWU_CONFIG_INVALID != f_eConfigType) 
            { 
                CFWUUIDisplayUtilities.prepareDataToShowThisConfig(m_hFWUDataMgr, f_eConfigType, ref hlstUpdatedFWUConfigValue);
            }
            return hlstUpdatedFWUConfigValue;
        }

        public void writeToConfig(FWUConfigType f_eConfigType, IDictionary<String, Object> f_hlstFWUChanges)
        {
            m_hFWUDataMgr.writeToConfig(f_eConfigType, f_hlstFWUChanges);
        }

        /// <summary>
        /// Get the config settings based on config type
        /// </summary>
        public CFWUConfiguration getConfigSettings(FWUConfigType f_eConfigType, String f_hStrHsName)
        {
            CFWUConfiguration hFWUConfig = null;
            hFWUConfig = null;
            if (FWUConfigType.FWU_CONFIG_DEFAULT == f_eConfigType)
            {
                hFWUConfig = m_hFWUDataMgr.m_hDefaultConfig;
            }
            else if (FWUConfigType.FWU_CONFIG_UNKNOWN == f_eConfigType)
            {
                hFWUConfig = m_hFWUDataMgr.m_hUnknownConfig;
            }
            else if ((FWUConfigType.FWU_CONFIG_VALID == f_eConfigType)
                && (m_hFWUDataMgr.m_hValidConfigDictionary.ContainsKey(f_hStrHsName)))
            {
                hFWUConfig = m_hFWUDataMgr.m_hValidConfigDictionary[f_hStrHsName];
            }

            return hFWUConfig;
        }

        /// <summary>
        /// Get the config settings based on config type
        /// </summary>
        public CFWUConfiguration getConfigSettings(FWUConfigType f_eConfigType)
        {
            CFWUConfiguration hFWUConfig = null;
            hFWUConfig = null;
            if (FWUConfigType.FWU_CONFIG_DEFAULT == f_eConfigType)
            {
                hFWUConfig = m_hFWUDataMgr.m_hDefaultConfig;
            }
            else if (FWUConfigType.FWU_CONFIG_UNKNOWN == f_eConfigType)
            {
                hFWUConfig = m_hFWUDataMgr.m_hUnknownConfig;
            }
            else if (FWUConfigType.FWU_CONFIG_VALID == f_eConfigType)
            {
                hFWUConfig = m_hFWUDataMgr.m_hValidConfig;
            }

            return hFWUConfig;
        }

        /// <summary>
        /// Read Configuration. file.
        /// </summary>
        public bool readConfig(string f_hStrConfigFileName)
        {
            return m_hFWUDataMgr.readConfig(f_hStrConfigFileName);
        }

        /// <summary>
        /// Get product config on the connected HS
        /// </summary>
        /// <param name="f_hProductConfig">returns the product config information</param>
        /// <returns>true if the product config is retrieved successfully</returns>
        public bool getProductConfig(ref IDictionary<string, string> f_hProductConfig)
        {
            // The result stays false when no adapter is resolved from the valid configuration.
            IFWUInterface hAdapter = null;
            bool boRetVal = false;

            hAdapter = getAdapterOfValidConfig();
            if (null != hAdapter)
            {
                boRetVal = hAdapter.getProductConfigurn(ref f_hProductConfig);
            }
            return boRetVal;
        }

        /// <summary>
        /// Modifies GAP code on the current valid "HS config".
        /// To select the HS use setCurrentAdapter or on validHSDetected notification.
        /// NOTE: CALL THIS FN ONLY IF VALIDITY OF HS IS CONFIRMED!!!!!
        /// </summary>
        /// <param name="f_hStrNewGAPCode">GAP code to stamped (Eg: 1-FF-03)</param>
        public bool modifyGAPCode(string f_hStrNewGAPCode)
        {
            IDictionary<String, String> hlstUpdateFWFeatureElements = null;
            IFWUInterface hAdapter = null;

            hlstUpdateFWFeatureElements = null;
            // The adapter comes from the current valid configuration, so a valid headset must
            // already be confirmed, as the note above says.
            hAdapter = getAdapterOfValidConfig();
            // The adapter receives the current update and feature elements along with the new
            // code.
            hlstUpdateFWFeatureElements = m_hFWUDataMgr.getUpdateFWAndFeatureElements();
            return hAdapter.modifyGAPCode(hlstUpdateFWFeatureElements, f_hStrNewGAPCode);
        }

        /// <summary>
        /// Modifies GAP code on the current valid "HS config" with default GAP code.
        /// To select the HS use setCurrentAdapter or on validHSDetected notification.
        /// NOTE: CALL THIS FN ONLY IF VALIDITY OF HS IS CONFIRMED!!!!!
        /// </summary>
        public bool restoreDefaultGAPCode()
        {
            // This resets the code to FWU_DEFAULT_GAP_CODE through the same path as modifyGAPCode,
            // so the same precondition applies.
            bool boRetVal = modifyGAPCode(CFWUpdateStrings.FWU_DEFAULT_GAP_CODE);
            return boRetVal;
        }

        public bool stopUsingFile(DownloadFileType f_eFileType)
        {
            IFWUInterface hAdapter = null;
            // Only the Capricorn and BTROM file types select an adapter. If the chosen adapter is
            // missing, the method logs it and returns false.
            if (DownloadFileType.FW_FILE_CAP == f_eFileType)
            {
                hAdapter = m_hCapricornAdapter;
                if (null == hAdapter)
                {
                    writeToLog("FWUModule::CFWUManager::stopUsingFile"
                   , "Capricorn Adapter is invalid");
                    return false;
                }
            }
            else if (DownloadFileType.FW_FILE_BTROM == f_eFileType)
            {
                hAdapter = m_hBTROMFWUAdapter;
                if (null == hAdapter)
                {
                    writeToLog("FWUModule::CFWUManager::stopUsingFile"
                    , "BTROM Adapter is invalid");
                    return false;
                }
            }

            hAdapter.stopUsingFile(f_eFileType);
            return true;
        }

        public bool startUsingFile(DownloadFileType f_eFileType)
        {
            IFWUInterface hAdapter = null;
            // Only the Capricorn and BTROM file types select an adapter. If the chosen adapter is
            // missing, the method logs it and returns false.
            if (DownloadFileType.FW_FILE_CAP == f_eFileType)
            {
                hAdapter = m_hCapricornAdapter;
                if (null == hAdapter)
                {
                     writeToLog("FWUModule::CFWUManager::startUsingFile"
                    , "Capricorn Adapter is invalid");
                    return false;
                }
            }
            else if (DownloadFileType.FW_FILE_BTROM == f_eFileType)
            {
                hAdapter = m_hBTROMFWUAdapter;
                if (null == hAdapter)
                {
                    writeToLog("FWUModule::CFWUManager::startUsingFile"
                    , "BTROM Adapter is invalid");
                    return false;
                }
            }
            hAdapter.startUsingFile(f_eFileType);
            return true;
        }

        /// <summary>
        /// This API is intended to enable or disable headset ping process.
        /// This API internally calls the ping process of the given adapter.
        /// Once this API is called with available adapter, it will return
        /// after each ping attempt.
        /// </summary>
        public bool pingHeadsetForFirmwareVersion(List<string> f_hlstDevicePaths, int f_nAdapter, List<int> f_hListOfAdapters)
        {
            bool boResult;
            List<string> lstPath = null;
            int nIndex = 0;
            string strDevicePath = null;

            boResult = false;
            // An adapter id that matches no case, or an adapter that is not created, leaves the
            // result false.
            switch (f_nAdapter)
            {
                case (int)FWUAdapter.FWU_ADAPTER_DRAGON:
                    if (null != m_hDWAdapter)
                    {
                        boResult = m_hDWAdapter.pingHeadsetForFirmwareVersion(f_hlstDevicePaths);
                    }
                    break;
                case (int)FWUAdapter.FWU_ADAPTER_CAPRICORN:
                    if (null != m_hCapricornAdapter)
                    {

                        //Capricorn wants Device path in lower case only for comparison, so converting it only for capricorn
                        lstPath = new List<string>();
                        lstPath.Clear();
                        nIndex = 0;
                        foreach (string f_hPath in f_hlstDevicePaths)
                        {
                            strDevicePath = f_hPath;

                            // f_hListOfAdapters must line up with f_hlstDevicePaths index by
                            // index. Only the Capricorn-tagged paths, lowercased, reach the
                            // Capricorn ping.
                            int iAdapter = f_hListOfAdapters[nIndex];
                            if ((int)FWUAdapter.FWU_ADAPTER_CAPRICORN == iAdapter)
                            {
                                lstPath.Add(strDevicePath.ToLower());
                            }
                            nIndex++;
                        }

                        boResult = m_hCapricornAdapter.pingHeadsetForFirmwareVersion(lstPath);
                    }
                    break;
                case (int)FWUAdapter.FWU_ADAPTER_BOSTON:
                    if (null != m_hBostonFWUAdapter)
                    {
                        boResult = m_hBostonFWUAdapter.pingHeadsetForFirmwareVersion(f_hlstDevicePaths);
                    }
                    break;

                case (int)FWUAdapter.FWU_ADAPTER_BTROM:
                    if (null != m_hBTROMFWUAdapter)
                    {
                        boResult = m_hBTROMFWUAdapter.pingHeadsetForFirmwareVersion(f_hlstDevicePaths);
                    }
                    break;
            }
            return boResult;
        }

        /// <summary>
        /// Stops the disconnect detection mechanism for given adapter/
        /// </summary>
        public bool stopPingingThisAdapterForFirmwareVersion(int f_nAdapter)
        {
            bool boReturn;

            boReturn = true;

            // Only Capricorn has a stop-ping call. Any other adapter id returns true without doing
            // anything.
            if ((int)FWUAdapter.FWU_ADAPTER_CAPRICORN == f_nAdapter)
            {
                if (null != m_hCapricornAdapter)
                {
                    boReturn = m_hCapricornAdapter.stopPingingMeForFirmwareVersion();
                }
            }

            return boReturn;
        }

        /// <summary>
        /// Validate FW update related files
        /// </summary>
        public FWUUpdateErrors validateFWUFiles(string f_hStrDirectory)
        {
            IFWUInterface hFWUAdapter = null;
            CFWUConfiguration hFWUConfig = null;
            FWUUpdateErrors eRetVal = FWUUpdateErrors.ERROR_GENERAL;
            IDictionary<String, String> hlstUpdateFWFeatureElements = null;
            hFWUAdapter = null;

            // The checks run in this order, and each one returns ERROR_INVALID_PARAM: an empty
            // path, then a missing folder, then a missing data manager.
            if (string.IsNullOrEmpty(f_hStrDirectory))
            {
                writeToLog("FWUModule::CFWUManager::validateFWUFiles", "End as no directory specified");
                return FWUUpdateErrors.ERROR_INVALID_PARAM;
            }
            else if (!Directory.Exists(f_hStrDirectory))
            {
                writeToLog("FWUModule::CFWUManager::validateFWUFiles", "End as directory doesnt exist");
                return FWUUpdateErrors.ERROR_INVALID_PARAM;
            }
            else if (null == m_hFWUDataMgr)
            {
                writeToLog("FWUModule::CFWUManager::validateFWUFiles", "End as FW data manager not valid");
                return FWUUpdateErrors.ERROR_INVALID_PARAM;
            }

            //Get the config from FW manager
            hFWUConfig = getConfigSettings(FWUConfigType.FWU_CONFIG_VALID);
            if (null == hFWUConfig)
            {
                writeToLog("FWUModule::CFWUManager::validateFWUFiles", "End as no valid config is null");
                return FWUUpdateErrors.ERROR_INVALID_PARAM;
            }


            //Check which adapter it is
            hFWUAdapter = null;
            if (FWUAdapter.FWU_ADAPTER_DRAGON == hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hDWAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_CAPRICORN == hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hCapricornAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BOSTON == hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hBostonFWUAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BTROM == hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hBTROMFWUAdapter;
            }

            //Get update "FW Feature" data from ini file.
            //This already holds latest downloaded file name paths
            hlstUpdateFWFeatureElements = m_hFWUDataMgr.getUpdateFWAndFeatureElements();
            
            //Over write download directory path
            hlstUpdateFWFeatureElements[CFWUpdateStrings.FWU_DIRECTORY] = f_hStrDirectory;

            eRetVal = hFWUAdapter.isValidUpgradeFileAvailable(hlstUpdateFWFeatureElements);

            return eRetVal;
        }

        public void setCanDowngrade(bool f_boDowngradeAccess)
        {
            //Dragon
            if (null != m_hDWAdapter)
            {
                m_hDWAdapter.setCanDowngrade(f_boDowngradeAccess);
            }

            //Capricorn
            if (null != m_hCapricornAdapter)
            {
                m_hCapricornAdapter.setCanDowngrade(f_boDowngradeAccess);
            }

             //Boston
            if (null != m_hBostonFWUAdapter)
            {
                m_hBostonFWUAdapter.setCanDowngrade(f_boDowngradeAccess);
            }

             //BTROM
            if (null != m_hBTROMFWUAdapter)
            {
                m_hBTROMFWUAdapter.setCanDowngrade(f_boDowngradeAccess);
            }
        }

        public bool isBTROMDevice(string f_hStrDevicePath)
        {
            // An empty path returns false without asking the BTROM adapter.
            if (string.IsNullOrEmpty(f_hStrDevicePath) || m_hBTROMFWUAdapter == null)
            {
                return false;
            }
            
             return m_hBTROMFWUAdapter.isBTROMDevice(f_hStrDevicePath);
        }

        public String getPathOfDevice()
        {
            // The path is read from the BTROM adapter only, whatever adapter is current.
            String strPath = m_hBTROMFWUAdapter.getPathOfDevice();
            return strPath;
        }

        public String getNameOfDevice()
        {
            // The name is read from the BTROM adapter only.
            String strName = m_hBTROMFWUAdapter.getNameOfDevice();
            return strName;
        }

        public String getNameOfHeadset()
        {
            // The headset name is read from the BTROM adapter only.
            String strName = m_hBTROMFWUAdapter.getNameOfHeadset();
            return strName;
        }

        /// <summary>
        /// Enable/Disable Force Upgrade mode.
        /// </summary>
        public void setForcedUpgradeMode(bool f_boForcedUpgrade)
        {
            // This flag is only read by start, so it must be set before the update begins.
            m_boForcedUpgradeMode = f_boForcedUpgrade;
        }
        #endregion Utility Internal functions

        #region Internal functions
        /// <summary>
        /// Reads the default and the unknown configuration from the product config folder; valid
        /// configurations are read per headset when it is connected.
        /// </summary>
        public void initializeFWUConfig()
        {
            string hStrConfigPath = BelmeTro.CCommonUtilities.getFWUConfigFilesPath();

            if (!readConfig(string.Format("{0}\\{1}", hStrConfigPath, TortaDex.CPeltezaStrings.FIRMWARE_DEFAULT_CONFIG_FILE_NAME)))
            {
                writeToLog("FWUModule::CFWUManager::initializeFWUConfig", "Default config not read from " + hStrConfigPath);
            }
            if (!readConfig(string.Format("{0}\\{1}", hStrConfigPath, TortaDex.CPeltezaStrings.FIRMWARE_UNKNOWN_CONFIG_FILE_NAME)))
            {
                writeToLog("FWUModule::CFWUManager::initializeFWUConfig", "Unknown config not read from " + hStrConfigPath);
            }
        }

        /// <summary>
        /// The adapter named by the valid configuration read last, or null when there is none.
        /// </summary>
        private IFWUInterface getAdapterOfValidConfig()
        {
            return getAdapterOfThisConfig(getConfigSettings(FWUConfigType.FWU_CONFIG_VALID));
        }

        /// <summary>
        /// The adapter named by the valid configuration of this headset model, or null.
        /// </summary>
        private IFWUInterface getAdapterOfValidConfig(string f_hStrHsName)
        {
            return getAdapterOfThisConfig(getConfigSettings(FWUConfigType.FWU_CONFIG_VALID, f_hStrHsName));
        }

        private IFWUInterface getAdapterOfThisConfig(CFWUConfiguration f_hFWUConfig)
        {
            IFWUInterface hFWUAdapter = null;

            if (null == f_hFWUConfig)
            {
                return null;
            }
            if (FWUAdapter.FWU_ADAPTER_DRAGON == f_hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hDWAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_CAPRICORN == f_hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hCapricornAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BOSTON == f_hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hBostonFWUAdapter;
            }
            else if (FWUAdapter.FWU_ADAPTER_BTROM == f_hFWUConfig.m_eAdapter)
            {
                hFWUAdapter = m_hBTROMFWUAdapter;
            }
            return hFWUAdapter;
        }

        /// <summary>
        /// Writes the given message to the log, if a log manager is set
        /// </summary>
        private void writeToLog(String f_hStrSource, String f_hMessage)
        {
            // Without a log manager, messages are dropped silently, so logging never fails a call.
            if (null == m_hLogManager)
            {
                return;
            }
            // Messages are written as "source message", joined by a single space, at information
            // level.
            String strMsg = String.Format("{0} {1}", f_hStrSource, f_hMessage);
            m_hLogManager.writeLog(LogTypes.LOG_MSG_INFORMATION, strMsg);
        }
       
        #endregion Internal functions

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_boDisposing)
        {
            // Adapters are released only on the explicit Dispose path; a call with false does
            // nothing.
            if (f_boDisposing)
            {
                releaseAdapters();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // The adapters are already released at this point, so finalization is suppressed.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
