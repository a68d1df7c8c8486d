using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using PelteZaHSDefines;
using RenneNex;
using SylaZo;
using TortaDex;

namespace MonitorLANVIVO
{
    public partial class CHSManager
    {
        #region LANVIVO Headset Events

        /// <summary>
        /// Headsets plugged in or removed while the monitor runs; one that needs a forced upgrade
        /// starts the updater in the background. Events come once the parser service is open: the
        /// constructor lists the headsets present before that itself.
        /// </summary>
        public bool handleHSEvents(HSEvents f_eHSEvent, object f_hObjHeadset)
        {
            CHeadsetInfo l_hHeadset = f_hObjHeadset as CHeadsetInfo;
            if ((null == l_hHeadset) || (!m_boServiceOpened))
            {
                return false;
            }

            switch (f_eHSEvent)
            {
                case HSEvents.HS_DEVICE_ARRIVED:
                    addHeadsetToList(l_hHeadset);
                    if (isForcedUpgradeRequirdForThisHS(l_hHeadset.m_hStrModel))
                    {
                        startLANVIVOForForcedUpgrade(CAppStrings.CALL_FORM_BG_APP_FLAG + " " + CAppStrings.SDFU_ENABLE_LOGS_FLAG);
                    }
                    break;

                case HSEvents.HS_DEVICE_REMOVED:
                    writeToLog("Disconnected " + l_hHeadset.m_hStrHSName);
                    removeHeadsetAtThisPath(l_hHeadset.m_hStrUSBHSPath);
                    break;
            }
            return true;
        }

        /// <summary>
        /// A model needs its forced upgrade while the forced upgrade options file lists it with
        /// FUDone "false".
        /// </summary>
        public bool isForcedUpgradeRequirdForThisHS(string f_hStrHSModelName)
        {
            string l_hStrFUXmlFile = m_hStrLocalAppData_Fenlanix_FenlanixUpdaer + CForcedUpgradeElements.FU_XML_FILE_NAME;
            try
            {
                XmlDocument l_hXmlDoc = new XmlDocument();
                l_hXmlDoc.XmlResolver = null;
                l_hXmlDoc.Load(l_hStrFUXmlFile);
                foreach (XmlElement l_hXmlDevice in l_hXmlDoc.GetElementsByTagName(CForcedUpgradeElements.XMLTAG_DEVICE))
                {
                    XmlElement l_hXmlModel = l_hXmlDevice[CForcedUpgradeElements.XMLTAG_MODEL];
                    XmlElement l_hXmlFUDone = l_hXmlDevice[CForcedUpgradeElements.XMLTAG_FU_DONE];
                    if ((null != l_hXmlModel) && (null != l_hXmlFUDone)
                        && (0 == string.Compare(f_hStrHSModelName, l_hXmlModel.InnerText, true))
                        && (0 == string.Compare("false", l_hXmlFUDone.InnerText, true)))
                    {
                        writeToLog("Forced upgrade required for " + f_hStrHSModelName);
                        return true;
                    }
                }
            }
            catch (Exception l_hException)
            {
                writeToLog("isForcedUpgradeRequirdForThisHS: " + l_hException.Message);
            }
            return false;
        }

        #endregion LANVIVO Headset Events

        #region LANVIVO Forced Upgrade XML (Timer Event)

