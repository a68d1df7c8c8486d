using System;
using System.Collections.Generic;
using System.Linq;

namespace BelmeTro
{
    // This class represents the data saved in the persistent data store
    // This will be default for first time usage for the APP
    public partial class CPDSData : IDisposable
    {
        /// <summary>
        /// Fields are public and have no property logic, so anything written here goes straight
        /// into the settings file written by CDataManager.createDefaultXmlFile.
        /// </summary>
        public string m_hStrLanguage;
        public bool m_boAppLaunchAtStartup;
        public bool m_boDisplayFWUModeOptions;
        public bool m_boAllowTechnicalDowngrade;
        public int m_nDownloadTimeout;
        public List<string> m_hlstStrVIDSupportedHS;
        public bool m_boRDMode;
        public int m_nTimeout_Read_DWO_FWVersion;
        public int m_nTimeout_FWBinDownload_DWO;
        public int m_nTimeout_FWBinDownload_Capricorn;
        public int m_nTimeout_FWBinDownload_Conexant;
        public int m_nTimeout_FWBinDownload_Rio3;
        public int m_nTimeOut_FWUpgrade_DWO;
        public int m_nTimeOut_FWUpgrade_Capricorn;
        public int m_nTimeOut_FWUpgrade_Conexant;
        public int m_nTimeOut_FWUpgrade_Rio3;        
        public int m_nTimeout_Read_DWO_FW_Version_After_This_Time;
        public string m_hStrPDSFileVersion;
        // Indicates whether the Log reports should be generated in cloud or not
        public bool m_boLogReportsInCloud;
        /// <summary>
        /// The VID list is created before assignDefaultValues runs, so that call and the XML writer
        /// can read its Count without a null check.
        /// </summary>
        public CPDSData()
        {
            m_hStrLanguage = "";
            m_hlstStrVIDSupportedHS = new List<string>();
            assignDefaultValues();
        }

