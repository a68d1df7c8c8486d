/*
 * Loads firmware-update configuration from XML files into CFWUConfiguration objects and writes
 * user edits back into the valid configuration's file. readConfig picks the configuration slot
 * from the root element name through getConfigType and takes a headset name from the file name. It
 * then walks the root's children: fixed settings, the file details handled by getFileDetails, and
 * category nodes whose element children become CFWUElement objects filled by readElement and
 * readThisElement. writeToConfig reopens the file recorded by readConfig, updates matching element
 * nodes through updateValueToNode, saves, and keeps the in-memory elements in step. One shared
 * instance from getInstance serves all callers, and failures go to writeToLog, which stays silent
 * until setLogManager supplies a log manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using BelmeTro;
using RalteRia;
using NorreTro;
using System.Drawing;
using System.Runtime.InteropServices;


namespace FWUModule
{
    /// <summary>
    /// Holds up to three parsed configurations, one per root type, plus a lookup of valid
    /// configurations by headset name. The constructor is private, so getInstance is the only way
    /// to obtain an object.
    /// </summary>
    public class CFWUDataManager : IDisposable
    {
        #region "-------Public Interfaces----------------"

        #region "-------Data Members----------------"

        /// <summary>
        /// Set by getConfigType when a file's root is the unknown-type root; each such read
        /// replaces the previous object.
        /// </summary>
        public CFWUConfiguration m_hUnknownConfig;
        public CFWUConfiguration m_hDefaultConfig;
        /// <summary>
        /// Points at the valid configuration from the most recent readConfig whose root is the
        /// valid-config root. writeToConfig and getUpdateFWAndFeatureElements work only on this
        /// one.
        /// </summary>
        public CFWUConfiguration m_hValidConfig;
        /// <summary>
        /// Maps the headset name cut from each file name to its valid configuration. The first
        /// configuration registered under a name stays, so later reads of the same name change
        /// m_hValidConfig but not this entry.
        /// </summary>
        public IDictionary<string, CFWUConfiguration> m_hValidConfigDictionary;

        #endregion

        #region "-------Exported function-------"
        /// <summary>
        /// Creates the shared instance on the first call; later calls return that same object.
        /// </summary>
        public static CFWUDataManager getInstance()
        {
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CFWUDataManager();
            }

            return ms_hActiveInstance;
        }

        /// <summary>
        /// The attribute marshals the result as a one-byte value when the method is called across
        /// an interop boundary. Returns true only when the file exists, its root names a known
        /// configuration type and parsing finishes without an exception. After an exception, the
        /// configuration already created stays partly filled and stays in its slot.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool readConfig(string f_hStrFilePath)
        {
            #region "---------declarations---------"
            XmlDocument l_hXmlDocument = null;
            CFWUConfiguration l_hConfigInUse = null;
            XmlNode l_hChildNode = null;
            XmlNode l_hGrandChildNode = null;
            FileStream l_hFilestream = null;
            XmlElement l_hXmlRootNode = null;
            String l_hTempstring = null;
            XmlNode l_hGrandChildXmlNode = null;
            XmlNode l_hTempXmlNode = null;
            XmlAttributeCollection l_hAttributeCollection = null;
            XmlAttribute l_hAttributeOfTargetName = null;
            XmlAttribute l_hAttributeOfElementName = null;
            Boolean l_boReturnValue = true;
            Exception l_hReportedException = null;
            int l_iLength = 0;
            int l_iChkLastIndex = 0;
            CFWUElement l_hTempElement = null;
            #endregion

            // A null or empty path, or a missing file, fails before anything is created, so the
            // stored configurations stay as they were.
            if (String.IsNullOrEmpty(f_hStrFilePath))
            {
                return false;
            }
            if (false == System.IO.File.Exists(f_hStrFilePath))
            {
                return false;
            }

            try
            {
                l_hConfigInUse = null;
                l_hXmlDocument = new XmlDocument();
                // With no resolver, the loader fetches no external entities or DTDs referenced by
                // the file.
                l_hXmlDocument.XmlResolver = null;
                // The file is opened for reading only, and other programs may keep it open for
                // reading or writing.
                l_hFilestream = System.IO.File.Open(f_hStrFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                l_hXmlDocument.Load(l_hFilestream);
                l_hXmlRootNode = l_hXmlDocument.DocumentElement;
                l_hTempstring = null;
                //read the name of headset from the file name
                l_iLength = f_hStrFilePath.LastIndexOf("/");
                l_iChkLastIndex = -1;
                // A path containing both separators (a Unix folder joined with '\') is cut at the
                // later one.
                if (f_hStrFilePath.LastIndexOf("\\") > l_iLength)
                {
                    l_iLength = f_hStrFilePath.LastIndexOf("\\");
                }
                // The headset name is the text between the last separator and an 11-character
                // suffix. For "C:\cfg\H100_config.dat", the cut gives "\H100_config.dat" (16
                // characters), and Substring(1, 16 - 12) yields "H100". The suffix is removed by
                // length, not by matching. A file name shorter than 11 characters makes Substring
                // throw, which the catch turns into a false return. A path with no separator gives
                // an empty name.
                if (0 <= l_iLength)
                {
                    l_hTempstring = f_hStrFilePath.Substring(l_iLength);
                    l_iChkLastIndex = l_hTempstring.LastIndexOf("_config.dat");
                    l_hTempstring = l_hTempstring.Substring(1, l_hTempstring.Length - 11 - 1);
                }
                else
                {
                    l_hTempstring = "";
                }

                // get the file type from the parent node
                getConfigType(l_hXmlRootNode, ref l_hConfigInUse, l_hTempstring);
                // getConfigType leaves the reference null when the root name matches no known type
                // or when it fails. Returning here still runs the finally block, so the stream is
                // closed.
                if (null == l_hConfigInUse)
                {
                    return false;
                }
                // set the file name in that config
                l_hConfigInUse.m_hStrFileName = f_hStrFilePath;

                // get the child node
                l_hChildNode = l_hXmlRootNode.FirstChild;

                // Each direct child of the root is one of three things: a fixed setting read from
                // its first child's text, the file details block, or a category node. For a
                // category node, its name is passed to createElement for every element beneath it.
                // Names are compared ignoring case.
                while (null != l_hChildNode)
                {
                    // ignore comments and text
                    if (XmlNodeType.Comment == l_hChildNode.NodeType || XmlNodeType.Text == l_hChildNode.NodeType)
                    {
                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_FIRMWARE_ADAPTER_TYPE, true))
                    {// get adapter type
                        // A setting node with no content has no first child, so reading its text
                        // throws and ends the whole read with false.
                        l_hGrandChildNode = l_hChildNode.FirstChild;
                        l_hTempstring = l_hGrandChildNode.InnerText;
                        // The text must be an integer. It is cast to FWUAdapter without a range
                        // check, so any integer is accepted, while non-numeric text throws and
                        // fails the read.
                        l_hConfigInUse.m_eAdapter = (FWUAdapter)(Convert.ToInt32(l_hTempstring));

                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_UPGRADE_TIMEOUT, true))
                    {// get timeout
                        l_hGrandChildXmlNode = l_hChildNode.FirstChild;
                        l_hTempstring = l_hGrandChildXmlNode.InnerText;
                        // Non-numeric text, or a number outside the Int32 range, throws and makes
                        // readConfig return false.
                        l_hConfigInUse.m_lUpgradeTimeout = Convert.ToInt32(l_hTempstring);

                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_ELEMENT_CONFIG_FILE_VERSION, true))
                    {// get version
                        l_hTempXmlNode = l_hChildNode.FirstChild;
                        l_hTempstring = l_hTempXmlNode.InnerText;
                        l_hConfigInUse.setCurrentVersion(CCommonUtilities.convertToVersion(l_hTempstring));

                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_CONFIG_FILEDETAILS, true))
                    {
                        // get file details
                        getFileDetails(l_hChildNode, ref l_hConfigInUse);

                    }
                    else
                    {
                        // Any other child is treated as a category: its own name becomes the
                        // category of each element created below it. Only children named as the
                        // element tag are considered.
                        l_hTempstring = l_hChildNode.Name;
                        l_hGrandChildXmlNode = l_hChildNode.FirstChild;
                        while (null != l_hGrandChildXmlNode)
                        {
                            // get the element node
                            // check whether it is a valid element
                            if (0 == String.Compare(l_hGrandChildXmlNode.Name, CFWUpdateStrings.FWU_ELEMENT, true))
                            {
                                ConfigFileElementType l_eElementType = ConfigFileElementType.FWU_ELEMENT_INVALID;
                                l_hAttributeCollection = l_hGrandChildXmlNode.Attributes;
                                l_hAttributeOfTargetName = l_hAttributeCollection[CFWUpdateStrings.FWU_ELEMENT_TYPE];
                                l_hAttributeOfElementName = l_hAttributeCollection[CFWUpdateStrings.FWU_ELEMENT_NAME];
                                // The type attribute maps as follows: the display and simple
                                // values give a simple element, list gives a list element, the
                                // string value gives a display node, and value gives an element
                                // with value. A missing or unrecognised type leaves the element
                                // invalid, and it is skipped.
                                if (null != l_hAttributeOfTargetName)
                                {
                                    if (0 == String.Compare(l_hAttributeOfTargetName.Value, CFWUpdateStrings.FWU_ELEMENT_TYPE_DISPLAY, true)
                                        || 0 == String.Compare(l_hAttributeOfTargetName.Value, CFWUpdateStrings.FWU_ELEMENT_TYPE_SIMPLE, true))
                                    {
                                        l_eElementType = ConfigFileElementType.FWU_ELEMENT_SIMPLE;
                                    }
                                    else if (0 == String.Compare(l_hAttributeOfTargetName.Value, CFWUpdateStrings.FWU_ELEMENT_TYPE_LIST, true))
                                    {
                                        l_eElementType = ConfigFileElementType.FWU_ELEMENT_LIST;
                                    }
                                    else if (0 == String.Compare(l_hAttributeOfTargetName.Value, CFWUpdateStrings.FWU_ELEMENT_TYPE_STRING, true))
                                    {
                                        l_eElementType = ConfigFileElementType.FWU_ELEMENT_DISPLAY_NODE;
                                    }
                                    else if (0 == String.Compare(l_hAttributeOfTargetName.Value, CFWUpdateStrings.FWU_ELEMENT_TYPE_VALUE, true))
                                    {
                                        l_eElementType = ConfigFileElementType.FWU_ELEMENT_ELEMENT_WITH_VALUE;
                                    }
                                }
                                if (ConfigFileElementType.FWU_ELEMENT_INVALID != l_eElementType)
                                {// create the element and read its children
                                    // The name attribute is read only at this point. An element
                                    // with a valid type but no name attribute throws here, and the
                                    // whole read returns false. The new element is then filled
                                    // from the element node's own children.
                                    l_hTempElement = l_hConfigInUse.createElement(l_hAttributeOfElementName.Value, l_eElementType, l_hTempstring);

                                    readElement(l_hGrandChildXmlNode, ref l_hTempElement);
                                }

                            }
                            l_hGrandChildXmlNode = l_hGrandChildXmlNode.NextSibling;
                        }
                    }
                    l_hChildNode = l_hChildNode.NextSibling;
                }
                // Closing here and again in finally does no harm, because closing an already
                // closed stream does nothing.
                l_hFilestream.Close();

            }
            catch (System.Exception l_ex)
            {
                // An exception from loading, parsing or conversion is logged and turns the result
                // into false; objects created before the failure are kept.
                l_hReportedException = l_ex;
                writeToLog("CFWUDataManager::readConfig()", "Error: " + l_hReportedException.Message);
                l_boReturnValue = false;

            }
            finally
            {
                if (null != l_hFilestream)
                {
                    l_hFilestream.Close();
                }
            }

            return l_boReturnValue;
        }


        /// <summary>
        /// Writes edits only for the valid configuration. It returns false for another type, for no
        /// loaded valid config, for a missing file or for null changes, and true without touching
        /// the file when there are no changes. f_hUIChanges maps an element name to a dictionary of
        /// detail name to value. FWU_UPDATE_VALUE details must hold a Boolean and
        /// FWU_ELEMENT_DATA_VALUE details a String.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool writeToConfig(FWUConfigType f_eConfigType, IDictionary<string, object> f_hUIChanges)
        {
            #region "---------declarations---------"
            CFWUConfiguration l_hConfigInUse = null;
            String l_hStrFileName = null;
            XmlDocument l_hXmlDocument = null;
            CFWUElement l_hElement = null;
            String l_hElementName = null;
            IDictionary<String, Object> l_hDetailsDictionary = null;
            IEnumerator<String> l_hUIChangesKeyEnumerator = null;
            IEnumerator<String> l_hDictionaryKeyEnumerator = null;
            Object l_hObjValue = null;
            String l_hDetailName = null;
            String l_hBoldString = null;
            Boolean l_boNewValue = false;
            CFWUElementWithValue l_hElementWithValue = null;
            String l_hUpdatedValueOfElementValue = null;
            Exception l_hReportedException = null;
            #endregion
            int l_hi = 0;
            int l_hj = 0;
            if (f_eConfigType != FWUConfigType.FWU_TYPE_VALID_CONFIG_FILE)
            {
                return false;
            }
            l_hConfigInUse = m_hValidConfig;
            if (null == l_hConfigInUse)
            {
                return false;
            }
            l_hStrFileName = l_hConfigInUse.m_hStrFileName;
            if (String.IsNullOrEmpty(l_hStrFileName))
            {
                return false;
            }
            if (false==File.Exists(l_hStrFileName))
            {
                return false;
            }
            if (null == f_hUIChanges)
            {
                return false;
            }
            if (f_hUIChanges.Count <= 0)
            {
                return true;
            }

          try 
          {
              l_hXmlDocument = new XmlDocument();
              l_hXmlDocument.XmlResolver = null;
            // The file is reloaded from disk rather than rebuilt from memory, so nodes and
            // comments that the configuration does not model survive the save.
            l_hXmlDocument.Load(l_hStrFileName);

            // Keys are walked with an explicit enumerator for Count steps. The dictionary must not
            // be modified during the loop, or MoveNext throws.
            l_hUIChangesKeyEnumerator = f_hUIChanges.Keys.GetEnumerator();
            for (l_hi = 0; l_hi < f_hUIChanges.Count; l_hi++)
            {
                l_hUIChangesKeyEnumerator.MoveNext();
                l_hElementName = l_hUIChangesKeyEnumerator.Current;
                l_hElement = l_hConfigInUse.getElement(l_hElementName);
                // Names with no element in the configuration are skipped silently.
                if (null == l_hElement)
                {
                    continue;
                }
                // A value that is not a string-to-object dictionary becomes null here. The next
                // line then throws, which is logged and returns false before anything is saved.
                l_hDetailsDictionary = f_hUIChanges[l_hElementName] as IDictionary<String, Object>;
                l_hDictionaryKeyEnumerator = l_hDetailsDictionary.Keys.GetEnumerator();
                for (l_hj = 0; l_hj < l_hDetailsDictionary.Count; l_hj++)
                {
                    l_hDictionaryKeyEnumerator.MoveNext();
                    l_hDetailName = l_hDictionaryKeyEnumerator.Current;
                    // Detail names are compared case-sensitively here, unlike the case-insensitive
                    // matching in readThisElement. Unrecognised detail names are ignored.
                    if (0 == String.Compare(CFWUpdateStrings.FWU_UPDATE_VALUE, l_hDetailName))
                    {
                        l_hObjValue = l_hDetailsDictionary[l_hDetailName];
                        l_boNewValue = (Boolean)l_hObjValue;
                        // The node and the in-memory flag are updated only when the requested flag
                        // differs from the current one, so an unchanged value leaves the node's
                        // text as it is.
                        if (l_hElement.m_boUpdateValue != l_boNewValue)
                        {
                            if (true == l_boNewValue)
                            {
                                l_hBoldString = CFWUpdateStrings.FWU_MESSAGE_TEXTSTYLE_IS_BOLD;
                            }
                            else
                            {
                                l_hBoldString = CFWUpdateStrings.FWU_MESSAGE_TEXTSTYLE_IS_NOT_BOLD;
                            }
                            updateValueToNode(l_hXmlDocument, CFWUpdateStrings.FWU_ELEMENT, l_hElementName, CFWUpdateStrings.FWU_UPDATE_VALUE, l_hBoldString);
                            l_hElement.m_boUpdateValue = l_boNewValue;
                        }

                    }
                    else if (0 == String.Compare(CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE, l_hDetailName))
                    {
                        // Data values are written only for value and list elements; for other
                        // types the detail is ignored. A list element is used through the
                        // CFWUElementWithValue cast, so it must be one, or the access to
                        // m_hStrValue throws.
                        if (ConfigFileElementType.FWU_ELEMENT_ELEMENT_WITH_VALUE == l_hElement.getElementType() || ConfigFileElementType.FWU_ELEMENT_LIST == l_hElement.getElementType())
                        {
                            l_hElementWithValue = l_hElement as CFWUElementWithValue;
                            l_hUpdatedValueOfElementValue = (String)l_hDetailsDictionary[l_hDetailName];
                            // The comparison is case-sensitive, so a change of letter case alone
                            // is still written to the file.
                            if (0 != String.Compare(l_hElementWithValue.m_hStrValue, l_hUpdatedValueOfElementValue))
                            {
                                updateValueToNode(l_hXmlDocument, CFWUpdateStrings.FWU_ELEMENT, l_hElementName, CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE, l_hUpdatedValueOfElementValue);
                                l_hElementWithValue.m_hStrValue = l_hUpdatedValueOfElementValue;
                            }
                        }
                    }
                }

            }
            // The whole document is saved once, after all edits. An exception earlier in the loop
            // skips the save, while in-memory values already changed for earlier details stay
            // changed.
            l_hXmlDocument.Save(l_hStrFileName);

        }
        catch (System.Exception l_ex)
        {
            l_hReportedException = l_ex;
            writeToLog("CFWUDataManager::writeToConfig()", "Error: " + l_hReportedException.Message);
            return false;

        }

            return true;
        }

        /// <summary>
        /// Until this is called, writeToLog drops every message, so errors during an earlier
        /// readConfig are not recorded.
        /// </summary>
        public void setLogManager(CLogManager f_hLogManager)
        {
            m_hLogManager = f_hLogManager;
        }

        /// <summary>
        /// Returns an empty dictionary when no valid configuration is loaded. Otherwise the keys
        /// are the timeout, the four prefix names, and the names of elements with the update flag
        /// set from the firmware-install and feature-update categories. Dictionary.Add throws on a
        /// repeated key, so element names must differ from each other and from the fixed keys.
        /// </summary>
        public IDictionary<String, String> getUpdateFWAndFeatureElements()
        {
            IDictionary<String, String> l_hUpdateElements = null;
            List<CFWUElement> l_hElementList = null;

            l_hUpdateElements = new Dictionary<String, String>();
            if (null == m_hValidConfig)
            {
                return l_hUpdateElements;
            }
            int l_iValue = 0;

            l_iValue = m_hValidConfig.m_lUpgradeTimeout;

            l_hUpdateElements.Add(CFWUpdateStrings.FWU_UPGRADE_TIMEOUT,l_iValue.ToString());
            l_hUpdateElements.Add(CFWUpdateStrings.FWU_HEADSET_PREFIX,m_hValidConfig.m_hStrHeadsetPrefix);
            l_hUpdateElements.Add(CFWUpdateStrings.FWU_BASESTATION_PREFIX,m_hValidConfig.m_hStrBasestationPrefix);
            l_hUpdateElements.Add(CFWUpdateStrings.FWU_DONGLE_PREFIX,m_hValidConfig.m_hStrDonglePrefix);
            l_hUpdateElements.Add(CFWUpdateStrings.FWU_MODI_DONGLE_PREFIX, m_hValidConfig.m_hStrModiDonglePrefix);
            

            // get the firmware install details
            l_hElementList = m_hValidConfig.getElementsOfThisCategory(CFWUpdateStrings.FWU_CATEGORY_FIRMWARE_INSTALL_DETAILS);
            getUpdateElementData(l_hUpdateElements, l_hElementList);
            l_hElementList.Clear();
            // get the feature update details
            l_hElementList = m_hValidConfig.getElementsOfThisCategory(CFWUpdateStrings.FWU_CATEGORY_FEATURE_UPDATE);
            getUpdateElementData(l_hUpdateElements, l_hElementList);
            return l_hUpdateElements;
        }
        #endregion


        #endregion

        #region "-------Private Interfaces----------------"

        #region "-------Data Members---------------"

        /// <summary>
        /// Holds the instance handed out by getInstance.
        /// </summary>
        private static CFWUDataManager ms_hActiveInstance;
        /// <summary>
        /// Optional; it is null until setLogManager runs, and logging is skipped while it is null.
        /// </summary>
        private CLogManager m_hLogManager;

        /// <summary>
        /// Starts with no configurations and an empty headset lookup.
        /// </summary>
        private CFWUDataManager()
        {
            m_hUnknownConfig = null;
            m_hDefaultConfig = null;
            m_hValidConfig = null;
            m_hValidConfigDictionary = new Dictionary<String, CFWUConfiguration>();
            m_hValidConfigDictionary.Clear();

        }

        /// <summary>
        /// Chooses the slot from the root element name, ignoring case, and creates a fresh
        /// configuration of the matching type there, replacing any earlier one. Only the valid type
        /// is also registered in m_hValidConfigDictionary under f_hHeadsetName, and only if that
        /// name is not yet a key. Paths without a separator all share the empty-string key. An
        /// unknown root name leaves f_hConfigInUse null, which readConfig treats as failure.
        /// </summary>
        private void getConfigType(XmlElement f_hParentNode, ref CFWUConfiguration f_hConfigInUse, String f_hHeadsetName)
        {
            CFWUConfiguration l_hTempCFWUConfig = null;
            Exception l_hReportedException = null;
            try
            {
                l_hTempCFWUConfig = null;
                if (0 == String.Compare(f_hParentNode.Name, CFWUpdateStrings.FWU_VALID_CONFIG_TYPE, true))
                {

                    m_hValidConfig = new CFWUConfiguration(FWUConfigType.FWU_TYPE_VALID_CONFIG_FILE);
                    l_hTempCFWUConfig = m_hValidConfig;

                    if (!m_hValidConfigDictionary.ContainsKey(f_hHeadsetName))
                    {
                        m_hValidConfigDictionary[f_hHeadsetName] = m_hValidConfig;
                    }
                }
                else if (0 == String.Compare(f_hParentNode.Name, CFWUpdateStrings.FWU_DEFAULT_CONFIG_TYPE, true))
                {
                    m_hDefaultConfig = new CFWUConfiguration(FWUConfigType.FWU_TYPE_DEFAULT_CONFIG_FILE);
                    l_hTempCFWUConfig = m_hDefaultConfig;


                }
                else if (0 == String.Compare(f_hParentNode.Name, CFWUpdateStrings.FWU_UNKNOWN_CONFIG_TYPE, true))
                {
                    m_hUnknownConfig = new CFWUConfiguration(FWUConfigType.FWU_TYPE_UNKONWN);
                    l_hTempCFWUConfig = m_hUnknownConfig;
                }
                f_hConfigInUse = l_hTempCFWUConfig;
            }
            catch (System.Exception l_ex)
            {
                l_hReportedException = l_ex;
                writeToLog("CFWUDataManager::getConfigType()", "Error: " + l_hReportedException.Message);
            }


        }

        /// <summary>
        /// Reads the four device prefixes from the file details node into the configuration, each
        /// from the text of its first child. Comments and unrecognised children are skipped. An
        /// empty prefix node has no first child, so reading it throws. The exception is logged and
        /// the remaining children are not read, but readConfig carries on with the next root child.
        /// </summary>
        private void getFileDetails(XmlNode f_hParentNode, ref CFWUConfiguration f_hConfigInUse)
        {
            XmlNode l_hChildNode = null;
            XmlNode l_hGrandChildXmlNode = null;
            XmlNode l_hTempXmlNode = null;
            Exception l_hReportedException = null;

            // readConfig checks the same name before calling, so this guard does not trigger on
            // that path.
            if (0 != String.Compare(f_hParentNode.Name, CFWUpdateStrings.FWU_CONFIG_FILEDETAILS, true))
            {
                return;
            }

            try
            {

                l_hChildNode = f_hParentNode.FirstChild;

                while (null != l_hChildNode)
                {
                    // ignore the comment
                    if (XmlNodeType.Comment == l_hChildNode.NodeType)
                    {
                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_HEADSET_PREFIX, true))
                    {

                        l_hTempXmlNode = l_hChildNode.FirstChild;
                        f_hConfigInUse.m_hStrHeadsetPrefix = l_hTempXmlNode.InnerText;

                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_BASESTATION_PREFIX, true))
                    {
                        l_hGrandChildXmlNode = l_hChildNode.FirstChild;
                        f_hConfigInUse.m_hStrBasestationPrefix = l_hGrandChildXmlNode.InnerText;
                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_DONGLE_PREFIX, true))
                    {
                        l_hTempXmlNode = l_hChildNode.FirstChild;
                        f_hConfigInUse.m_hStrDonglePrefix = l_hTempXmlNode.InnerText;

                    }
                    else if (0 == String.Compare(l_hChildNode.Name, CFWUpdateStrings.FWU_MODI_DONGLE_PREFIX, true))
					{
						l_hTempXmlNode = l_hChildNode.FirstChild;
						f_hConfigInUse.m_hStrModiDonglePrefix = l_hTempXmlNode.InnerText;

					}

					l_hChildNode = l_hChildNode.NextSibling;
                }

            }
            catch (System.Exception l_ex)
            {
                l_hReportedException = l_ex;
                writeToLog("CFWUDataManager::getFileDetails()", "Error: " + l_hReportedException.Message);
            }
        }

        /// <summary>
        /// Passes each non-comment child of an element node to readThisElement, which applies one
        /// detail to the same element object. Because readThisElement catches its own exceptions, a
        /// bad detail is logged and the remaining details are still read.
        /// </summary>
        private void readElement(XmlNode f_hParentNode, ref CFWUElement f_hElement)
        {
            XmlNode l_hChildNode = null;
            CFWUElement l_hTempConfigPtr = null;


            l_hChildNode = f_hParentNode.FirstChild;
            l_hTempConfigPtr = f_hElement;
            while (null != l_hChildNode)
            {
                // ignore the comment
                if (XmlNodeType.Comment != l_hChildNode.NodeType)
                {
                    readThisElement(l_hChildNode.Name, ref l_hTempConfigPtr, l_hChildNode);
                }
                l_hChildNode = l_hChildNode.NextSibling;
            }
        }

        /// <summary>
        /// Applies one detail, chosen by f_hStrElementName ignoring case, to the element. The value
        /// comes from the detail node's first child, normally its text; an empty detail node leaves
        /// the element unchanged. Flag details become true only when the text equals their marker,
        /// ignoring case, and false for any other text. Exceptions are logged and swallowed, so the
        /// caller keeps going.
        /// </summary>
        private void readThisElement(String f_hStrElementName, ref CFWUElement f_hConfigInUse, XmlNode f_hParentNode)
        {
            #region "---------declarations---------"
            XmlNode l_hChildXmlNode = null;
            ConfigFileElementType l_eElmType = ConfigFileElementType.FWU_ELEMENT_INVALID;
            XmlNode l_hGrandChildXmlNode = null;
            CFWUMessageDetails l_hMessageDetailsPtr = null;
            CFWUMessageDetails l_hTempPointer = null;
            Exception l_ex = null;
            String l_hDataString = null;
            CFWUElementWithList l_hElementWithList = null;
            CFWUElementWithValue l_hElementWithValue = null;
            CFWUMessageDetails l_hMessageDetails = null;
            CFWUMessageDetails l_hFontSZPtr = null;
            #endregion

            
            try
            {
                l_hChildXmlNode = f_hParentNode.FirstChild;
                l_eElmType = f_hConfigInUse.getElementType();

                if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_UPDATE_VALUE, true))
                {
                    if (null != l_hChildXmlNode)
                    {
                        if (0 == String.Compare(l_hChildXmlNode.InnerText, CFWUpdateStrings.FWU_MESSAGE_UPDATE_VALUE, true))
                        {
                            f_hConfigInUse.m_boUpdateValue = true;
                        }
                        else
                        {
                            f_hConfigInUse.m_boUpdateValue = false;
                        }
                    }

                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_HIDDEN_VALUE, true))
                {
                    if (null != l_hChildXmlNode)
                    {
                        if (0 == String.Compare(l_hChildXmlNode.InnerText, CFWUpdateStrings.FWU_MESSAGE_HIDE_ELEMENT, true))
                        {
                            f_hConfigInUse.m_boHideValue = true;
                        }
                        else
                        {
                            f_hConfigInUse.m_boHideValue = false;
                        }
                    }


                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_LOCKED_VALUE, true))
                {
                    if (null != l_hChildXmlNode)
                    {
                        if (0 == String.Compare(l_hChildXmlNode.InnerText, CFWUpdateStrings.FWU_MESSAGE_LOCK_ELEMENT, true))
                        {
                            f_hConfigInUse.m_boLockValue = true;
                        }
                        else
                        {
                            f_hConfigInUse.m_boLockValue = false;
                        }
                    }


                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_MESSAGE_ELEMENT_COLOR, true))
                {
                    // Colour, bold, alignment, font size and message text apply only to display
                    // nodes, which are used as CFWUMessageDetails. For any other element type
                    // these details return without effect.
                    if (ConfigFileElementType.FWU_ELEMENT_DISPLAY_NODE != l_eElmType)
                    {
                        return;
                    }
                    l_hMessageDetailsPtr = f_hConfigInUse as CFWUMessageDetails;
                    if (null != l_hChildXmlNode)
                    {
                        // Color.FromName does not fail on an unknown name; it returns a colour
                        // whose ARGB components are all zero.
                        Color l_hColor = Color.FromName(l_hChildXmlNode.InnerText);
                        l_hMessageDetailsPtr.m_Color = l_hColor;
                    }
                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_MESSAGE_ELEMENT_BOLDSTYLE, true))
                {
                    if (ConfigFileElementType.FWU_ELEMENT_DISPLAY_NODE != l_eElmType)
                    {
                        return;
                    }
                    l_hTempPointer = f_hConfigInUse as CFWUMessageDetails;
                    if (null != l_hChildXmlNode)
                    {

                        if (0 == String.Compare(l_hChildXmlNode.InnerText, CFWUpdateStrings.FWU_MESSAGE_TEXTSTYLE_IS_BOLD, true))
                        {
                            l_hTempPointer.m_boSetAsBold = true;
                        }
                        else
                        {
                            l_hTempPointer.m_boSetAsBold = false;
                        }
                    }
                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_MESSAGE_CENTERALIGN, true))
                {
                    if (ConfigFileElementType.FWU_ELEMENT_DISPLAY_NODE != l_eElmType)
                    {
                        return;
                    }
                    l_hMessageDetailsPtr = f_hConfigInUse as CFWUMessageDetails;
                    if (null != l_hChildXmlNode)
                    {
                        // Centre alignment is switched on by the same text marker used for bold,
                        // FWU_MESSAGE_TEXTSTYLE_IS_BOLD; any other text turns it off.
                        if (0 == String.Compare(l_hChildXmlNode.InnerText, CFWUpdateStrings.FWU_MESSAGE_TEXTSTYLE_IS_BOLD, true))
                        {
                            l_hMessageDetailsPtr.m_boCenterAlignText = true;
                        }
                        else
                        {
                            l_hMessageDetailsPtr.m_boCenterAlignText = false;
                        }
                    }
                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_MESSAGE_ELEMENT_FONTSIZE, true))
                {
                    if (ConfigFileElementType.FWU_ELEMENT_DISPLAY_NODE != l_eElmType)
                    {
                        return;
                    }
                    l_hFontSZPtr = f_hConfigInUse as CFWUMessageDetails;
                    if (null != l_hChildXmlNode)
                    {
                        // Convert.ToSingle parses with the current culture, so "12.5" may be read
                        // differently where the decimal separator is a comma. A parse failure is
                        // logged, and the size stays unchanged.
                        l_hFontSZPtr.m_fSize = Convert.ToSingle(l_hChildXmlNode.InnerText);
                    }

                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_MESSAGETEXT, true))
                {
                    if (ConfigFileElementType.FWU_ELEMENT_DISPLAY_NODE != l_eElmType)
                    {
                        return;
                    }
                    l_hMessageDetails = f_hConfigInUse as CFWUMessageDetails;
                    if (null != l_hChildXmlNode)
                    {
                        l_hMessageDetails.m_hStrMessageText = l_hChildXmlNode.InnerText;
                    }
                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE, true))
                {
                    // There is no type check on this branch. For an element that is not a
                    // CFWUElementWithValue, the cast gives null, and setting the value throws when
                    // the node has text; the exception is logged.
                    l_hElementWithValue = f_hConfigInUse as CFWUElementWithValue;
                    if (null != l_hChildXmlNode)
                    {
                        l_hElementWithValue.m_hStrValue = l_hChildXmlNode.InnerText;
                    }
                }
                else if (0 == String.Compare(f_hStrElementName, CFWUpdateStrings.FWU_DATA_LIST, true))
                {
                    if (ConfigFileElementType.FWU_ELEMENT_LIST != l_eElmType)
                    {
                        return;
                    }
                    l_hElementWithList = f_hConfigInUse as CFWUElementWithList;
                    // Items are read from the detail's first child onward for as long as each
                    // consecutive sibling is named as a data item. The first sibling with another
                    // name, including a comment, ends the list. Items are appended to whatever
                    // m_hlstData already holds, and duplicates are kept.
                    l_hGrandChildXmlNode = l_hChildXmlNode;
                    while (null != l_hGrandChildXmlNode && 0 == String.Compare(l_hGrandChildXmlNode.Name, CFWUpdateStrings.FWU_DATA, true))
                    {
                        l_hDataString = l_hGrandChildXmlNode.InnerText;
                        l_hElementWithList.m_hlstData.Add(l_hDataString);
                        l_hGrandChildXmlNode = l_hGrandChildXmlNode.NextSibling;
                    }

                }
            }
            catch (System.Exception l_ex2)
            {
                l_ex = l_ex2;
                writeToLog("CFWUDataManager::readThisElement()", "Error: " + l_ex.Message);
            }
        }

        /// <summary>
        /// Finds the first node with tag f_hStrElementString whose name attribute equals
        /// f_hStrElementName exactly, then sets the text of its first child named
        /// f_hStrDetailString. If that element has no such detail, a new child element holding the
        /// text is appended at its end. If no element matches, the document is left unchanged.
        /// Errors are logged, not thrown.
        /// </summary>
        private void updateValueToNode(XmlDocument f_hXmlDocument, String f_hStrElementString, String f_hStrElementName,
            String f_hStrDetailString, String f_hStrDataToWrite)
        {
            #region "---------declarations---------"
            XmlNodeList l_hXmlNodeList = null;
            IEnumerator l_hEnumerator = null;
            XmlNode l_hParentNode = null;
            XmlAttributeCollection l_hAttrCollection = null;
            IEnumerator l_hDetailNodes = null;
            XmlNode l_hDetailNode = null;
            XmlAttribute l_hAttr = null;
            Boolean l_boUpdated = false;
            Boolean l_boDetailSet = false;
            XmlElement l_hXmlElement = null;
            XmlNode l_hNodeToAdd = null;
            Exception l_hReportedException = null;
            #endregion
            
            try
            {

                // GetElementsByTagName searches the whole document, so an element with the same
                // tag and name in any category can match.
                l_hXmlNodeList = f_hXmlDocument.GetElementsByTagName(f_hStrElementString);
                if (l_hXmlNodeList.Count <= 0)
                {
                    return;
                }

                l_boUpdated = false;
                l_boDetailSet = false;

                l_hEnumerator = l_hXmlNodeList.GetEnumerator();
                // The loop stops after the first matching element, so later elements with the same
                // name are never updated.
                while (l_hEnumerator.MoveNext() && false == l_boDetailSet)
                {
                    l_hParentNode = (XmlNode)l_hEnumerator.Current;
                    l_hAttrCollection = l_hParentNode.Attributes;

                    // Nodes without a name attribute cannot match and are passed over.
                    l_hAttr = l_hAttrCollection[CFWUpdateStrings.FWU_ELEMENT_NAME];
                    if (null == l_hAttr)
                    {
                        continue;
                    }
                    if (0 == String.Compare(l_hAttr.Value, f_hStrElementName))
                    {
                        l_boDetailSet = true;
                        l_hDetailNodes = l_hParentNode.GetEnumerator();
                        while (l_hDetailNodes.MoveNext())
                        {
                            l_hDetailNode = (XmlNode)l_hDetailNodes.Current;
                            if (0 == String.Compare(f_hStrDetailString, l_hDetailNode.Name))
                            {// found the detail, set its value
                                l_hDetailNode.InnerText = f_hStrDataToWrite;
                                l_boUpdated = true;
                                break;
                            }

                        }
                    }
                }
                // l_hParentNode still refers to the matched element here, because the loop ends
                // immediately after a match is found.
                if (l_boDetailSet && (!l_boUpdated))
                {
                    l_hXmlElement = f_hXmlDocument.CreateElement(f_hStrDetailString);
                    l_hXmlElement.InnerText = f_hStrDataToWrite;
                    l_hNodeToAdd = l_hXmlElement as XmlNode;
                    l_hParentNode.InsertAfter(l_hNodeToAdd, l_hParentNode.LastChild);
                }

            }
            catch (System.Exception l_ex)
            {
                l_hReportedException = l_ex;
                writeToLog("CFWUDataManager::updateValueToNode()", "Error: " + l_hReportedException.Message);

            }
        }


        /// <summary>
        /// Formats the text as "function: message" and writes it to the file log. Messages are
        /// dropped when no log manager is set or when either argument is null.
        /// </summary>
        void writeToLog(String f_hStrFuncnName, String f_hStrMessage)
        {
            String l_hStrFinalMesg = null;
            if (null == (Object)m_hLogManager)
            {
                return;
            }
            if ((null == f_hStrFuncnName) || (null == f_hStrMessage))
            {
                return;
            }
            l_hStrFinalMesg = "";
            l_hStrFinalMesg = String.Format("{0}: {1}",f_hStrFuncnName, f_hStrMessage);
            m_hLogManager.writeLog(LogTypes.LOGTYPE_FILE, l_hStrFinalMesg);

        }

        #endregion


        /// <summary>
        /// For every element whose update flag is set, adds its name and a string value. Simple
        /// elements give the marker FWU_MESSAGE_UPDATE_VALUE, and value and list elements give
        /// m_hStrValue. Display nodes, other types and null values add nothing. The list case uses
        /// a direct cast, so a list element that is not a CFWUElementWithValue throws
        /// InvalidCastException.
        /// </summary>
        void getUpdateElementData(IDictionary<String, String> f_hUpdateElements, List<CFWUElement> f_hElementList)
        {
            String l_hStrData = null;
            CFWUElement l_hElement = null;
            l_hStrData = null;
            CFWUElementWithValue l_hElementWithValue = null;
            CFWUElementWithValue l_hDisplayElement = null;
            l_hElementWithValue = null;
            ConfigFileElementType l_eElmType;
            ConfigFileElementType l_eElmTypeInVar;
            foreach (CFWUElement l_hTempElement in f_hElementList)
            {
                l_hElement = l_hTempElement;
                l_hStrData = null;
                if (!l_hElement.m_boUpdateValue)
                {
                    continue;
                }
                l_eElmType = l_hElement.getElementType();
                l_eElmTypeInVar = l_eElmType;
                switch (l_eElmTypeInVar)
                { 
                    case ConfigFileElementType.FWU_ELEMENT_SIMPLE:
                        {
                            l_hStrData = CFWUpdateStrings.FWU_MESSAGE_UPDATE_VALUE;
                            break;
                        }
                    case ConfigFileElementType.FWU_ELEMENT_ELEMENT_WITH_VALUE:
                        {
                            l_hDisplayElement = (CFWUElementWithValue)l_hElement;
                            l_hStrData = l_hDisplayElement.m_hStrValue;
                            break;
                        }
                    case ConfigFileElementType.FWU_ELEMENT_LIST:
                        {
                            l_hElementWithValue = (CFWUElementWithValue)l_hElement;
                            l_hStrData = l_hElementWithValue.m_hStrValue;
                            break;
                        }
                }
                if (l_hStrData != null)
                {
                    f_hUpdateElements.Add(l_hElement.m_hStrElementName,l_hStrData);
                }
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Disposes the three configuration slots and sets them to null. The headset dictionary is
        /// disposed only if its object implements IDisposable, and the reference is dropped either
        /// way.
        /// </summary>
        private void releaseResources()
        {
            if (null != m_hValidConfig)
            {
                ((IDisposable)m_hValidConfig).Dispose();
                m_hValidConfig = null;
            }
            if (null != m_hDefaultConfig)
            {
                ((IDisposable)m_hDefaultConfig).Dispose();
                m_hDefaultConfig = null;
            }
            if (null != m_hUnknownConfig)
            {
                ((IDisposable)m_hUnknownConfig).Dispose();
                m_hUnknownConfig = null;
            }
            if (null != m_hValidConfigDictionary)
            {
               IDisposable l_hDisposable = m_hValidConfigDictionary as IDisposable;
               if (null != l_hDisposable)
               {
                   l_hDisposable.Dispose();
               }
               m_hValidConfigDictionary = null;
            }

        }

        /// <summary>
        /// With f_boDisposing true the configurations are released; with false nothing is released.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                releaseResources();
            }
        }
        /// <summary>
        /// Public entry of the dispose pattern; SuppressFinalize tells the runtime that no
        /// finalizer run is needed for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion
    }
}
