/*
 * Loads, creates and updates the application's XML settings file and keeps its values in one
 * shared CPDSData object. getInstance hands out a single CDataManager, and read must run before
 * m_hPDSData holds values from the file. read checks that the file exists, fills the data with
 * readPDSFile and tests the result with checkIfAllValuesRead. When needed it rebuilds the file
 * with createDefaultXmlFile, seeded from a registry install string through
 * getDefaultConfiguration, then merges newer option values through
 * modifyPDSFileAccordingToFUOptions and write. Every read and write reloads the whole file from
 * disk, and failures in file or registry access are logged and swallowed, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using RalteRia;
using System.Xml.Serialization;
using BelmeTro;

namespace BelmeTro
{
    // Class that represents and manages access to data...
    partial class CDataManager : IDisposable
    {
        // Class variables
        public CLogManager m_hLogManager;

        // Global data structure that represents PDS
        public CPDSData m_hPDSData;

        // Global data structure that represents configurables defined in app.config.
        public CAppConfigData m_hAppConfigData;
        /// <summary>
        /// Set to true only by createDefaultXmlFile and never cleared afterwards, so it stays true
        /// for the rest of the process once a file has been written.
        /// </summary>
        public bool m_boNewPDSCreated;

        //SingleTone object
        private static CDataManager m_hActiveInstance;

        // pds file path
        private string m_hStrFilePath;

        /// <summary>
        /// Becomes true at the end of read, even when the rebuild or merge steps inside it logged
        /// failures.
        /// </summary>
        private bool m_boValuesRead;

        /// <summary>
        /// Disposes the shared settings object and drops the reference. getInstance keeps returning
        /// this same instance after Dispose, with m_hPDSData then null.
        /// </summary>
        private void releaseResources()
        {
            // The null check makes a second Dispose call do nothing.
            if (null != m_hPDSData)
            {
                m_hPDSData.Dispose();
                m_hPDSData = null;
            }
        }

        // single Tone implementation...
        public static CDataManager getInstance()
        {
            // The instance is created on the first call and reused by every later call; nothing
            // here resets the static field.
            if (null == m_hActiveInstance)
            {
                // Create the new object...
                m_hActiveInstance = new CDataManager();
            }
            return m_hActiveInstance;
        }

        /// <summary>
        /// The settings file is PDS\BelmeTro.dat in the configurables folder; nothing is read
        /// until read is called.
        /// </summary>
        private CDataManager()
        {
            m_hLogManager = new CLogManager("DataManager");
            m_hPDSData = new CPDSData();
            m_hAppConfigData = new CAppConfigData();
            // The path is built with a literal backslash between the folder and the file name.
            m_hStrFilePath = string.Format("{0}\\{1}", CCommonUtilities.getPDSFolder(), SylaZo.CAppStrings.PDSFILENAME);
            m_boNewPDSCreated = false;
            m_boValuesRead = false;
        }

        /// <summary>
        /// Fills m_hPDSData from the settings file. A missing file, or one lacking any of the
        /// checked values, is written anew (from the defaults and the install configuration);
        /// then newer options from sdfu_fu_options.xml are merged in and read.
        /// </summary>
        public void read()
        {
            // The || short-circuits, so when the file is missing readPDSFile is not run first.
            // When the file exists, readPDSFile has already copied every valid value into
            // m_hPDSData, so those values, for example RD mode and the VID list, are carried into
            // the rebuilt file unless the install configuration replaces them.
            if (!File.Exists(m_hStrFilePath) || !checkIfAllValuesRead(readPDSFile()))
            {
                logMessage("BelmeTro::CDataManager::read", "Writing a new settings file " + m_hStrFilePath);
                // CreateDirectory does nothing when the folder already exists, so this is harmless
                // on a rebuild of an existing file.
                Directory.CreateDirectory(CCommonUtilities.getPDSFolder());
                createDefaultXmlFile();
                // The returned list is ignored here; the call only loads the freshly written
                // values into m_hPDSData.
                readPDSFile();
            }
            // The merge runs on every read, and it needs the settings file to exist, which the
            // block above guarantees.
            if (modifyPDSFileAccordingToFUOptions())
            {
                // A second load is needed because write changes only the file, not m_hPDSData.
                readPDSFile();
            }
            m_boValuesRead = true;
        }

        /// <summary>
        /// Convert.ToString gives "True" or "False". The start-up and RD tags are read back
        /// case-insensitively against "true", so they accept this form.
        /// </summary>
        public void write(string f_hStrXMLTag, bool f_boValue)
        {
            write(f_hStrXMLTag, Convert.ToString(f_boValue));
        }

        /// <summary>
        /// Sets the element's text in the settings file, adding the element under the root when it
        /// is missing; the file is created first if it does not exist.
        /// </summary>
        public void write(string f_hStrXMLTag, string f_hStrValue)
        {
            // Serializes writes through this instance. Each call loads and saves the whole file,
            // so concurrent writes could otherwise overwrite each other.
            lock (this)
            {
                try
                {
                    if (!File.Exists(m_hStrFilePath))
                    {
                        // read creates the missing file and then runs the options merge, which
                        // calls write again on the same thread; the lock is reentrant, so this
                        // does not block.
                        read();
                    }
                    XmlDocument hXmlDoc = new XmlDocument();
                    // With no resolver, DTDs and external entities are not fetched while the
                    // document loads.
                    hXmlDoc.XmlResolver = null;
                    hXmlDoc.Load(m_hStrFilePath);
                    // GetElementsByTagName searches all descendants, not only direct children, so
                    // a matching name nested deeper is also found.
                    XmlNodeList hXmlNodeList = hXmlDoc.DocumentElement.GetElementsByTagName(f_hStrXMLTag);
                    // The first match is updated. With no match, a new element is appended as the
                    // last child of the root, for example a missing language tag ends up after the
                    // log-reports element.
                    XmlNode hXmlNode = (0 < hXmlNodeList.Count) ? hXmlNodeList[0] : hXmlDoc.DocumentElement.AppendChild(hXmlDoc.CreateElement(f_hStrXMLTag));
                    hXmlNode.InnerText = f_hStrValue;
                    // Saves the whole document back over the file. Any exception is logged below
                    // and the caller gets no indication of failure.
                    hXmlDoc.Save(m_hStrFilePath);
                }
                catch (Exception hException)
                {
                    logMessage("BelmeTro::CDataManager::write", "Writing " + f_hStrXMLTag + " failed: " + hException.Message);
                }
            }
        }

        /// <summary>
        /// Reads every known element of the settings file into m_hPDSData and returns the
        /// upper-cased names of those read (checkIfAllValuesRead's form); an unreadable file gives
        /// an empty list.
        /// </summary>
        private List<string> readPDSFile()
        {
            List<string> hlstValuesRead = new List<string>();
            // This is an alias, not a copy: every assignment below changes the shared settings
            // object immediately.
            CPDSData hPDSData = m_hPDSData;
            int nValue;
            try
            {
                XmlDocument hXmlDoc = new XmlDocument();
                hXmlDoc.XmlResolver = null;
                hXmlDoc.Load(m_hStrFilePath);
                // Only direct children of the root are examined; comments and whitespace nodes are
                // visited too but never counted as read.
                foreach (XmlNode hXmlNode in hXmlDoc.DocumentElement.ChildNodes)
                {
                    string hStrTag = hXmlNode.Name;
                    string hStrValue = hXmlNode.InnerText.Trim();
                    // Any element, including one with an unknown name, counts as read unless a
                    // branch below clears the flag.
                    bool boRead = (XmlNodeType.Element == hXmlNode.NodeType);
                    // On failure TryParse sets nValue to 0. The branches that store nValue without
                    // a check therefore turn a non-numeric value into 0 and still count it as
                    // read.
                    int.TryParse(hStrValue, out nValue);
                    if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_START_UP_OPTION)
                    {
                        // The comparison ignores case, so "True" and "TRUE" both give true; any
                        // other text gives false but still counts as read.
                        hPDSData.m_boAppLaunchAtStartup = (0 == string.Compare(hStrValue, "true", true));
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_LANGUAGE_USED)
                    {
                        // An unknown language falls back to the default and is not counted as
                        // read, so checkIfAllValuesRead fails and read rebuilds the file.
                        boRead = CCommonUtilities.checkIfLanguageIsValid(hStrValue);
                        hPDSData.m_hStrLanguage = boRead ? hStrValue : SylaZo.CPDSDataStrings.DEFAULTSTRING_LANGUAGE;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_UPDATE_DOWNLOAD_TIMEOUT)
                    {
                        boRead = (0 < nValue);
                        // The file holds minutes, stored here in milliseconds: "5" becomes 5 * 60
                        // * 1000 = 300000. Zero, a negative or a non-numeric value keeps the
                        // previous value and is not counted, which triggers a rebuild.
                        hPDSData.m_nDownloadTimeout = boRead ? nValue * 60 * 1000 : hPDSData.m_nDownloadTimeout;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS)
                    {
                        // This is an exact, case-sensitive match against the display constant; any
                        // other text means false.
                        hPDSData.m_boDisplayFWUModeOptions = (hStrValue == SylaZo.CPDSDataStrings.VALUESTRING_DISPLAY_FWU_MODE_OPTIONS);
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD)
                    {
                        // Same case-insensitive "true" test as the start-up option.
                        hPDSData.m_boRDMode = (0 == string.Compare(hStrValue, "true", true));
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_ALLOW_TECHNICAL_DOWNGRADE)
                    {
                        // Exact, case-sensitive match, as for the FWU mode tag.
                        hPDSData.m_boAllowTechnicalDowngrade = (hStrValue == SylaZo.CPDSDataStrings.VALUESTRING_ALLOW_DOWNGRADE);
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_SUPPORTED_HS_VID)
                    {
                        // The list is rebuilt from the child elements with the sub-node name. The
                        // count attribute is ignored, and an element with no such children leaves
                        // the list empty.
                        hPDSData.m_hlstStrVIDSupportedHS.Clear();
                        foreach (XmlNode hXmlVID in hXmlNode.SelectNodes(SylaZo.CPDSDataStrings.XMLTAG_HS_VID_SUB_NODE))
                        {
                            hPDSData.m_hlstStrVIDSupportedHS.Add(hXmlVID.InnerText.Trim());
                        }
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO)
                    {
                        // The firmware timeouts from here down are stored as given in the file,
                        // with no unit conversion.
                        hPDSData.m_nTimeout_FWBinDownload_DWO = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN)
                    {
                        hPDSData.m_nTimeout_FWBinDownload_Capricorn = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT)
                    {
                        hPDSData.m_nTimeout_FWBinDownload_Conexant = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3)
                    {
                        hPDSData.m_nTimeout_FWBinDownload_Rio3 = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_DWO)
                    {
                        hPDSData.m_nTimeOut_FWUpgrade_DWO = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN)
                    {
                        hPDSData.m_nTimeOut_FWUpgrade_Capricorn = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT)
                    {
                        hPDSData.m_nTimeOut_FWUpgrade_Conexant = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_RIO3)
                    {
                        hPDSData.m_nTimeOut_FWUpgrade_Rio3 = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_READ_DWO_FW_VERSION_AFTER_THIS_TIME)
                    {
                        // One file value feeds both DWO read-version fields.
                        hPDSData.m_nTimeout_Read_DWO_FWVersion = nValue;
                        hPDSData.m_nTimeout_Read_DWO_FW_Version_After_This_Time = nValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_PDS_FILE_VERSION)
                    {
                        // The version text is kept as is; checkIfAllValuesRead does not require
                        // it.
                        hPDSData.m_hStrPDSFileVersion = hStrValue;
                    }
                    else if (hStrTag == SylaZo.CPDSDataStrings.XMLTAG_LOG_REPORTS_IN_CLOUD)
                    {
                        // Accepts "yes" or "true" in any case; anything else means false.
                        hPDSData.m_boLogReportsInCloud = (0 == string.Compare(hStrValue, "yes", true)) || (0 == string.Compare(hStrValue, "true", true));
                    }
                    if (boRead)
                    {
                        // Names are upper-cased so that checkIfValueRead, which upper-cases its
                        // tag too, matches regardless of case.
                        hlstValuesRead.Add(hStrTag.ToUpper());
                    }
                }
            }
            catch (Exception hException)
            {
                // Fields assigned before the failure keep their new values. If the load itself
                // fails, the list comes back empty, so read rebuilds the file.
                logMessage("BelmeTro::CDataManager::readPDSFile", "Exception: " + hException.Message);
            }
            return hlstValuesRead;
        }

        /// <summary>
        /// Copies option values from the options file into the settings file when the shipped
        /// version is newer than the stored one. It returns true whenever the version was stored,
        /// even if no option had a value. It returns false when the settings file, the options file
        /// or either version is missing or empty, or when the version is not newer.
        /// </summary>
        public bool modifyPDSFileAccordingToFUOptions()
        {
            bool boModified = false;
            string strFWUConfigLocation = null;
            string strPeltezaVersion = null;
            if (!File.Exists(m_hStrFilePath))
            {
                return boModified;
            }
            // This is plain concatenation, so the configurables folder value must end in a
            // separator.
            strFWUConfigLocation = string.Format("{0}{1}",
                CCommonUtilities.getConfigurablesFolder(), "sdfu_fu_options.xml");

            // Check for the Existance of the file..
            if (File.Exists(strFWUConfigLocation))
            {
                // The shipped version comes from the options file; the stored one comes from the
                // settings file's version element.
                strPeltezaVersion = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XML_ATTRIBUTE_FU_SDFU_VERSION);

                // compare the pelteza version with the pelteza version XMLTAG_PDS_FILE_VERSION
                string strPDSFilePeltezaVer = CCommonUtilities.readConfigFile(
                        m_hStrFilePath,
                        SylaZo.CPDSDataStrings.XMLTAG_PDS_FILE_VERSION);

                // Versions are compared as versions, part by part: a stored "2.9" is older than a
                // shipped "2.10".
                if (!string.IsNullOrEmpty(strPeltezaVersion) && !string.IsNullOrEmpty(strPDSFilePeltezaVer) &&
                    CCommonUtilities.canFWBeUpdated(strPDSFilePeltezaVer, strPeltezaVersion))
                {
                    // Indication that the PDS needs to be updated
                    // Modify the PDS file ... with additonal configuration
                    write(SylaZo.CPDSDataStrings.XMLTAG_PDS_FILE_VERSION, (strPeltezaVersion));
                    // The version is stored before the options are copied, so a later run compares
                    // against the new version even if some option writes below were logged as
                    // failed.
                    boModified = true;

                    // Each block below follows one pattern: a non-empty option value replaces the
                    // stored one, while a missing or empty value leaves the settings file's value
                    // as it is.
                    string strReadDWONodeTimeOut = CCommonUtilities.readConfigFile(
                    strFWUConfigLocation,
                    SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_READ_DWO_FW_Version);
                    if (!string.IsNullOrEmpty(strReadDWONodeTimeOut))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_READ_DWO_FW_Version, strReadDWONodeTimeOut);
                    }

                    string strFWBin2DWODownloadTimeout = CCommonUtilities.readConfigFile(
                strFWUConfigLocation,
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO);
                    if (!string.IsNullOrEmpty(strFWBin2DWODownloadTimeout))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO, strFWBin2DWODownloadTimeout);
                    }
                    string strFWBin2CapricornTimeout = CCommonUtilities.readConfigFile(
                strFWUConfigLocation,
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN);
                    if (!string.IsNullOrEmpty(strFWBin2CapricornTimeout))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN, strFWBin2CapricornTimeout);
                    }
                    string strFWBin2ConexantTimeout = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT);
                    if (!string.IsNullOrEmpty(strFWBin2ConexantTimeout))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT, strFWBin2ConexantTimeout);
                    }
                    string strFWBin2Rio3Timeout = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3);
                    if (!string.IsNullOrEmpty(strFWBin2Rio3Timeout))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3, strFWBin2Rio3Timeout);
                    }
                    string strFWUpgradeDWONodeTimeOut = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_DWO);
                    if (!string.IsNullOrEmpty(strFWUpgradeDWONodeTimeOut))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_DWO, strFWUpgradeDWONodeTimeOut);
                    }
                    string strFWUpgradeCapricornNodeTimeOut = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN);
                    if (!string.IsNullOrEmpty(strFWUpgradeCapricornNodeTimeOut))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN, strFWUpgradeCapricornNodeTimeOut);
                    }
                    string strFWUpgradeConexantNodeTimeOut = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT);
                    if (!string.IsNullOrEmpty(strFWUpgradeConexantNodeTimeOut))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT, strFWUpgradeConexantNodeTimeOut);
                    }
                    string strFWUpgradeRio3NodeTimeOut = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_RIO3);
                    if (!string.IsNullOrEmpty(strFWUpgradeRio3NodeTimeOut))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_RIO3, strFWUpgradeRio3NodeTimeOut);
                    }
                    // The start-up and language values are copied as raw text; readPDSFile checks
                    // the language on the next load and falls back to the default if it is not
                    // valid.
                    string strStartupOptions = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_START_UP_OPTION);
                    if (!string.IsNullOrEmpty(strStartupOptions))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_START_UP_OPTION, strStartupOptions);
                    }
                    string strLanguageUsed = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_LANGUAGE_USED);
                    if (!string.IsNullOrEmpty(strLanguageUsed))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_LANGUAGE_USED, strLanguageUsed);
                    }

                    string strPGDStatus = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS);
                    if (!string.IsNullOrEmpty(strPGDStatus))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS, strPGDStatus);
                    }

                    string strRDModeEnabled = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD);
                    if (!string.IsNullOrEmpty(strRDModeEnabled))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD, strRDModeEnabled);
                    }
                    string strAllowTechnicalDowngrade = CCommonUtilities.readConfigFile(
                        strFWUConfigLocation,
                        SylaZo.CPDSDataStrings.XMLTAG_ALLOW_TECHNICAL_DOWNGRADE);
                    if (!string.IsNullOrEmpty(strAllowTechnicalDowngrade))
                    {
                        write(SylaZo.CPDSDataStrings.XMLTAG_ALLOW_TECHNICAL_DOWNGRADE, strAllowTechnicalDowngrade);
                    }
                }
            }
            return boModified;
        }
        /// <summary>
        /// Writes a fresh settings file, replacing any existing one. The values come from
        /// m_hPDSData, after the install configuration from the registry has been applied to it.
        /// The firmware timeouts and the download timeout, by contrast, always take the default
        /// constants, so custom timeouts in an old file are lost.
        /// </summary>
        private void createDefaultXmlFile()
        {
            XmlTextWriter xmlWriter = null;
            CPDSData PDSData = null;
            List<string> lstHSUConfig = null;
            string strItem = null;
            // Get the data from the registry...
            lstHSUConfig = getDefaultConfiguration();
            // getDefaultConfiguration returns null on a registry exception. An empty list is also
            // ignored, because assignValuesAccordingToConfig returns early for it.
            if (null != lstHSUConfig)
            {
                this.m_hPDSData.assignValuesAccordingToConfig(lstHSUConfig);
            }
            // Create the XML Writer object...
            xmlWriter = new XmlTextWriter(this.m_hStrFilePath, Encoding.UTF8);
            // Get the PDS Data
            PDSData = this.m_hPDSData;
            // Now create the XML for PDS data
            // Set the "Start tag and formatting"
            xmlWriter.WriteStartDocument();
            // Indented output with four spaces per level keeps the file readable by hand.
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.Indentation = 4;
            // Write the start tag for all the data
            xmlWriter.WriteStartElement(SylaZo.CPDSDataStrings.XMLTAG_PELTEZA_ROOT_NODE);
            // Write all the individual data over here...
            // AppLaunch at Start up
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_START_UP_OPTION, Convert.ToString(PDSData.m_boAppLaunchAtStartup));
            // The Last Used Language
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_LANGUAGE_USED, PDSData.m_hStrLanguage);
            // Download timeout
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_UPDATE_DOWNLOAD_TIMEOUT,
                Convert.ToString(SylaZo.CPDSDataStrings.DEFAULTSTRING_UPDATE_DOWNLOAD_TIMEOUT));
            //FU Mode
            if (PDSData.m_boDisplayFWUModeOptions)
            {
                // The boolean is stored as one of two string constants, which readPDSFile matches
                // exactly.
                xmlWriter.WriteElementString(
                        SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS,
                        SylaZo.CPDSDataStrings.VALUESTRING_DISPLAY_FWU_MODE_OPTIONS);
            }
            else
            {
                xmlWriter.WriteElementString(
                        SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS,
                        SylaZo.CPDSDataStrings.VALUESTRING_DONT_DISPLAY_FWU_MODE_OPTIONS);
            }
            //RD Mode
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD,
                Convert.ToString(PDSData.m_boRDMode));

            // Allow Technical Downgrade
            if (PDSData.m_boAllowTechnicalDowngrade)
            {
                // Same two-constant form as the FWU mode element, so the exact match in
                // readPDSFile round-trips it.
                xmlWriter.WriteElementString(
                    SylaZo.CPDSDataStrings.XMLTAG_ALLOW_TECHNICAL_DOWNGRADE,
                    SylaZo.CPDSDataStrings.VALUESTRING_ALLOW_DOWNGRADE);
            }
            else
            {
                xmlWriter.WriteElementString(
                   SylaZo.CPDSDataStrings.XMLTAG_ALLOW_TECHNICAL_DOWNGRADE,
                   SylaZo.CPDSDataStrings.VALUESTRING_DONT_ALLOW_DOWNGRADE);
            }
            // Supported HS VID
            xmlWriter.WriteStartElement(SylaZo.CPDSDataStrings.XMLTAG_SUPPORTED_HS_VID);
            // The count
            xmlWriter.WriteAttributeString(
                SylaZo.CPDSDataStrings.XML_ATTRIBUTE_HS_VID_COUNT, 
                Convert.ToString(m_hPDSData.m_hlstStrVIDSupportedHS.Count));
            // Loop and add the rest of the HSVID
            foreach (var currentItem in m_hPDSData.m_hlstStrVIDSupportedHS)
            {
                // Write the start of the sub tag
                xmlWriter.WriteElementString((SylaZo.CPDSDataStrings.XMLTAG_HS_VID_SUB_NODE), currentItem);
            }
            // Close the VID Supported node
            xmlWriter.WriteEndElement();

            // FWBin2DWO - Download Time out value		
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_DWO);

            // FWBin2Capricorn - Download Time out value				
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CAPRICORN);

            // FWBin2Conexant - Download Time out value				
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_CONEXANT);

            // FWBin2Rio3 - Download Time out value				
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWBINDOWNLOAD_RIO3);

            // FWUpgrade-DWO Download Time out value
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_DWO,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_DWO);

            // FWUpgrade-Capricorn Download Time out value
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_CAPRICORN);

            // FWUpgrade-Conexant Download Time out value
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_CONEXANT);

            // FWUpgrade-Rio3 Download Time out value
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_RIO3,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_FWUPGRADE_RIO3);

            //ReadDWO wait time
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_READ_DWO_FW_VERSION_AFTER_THIS_TIME,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_TIMEOUT_Read_DWO_FW_Version_After_This_Time);

            // FW Checking is Busy
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_SDFU_BUSY,
                SylaZo.CPDSDataStrings.DEFAULTVALUE_SDFU_BUSY);

            strItem = null;
            strItem = string.Empty;
            // The version element is written only when the registry holds a non-empty value.
            // Without it the merge in modifyPDSFileAccordingToFUOptions does nothing on later
            // runs.
            if (true == CCommonUtilities.getValueFromRegistry(
                SylaZo.CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, 
                SylaZo.CAppUpdateStrings.SDFU_REGNAME_CURRENT_VERSION, ref strItem))
            {
                if (!string.IsNullOrEmpty(strItem))
                {
                    xmlWriter.WriteElementString(
                        SylaZo.CPDSDataStrings.XMLTAG_PDS_FILE_VERSION, 
                        strItem);
                }
            }

            // This is the last element; the root is closed and the file flushed by Close just
            // after it.
            xmlWriter.WriteElementString(
                SylaZo.CPDSDataStrings.XMLTAG_LOG_REPORTS_IN_CLOUD,
                SylaZo.CPDSDataStrings.DEFAULT_VALUE_LOG_REPORTS_IN_CLOUD);


            // Close the start tag
            xmlWriter.WriteEndElement();
            // Close the file object
            xmlWriter.Close();
            // Set the flag to indicate new file has been created...
            m_boNewPDSCreated = true;
        }
        
        /// <summary>
        /// Reads the install string from the registry and splits it on single spaces. For example
        /// "a b c d" gives [a, b, c, d], which assignValuesAccordingToConfig uses as language, FWU
        /// display, downgrade and start-up in index order 0 to 3. It returns an empty list when the
        /// value is missing or empty, and null on an exception.
        /// </summary>
        private List<string> getDefaultConfiguration()
        {
            List<string> lstDefaultValues = null;
            string strRegValue;
            string[] strTokens;
            char[] chrSeparator = null;
            Exception regReadException = null;
            string strLocalPath;
            string[] strSplitStr = null;
            strTokens = null;
            strLocalPath = null;
            regReadException = null;
            // Default is a empty list
            lstDefaultValues = new List<string>();
            strRegValue = string.Empty;
            // First get the Pelteza Install info
            try
            {
                // A missing registry value is not an error here; the caller keeps its defaults.
                if (false == CCommonUtilities.getValueFromRegistry(
                    SylaZo.CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, 
                    SylaZo.CAppUpdateStrings.HSU_REGNAME_INSTALLATION_INFORMATION,
                    ref strRegValue))
                {
                    return lstDefaultValues;
                }

                if (string.IsNullOrEmpty(strRegValue))
                {
                    return lstDefaultValues;
                }
                /* Get the language configurations from the registry */
                chrSeparator = new char[1];
                chrSeparator[0] = ' ';
                // Splitting on one space means two spaces in a row produce an empty token, which
                // shifts the positions of the values after it.
                strSplitStr = strRegValue.Split(chrSeparator);

                foreach (string strLocalPath_loopVariable in strSplitStr)
                {
                    strLocalPath = strLocalPath_loopVariable;
                    // This tests the whole registry string, which is known to be non-empty here,
                    // so every token, empty ones included, is added.
                    if (!string.IsNullOrEmpty(strRegValue))
                    {
                        lstDefaultValues.Add(strLocalPath);
                    }
                }
            }
            catch (Exception E)
            {
                regReadException = E;
                // Write the Log Data
                logMessage("BelmeTro::CDataManager::getDefaultConfiguration", "Registry read failed.");
                logMessage("BelmeTro::CDataManager::getDefaultConfiguration", "Exception: " + regReadException.Message);
                {
                    // null, unlike the empty list above, marks a failed registry read.
                    return null;
                }
            }
            return lstDefaultValues;
        }
        
        /// <summary>
        /// Writes "source message" at info level, and does nothing when no log manager exists.
        /// </summary>
        private void logMessage(string f_hStrSourceDetails, string f_hMessage)
        {
            string strToBeLogged;
            if (null == m_hLogManager)
            {
                // no need to log...
                return;
            }
            strToBeLogged = string.Format("{0} {1}", f_hStrSourceDetails, f_hMessage);
            m_hLogManager.writeLog(LogTypes.TYPE_INFO, strToBeLogged);
        }

        /// <summary>
        /// Answers whether one tag's upper-cased name is in the list built by readPDSFile. A null
        /// list or an empty tag gives false.
        /// </summary>
        private bool checkIfValueRead(List<string> f_hlstValuesRead, string f_hStrXMLTag)
        {
            bool boRetVal = false;
            int nIndex = 0;

            if ((null == f_hlstValuesRead) || (string.IsNullOrEmpty(f_hStrXMLTag)))
            {
                return false;
            }

            boRetVal = false;
            // Upper-casing here matches the upper-cased names stored by readPDSFile, so the lookup
            // ignores case.
            nIndex = f_hlstValuesRead.IndexOf(f_hStrXMLTag.ToUpper());
            if (0 <= nIndex)
            {
                boRetVal = true;
            }
            return boRetVal;
        }
        /// <summary>
        /// All sixteen listed tags must have been read. If any one is missing or invalid, read
        /// rewrites the whole file. The VID list and the file version are not required.
        /// </summary>
        private bool checkIfAllValuesRead(List<string> f_hlstValuesRead)
        {
            bool boRetVal;
            boRetVal = false;
            if( checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_START_UP_OPTION) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_LANGUAGE_USED) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_UPDATE_DOWNLOAD_TIMEOUT) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_ALLOW_TECHNICAL_DOWNGRADE) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_SHOW_FWU_MODE_SELECTION_OPTIONS_RD) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_DWO) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CAPRICORN) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_CONEXANT) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWBINDOWNLOAD_RIO3) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_DWO) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CAPRICORN) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_CONEXANT) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_FWUPGRADE_RIO3) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_TIMEOUT_READ_DWO_FW_VERSION_AFTER_THIS_TIME) &&
                checkIfValueRead(f_hlstValuesRead, SylaZo.CPDSDataStrings.XMLTAG_LOG_REPORTS_IN_CLOUD))
            {                    
                boRetVal = true;
            }
            return boRetVal;
        }
        /// <summary>
        /// Only the managed path does anything; with false nothing is released.
        /// </summary>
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
        /// <summary>
        /// Disposing releases the shared settings object, but the static instance still refers to
        /// this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose all the resources...
            this.Dispose(true);
            // Take this object off the Finalization queue
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}			// End namespace...