        /// <summary>
        /// The values used until the settings file is read and written into a new one. The download
        /// timeout is kept in milliseconds, the other timeouts as the settings file gives them.
        /// </summary>
        public void assignDefaultValues()
        {
            m_hStrLanguage = SylaZo.CPDSDataStrings.DEFAULTSTRING_LANGUAGE;
            m_boAppLaunchAtStartup = Convert.ToBoolean(SylaZo.CPDSDataStrings.DEFAULTSTRING_STARTUP_OPTION);
            m_boDisplayFWUModeOptions = (SylaZo.CPDSDataStrings.VALUESTRING_DISPLAY_FWU_MODE_OPTIONS == SylaZo.CPDSDataStrings.DEFAULTSTRING_FWU_MODE_DISPLAY);
            m_boAllowTechnicalDowngrade = (SylaZo.CPDSDataStrings.VALUESTRING_ALLOW_DOWNGRADE == SylaZo.CPDSDataStrings.DEFAULTSTRING_TECHNICAL_DOWNGRADE);
            m_nDownloadTimeout = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTSTRING_UPDATE_DOWNLOAD_TIMEOUT) * 60 * 1000;
            m_hlstStrVIDSupportedHS.Clear();
            m_hlstStrVIDSupportedHS.Add(SylaZo.CPDSDataStrings.VALUESTRING_PELTEZA_HS_VID);
            m_boRDMode = Convert.ToBoolean(SylaZo.CPDSDataStrings.DEFAULTSTRING_RD_OPTION);
            m_nTimeout_Read_DWO_FWVersion = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_READ_DWO_FW_Version);
            m_nTimeout_FWBinDownload_DWO = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_DWO);
            m_nTimeout_FWBinDownload_Capricorn = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CAPRICORN);
            m_nTimeout_FWBinDownload_Conexant = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CONEXANT);
            m_nTimeout_FWBinDownload_Rio3 = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_RIO3);
            m_nTimeOut_FWUpgrade_DWO = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_DWO);
            m_nTimeOut_FWUpgrade_Capricorn = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_CAPRICORN);
            m_nTimeOut_FWUpgrade_Conexant = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_CONEXANT);
            m_nTimeOut_FWUpgrade_Rio3 = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_RIO3);
            m_nTimeout_Read_DWO_FW_Version_After_This_Time = Convert.ToInt32(SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_Read_DWO_FW_Version_After_This_Time);
            m_hStrPDSFileVersion = string.Empty;
            m_boLogReportsInCloud = (0 == string.Compare("yes", SylaZo.CPDSDataStrings.DEFAULT_VALUE_LOG_REPORTS_IN_CLOUD, true));
        }

        /// <summary>
        /// Only the language reference is cleared. The VID list and the value fields keep their
        /// contents after Dispose.
        /// </summary>
        private void releaseResources()
        {
            if (null != m_hStrLanguage)
            {
                m_hStrLanguage = null;
            }
        }
        /// <summary>
        /// Maps the space-separated install tokens by position: 0 is language, 1 is show FWU
        /// options, 2 is allow downgrade, 3 is startup. A null or empty list leaves every field
        /// unchanged. Any other list must hold at least four entries, because indexes 0 to 3 are
        /// read without a count check.
        /// </summary>
        public void assignValuesAccordingToConfig(List<string> f_hlstHSUConfig)
        {
            if (null == f_hlstHSUConfig || 0 >= f_hlstHSUConfig.Count)
            {
                return;
            }

            // Decide on displaying the FWU mode options
            if (0 == string.Compare(SylaZo.CInstallnStrings.SHOWFWUOPTIONS_CONSTANT_YES, f_hlstHSUConfig[1]))
            {
                this.m_boDisplayFWUModeOptions = true;
            }
            else
            {
                this.m_boDisplayFWUModeOptions = false;
            }
            // Decide on Allow Extended Technical Downgrade
            if (0 == string.Compare(SylaZo.CInstallnStrings.ALLOWDOWNGRADE_CONSTANT_YES, f_hlstHSUConfig[2]))
            {
                this.m_boAllowTechnicalDowngrade = true;
            }
            else
            {
                this.m_boAllowTechnicalDowngrade = false;
            }
            // Decide on the Application Startup
            if (0 == string.Compare(SylaZo.CInstallnStrings.APPLICNSTART_CONSTANT_MANUAL, f_hlstHSUConfig[3]))
            {
                this.m_boAppLaunchAtStartup = false;
            }
            else
            {
                this.m_boAppLaunchAtStartup = true;
            }
            // Decide on the language...
            if (0 == string.Compare(SylaZo.CInstallnStrings.LANGUAGE_CONSTANT_DANISH, f_hlstHSUConfig[0]))
            {
                this.m_hStrLanguage = SylaZo.CLanguages.DANISH_LANGUAGE;
            }
            else if (0 == string.Compare(SylaZo.CInstallnStrings.LANGUAGE_CONSTANT_DUTCH, f_hlstHSUConfig[0]))
            {
                this.m_hStrLanguage = SylaZo.CLanguages.DUTCH_LANGUAGE;
            }
            else if (0 == string.Compare(SylaZo.CInstallnStrings.LANGUAGE_CONSTANT_FRENCH, f_hlstHSUConfig[0]))
            {
                this.m_hStrLanguage = SylaZo.CLanguages.FRENCH_LANGUAGE;
            }
            else if (0 == string.Compare(SylaZo.CInstallnStrings.LANGUAGE_CONSTANT_GERMAN, f_hlstHSUConfig[0]))
            {
                this.m_hStrLanguage = SylaZo.CLanguages.GERMAN_LANGUAGE;
            }
            else if (0 == string.Compare(SylaZo.CInstallnStrings.LANGUAGE_CONSTANT_ITALIAN, f_hlstHSUConfig[0]))
            {
                this.m_hStrLanguage = SylaZo.CLanguages.ITALIAN_LANGUAGE;
            }
            else if (0 == string.Compare(SylaZo.CInstallnStrings.LANGUAGE_CONSTANT_SPANISH, f_hlstHSUConfig[0]))
            {
                this.m_hStrLanguage = SylaZo.CLanguages.SPANISH_LANGUAGE;
            }
            else if (0 == string.Compare(SylaZo.CInstallnStrings.LANGUAGE_CONSTANT_SWEDISH, f_hlstHSUConfig[0]))
            {
                this.m_hStrLanguage = SylaZo.CLanguages.SWEDISH_LANGUAGE;
            }
            else
            {
                this.m_hStrLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
            }
            // Done
        }
        protected virtual void Dispose(bool f_boReleaseAll)
        {
            // Dispose all managed and unmanaged resources
            if(f_boReleaseAll)
            {
                // Release all the managed code here..
                releaseResources();
            }
        }
        #region IDisposable Members
        public void Dispose()
        {
            // Dispose all the resources...
            this.Dispose(true);
            // Take this object off the Finalization queue
            GC.SuppressFinalize(this);
        }
        #endregion
    }
    // This class represents the data that are present in the app.config
    public class CAppConfigData : IDisposable
    {
        public string m_hStrUpdateURL;
        public string m_hStrInstallnLang;
        public bool m_boDisplayFWUModeOptions;
        // flag to indicate whether additional configurations done or not
        public bool m_boConfigSet;
        // Indicates if the values are already read or not..
        // Once the values are read from app.config then this flag must be set
        public bool m_boValuesRead;
        public CAppConfigData()
        {
            m_hStrUpdateURL = string.Empty;
            m_hStrInstallnLang = string.Empty;
            m_boDisplayFWUModeOptions = false;
            m_boConfigSet = false;
            m_boValuesRead = false;
        }
        /// <summary>
        /// Reads the enterprise installation options (EnterpriseInstall\DeviceUpdateOptions.xml
        /// under the common application data folder): update URL, installation language and FWU
        /// mode options. A missing file leaves the defaults and m_boConfigSet false.
        /// </summary>
        public void readConfigFile()
        {
            string hStrFilePath = CCommonUtilities.getAppConfigurationFilePath() + TortaDex.CPeltezaStrings.SDFU_CONFIGURATION_FILE_NAME;
            if (System.IO.File.Exists(hStrFilePath))
            {
                m_hStrUpdateURL = CCommonUtilities.readConfigFile(hStrFilePath, ZalveLin.CFeatureStrings.FEATURE_STRING_UPDATE_URL);
                m_hStrInstallnLang = CCommonUtilities.readConfigFile(hStrFilePath, ZalveLin.CFeatureStrings.FEATURE_STRING_LANGUAGE);
                m_boDisplayFWUModeOptions = (0 == string.Compare(ZalveLin.CFeatureStrings.FEATURE_STRING_SUPPORTED,
                    CCommonUtilities.readConfigFile(hStrFilePath, ZalveLin.CFeatureStrings.FEATURE_STRING_DISPLAY_FWU_MODE_OPTIONS), true));
                m_boConfigSet = true;
            }
            m_boValuesRead = true;
        }

        /// <summary>
        /// After Dispose both strings are null, not empty, so a reader that expects the empty
        /// values set by the constructor would see null.
        /// </summary>
        private void releaseResources()
        {
            if (null != m_hStrUpdateURL)
            {
                m_hStrUpdateURL = null;
            }
            if (null != m_hStrInstallnLang)
            {
                m_hStrInstallnLang = null;
            }
        }
        protected virtual void Dispose(bool f_boReleaseAll)
        {
            // Dispose all managed and unmanaged resources
            if (f_boReleaseAll)
            {
                // Release all the managed code here..
                releaseResources();
            }
        }
        #region IDisposable Members
        public void Dispose()
        {
            // Dispose all the resources...
            this.Dispose(true);
            // Take this object off the Finalization queue
            GC.SuppressFinalize(this);
        }
        #endregion
    }
} // End namespace...
