/*
 * Tracks USB headsets and, when one needs a forced upgrade, starts a separate updater executable.
 * A single form instance is created lazily. It registers itself with the USB HID stack as the
 * event listener and keeps its own cache of connected USB headsets, which the query methods read
 * and which `getPairedHeadsetList` and `removeHeadsetAtThisPath` refresh or trim. The constructor
 * deletes the stale required-models XML, seeds the cache from the stack, then initialises and
 * opens the parser service; `freeAllResources` undoes this in reverse when the form is disposed.
 * Static helpers rewrite the forced-upgrade XML, show localized message boxes and handle file
 * attributes and paths.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using HSAdapterInterface;
using HSStackInterface;
using RenneNex;
using RalteRia;
using System.Xml;
using System.Text;
using System.Threading;
using PeltezaParserWrapper;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using PeltezaUsbHidAdapterImpl;
using SylaZo;
using TortaDex;

namespace MonitorLANVIVO
{
    public partial class CHSManager : Form, IHSEventListener
    {
        #region defines
        /// <summary>
        /// Name passed to registerWindowsMessage in the constructor; the message id it yields is
        /// stored in m_nCheckForUpdates.
        /// </summary>
        private static string CHECK_FOR_UPDATES = "CheckForUpdates";
        #endregion defines

        #region Members

        /// <summary>
        /// Created first in the constructor so every later step can log; writeToLog silently skips
        /// logging while this is null.
        /// </summary>
        public CLogManager m_hLogManager;

        //singleton pattern
        static private CHSManager ms_hActiveInstance = null;
        private IHSEventListener m_hHSEventListener = null;
        /// <summary>
        /// Backing field for getInstance; the first call sets it and later calls return the same
        /// form.
        /// </summary>
        static private CHSManager m_hActiveInstance = null;

        /// <summary>
        /// Cache of connected USB headsets. It holds the same CHeadsetInfo objects the stack
        /// reports, not copies, and is null after freeAllResources.
        /// </summary>
        private List<CHeadsetInfo> m_hlstUSBHS;
        private IStackInterface m_hUSBStack;
        private int m_nConnectedHSCount;
        private Thread m_hMessageBoxThread;
        /// <summary>
        /// Receives the id that registerWindowsMessage assigns for CHECK_FOR_UPDATES; it is passed
        /// by ref so the call can write into it.
        /// </summary>
        private int m_nCheckForUpdates;
        /// <summary>
        /// True between a successful peltezaParserOpen and the matching peltezaParserClose; it
        /// makes opening and closing happen at most once each.
        /// </summary>
        public bool m_boServiceOpened;
        public CPeltezaParserWrapper m_hPeltezaParserWrapper;
        /// <summary>
        /// One-minute Windows Forms timer created by enableTimerToMonitorXMLFile; it stays null
        /// until then, and resetForcedUpgradeTimer relies on that.
        /// </summary>
        private System.Windows.Forms.Timer m_hWatch_FrcUpgrdFile_Timer;
        /// <summary>
        /// Folder under LocalApplicationData built in the constructor by plain string
        /// concatenation, so any separators must come from the folder constants themselves.
        /// </summary>
        private string m_hStrLocalAppData_Fenlanix_FenlanixUpdaer;
        #endregion Members

        #region Destructor
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // On the explicit dispose path the headset and parser resources are freed;
            // finalizer-driven disposal only lets the base form clean up.
            if (disposing)
            {
                try
                {
                    this.ev();
                }
                finally
                {
                    // The finally block makes the base form release its handle even when freeing
                    // the headset resources throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        void ev()
        { 
            freeAllResources(); 
        }
        #endregion Destructor

        #region Constructor
        /// <summary>
        /// Lazy creation: the private constructor runs only on the first call, and any later call
        /// returns that same object.
        /// </summary>
        public static CHSManager getInstance()
        {
            if (null == m_hActiveInstance)
            {
                m_hActiveInstance = new CHSManager();
            }

            return m_hActiveInstance;
        }

        /// <summary>
        /// Closes the parser service first, then drops the headset cache and the USB stack. Each
        /// field is set to null, so a second call skips the work that is already done.
        /// </summary>
        public void freeAllResources()
        {
            writeToLog("Freeing headset resources");
            
            closePeltezaParserService();
            if (null != m_hlstUSBHS)
            {
                writeToLog("Delete list of USB headset");
                if (m_hlstUSBHS is IDisposable)
                {
                    ((IDisposable)m_hlstUSBHS).Dispose();
                }
                m_hlstUSBHS = null;
            }

            if (null != m_hUSBStack)
            {
                writeToLog("Delete USB stack");
                if ((m_hUSBStack) is IDisposable)
                {
                    ((IDisposable)m_hUSBStack).Dispose();
                }
                m_hUSBStack = null;
            }

            if (null != m_hMessageBoxThread)
            {
                m_hMessageBoxThread = null;
            }

            writeToLog("Completed freeing headset resources");
        }

        /// <summary>
        /// Forwards the list of accepted vendor ids to the stack; does nothing once the stack has
        /// been released.
        /// </summary>
        public void setSupportedHSVID(List<String> f_hlstStrVIDSupportedHS)
        {
            IStackInterface hUSBStack = m_hUSBStack;
            if (null != hUSBStack)
            {
                hUSBStack.setSupportedHSVID(f_hlstStrVIDSupportedHS);
            }
        }
        
        /// <summary>
        /// Lets the stack fill the caller's list, then replaces the cache with the same objects. It
        /// returns 1 on success and 0 when the list is null or the stack has been released, and in
        /// those cases the cache is left unchanged.
        /// </summary>
        public int getPairedHeadsetList(List<CHeadsetInfo> f_hlstHSList)
        {
            if (null == f_hlstHSList)
            {
                return 0;
            }

            IStackInterface hUSBStack = m_hUSBStack;
            if (null != hUSBStack)
            {
                hUSBStack.getPairedHeadsetList(f_hlstHSList);

                m_hlstUSBHS.Clear();
                foreach (CHeadsetInfo l_hHeadset in f_hlstHSList)
                {
                    m_hlstUSBHS.Add(l_hHeadset);
                }

                return 1;
             }

            return 0;
        }

        /// <summary>
        /// Case-insensitive match on the device path. Only the first matching entry is removed, and
        /// its headset interface is disposed when it supports IDisposable.
        /// </summary>
        public void removeHeadsetAtThisPath(string f_hStrPath)
        {
            foreach(CHeadsetInfo l_hHeadset in m_hlstUSBHS)
            {
                if (0 != string.Compare(f_hStrPath, l_hHeadset.m_hStrUSBHSPath, true))
                {
                    continue;
                }

                m_hlstUSBHS.Remove(l_hHeadset);
                IHSInterface l_hHeadsetInterface = l_hHeadset.m_hHeadset;
                if (null != l_hHeadsetInterface)
                {
                    if (l_hHeadsetInterface is IDisposable)
                    {
                        (l_hHeadsetInterface as IDisposable).Dispose();
                    }
                }
                // Leaving the loop right after Remove keeps the foreach enumerator from advancing
                // over the list it just changed, which would throw InvalidOperationException.
                break;
            }
        }

        /// <summary>
        /// The bool is marshalled as one byte for native callers. The result is true as soon as any
        /// cached headset's model matches the name, ignoring case.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isHSOfThisModelPresent(string f_hStrModelName)
        {
            foreach(CHeadsetInfo l_hHeadset in m_hlstUSBHS)
            {
                if (0 != string.Compare(f_hStrModelName, l_hHeadset.m_hStrModel, true))
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Both this call and the next go straight to the stack without a null check, so they must
        /// not be called after freeAllResources.
        /// </summary>
        public void setPresentDevices(int f_nPresentDevices)
        {
            m_hUSBStack.setPresentDevices(f_nPresentDevices);
        }

        public void informDeviceInUpdateMode([MarshalAs(UnmanagedType.U1)] bool f_boDeviceInUpdateMode)
        {
            m_hUSBStack.informDeviceInUpdateMode(f_boDeviceInUpdateMode);
        }

        /// <summary>
        /// Clears the caller's list and refills it with the cached entries in order. The entries
        /// are the same objects, not clones, and a null list is ignored.
        /// </summary>
        public void updateUSBHeadsetInList(List<CHeadsetInfo> f_hlstUSBHSList)
        {
            if (null != f_hlstUSBHSList)
            {
                f_hlstUSBHSList.Clear();

                for(int nIndex = 0; nIndex < m_hlstUSBHS.Count; nIndex ++)
                {
                    f_hlstUSBHSList.Add(m_hlstUSBHS[nIndex]);
                }
            }
        }

        /// <summary>
        /// Starts the updater at most once: the first cached headset whose model needs a forced
        /// upgrade triggers the launch, and break skips the rest.
        /// </summary>
        public void actOnAlreadyConnectedDevices()
        {
            bool COND_LANVIVO_NEEDS_TO_BE_UPDATED = true;
            foreach(CHeadsetInfo l_hHeadset in m_hlstUSBHS)
            {
                if (COND_LANVIVO_NEEDS_TO_BE_UPDATED != isForcedUpgradeRequirdForThisHS(l_hHeadset.m_hStrModel))
                {
                    continue;
                }

                // The two flags are joined with a single space to form the updater's command line.
                startLANVIVOForForcedUpgrade(CAppStrings.CALL_FORM_BG_APP_FLAG + " " + CAppStrings.SDFU_ENABLE_LOGS_FLAG);
                break;
            }
        }

        public void enableTimerToMonitorXMLFile()
        {
            m_hWatch_FrcUpgrdFile_Timer = new System.Windows.Forms.Timer();
            // 60000 ms, so the tick handler runs once a minute on the UI thread, driven by the
            // form's message loop.
            m_hWatch_FrcUpgrdFile_Timer.Interval = 60000;
            m_hWatch_FrcUpgrdFile_Timer.Tick += new EventHandler(watch_FrcUpgrdFile_Tick);
            m_hWatch_FrcUpgrdFile_Timer.Start();
            m_hWatch_FrcUpgrdFile_Timer.Enabled = true;
        }

        /// <summary>
        /// Default returns false; a derived form can override this and refreshAppUI.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isConnectedToSDK()
        {
            return false;
        }

        public virtual void refreshAppUI()
        {
        }


        /// <summary>
        /// Private so that instances come only from getInstance. The order matters: the logger
        /// comes before everything that logs, and the stack and cache exist before the connected
        /// headsets are read.
        /// </summary>
        private CHSManager()
        {
            bool l_boInitialisationComplete = false;
            try
            {
                m_hLogManager = new CLogManager("MonitorSDFU");
                CUsbHidImpl l_hUsbHsStack = CUsbHidImpl.getInstance();

                m_hUSBStack = null;
                IStackInterface l_hUSBStack = l_hUsbHsStack;
                m_hUSBStack = l_hUSBStack;
                // Registering this form as listener means stack events are delivered here from now
                // on.
                l_hUSBStack.setEventListener(this);

                m_hlstUSBHS = null;
                m_hlstUSBHS = new List<CHeadsetInfo>();
                List<string> l_hSupportedVIDList = new List<string>();
                l_hSupportedVIDList.Add("0x1395");
                setSupportedHSVID(l_hSupportedVIDList);

                m_hStrLocalAppData_Fenlanix_FenlanixUpdaer = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER;

                //Delete existing forced upgrade xml file - as it is supposed to contain a fresh list
                string l_hShareForcedUpgradeFolder = m_hStrLocalAppData_Fenlanix_FenlanixUpdaer;
                string l_hFUReqdModelsXMLFile = l_hShareForcedUpgradeFolder + CForcedUpgradeElements.FU_REQUIRED_MODELS_FILE_NAME;
                // The old required-models file is removed so that a fresh list can replace it. Its
                // read-only flag is cleared first because File.Delete refuses read-only files.
                if (!string.IsNullOrEmpty(l_hFUReqdModelsXMLFile) && File.Exists(l_hFUReqdModelsXMLFile))
                {
                    changeFileAttribute(l_hFUReqdModelsXMLFile, false);
                    File.Delete(l_hFUReqdModelsXMLFile);
                }

                List<CHeadsetInfo> l_hlstConnectedHS = new List<CHeadsetInfo>();
                // Headsets already attached at start-up are queried once and added to the cache;
                // manageConnectedHSList keeps only the USB ones.
                m_hUSBStack.getPairedHeadsetList(l_hlstConnectedHS);
                manageConnectedHSList(l_hlstConnectedHS);
                
                //free ptr
                if (l_hlstConnectedHS is IDisposable)
                {
                    (l_hlstConnectedHS as IDisposable).Dispose();
                }
                
                initPeltezaParserDLL();

                //Register message for update check
                registerWindowsMessage(CHECK_FOR_UPDATES, ref m_nCheckForUpdates);
                // Reached only when every step above succeeded; otherwise the finally block
                // disposes the form before the exception propagates.
                l_boInitialisationComplete = true;
            }
            finally
            {
                if (!l_boInitialisationComplete)
                {
                    base.Dispose(true);
                }

            }
        }

        #endregion Constructor

        #region Private methods
        /// <summary>
        /// Every message is written at DEBUG level, with LOGTYPES.DEBUG cast to the
        /// RalteRia.LogTypes enum.
        /// </summary>
        void writeToLog(String f_hStrMessage)
        {
            // write in log
            if ((null != m_hLogManager) && (null != f_hStrMessage))
            {
                m_hLogManager.writeLog((RalteRia.LogTypes)LOGTYPES.DEBUG, f_hStrMessage);
            }
        }

        /// <summary>
        /// Returns false only for null. A non-USB headset is logged as connected but is not cached,
        /// and the method still returns true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool addHeadsetToList(CHeadsetInfo f_hHeadsetInfo)
        {
            bool COND_CONNECTED_DEVICE_IS_USB = true;

            if (null == f_hHeadsetInfo)
            {
                return false;
            }

            writeToLog("Connect SUCCEEDED " + f_hHeadsetInfo.m_hStrHSName);

            if (COND_CONNECTED_DEVICE_IS_USB == f_hHeadsetInfo.m_boIsUsb)
            {
                m_hlstUSBHS.Add(f_hHeadsetInfo);
            }

            return true;
        }

        /// <summary>
        /// The result reflects only the last headset added: an empty list returns true, and a null
        /// entry at the end returns false even if the others were added.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool manageConnectedHSList(List<CHeadsetInfo> f_hlstHSList)
        {
            bool l_bStatusAdd = true;
            if (null == f_hlstHSList)
            {
                return false;
            }

            foreach (CHeadsetInfo l_hHeadset in f_hlstHSList)
            {
                l_bStatusAdd = addHeadsetToList(l_hHeadset);
            }

            return l_bStatusAdd;
        }
        #endregion Private methods

        #region Protected methods

        /// <summary>
        /// use to inteprate windows messages
        /// </summary>
        /// <param name="f_mMsg"></param>
        protected override void WndProc(ref Message f_mMsg)
        {
            // 0x0001 is the Win32 WM_CREATE message; returning early keeps it from reaching the
            // base form, and every other message is forwarded.
            const int WM_CREATE = 0x0001;
            IntPtr l_hPtrAppWindow = this.Handle;

            switch (f_mMsg.Msg)
            {
                case WM_CREATE:
                    return;
                default:
                    break;
            }

            base.WndProc(ref f_mMsg);
        }
        #endregion Protected methods

        #region LANVIVO Process Handling

        /// <summary>
        /// The path is the current executable's folder plus the configured name and ".exe". The
        /// updater is started only if isProcessRunning does not report it, and the method returns
        /// true either way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool startLANVIVOForForcedUpgrade(string f_hStrArgument)
        {
            Process l_hStartProcessInfo = new Process();
            string l_hUpdaterExe = getApplicationExecutablePath() + CAppStrings.BELMETRO_APP_EXE_NAME + ".exe";

            if  (!isProcessRunning(CAppStrings.BELMETRO_APP_EXE_NAME))
                CProgramLink.start(l_hUpdaterExe, f_hStrArgument);

            return true;
        }

        /// <summary>
        /// True only when exactly one process has that name; zero or several matches both give
        /// false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isProcessRunning(string f_hStrProcessName)
        {
            return (1 == Process.GetProcessesByName(f_hStrProcessName).Length) ? true : false;
        }

        #endregion LANVIVO Process Handling

        #region LANVIVO Parser Handling

        /// <summary>
        /// Stores the wrapper singleton in the field and opens the service only after initDll
        /// succeeds. The return value is false on every path, so callers learn whether the service
        /// opened from m_boServiceOpened.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool initPeltezaParserDLL()
        {
            CPeltezaParserWrapper l_hPeltezaParser = m_hPeltezaParserWrapper = CPeltezaParserWrapper.getInstance(this.m_hLogManager, this);

            if ((null != l_hPeltezaParser) && (l_hPeltezaParser.initDll()))
            {
                openPeltezaParserService();
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]                          
        public bool openPeltezaParserService()
        {
            // The open call reports success with zero, as the comment below says.
            const int SUCCESSFULL_INIT_LIBRARY = 0;

            CPeltezaParserWrapper l_hPeltezaParser = m_hPeltezaParserWrapper;

            if (null == l_hPeltezaParser)
            {
                return false;
            }

            // The service is opened only once. Zero from peltezaParserOpen means success, and the
            // connection listener is added only after a successful open.
            if (!m_boServiceOpened)
            {
                if(SUCCESSFULL_INIT_LIBRARY != l_hPeltezaParser.peltezaParserOpen())
                {
                    return false;
                }

                m_boServiceOpened = true;

                m_hPeltezaParserWrapper.addConnectionListener();
            }
            // When the service was already open this returns true without calling
            // peltezaParserOpen again.
            return m_boServiceOpened;
        }

        /// <summary>
        /// Does nothing when there is no wrapper or the service is not open, so calling it twice is
        /// harmless.
        /// </summary>
        public void closePeltezaParserService()
        {
            CPeltezaParserWrapper l_hPeltezaParser = m_hPeltezaParserWrapper;
            if (null != l_hPeltezaParser)
            {
                if (m_boServiceOpened)
                {
                    // The flag is reset after closing so that openPeltezaParserService can open
                    // the service again.
                    l_hPeltezaParser.peltezaParserClose();

                    m_hPeltezaParserWrapper.removeConnectionListener();

                    m_boServiceOpened = false;
                }
            }
        }

        #endregion LANVIVO Parser Handling

        #region LANVIVO Forced Upgrade XML

        /// <summary>
        /// Modifies the forced upgrade xml file.
        /// </summary>
        public static void modifyFUXmlFile()
        {
            XmlDocument l_hXmlDoc;
            List<string> l_hStrFUReqdModelList = new List<string>();
            // The config path is built from LocalApplicationData and the same folder constants the
            // constructor uses, ending in FU_XML_FILE_NAME.
            string l_hStrConfigXmlFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER + CForcedUpgradeElements.FU_XML_FILE_NAME;

            l_hXmlDoc = new XmlDocument();
            // A null XmlResolver stops the document from fetching external DTDs or entities while
            // loading.
            l_hXmlDoc.XmlResolver = null;
            l_hXmlDoc.Load(l_hStrConfigXmlFile);

            string l_hStrMsg1 = Environment.NewLine;
            l_hStrMsg1 += "/********************************************************************************************/";
            l_hStrMsg1 += Environment.NewLine;
            l_hStrMsg1 += "Please do not modify this file. It may cause adverse effect on behavior of Fenlanix Updater.";
            l_hStrMsg1 += Environment.NewLine;
            l_hStrMsg1 += "/********************************************************************************************/";
            l_hStrMsg1 += Environment.NewLine;
            XmlComment l_hXmlComment = l_hXmlDoc.CreateComment(l_hStrMsg1);
            XmlElement l_hXmlRoot = l_hXmlDoc.DocumentElement;
            // The warning comment is placed before the root element, at the top level of the
            // document.
            l_hXmlDoc.InsertBefore(l_hXmlComment, l_hXmlRoot);

            const int DEVICE_COUNT_ZERO = 0;

            // fork for grouped models
            XmlNodeList l_hListAllReqdModels;
            // GetElementsByTagName returns a live list. Index 0, the first device-info element, is
            // the container that is emptied and refilled below, so the file must contain at least
            // one such element.
            l_hListAllReqdModels = l_hXmlDoc.GetElementsByTagName(CForcedUpgradeElements.XMLTAG_FU_DEVICE_INFO_TAG);

            // fork for download-all
            if (0 == string.Compare("true", getValueForThisKey(l_hStrConfigXmlFile, CForcedUpgradeElements.XMLTAG_FU_ALL), true))
            {
                // load device list from 'HSUpdateInfo.xml'
                XmlDocument l_hUpdateInfoXml = new XmlDocument();
                l_hUpdateInfoXml.XmlResolver = null;

                // access to file
                string l_hSystemDrivePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string l_hDeviceUpdateInfoXmlPath = l_hSystemDrivePath + CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CPeltezaStrings.SDFU_APP_COMMON_DATA_SUB_FOLDER + CPeltezaStrings.SDFU_APP_LOCAL_SERVER_FOLDER + CPeltezaStrings.SDFU_APP_LOCAL_SERVER_HEADSETUP_FOLDER + CForcedUpgradeElements.FU_HSU_VERSION_INFO_FILE_NAME;
                l_hUpdateInfoXml.Load(l_hDeviceUpdateInfoXmlPath);

                // get required data of device from list
                XmlNodeList l_hModelList;
                l_hModelList = l_hUpdateInfoXml.GetElementsByTagName(CForcedUpgradeElements.XMLTAG_MODEL);
                l_hStrFUReqdModelList = new List<string>();
                for (int nIndexHS = 0; nIndexHS < l_hModelList.Count; nIndexHS++)
                {
                    l_hStrFUReqdModelList.Add(l_hModelList[nIndexHS].InnerText); 
                }
            }
            // fork for download-selected
            else
            {
                // The model texts are copied into strings before the container is cleared below;
                // after clearing, the nodes they came from are gone from the document.
                XmlNodeList l_hListOfGroupedModels = l_hXmlDoc.GetElementsByTagName(CForcedUpgradeElements.XMLTAG_MODEL);
                if (0 < l_hListOfGroupedModels.Count)
                {
                    l_hStrFUReqdModelList = new List<string>();
                    for (int nIndexListGroupedModels = 0; nIndexListGroupedModels < l_hListOfGroupedModels.Count; nIndexListGroupedModels++)
                    {
                        l_hStrFUReqdModelList.Add(l_hListOfGroupedModels[nIndexListGroupedModels].InnerText);
                    }
                }
            }


            // Clear all Devices elements
            l_hListAllReqdModels[DEVICE_COUNT_ZERO].InnerText = "";

            // Add required devices elements to the XML
            foreach(string l_hStrCurrentDeviceModel in l_hStrFUReqdModelList)
            {
                // create new device element 
                XmlElement l_hXmlDeviceNode = l_hXmlDoc.CreateElement(CForcedUpgradeElements.XMLTAG_DEVICE);

                // Model Element
                XmlElement l_hXmlModelNode = l_hXmlDoc.CreateElement(CForcedUpgradeElements.XMLTAG_MODEL);

                // Update done Element
                XmlElement l_hXmlUpdateDone = l_hXmlDoc.CreateElement(CForcedUpgradeElements.XMLTAG_FU_DONE);
                l_hXmlModelNode.InnerText = l_hStrCurrentDeviceModel;
                l_hXmlUpdateDone.InnerText = "false";

                // Append model and update done elements to device element
                l_hXmlDeviceNode.AppendChild(l_hXmlModelNode);
                l_hXmlDeviceNode.AppendChild(l_hXmlUpdateDone);

                // Append device element to the list
                l_hListAllReqdModels[DEVICE_COUNT_ZERO].AppendChild(l_hXmlDeviceNode);
            }

            // needed for updating through 'Monitor App'
            File.SetAttributes(l_hStrConfigXmlFile, FileAttributes.Normal);

            l_hXmlDoc.Save(l_hStrConfigXmlFile);

            File.SetAttributes(l_hStrConfigXmlFile, FileAttributes.ReadOnly);
        }

        #endregion LANVIVO Forced Upgrade XML

        #region LANVIVO MessageBox

        public void startMessageBoxThread()
        {
            // The instance showMessageBox runs on this new thread. The field is assigned before
            // Start because that method reads m_hMessageBoxThread when it finishes.
            m_hMessageBoxThread = new Thread(showMessageBox);
            m_hMessageBoxThread.Start();
        }

        /// <summary>
        /// Returns -1 without showing anything for null or whitespace-only text. Info and error
        /// boxes always show only OK, whatever button is passed. An unknown message type returns 0
        /// and shows nothing.
        /// </summary>
        public static int showMessageBox(string f_hStrMessage, MessageBoxType f_eMsgBoxType, MessageBoxButton f_eMsgBoxButton)
        {
            const int WHATEVER = -1;
            if (null == f_hStrMessage)
            {
                return WHATEVER;
            }

            f_hStrMessage = f_hStrMessage.Trim();
            if (0 >= f_hStrMessage.Length)
            {
                return WHATEVER;
            }

            int l_nButtonClicked = 0;
            switch (f_eMsgBoxType)
            {
                case MessageBoxType.TYPE_INFO:
                    l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                case MessageBoxType.TYPE_WARNING:
                    switch (f_eMsgBoxButton)
                    {
                        case MessageBoxButton.BT_YES_NO:
                            l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            break;

                        case MessageBoxButton.BT_YES_NO_CANCEL:
                            l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            break;

                        default:
                            l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                    }
                    break;

                case MessageBoxType.TYPE_ERROR:
                    l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                case MessageBoxType.TYPE_QUESTION:
                    switch (f_eMsgBoxButton)
                    {
                        case MessageBoxButton.BT_YES_NO:
                            // Question boxes use no icon; only the buttons follow f_eMsgBoxButton,
                            // and any value other than the two handled ones falls back to OK.
                            l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNo, MessageBoxIcon.None);
                            break;

                        case MessageBoxButton.BT_YES_NO_CANCEL:
                            l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.None);
                            break;

                        default:
                            l_nButtonClicked = handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.None);
                            break;
                    }
                    break;
            }

            return l_nButtonClicked;   // Return where button has been clicked
        }

        public void showMessageBox()
        {
            string l_hStrLanguage;
            string l_hStrAppConfigs4 = string.Empty;
            l_hStrAppConfigs4 = string.Empty;
            l_hStrLanguage = CLanguages.ENGLISH_LANGUAGE;

            // The language defaults to English. If the registry value is present, its first four
            // characters are read as a language code, so "1031…" becomes 1031 and then German.
            getValueFromRegistry(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.SDFU_REGNAME_INSTALLATION_INFORMATION, ref l_hStrAppConfigs4);
            if (!string.IsNullOrEmpty(l_hStrAppConfigs4))
            {
                // A value shorter than four characters makes Substring throw, and a non-numeric
                // prefix makes Convert.ToInt32 throw.
                string l_hStrLangCode = l_hStrAppConfigs4.Substring(0, 4);
                l_hStrLanguage = getLanguageFromLanguageCode(Convert.ToInt32(l_hStrLangCode));
            }

            // Shown as an info box with only an OK button. An unrecognised language name yields an
            // empty text, which makes the static showMessageBox return -1 without showing
            // anything.
            showMessageBox(getMessageBoxString(l_hStrLanguage), MessageBoxType.TYPE_INFO, MessageBoxButton.BT_OK);

            // Abort the Thread
            if (m_hMessageBoxThread.IsAlive)
            {
                m_hMessageBoxThread.Abort();
            }
        }

        #endregion LANVIVO MessageBox

        #region LANVIVO Misc. Functions

        /// <summary>
        /// Passing true replaces all attributes with ReadOnly alone. Passing false clears only the
        /// ReadOnly bit and keeps the others. A missing file is ignored.
        /// </summary>
        public static void changeFileAttribute(string f_hStrFileName, [MarshalAs(UnmanagedType.U1)] bool f_boIsReadOnlyFile)
        {
            if (File.Exists(f_hStrFileName))
            {
                if (f_boIsReadOnlyFile)
                {
                    File.SetAttributes(f_hStrFileName, FileAttributes.ReadOnly);
                }
                else
                {
                    // ReadOnly is the lowest attribute bit, so the masked value fits in the byte
                    // cast.
                    if ((byte)(File.GetAttributes(f_hStrFileName) & FileAttributes.ReadOnly) != 0)
                    {
                        File.SetAttributes(f_hStrFileName, File.GetAttributes(f_hStrFileName) & ~FileAttributes.ReadOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the folder of the running executable including the trailing backslash, for
        /// example "…\dir\" for "…\dir\app.exe". It returns an empty string when the path has no
        /// backslash.
        /// </summary>
        public static string getApplicationExecutablePath()
        {
            const int NOT_FOUND = -1;
            string l_hStrModuleFilePath = Application.ExecutablePath;
            int l_nFolderIndex = l_hStrModuleFilePath.LastIndexOf('\\');
            if (NOT_FOUND == l_nFolderIndex)
            {
                return "";
            }
            return l_hStrModuleFilePath.Substring(0, l_nFolderIndex + 1);
        }

        /// <summary>
        /// Maps the dialog result to 2 for Yes, 3 for No and 4 for Cancel. Every other result,
        /// including OK, becomes 1.
        /// </summary>
        public static int handleMessageBox(string f_hStrMessage, MessageBoxButtons f_eMsgBoxType, MessageBoxIcon f_eMsgBoxIcon)
        {
            const int BT_OK = 1;
            const int OT_YES = 2;
            const int BT_NO = 3;
            const int BT_CANCEL = 4;

            int l_nStatus = 0;

            string l_hStrTitle = CAppStrings.APPLICATION_TITLE_STRING;
            // getUITitleString returns the same text, so the title is the configured application
            // title.
            l_hStrTitle = getUITitleString(l_hStrTitle);

            DialogResult enDlgResult = MessageBox.Show(f_hStrMessage, l_hStrTitle, f_eMsgBoxType, f_eMsgBoxIcon);

            if (DialogResult.Yes == enDlgResult)
            {
                l_nStatus = OT_YES;
            }
            else if (DialogResult.No == enDlgResult)
            {
                l_nStatus = BT_NO;
            }
            else
            {
                l_nStatus = (DialogResult.Cancel == enDlgResult) ? BT_CANCEL : BT_OK;
            }

            return l_nStatus;
        }

        /// <summary>
        /// A null or empty language gives the English text. A language name that matches none of
        /// the branches, compared ignoring case, gives an empty string.
        /// </summary>
        public string getMessageBoxString(string f_hStrLanguage)
        {
            string l_hStrMessage = string.Empty;

            if (string.IsNullOrEmpty(f_hStrLanguage))
            {
                l_hStrMessage = "This version of Fenlanix Updater supports Forced Upgrade of devices. Fenlanix devices will be updated to their latest available versions whenever they are connected to computer.";
            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.DANISH_LANGUAGE, true))
            {
                l_hStrMessage = "Denne version af Fenlanix Updater understøtter den påtvungne opdatering af enhederne. Fenlanix-enheder opdateres til den sidste tilgængelige version, så snart du er forbundet med computeren.";
            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.DUTCH_LANGUAGE, true))
            {
                l_hStrMessage = "Deze versie van de Fenlanix Updater ondersteunt de verplichte update van de apparaten. Zodra apparaten van Fenlanix met de computer worden verbonden, worden ze bijgewerkt in de laatst beschikbare versie.";
            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.ENGLISH_LANGUAGE, true))
            {
                l_hStrMessage = "This version of Fenlanix Updater supports Forced Upgrade of devices. Fenlanix devices will be updated to their latest available versions whenever they are connected to computer.";

            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.FRENCH_LANGUAGE, true))
            {
                l_hStrMessage = "Cette version du Fenlanix Updater prend en charge la mise à jour forcée des appareils. Les appareils Fenlanix sont mis à jour avec la dernière version disponible dès qu’ils sont connectés à l’ordinateur.";
            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.GERMAN_LANGUAGE, true))
            {
                l_hStrMessage = "Diese Version des Fenlanix Updater unterstützt die erzwungene Aktualisierung der Geräte. Fenlanix-Geräte werden auf die zuletzt verfügbare Version aktualisiert, sobald Sie mit dem Computer verbunden sind.";
            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.ITALIAN_LANGUAGE, true))
            {
                l_hStrMessage = "Questa versione del Fenlanix Updater supporta l'aggiornamento forzato dei dispositivi. I dispositivi Fenlanix vengono aggiornati all'ultima versione disponibile non appena vengono connessi al computer.";
            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.SPANISH_LANGUAGE, true))
            {
                l_hStrMessage = "Esta versión del Fenlanix Updater soporta la actualización forzada de los dispositivos. Los dispositivos Fenlanix se actualizarán a la última versión disponible en cuanto estén conectados con el ordenador.";
            }
            else if (0 == string.Compare(f_hStrLanguage, CLanguages.SWEDISH_LANGUAGE, true))
            {
                l_hStrMessage = "Den här versionen av Fenlanix Updater underlättar den obligatoriska uppdateringen av enheterna. Fenlanix-enheterna uppdateras till den senaste versionen när de ansluts till datorn.";
            }

            return l_hStrMessage;
        }

        #endregion LANVIVO MessageBox

        #region LANVIVO User Interface

        /// <summary>
        /// Returns null or empty input unchanged; otherwise returns a new string with the same
        /// characters.
        /// </summary>
        public static string getUITitleString(string f_hStrFormTitle)
        {
            if (string.IsNullOrEmpty(f_hStrFormTitle))
            {
                return f_hStrFormTitle;
            }

            StringBuilder l_hStringBuilderFormTitle = new StringBuilder();
            l_hStringBuilderFormTitle.Append(f_hStrFormTitle);
            return l_hStringBuilderFormTitle.ToString();
        }
        #endregion LANVIVO User Interface

        #region LANVIVO Language Data

        /// <summary>
        /// Any code not listed, including 1033, falls through to English.
        /// </summary>
        public static string getLanguageFromLanguageCode(int f_nLanguageCode)
        {
            string langName = CLanguages.ENGLISH_LANGUAGE;

            switch (f_nLanguageCode)
            {
                case 1030:   //Danish
                    langName = CLanguages.DANISH_LANGUAGE;
                    break;

                case 1031:   //German
                    langName = CLanguages.GERMAN_LANGUAGE;
                    break;

                case 1036:   //French
                    langName = CLanguages.FRENCH_LANGUAGE;
                    break;

                case 1034:   //Spanish
                    langName = CLanguages.SPANISH_LANGUAGE;
                    break;

                case 1043:   //Dutch
                    langName = CLanguages.DUTCH_LANGUAGE;
                    break;

                case 1040:   //Italian
                    langName = CLanguages.ITALIAN_LANGUAGE;
                    break;

                case 1053:   //Swedish
                    langName = CLanguages.SWEDISH_LANGUAGE;
                    break;

                default:     //English - Default behavior
                    break;
            }
            return langName;
        }

        #endregion LANVIVO Language Data

        #region LANVIVO Forced Upgrade XML (Timer Event)
        //Timer to reset
        public void resetForcedUpgradeTimer()
        {
            // Does nothing until enableTimerToMonitorXMLFile has created the timer.
            if (null == m_hWatch_FrcUpgrdFile_Timer)
            {
                return;
            }

            // Stop followed by Start restarts the interval, so the next tick comes a full minute
            // after this call.
            m_hWatch_FrcUpgrdFile_Timer.Stop();
            m_hWatch_FrcUpgrdFile_Timer.Start();
        }
        #endregion LANVIVO Forced Upgrade XML (Timer Event)
    }
}
