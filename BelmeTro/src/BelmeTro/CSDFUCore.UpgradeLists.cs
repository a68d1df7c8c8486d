/*
 * Tracks which connected headsets (m_hlstHSList) need a firmware upgrade and records what happens
 * when they are upgraded. Headsets that need a forced upgrade are written to an XML file under
 * local application data as Device entries keyed by their device path, with '&' stored as '~'.
 * Entries for headsets that are no longer connected are removed from that file later. The failed
 * and successful upgrade lists, and the dictionary of marked headsets keyed by lowercased USB
 * path, are reset by initUpdateOfMarkedHeadsets before a run and updated by addHeadsetInFailedList
 * and updateDevicesInForcedUpgradeList. The file also maps each firmware adapter to upgrade and
 * download timeouts with minimum values, and it writes and reads a busy flag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Threading;
using RenneNex;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using FWUInterface;
using NorreTro;
using SylaZo;
using System.ServiceProcess;
using TortaDex;
using System.Collections;
using AppUpdateInterface;
using ModiFwuWrapper;

namespace BelmeTro
{
    public partial class CSDFUCore : IUIEventListener, IHSEventListener,FWUInterface.IFWUEventListener, IDisposable
    {

        /// <summary>
        /// Returns true when the ForcedUpgrade option is "true" and at least one connected headset
        /// both requires a forced upgrade and has an update available. Any such headset whose path
        /// is not yet in fu_required_models.xml is added to that file. Both inner branches set
        /// true, so the result does not depend on whether a write happened. An empty headset list
        /// gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool isHeadsetsUpdateAvailable()
        {
            CHeadsetInfo l_hHeadset = null;
            bool boReturnValue = false;
            string strAttributeValue = null;
            string strXmlFilePath = null;
            strAttributeValue = null;
            // The path is built by plain string concatenation, so any directory separators must
            // come from the two folder constants.
            strXmlFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + "sdfu_fu_options.xml";
            foreach (CHeadsetInfo l_hHeadset1 in m_hlstHSList)
            {
                l_hHeadset = l_hHeadset1;
                // The option is read again on every pass of the loop, although its value does not
                // depend on the headset.
                strAttributeValue = CCommonUtilities.readConfigFile(strXmlFilePath, "ForcedUpgrade");
                // The && operators short-circuit, so the per-headset checks run only when the
                // option reads "true" ignoring case. For example, "TRUE" passes and "yes" fails.
                if (!(string.IsNullOrEmpty(strAttributeValue))
                    && (0 == string.Compare("true", strAttributeValue, true))
                    && isForcedUpgradeRequirdForThisHS(l_hHeadset.m_hStrModel)
                    && isUpdateAvailable(l_hHeadset))
                {
                    // The first argument is used as the XML tag name to search for, not as a model
                    // name. The path is matched against Path elements after '&' is turned into
                    // '~'.
                    if (!isElementWithThisKeyValuePresent(SylaZo.CAppUpdateStrings.XMLTAG_PATH, l_hHeadset.m_hStrUSBHSPath))
                    {
                        writeToLog("BelmeTro::CSDFUCore::isHeadsetsUpdateAvailable", "Writing device path in file");
                        // Appends a Device entry, so the next check for this path finds it and
                        // does not write it again.
                        writeDeviceModelAndPath(l_hHeadset.m_hStrModel, l_hHeadset.m_hStrUSBHSPath);
                        boReturnValue = true;
                    }
                    else
                    {
                        boReturnValue = true;
                    }
                }
            }

            return boReturnValue;
        }

        /// <summary>
        /// Appends one Device element, with Model and Path children, to fu_required_models.xml. If
        /// the file is missing, it first creates it with only the root element. The file attribute
        /// is switched off before editing and switched back on after saving or after any exception.
        /// Duplicates are not checked here, so callers test for the path or model first.
        /// </summary>
        private void writeDeviceModelAndPath(string f_hStrModelName, string f_hStrUsbPath)
        {

            XmlDocument l_hXmlDoc = null;
            string l_hStrFilePath = null;
            XmlNode l_xmlNodePeltezaRootNode = null;

            l_hXmlDoc = null;
            l_xmlNodePeltezaRootNode = null;

            l_hStrFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + "fu_required_models.xml";

            try
            {
                // Called before File.Exists, so the attribute is cleared even when the file is
                // about to be created.
                CCommonUtilities.changeFileAttribute(l_hStrFilePath, false);

                bool boFileCreated = false;

                if (!File.Exists(l_hStrFilePath))
                {
                    // A new file gets an XML declaration and the root element, so the Load that
                    // follows has a root to append to.
                    XmlTextWriter textWritter = new XmlTextWriter(l_hStrFilePath, System.Text.Encoding.UTF8);
                    textWritter.WriteStartDocument();
                    textWritter.WriteStartElement(SylaZo.CPDSDataStrings.XMLTAG_FORCED_UPGRADE_PELTEZA_ROOT_NODE);
                    textWritter.Close();
                    boFileCreated = true;
                }

                l_hXmlDoc = new XmlDocument();

                l_hXmlDoc.Load(l_hStrFilePath);

                l_xmlNodePeltezaRootNode = null;
                // The bare tag name used as XPath matches the document element only when the root
                // has exactly that name.
                l_xmlNodePeltezaRootNode = l_hXmlDoc.SelectSingleNode(SylaZo.CPDSDataStrings.XMLTAG_FORCED_UPGRADE_PELTEZA_ROOT_NODE);

                if (null == l_xmlNodePeltezaRootNode)
                {
                    XmlNode oRoot = null;
                    XmlElement newRoot = null;


                    oRoot = l_hXmlDoc.DocumentElement;
                    newRoot = l_hXmlDoc.CreateElement(SylaZo.CPDSDataStrings.XMLTAG_FORCED_UPGRADE_PELTEZA_ROOT_NODE);
                    l_xmlNodePeltezaRootNode = l_hXmlDoc.SelectSingleNode(SylaZo.CPDSDataStrings.XMLTAG_FORCED_UPGRADE_PELTEZA_ROOT_NODE);

                }

                // The warning comment goes before the root only when this call created the file,
                // so appending to an existing file does not add another copy of it.
                if (boFileCreated)
                {
                    // Create comment section
                    string strComment;
                    strComment = Environment.NewLine
                        + "/********************************************************************************************/"
                        + Environment.NewLine
                        + "Please do not modify this file. It may cause adverse effect on behavior of Fenlanix Updater."
                        + Environment.NewLine
                        + "/********************************************************************************************/"
                        + Environment.NewLine;
                    XmlComment xmlComment = l_hXmlDoc.CreateComment(strComment);
                    XmlElement root = l_hXmlDoc.DocumentElement;
                    l_hXmlDoc.InsertBefore(xmlComment, root);
                }


                XmlElement l_xmlElDevice = l_hXmlDoc.CreateElement("Device");
                XmlElement l_xmlElmtModel = l_hXmlDoc.CreateElement("Model");
                XmlElement l_xmlElmtName = l_hXmlDoc.CreateElement("Path");

                l_xmlElmtModel.InnerText = f_hStrModelName;

                string strUSBAddr = null;
                // '&' is stored as '~'. isElementWithThisKeyValuePresent applies the same mapping,
                // and removeDisconnectedHSFromReqModelXmlFile reverses it.
                strUSBAddr = f_hStrUsbPath.Replace('&', '~');
                l_xmlElmtName.InnerText = strUSBAddr;


                l_xmlElDevice.AppendChild(l_xmlElmtModel);
                l_xmlElDevice.AppendChild(l_xmlElmtName);

                l_xmlNodePeltezaRootNode.AppendChild(l_xmlElDevice);

                StringWriter sw = new StringWriter();
                XmlTextWriter xw = new XmlTextWriter(sw);
                l_hXmlDoc.WriteTo(xw);

                string LogText = sw.ToString();


                // Save writes the whole document back, replacing the file content.
                l_hXmlDoc.Save(l_hStrFilePath);

                CCommonUtilities.changeFileAttribute(l_hStrFilePath, true);
            }
            catch (Exception e)
            {
                // The exception is logged and the attribute is restored. The method returns void,
                // so the caller gets no sign that the write failed.
                writeToLog("BelmeTro::CSDFUCore::writeDeviceModelAndPath", "Exception : " + e.ToString());
                CCommonUtilities.changeFileAttribute(l_hStrFilePath, true);
            }
        }

        /// <summary>
        /// Reports whether any element with the tag name given as the first argument has inner text
        /// equal to the second argument, ignoring case, after '&amp;' becomes '~'. For example, a
        /// path with "VID_1&amp;PID_2" is compared as "VID_1~PID_2" and matches "vid_1~pid_2". A
        /// missing file, no elements with that tag, or an exception while loading all give false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool isElementWithThisKeyValuePresent(string f_hStrModelName, string f_hStrUsbPath)
        {
            XmlDocument l_hXmlDoc = null;
            bool boStatus = false;
            XmlNodeList l_hListOfNodes = null;
            string f_strFilePath = null;
            l_hXmlDoc = null;
            l_hListOfNodes = null;
            f_strFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + "fu_required_models.xml";

            if (!(File.Exists(f_strFilePath)))
            {
                return false;
            }
            try
            {
                l_hXmlDoc = new XmlDocument();
                l_hXmlDoc.Load(f_strFilePath);

                l_hListOfNodes = l_hXmlDoc.GetElementsByTagName(f_hStrModelName);

                // A node count cannot be negative, so this is a test for an empty list.
                if (0 >= l_hListOfNodes.Count)
                {
                    l_hXmlDoc = null;
                    return false;
                }

                foreach (XmlNode node in l_hListOfNodes)
                {
                    string strUSBAddr = null;
                    strUSBAddr = f_hStrUsbPath.Replace('&', '~');

                    if (0 == string.Compare(strUSBAddr, node.InnerText, true))
                    {
                        l_hXmlDoc = null;
                        return true;
                    }
                }
                l_hXmlDoc = null;
                return false;
            }

            catch (Exception e)
            {
                printExceptionData(e);
                l_hXmlDoc = null;
                boStatus = false;
            }
            return boStatus;
        }


        /// <summary>
        /// Returns a new list each call, so changes the caller makes do not affect
        /// m_hlstOfDevicesWithSuccessefulUpgrade. Model names follow list order, and duplicates are
        /// kept.
        /// </summary>
        public virtual List<string> getListOfSuccessfulUpgrade()
        {
            List<string> l_hlstModel = null;
            CHeadsetModelAndAddress l_hModelAddress = null;
            l_hlstModel = null;

            l_hlstModel = new List<string>();

            foreach (CHeadsetModelAndAddress l_hModelAddress1 in m_hlstOfDevicesWithSuccessefulUpgrade)
            {
                l_hModelAddress = l_hModelAddress1;
                l_hlstModel.Add(l_hModelAddress.m_hStrModel);
            }
            return l_hlstModel;
        }

        /// <summary>
        /// Works like getListOfSuccessfulUpgrade but reads m_hlstOfDevicesWithFailedUpgrade.
        /// </summary>
        public virtual List<string> getListOfFailedUpgrade()
        {
            List<string> l_hlstModel = null;
            CHeadsetModelAndAddress l_hModelAddress = null;
            l_hlstModel = null;

            l_hlstModel = new List<string>();

            foreach (CHeadsetModelAndAddress l_hModelAddress1 in m_hlstOfDevicesWithFailedUpgrade)
            {
                l_hModelAddress = l_hModelAddress1;
                l_hlstModel.Add(l_hModelAddress.m_hStrModel);
            }

            return l_hlstModel;
        }

        /// <summary>
        /// Records a headset whose upgrade failed, adds it to the cloud status data when that
        /// logging is on, and unmarks it in m_hDictOfHeadsetsMarkedForUpgrade.
        /// </summary>
        public virtual void addHeadsetInFailedList(string f_hStrHSName, string f_hStrHSPath)
        {
            CHeadsetModelAndAddress l_hModelAddress = null;

            // Added to prevent adding of a headset in failed list when upgrade is finished
            if((null == m_hStrPathOfHeadsetBeingUpgraded) && (false == m_boConnexantFUFailed))
            {
                return;
            }
            l_hModelAddress = null;

            // The stored path depends on the case. If a Bluetooth-prefixed path is reported while
            // the headset being upgraded is the one whose immediate device was requested, the path
            // being upgraded is stored as it is. Otherwise the given path is stored in lowercase.
            if (f_hStrHSPath.StartsWith(CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX)
                && (null != m_hCHeadsetInfoOfConnectedHSWhoseImmediateDeviceIsRequested)
                && (m_hStrPathOfHeadsetBeingUpgraded == m_hCHeadsetInfoOfConnectedHSWhoseImmediateDeviceIsRequested.m_hStrUSBHSPath))
            {
                l_hModelAddress = new CHeadsetModelAndAddress();
                l_hModelAddress.m_hStrModel = f_hStrHSName;
                l_hModelAddress.m_hStrUsbAddress = m_hStrPathOfHeadsetBeingUpgraded;
            }
            else
            {
                l_hModelAddress = new CHeadsetModelAndAddress();
                l_hModelAddress.m_hStrModel = f_hStrHSName;
                l_hModelAddress.m_hStrUsbAddress = f_hStrHSPath.ToLower();
            }

            // The list is not checked for an existing entry, so a headset reported twice appears
            // twice.
            m_hlstOfDevicesWithFailedUpgrade.Add(l_hModelAddress);

            //According to status report (rule) added another rule for LogInfo
            if (m_boLogStatusReportToCloud)
            {
                m_boSimpleModeUpgradeForCloudLogging = m_boSimpleUpdateMode;
                // The path being upgraded takes precedence over the reported path. The step number
                // is keyed by the lowercased path, so a second failure on the same path overwrites
                // the earlier step.
                string l_hStrFailedPath = (null != m_hStrPathOfHeadsetBeingUpgraded) ? m_hStrPathOfHeadsetBeingUpgraded : f_hStrHSPath;
                m_hlstFailedDevUsbPath.Add(l_hStrFailedPath.ToLower());
                if (null != m_hDictUpgradeFailedStepNum)
                {
                    m_hDictUpgradeFailedStepNum[l_hStrFailedPath.ToLower()] = m_nCurrentStepNum;
                }
            }

            // The indexer adds the key when it is absent, so a failed headset always ends up
            // present in the dictionary with the value false.
            m_hDictOfHeadsetsMarkedForUpgrade[l_hModelAddress.m_hStrUsbAddress.ToLower()] = false;
        }

        /// <summary>
        /// Returns m_boProcessComplete, which is set through markedHeadsetsUpgradeCompleted and
        /// reset to false by initUpdateOfMarkedHeadsets.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isMarkedHeadsetsUpgradeCompleted()
        {
            bool m_boStatus = m_boProcessComplete;
            return m_boStatus;
        }

        public virtual void markedHeadsetsUpgradeCompleted([MarshalAs(UnmanagedType.U1)] bool f_boStatus)
        {
            m_boProcessComplete = f_boStatus;
        }

        /// <summary>
        /// Resets per-run state before marked headsets are upgraded. The successful list is always
        /// emptied. The failed list is emptied only while m_boConnexantFUFailed is false, so
        /// entries added by updateDevicesInForcedUpgradeList survive. The completion, cancel and
        /// associated-headset flags are cleared.
        /// </summary>
        public virtual void initUpdateOfMarkedHeadsets()
        {
            CHeadsetModelAndAddress l_hHeadsetModelAddress = null;
            CHeadsetModelAndAddress l_hHeadsetObject = null;

            // Clear failed and successful upgrades lists of previous upgrade
            // This needs to be done only if Connexant device upgrade is not done

            if (false == m_boConnexantFUFailed)
            {
                foreach (CHeadsetModelAndAddress l_hHeadsetObject1 in m_hlstOfDevicesWithFailedUpgrade)
                {
                    l_hHeadsetObject = l_hHeadsetObject1;
                    if (null != l_hHeadsetObject)
                    {
                        l_hHeadsetObject = null;
                    }
                }
                m_hlstOfDevicesWithFailedUpgrade.Clear();
            }

            foreach (CHeadsetModelAndAddress l_hHeadsetModelAddress1 in m_hlstOfDevicesWithSuccessefulUpgrade)
            {
                l_hHeadsetModelAddress = l_hHeadsetModelAddress1;
                if (null != l_hHeadsetModelAddress)
                {
                    l_hHeadsetModelAddress = null;
                }
            }
            m_hlstOfDevicesWithSuccessefulUpgrade.Clear();

            markedHeadsetsUpgradeCompleted(false);
            m_boCancelOptionSelectedToStopUpgradeOfMarkedHeadsets = false;

            m_boIsUpgradeRequiredForAssociatedHeadset = false;
        }

        /// <summary>
        /// Replaces the stored Bluetooth headset path. A null argument is stored as null.
        /// </summary>
        public virtual void setPathOfBluetoothHeadsetBeingUpgraded(string f_hStrHSPath)
        {
            if (null != m_hStrPathOfBluetoothHeadset)
            {
                m_hStrPathOfBluetoothHeadset = null;
            }
            m_hStrPathOfBluetoothHeadset = f_hStrHSPath;
        }

        /// <summary>
        /// Passes the flag straight to the firmware update manager. No state is kept in this class.
        /// </summary>
        public virtual void setPairedHsUpgrade([MarshalAs(UnmanagedType.U1)] bool b_PairedHSUpgradeInitiated)
        {
            m_hFWUManager.setPairedHsUpgrade(b_PairedHSUpgradeInitiated);
        }

        /// <summary>
        /// Returns the model of each connected headset whose lowercased USB path maps to true.
        /// Headsets that are missing from the dictionary or map to false are skipped. Order follows
        /// m_hlstHSList, and two marked headsets of one model give the model twice.
        /// </summary>
        public virtual List<string> getListOfSelectedHeadsets()
        {
            bool YES = true;
            CHeadsetInfo l_hHSInfo = null;
            List<string> l_hLstModels = null;
            l_hHSInfo = null;
            l_hLstModels = null;
            l_hLstModels = new List<string>();

            // Go through list to check if headsets are marked, get model names & add 
            // to list
            foreach (CHeadsetInfo l_hHSInfo1 in m_hlstHSList)
            {
                l_hHSInfo = l_hHSInfo1;
                // ContainsKey is checked first so that the indexer does not throw
                // KeyNotFoundException for headsets that were never marked.
                if ((m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(l_hHSInfo.m_hStrUSBHSPath.ToLower()))
                    && (YES == m_hDictOfHeadsetsMarkedForUpgrade[l_hHSInfo.m_hStrUSBHSPath.ToLower()]))
                {
                    l_hLstModels.Add(l_hHSInfo.m_hStrModel);
                }
            }
            return l_hLstModels;
        }

        public virtual void setReconnectRequiredAfterUpgrade([MarshalAs(UnmanagedType.U1)] bool f_bValue)
        {
            m_boIsReconnectAfterUpgradeRequired = f_bValue;
        }

        public virtual void setCurrentAdapter(NorreTro.FWUAdapter f_eFWUAdapter)
        {
            m_hFWUManager.setCurrentAdapter(f_eFWUAdapter);
        }

        public virtual void setUpgradeCancelButtonStatus([MarshalAs(UnmanagedType.U1)] bool f_boStatus)
        {
            m_boCancelOptionSelectedToStopUpgradeOfMarkedHeadsets = f_boStatus;
        }

        /// <summary>
        /// Delegates to getHeadsetModel and logs the result. The lookup itself happens there.
        /// </summary>
        public virtual string getModelOfThisHSName(string f_hStrHSName)
        {
            string l_hStrModelName = null;
         
            writeToLog("BelmeTro::CSDFUCore::getModelOfThisHSName", "Start");

            l_hStrModelName = string.Empty;

            l_hStrModelName = getHeadsetModel(f_hStrHSName);

            writeToLog("BelmeTro::CSDFUCore::getModelOfThisHSName", "HS Model Name: " + l_hStrModelName);

            writeToLog("BelmeTro::CSDFUCore::getModelOfThisHSName", "End");

            return l_hStrModelName;
        }

        /// <summary>
        /// Returns the firmware adapter of the first headset whose path equals the argument, or -1
        /// if none matches. The == comparison is case-sensitive, unlike the lowercased dictionary
        /// keys used elsewhere.
        /// </summary>
        private int getAdapterOfHeadsetAtThisPath(string f_hStrUSBPath)
        {
            CHeadsetInfo l_hHSInfo = null;
            l_hHSInfo = null;
            foreach (CHeadsetInfo l_hHSInfo1 in m_hlstHSList)
            {
                l_hHSInfo = l_hHSInfo1;
                if (f_hStrUSBPath == l_hHSInfo.m_hStrUSBHSPath)
                {
                    return l_hHSInfo.getFirmwareAdapter();
                }
            }

            return -1;
        }

        /// <summary>
        /// Counts every connected headset with the given adapter, whether or not it is marked. An
        /// empty list gives 0.
        /// </summary>
        private int getNoOfHeadsetsWithThisAdapter(int f_nAdapter)
        {
            int l_nCount;
            CHeadsetInfo l_hHSInfo = null;
            l_hHSInfo = null;
            l_nCount = 0;

            foreach (CHeadsetInfo l_hHSInfo1 in m_hlstHSList)
            {
                l_hHSInfo = l_hHSInfo1;
                if (f_nAdapter == l_hHSInfo.getFirmwareAdapter())
                {
                    l_nCount = l_nCount + 1;
                }
            }

            return l_nCount;
        }

        /// <summary>
        /// Counts connected headsets with the given adapter whose lowercased path is marked true.
        /// Headsets that are unmarked or absent from the dictionary are not counted.
        /// </summary>
        private int getNoOfMarkedHeadsetsWithThisAdapter(int f_nAdapter)
        {
            const bool YES = true;
            CHeadsetInfo l_hHSInfo = null;
            l_hHSInfo = null;
            int l_nCount = 0;

            foreach (CHeadsetInfo l_hHSInfo1 in m_hlstHSList)
            {
                l_hHSInfo = l_hHSInfo1;
                if ((f_nAdapter == l_hHSInfo.getFirmwareAdapter())
                    && (m_hDictOfHeadsetsMarkedForUpgrade.ContainsKey(l_hHSInfo.m_hStrUSBHSPath.ToLower()))
                    && (m_hDictOfHeadsetsMarkedForUpgrade[l_hHSInfo.m_hStrUSBHSPath.ToLower()] == YES))
                {
                    l_nCount = l_nCount + 1;
                }
            }

            return l_nCount;
        }

        /// <summary>
        /// Only sets the flag. initUpdateOfMarkedHeadsets clears it again.
        /// </summary>
        private void aksUserToConnectDWOHeadset()
        {
            m_boIsUpgradeRequiredForAssociatedHeadset = true;
        }


        /// <summary>
        /// Returns the upgrade timeout read from m_hPDSData for the adapter, raised to at least 30.
        /// For example, a configured 12 becomes 30 and 45 stays 45. An adapter value not listed
        /// gives -1.
        /// </summary>
        public virtual int getTimeOut_FWUpgrade(int f_eFWUAdapter)
        {
            int l_nFuTimout = -1;
            switch ((NorreTro.FWUAdapter)f_eFWUAdapter)
            {
                case NorreTro.FWUAdapter.FWU_ADAPTER_DWO:
                    l_nFuTimout = m_hPDSData.m_nTimeOut_FWUpgrade_DWO;
                    if (l_nFuTimout < 30)
                    {
                        l_nFuTimout = 30;
                    }
                    break;
                case NorreTro.FWUAdapter.FWU_ADAPTER_CAPRICORN:
                // BTROM shares the Capricorn timeout value.
                case NorreTro.FWUAdapter.FWU_ADAPTER_BTROM: // the Capricorn dongles in ROM mode, same DFU engine
                    l_nFuTimout = m_hPDSData.m_nTimeOut_FWUpgrade_Capricorn;
                    if (l_nFuTimout < 30)
                    {
                        l_nFuTimout = 30;
                    }
                    break;
                case NorreTro.FWUAdapter.FWU_ADAPTER_CONNEXANT_BT:
                    l_nFuTimout = m_hPDSData.m_nTimeOut_FWUpgrade_Conexant;
                    if (l_nFuTimout < 30)
                    {
                        l_nFuTimout = 30;
                    }

                    // Gamebooster timeout
                    if (m_hStrNameOfHeadsetForUpgraded.ToLower().Contains(CPeltezaStrings.PELTEZA_GAMEBOOSTER_DEVICE_NAME_STRING_LOWERCASE))
                    {
                        l_nFuTimout = 600;
                        writeToLog("BelmeTro::CSDFUCore::getTimeOut_FWUpgrade", "Increased Timeout timer for Gamebooster device to:" + l_nFuTimout);
                    }
                    break;
                case NorreTro.FWUAdapter.FWU_ADAPTER_RIO_3:
                    l_nFuTimout = m_hPDSData.m_nTimeOut_FWUpgrade_Rio3;
                    if (l_nFuTimout < 30)
                    {
                        l_nFuTimout = 30;
                    }
                    break;
            }
            return l_nFuTimout;
        }

        /// <summary>
        /// Returns the firmware download timeout for the adapter, raised to at least 10. For
        /// example, 0 becomes 10. An adapter value not listed gives -1.
        /// </summary>
        public virtual int getTimeOut_FWBinDonwload(int f_eFWUAdapter)
        {
            int l_nFuTimout = -1;
            switch ((NorreTro.FWUAdapter)f_eFWUAdapter)
            {
                case NorreTro.FWUAdapter.FWU_ADAPTER_DWO:
                    l_nFuTimout = m_hPDSData.m_nTimeout_FWBinDownload_DWO;
                    if (l_nFuTimout < 10)
                        l_nFuTimout = 10;
                    break;
                case NorreTro.FWUAdapter.FWU_ADAPTER_CAPRICORN:
                case NorreTro.FWUAdapter.FWU_ADAPTER_BTROM:
                    l_nFuTimout = m_hPDSData.m_nTimeout_FWBinDownload_Capricorn;
                    if (l_nFuTimout < 10)
                        l_nFuTimout = 10;
                    break;
                case NorreTro.FWUAdapter.FWU_ADAPTER_CONNEXANT_BT:
                    l_nFuTimout = m_hPDSData.m_nTimeout_FWBinDownload_Conexant;
                    if (l_nFuTimout < 10)
                        l_nFuTimout = 10;
                    break;
                case NorreTro.FWUAdapter.FWU_ADAPTER_RIO_3:
                    l_nFuTimout = m_hPDSData.m_nTimeout_FWBinDownload_Rio3;
                    if (l_nFuTimout < 10)
                        l_nFuTimout = 10;
                    break;
            }
            return l_nFuTimout;
        }

        /// <summary>
        /// Returns the name stored by setNameOfHeadsetForUpgraded. getTimeOut_FWUpgrade also reads
        /// this name.
        /// </summary>
        public virtual string getHeadsetNameBeingUpgraded()
        {
            string strHeadsetModelForUpgrade = m_hStrNameOfHeadsetForUpgraded;
            return strHeadsetModelForUpgrade;
        }

        public virtual void setNameOfHeadsetForUpgraded(string f_hStrHsModelName)
        {
            m_hStrNameOfHeadsetForUpgraded = f_hStrHsModelName;
        }

        /// <summary>
        /// Shows an information box with a single OK button and returns the result from the UI
        /// manager.
        /// </summary>
        public virtual int showDeviceGoneInToDFUodeMessage()
        {
            
            CSDFUUIMgr hUIMgr = null;

            int nDialogResult;

            hUIMgr = getUIManager();

            nDialogResult = hUIMgr.showMessageBox(SylaZo.AppMessages.CONFIRM_DEVICE_GONE_IN_TO_DFU_MODE, SylaZo.MessageBoxType.TYPE_INFORMATION, SylaZo.MessageBoxButton.BUTTON_OK);

            return nDialogResult;
        }

        /// <summary>
        /// Returns the m_boConnectedToLocalServer flag. Nothing in this file changes it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool getConnectedToLocalServerStatus()
        {
            bool boStatus = m_boConnectedToLocalServer;

            return boStatus;
        }

        /// <summary>
        /// Counts every connected device, marked or not.
        /// </summary>
        public virtual int getNoOfConnectedDevices()
        {
            int l_nNoOfEntries = m_hlstHSList.Count;

            return l_nNoOfEntries;
        }

        /// <summary>
        /// Stores the flag as the text "true" or "false" through CDataManager under the busy tag.
        /// getSDFUBusyStatus reads that tag back from the PDS file.
        /// </summary>
        public virtual void setSDFUBusyStatus([MarshalAs(UnmanagedType.U1)] bool f_boIsSDFUBusy)
        {
            string boValue;
            if (f_boIsSDFUBusy)
                boValue = "true";
            else
                boValue = "false";

            CDataManager.getInstance().write(SylaZo.CPDSDataStrings.XMLTAG_SDFU_BUSY, boValue);
        }

        /// <summary>
        /// Marks each connected headset that needs a forced upgrade and has an update, then calls
        /// updateMarkedHeadsets. It does nothing when no headsets are connected or a marked-headset
        /// upgrade is already running. It turns on forced-upgrade mode both here and in the
        /// firmware update manager. That flag also makes isFrcdUpgrdAvlbleForThisModel return false
        /// and isCalledFromExternalApp return true.
        /// </summary>
        public virtual void updateDevicesInForcedUpgradeList()
        {
            CHeadsetInfo l_hHeadset = null;

            if (0 == m_hlstHSList.Count)
            {
                return;
            }

            if (m_boIsUpgreadeHappeningForMakrdHeadsets)
            {
                return;
            }

            m_boIsCallFromForcedUpgrade = true;
            m_hFWUManager.setForcedUpgradeMode(m_boIsCallFromForcedUpgrade);
            // The count covers every connected CONNEXANT_BT headset, not only those needing an
            // upgrade. For example, with two such headsets connected and only one needing an
            // upgrade, the count is 2, so that one goes to the failed list.
            int l_nNoOfHeadsetsWithrioAdapter = getNoOfHeadsetsWithThisAdapter((int)NorreTro.FWUAdapter.FWU_ADAPTER_CONNEXANT_BT);

            foreach (CHeadsetInfo l_hHeadset1 in m_hlstHSList)
            {
                l_hHeadset = l_hHeadset1;

                if (isForcedUpgradeRequirdForThisHS(l_hHeadset.m_hStrModel)
                    && isUpdateAvailable(l_hHeadset))
                {
                    // Check if it is Connectant HS. If there are more than one headset, 
                    // don't upgrade. Add it in failed list and ask user to upgrade
                    // one at time.
                    if ((l_hHeadset.getFirmwareAdapter() == (int)NorreTro.FWUAdapter.FWU_ADAPTER_CONNEXANT_BT)
                        && (l_nNoOfHeadsetsWithrioAdapter > 1))
                    {
                        // The flag is set before addHeadsetInFailedList so that its early return
                        // does not apply, and so initUpdateOfMarkedHeadsets keeps this entry.
                        m_boConnexantFUFailed = true;
                        addHeadsetInFailedList(l_hHeadset.m_hStrModel, l_hHeadset.m_hStrUSBHSPath);
                    }
                    else
                    {
                        markThisHeadsetForUpgrade(true, l_hHeadset.m_hStrHSName, l_hHeadset.m_hStrUSBHSPath);
                        // The headset is marked in this class first, then the same path is marked
                        // in the UI manager.
                        getUIManager().MarkThisDeviceForFU(l_hHeadset.m_hStrUSBHSPath);
                    }
                }
            }

            updateMarkedHeadsets();
        }


        // Returns the distinct models of connected devices for which an update is available
        public virtual List<string> getListOfUpdateAvailableHeadsets()
        {
            List<string> l_hLstModels = null;
            CHeadsetInfo l_hHS = null;
            l_hLstModels = null;
            l_hLstModels = new List<string>();

            foreach (CHeadsetInfo l_hHS1 in m_hlstHSList)
            {
                l_hHS = l_hHS1;
                if (isUpdateAvailable(l_hHS))
                {
                    // Each model is kept once, in the order it is first found. Contains is a
                    // linear search over the models collected so far.
                    if (!(l_hLstModels.Contains(l_hHS.m_hStrModel)))
                    {
                        l_hLstModels.Add(l_hHS.m_hStrModel);
                    }

                }
            }
            return l_hLstModels;
        }

        public virtual void checkForDeviceFirmwareUpdate([MarshalAs(UnmanagedType.U1)]bool f_boCalledFromWinMsgForCheckForUpdates)
        {
            // The flag is stored before checkForUpdate runs, so isCalledFromExternalApp already
            // sees it during that call.
            m_boCalledFromWinMsgForCheckForUpdates = f_boCalledFromWinMsgForCheckForUpdates;
            checkForUpdate();
        }

        /// <summary>
        /// When any model has an update, shows the update list through the UI manager. On OK, it
        /// marks every connected headset whose model is in the list. Matching is by model, so a
        /// second headset of a listed model is marked even if it has no update of its own. When no
        /// model has an update, it asks the application to exit.
        /// </summary>
        public void showListOFUpdatesAvailableHeadsets()
        {
            CSDFUUIMgr l_hUIMgr = null;
            List<string> l_hListSelectedHeadsets = null;
            l_hUIMgr = null;
            l_hListSelectedHeadsets = null;

            writeToLog("BelmeTro::CSDFUCore::showListOFUpdatesAvailableHeadsets", "START");

            l_hListSelectedHeadsets = getListOfUpdateAvailableHeadsets();

            if (null != l_hListSelectedHeadsets
                && 0 < l_hListSelectedHeadsets.Count)
            {
                writeToLog("BelmeTro::CSDFUCore::showListOFUpdatesAvailableHeadsets", "UPDATE AVAILABLE");
                l_hUIMgr = getUIManager();
                m_boUpdateAvailableMessageShown = true;
                l_hUIMgr.showSelectedHeadsetsList(true);

                // handleShow runs only for a check started by the background app. That flag is
                // cleared after showUpdates, so later calls do not show the window again.
                if (m_boCalledFromBGAppForCheckForUpdates)
                {
                    l_hUIMgr.handleShow();
                }
                
                // This will show which headsets are available for update
                l_hUIMgr.showUpdates(m_hUpdateVersionInfo, m_hlstHSList, m_hFWUCollection);
                m_boCalledFromBGAppForCheckForUpdates = false;
                
                m_boManualStart = true;

                // OK on that list goes on to update the headsets it named.
                if (l_hUIMgr.getStatusOfOkBtn())
                {
                    foreach (CHeadsetInfo l_hHeadset in m_hlstHSList)
                    {
                        if (l_hListSelectedHeadsets.Contains(l_hHeadset.m_hStrModel))
                        {
                            markThisHeadsetForUpgrade(true, l_hHeadset.m_hStrHSName, l_hHeadset.m_hStrUSBHSPath);
                        }
                    }
                    l_hUIMgr.updateMarkedHeadsets();
                }
            }
            else
            {
                writeToLog("BelmeTro::CSDFUCore::showListOFUpdatesAvailableHeadsets", "Application exiting");
                // Application.Exit returns to this method, and the process ends once the message
                // loops close.
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// Decides whether a forced upgrade should be offered for one headset. The result is false
        /// for a null headset, during a forced-upgrade pass, when the option is not "true", before
        /// the version files are downloaded, for the DWO adapter, for a model that does not require
        /// it, or when no update is available. At startup, when not called from the background app,
        /// the result is true whenever an update exists. Otherwise it is true only when the path is
        /// newly written to the models file, so each path is reported once.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isFrcdUpgrdAvlbleForThisModel(CHeadsetInfo f_hHeadset, [MarshalAs(UnmanagedType.U1)]bool f_boCalledAtAppStaratup)
        {
            bool boRetVal = false;

            string strAttributeValue = null;
            string strXmlFilePath = null;
            strAttributeValue = null;

            if (null == f_hHeadset)
            {
                return boRetVal;
            }

            if ((m_boIsCallFromForcedUpgrade))
            {
                return boRetVal;
            }

            strXmlFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + TortaDex.CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + TortaDex.CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + "sdfu_fu_options.xml";
            strAttributeValue = CCommonUtilities.readConfigFile(strXmlFilePath, "ForcedUpgrade");
            if (!(string.IsNullOrEmpty(strAttributeValue)) && (0 == string.Compare("true", strAttributeValue, true)))
            {
                if (m_bofwVersionFilesDownloaded)
                {
                    NorreTro.FWUAdapter eFWUAdapter = (NorreTro.FWUAdapter)f_hHeadset.getFirmwareAdapter();
                    if ((NorreTro.FWUAdapter.FWU_ADAPTER_DWO != eFWUAdapter) && isForcedUpgradeRequirdForThisHS(f_hHeadset.m_hStrModel))
                    {
                        if (isUpdateAvailable(f_hHeadset))
                        {
                            if (f_boCalledAtAppStaratup && (!m_boIsCallFromBGApp))
                            {
                                boRetVal = true;
                                // At startup the file is checked by model rather than by path. A
                                // second headset of the same model is therefore not written, but
                                // it still returns true.
                                if (!isThisModelPrsntInFUReqdModelsFile(f_hHeadset.m_hStrModel))
                                {
                                    writeDeviceModelAndPath(f_hHeadset.m_hStrModel, f_hHeadset.m_hStrUSBHSPath);
                                }
                            }
                            else
                            {
                                if (!isElementWithThisKeyValuePresent(SylaZo.CAppUpdateStrings.XMLTAG_PATH, f_hHeadset.m_hStrUSBHSPath))
                                {
                                    writeDeviceModelAndPath(f_hHeadset.m_hStrModel, f_hHeadset.m_hStrUSBHSPath);
                                    boRetVal = true;
                                }
                            }

                        }
                        else
                        {
                            writeToLog("BelmeTro::CSDFUCore::isFrcdUpgrdAvlbleForThisModel", "isUpdateAvailable (" + f_hHeadset.m_hStrModel + ") returned false");
                        }
                    }
                }
                else
                {
                    writeToLog("BelmeTro::CSDFUCore::isFrcdUpgrdAvlbleForThisModel", "m_bofwVersionFilesDownloaded is false");
                }
            }
            return boRetVal;
        }

        /// <summary>
        /// Deletes Path entries whose device is no longer connected. Stored '~' is turned back into
        /// '&amp;', and each entry is compared case-insensitively with every connected USB path.
        /// With no headsets connected, every entry is deleted. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        public void removeDisconnectedHSFromReqModelXmlFile()
        {
            // Remove disconnected HS from forced upgrade xml
            string strXmlFilePath = null;
            XmlDocument l_hXmlDoc = null;
            string strUSBAddr = null;
            bool boFound = false;
            CHeadsetInfo l_hHeadsetInfo = null;
            string l_hStrUsbAddress = null;
            l_hHeadsetInfo = null;
            XmlNode node = null;
            // This path is built from different constants than the one used by
            // writeDeviceModelAndPath.
            strXmlFilePath = TortaDex.CPeltezaStrings.LOCAL_APPDATA_SDFU_FOLDER + SylaZo.CAppUpdateStrings.FU_REQUIRED_MODELS_FILE_NAME;

            if (!File.Exists(strXmlFilePath))
            {
                return;
            }

            try
            {
                l_hXmlDoc = new XmlDocument();
                l_hXmlDoc.Load(strXmlFilePath);

                XmlNodeList listOfNodes = l_hXmlDoc.GetElementsByTagName(SylaZo.CAppUpdateStrings.XMLTAG_PATH);
                // The loaded document is not passed to the delete call, so this loop keeps walking
                // the node list loaded at the start while entries are removed from the file.
                IEnumerator ienum = listOfNodes.GetEnumerator();

                while (ienum.MoveNext())
                {
                    node = (XmlNode)ienum.Current;
                    strUSBAddr = node.InnerText;
                    strUSBAddr = strUSBAddr.Replace('~', '&');
                    boFound = false;
                    foreach (CHeadsetInfo l_hHeadsetInfo1 in m_hlstHSList)
                    {
                        l_hHeadsetInfo = l_hHeadsetInfo1;
                        l_hStrUsbAddress = l_hHeadsetInfo.m_hStrUSBHSPath;
                        if (0 == string.Compare(strUSBAddr, l_hStrUsbAddress, true))
                        {
                            boFound = true;
                            break;
                        }
                    }
                    if (boFound == false)
                    {
                        // Entries are removed by value, so every entry with this path is affected,
                        // not just the current node.
                        CCommonUtilities.deleteElementWithThisKeyValue(strXmlFilePath, SylaZo.CAppUpdateStrings.XMLTAG_PATH, strUSBAddr);
                    }
                }
            }
            catch (Exception ex)
            {
                writeToLog("BelmeTro::CSDFUCore::removeDisconnectedHSFromReqModelXmlFile", "Exception:" + ex.Message);
            }
        }
        /// <summary>
        /// True if any of the four caller flags is set, including the forced-upgrade flag set by
        /// updateDevicesInForcedUpgradeList.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isCalledFromExternalApp()
        {
            return (m_boIsCallFromBGApp || m_boIsCallFromForcedUpgrade || m_boCalledFromBGAppForCheckForUpdates || m_boCalledFromWinMsgForCheckForUpdates);
        }

        /// <summary>
        /// Reads the busy tag from the PDS file in the PDS folder and compares it with "true"
        /// ignoring case. Any other value, including a missing one, gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool getSDFUBusyStatus()
        {
            bool retVal = false;
            string strPDSPath, strPDSFullFileName;

            string m_boBusyStatus;
            strPDSPath = null;
            strPDSFullFileName = null;
            m_boBusyStatus = null;
            strPDSPath = CCommonUtilities.getPDSFolder();
            strPDSFullFileName = string.Format("{0}\\{1}",
                                               strPDSPath,
                                               SylaZo.CAppStrings.PDSFILENAME);
            m_boBusyStatus = CCommonUtilities.readConfigFile(strPDSFullFileName, SylaZo.CPDSDataStrings.XMLTAG_SDFU_BUSY);
            if (0 == string.Compare("true", m_boBusyStatus, true))
                retVal = true;
            else if (0 == string.Compare("false", m_boBusyStatus, true))
                retVal = false;

            return retVal;
        }
    }
}
