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