        /// <summary>
        /// Every minute while the updater has listed connected devices for their forced upgrade
        /// (fu_required_models.xml) and the pop-up is not open: one more minute of the postponement
        /// chosen in the pop-up has passed; when it is over, the pop-up is started again.
        /// </summary>
        private void watch_FrcUpgrdFile_Tick(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            string l_hStrFUReqdModelsXMLFile = m_hStrLocalAppData_Fenlanix_FenlanixUpdaer + CForcedUpgradeElements.FU_REQUIRED_MODELS_FILE_NAME;
            string l_hStrFUXmlFile = m_hStrLocalAppData_Fenlanix_FenlanixUpdaer + CForcedUpgradeElements.FU_XML_FILE_NAME;

            if (string.IsNullOrEmpty(getValueForThisKey(l_hStrFUReqdModelsXMLFile, CForcedUpgradeElements.XMLTAG_MODEL))
                || isProcessRunning(CAppStrings.NOTIFY_APP_EXE_NAME))
            {
                return;
            }

            int l_nElapsedTime = Convert.ToInt32(getValueForThisKey(l_hStrFUXmlFile, CForcedUpgradeElements.XMLTAG_ELAPSED_TIME)) + 1;
            setValueForThisKey(l_hStrFUXmlFile, CForcedUpgradeElements.XMLTAG_ELAPSED_TIME, Convert.ToString(l_nElapsedTime));
            if (l_nElapsedTime >= Convert.ToInt32(getValueForThisKey(l_hStrFUXmlFile, CForcedUpgradeElements.XMLTAG_SELCTD_INTRVL)))
            {
                writeToLog("Starting the forced upgrade pop-up");
                CProgramLink.start(getApplicationExecutablePath() + CAppStrings.NOTIFY_APP_EXE_NAME + ".exe", string.Empty);
            }
        }

        #endregion LANVIVO Forced Upgrade XML (Timer Event)

        #region LANVIVO Misc. Functions

        public static bool registerWindowsMessage(string f_hStrMessageName, ref int f_nMessageID)
        {
            return CWindowMessages.registerWindowsMessage(f_hStrMessageName, ref f_nMessageID);
        }

        /// <summary>
        /// Text of the first element with this tag in the xml file; null when the file or the tag
        /// is missing or the file cannot be read.
        /// </summary>
        public static string getValueForThisKey(string f_hStrXmlFile, string f_hStrKey)
        {
            try
            {
                XmlDocument l_hXmlDoc = new XmlDocument();
                l_hXmlDoc.XmlResolver = null;
                l_hXmlDoc.Load(f_hStrXmlFile);
                XmlNodeList l_hXmlNodeList = l_hXmlDoc.GetElementsByTagName(f_hStrKey);
                if (0 < l_hXmlNodeList.Count)
                {
                    return l_hXmlNodeList[0].InnerText;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the text of the first element with this tag; the file is kept read-only between
        /// writes, as the pop-up keeps it.
        /// </summary>
        static void setValueForThisKey(string f_hStrXmlFile, string f_hStrKey, string f_hStrValue)
        {
            try
            {
                changeFileAttribute(f_hStrXmlFile, false);
                XmlDocument l_hXmlDoc = new XmlDocument();
                l_hXmlDoc.XmlResolver = null;
                l_hXmlDoc.Load(f_hStrXmlFile);
                l_hXmlDoc.GetElementsByTagName(f_hStrKey)[0].InnerText = f_hStrValue;
                l_hXmlDoc.Save(f_hStrXmlFile);
            }
            catch (Exception)
            {
            }
            finally
            {
                changeFileAttribute(f_hStrXmlFile, true);
            }
        }

        /// <summary>
        /// Reads a value of the installer's key under HKEY_LOCAL_MACHINE.
        /// </summary>
        public static bool getValueFromRegistry(string f_hStrKeyPath, string f_hStrValueName, ref string f_hStrValue)
        {
            using (RegistryKey l_hRegKey = Registry.LocalMachine.OpenSubKey(f_hStrKeyPath))
            {
                object l_hObjValue = (null != l_hRegKey) ? l_hRegKey.GetValue(f_hStrValueName) : null;
                if (null == l_hObjValue)
                {
                    return false;
                }
                f_hStrValue = l_hObjValue.ToString();
                return true;
            }
        }

        /// <summary>
        /// The updater keeps IsSDFUBusy in its PDS file; anything but "false" (also a missing
        /// file) counts as busy.
        /// </summary>
        public static bool isSDFUBusy()
        {
            string l_hStrPDSFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + CAppUpdateStrings.UPDATER_PDS_FOLDER_NAME + "\\" + CAppStrings.PDSFILENAME;
            return 0 != string.Compare("false", getValueForThisKey(l_hStrPDSFile, CPDSDataStrings.XMLTAG_SDFU_BUSY), true);
        }

        #endregion LANVIVO Misc. Functions
    }
}
