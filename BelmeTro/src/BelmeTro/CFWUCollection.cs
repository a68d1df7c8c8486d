/*
 * Keeps one list of per-model firmware version objects in the CollectionBase inner list, plus a
 * mapping from model names to adapter numbers that decides which version class a new model gets.
 * XML readers supply a model name and firmware URL; the model lookup then either finds the
 * existing entry or builds and adds a new one through the adapter mapping. Once version files are
 * downloaded, fwVersionFileDownloaded has each entry's file read, and every model found there that
 * has an entry receives its versions and is recorded in m_hlstDownloadedProductConfigs.
 * checkAndUpdateConfigFiles needs an event listener set first, because it passes missing or older
 * config files to that listener for download. While changeHeadsetName has the substitution
 * switched on, a substitute name replaces each non-empty name given to the lookup.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace BelmeTro
{
    using WelbeBex;
    using TortaDex;
    using FWUModule;
    using RalteRia;
    using NorreTro;
    using FWUInterface;

    [System.Reflection.DefaultMember("Item")]
    public partial class CFWUCollection : CollectionBase, IDisposable
    {
        /// <summary>
        /// Shared instance handed out by getInstance. It is created on the first call and kept, so
        /// the log manager passed on later calls is ignored.
        /// </summary>
        private static CFWUCollection ms_hActiveInstance = null;
        /// <summary>
        /// May be null; writeToLog then writes nothing and logging is skipped throughout the class.
        /// </summary>
        private CLogManager m_hLogManager = null;


        public IFWUVersionInfo m_hFWUVersionInfo;

        /// <summary>
        /// Trimmed model names whose entry was matched while readFWUVersionInfo read a version
        /// file, each stored once with the value true. releaseResources sets it to null, after
        /// which readFWUVersionInfo no longer records anything.
        /// </summary>
        public Dictionary<string, bool> m_hlstDownloadedProductConfigs;

        /// <summary>
        /// Fetched through CDownloadDFUFiles.getInstance in checkAndUpdateConfigFiles and disposed
        /// in releaseResources.
        /// </summary>
        private CDownloadDFUFiles m_hFWUFiles = null;
        private bool m_boSimpleModeFWU = false;
        /// <summary>
        /// Static, so each constructed instance overwrites the same folder path.
        /// </summary>
        private static string m_hStrCommonProgramFiles;
        /// <summary>
        /// Model name to adapter number, cast to FWUAdapter by getProductAdapter. It is filled by
        /// CCommonUtilities.updateProductAdapterData in the constructor and refilled by
        /// updateConfigData. It uses the default comparer, so its keys are case-sensitive.
        /// </summary>
        private Dictionary<string, int> m_hProductAdapterData = null;
        /// <summary>
        /// Receives the download requests made by checkAndUpdateConfigFiles; while it is null that
        /// method returns at once.
        /// </summary>
        private FWUInterface.IFWUEventListener m_hEventListener = null;

        /// <summary>
        /// When true, getThisHSModelInfo searches for m_hStrChangedHeadsetName instead of the name
        /// it was given.
        /// </summary>
        private bool m_boChangeHeadsetName;
        private string m_hStrChangedHeadsetName;

        /// <summary>
        /// Public, but getInstance keeps its own shared instance; an object built directly here
        /// does not replace that instance.
        /// </summary>
        public CFWUCollection(CLogManager f_hLogManager)
        {
            m_hStrCommonProgramFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);

            this.m_hProductAdapterData = new Dictionary<string, int>();
            CCommonUtilities.updateProductAdapterData(this.m_hProductAdapterData);

            this.m_boChangeHeadsetName = false;
            this.m_hStrChangedHeadsetName = string.Empty;

            this.m_hlstDownloadedProductConfigs = new Dictionary<string, bool>();
            this.m_hlstDownloadedProductConfigs.Clear();

            this.m_hLogManager = f_hLogManager;
        }

        /// <summary>
        /// Empties the collection, then drops the adapter mapping, the downloader and the
        /// downloaded-config record. Once the mapping is null, the methods that read it cannot be
        /// used on this object.
        /// </summary>
        private void releaseResources()
        {
            IFWUVersionInfo hFWUVersionInfo = null;
            IDisposable hDisposable = null;

            if (null != this.m_hProductAdapterData)
            {
                hDisposable = this.m_hProductAdapterData as IDisposable;
                if (null != hDisposable)
                {
                    hDisposable.Dispose();
                }
                this.m_hProductAdapterData = null;
            }
            // Taking index 0 each pass, rather than enumerating, lets the loop run while the list
            // shrinks. deleteFiles runs while the entry is still in the list, before the entry is
            // removed and disposed.
            while (0 < this.InnerList.Count)
            {
                hFWUVersionInfo = (IFWUVersionInfo)this.InnerList[0];
                hFWUVersionInfo.deleteFiles();
                this.InnerList.RemoveAt(0);
                hDisposable = hFWUVersionInfo as IDisposable;
                if (null != hDisposable)
                {
                    hDisposable.Dispose();
                }
            }
            if (null != this.m_hFWUFiles)
            {
                this.m_hFWUFiles.Dispose();
                this.m_hFWUFiles = null;
            }
            if (null != this.m_hlstDownloadedProductConfigs)
            {
                hDisposable = this.m_hlstDownloadedProductConfigs as IDisposable;
                if (null != hDisposable)
                {
                    hDisposable.Dispose();
                }
                this.m_hlstDownloadedProductConfigs = null;
            }
        }

        /// <summary>
        /// Must be set before checkAndUpdateConfigFiles, which does nothing while no listener is
        /// present.
        /// </summary>
        public void setDownloadEventListener(IFWUEventListener f_hEventListener)
        {
            this.m_hEventListener = f_hEventListener;
        }
        /// <summary>
        /// Returns the first entry whose model name matches the given one ignoring case, or null
        /// for a null or empty name, an empty collection, or no match. For example, "abc 1" finds
        /// an entry named "ABC 1". Every setter and reader in the class goes through this lookup,
        /// so the name substitution affects all of them.
        /// </summary>
        public IFWUVersionInfo getThisHSModelInfo(string f_hStrHSModel)
        {
            IFWUVersionInfo hFWUVersionInfo = null;
            System.Collections.IEnumerator hEnumerator = null;
            IFWUVersionInfo hFoundInfo = null;

            IFWUVersionInfo hRetVal;
            if (string.IsNullOrEmpty(f_hStrHSModel))
            {
                this.writeToLog("BelmeTro::CFWUCollection::getThisHSModelInfo", "Model name is NULL");
                hRetVal = null;
            }
            else
            {
                // Substitution comes after the empty check, so an empty argument still yields null
                // even when a substitute name is set.
                if (this.m_boChangeHeadsetName)
                {
                    this.writeToLog("BelmeTro::CFWUCollection::getThisHSModelInfo", "Changing Headset Name to : " + this.m_hStrChangedHeadsetName);
                    f_hStrHSModel = this.m_hStrChangedHeadsetName;
                }
                hFoundInfo = null;
                // An empty collection is logged on its own; a failed match among existing entries
                // just returns null.
                if (0 >= this.InnerList.Count)
                {
                    this.writeToLog("BelmeTro::CFWUCollection::getThisHSModelInfo", "FWUInfoList is NULL");
                    hRetVal = null;
                }
                else
                {
                    hEnumerator = this.InnerList.GetEnumerator();
                    try
                    {
                        while (hEnumerator.MoveNext())
                        {
                            hFWUVersionInfo = (IFWUVersionInfo)hEnumerator.Current;
                            // Null entries are skipped. Upper-casing both names with the current
                            // culture makes the match case-insensitive.
                            if ((null != hFWUVersionInfo) && (0 == string.Compare(f_hStrHSModel.ToUpper(), hFWUVersionInfo.getHSModel().ToUpper())))
                            {
                                hFoundInfo = hFWUVersionInfo;
                                this.writeToLog("BelmeTro::CFWUCollection::getThisHSModelInfo", "Got Headset FW Info for : " + hFoundInfo.getHSModel());
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // Disposes the enumerator when its type supports it, as foreach would.
                        IDisposable hDisposable = hEnumerator as IDisposable;
                        if (null != hDisposable)
                        {
                            hDisposable.Dispose();
                        }
                    }
                    hRetVal = hFoundInfo;
                }
            }
            return hRetVal;
        }

        /// <summary>
        /// Returns the existing entry for the model unchanged, keeping its stored URL. Otherwise it
        /// builds a new entry from the adapter mapping and appends it. Returns null for an empty
        /// name or for a model with no known adapter.
        /// </summary>
        public IFWUVersionInfo setThisHSModelInfo(string f_hStrModelName, string f_hStrFWU_URL)
        {
            IFWUVersionInfo hFWUVersionInfo = null;
            hFWUVersionInfo = this.getThisHSModelInfo(f_hStrModelName);
            if ((null == hFWUVersionInfo) && !string.IsNullOrEmpty(f_hStrModelName))
            {
                hFWUVersionInfo = this.createFWVersionObject(f_hStrModelName, f_hStrFWU_URL);
                if (null != hFWUVersionInfo)
                {
                    this.InnerList.Add(hFWUVersionInfo);
                }
            }
            IFWUVersionInfo hRetVal = hFWUVersionInfo;
            return hRetVal;
        }

        /// <summary>
        /// Keeps the collection's own entry for the argument's model, finding or creating it, and
        /// copies the argument's values into that entry with copyValues. A new entry gets its model
        /// name and URL from the argument first, and copyValues fills in the rest.
        /// </summary>
        public IFWUVersionInfo setThisHSModelInfo(IFWUVersionInfo f_hFWUVersionInfo)
        {
            IFWUVersionInfo hFWUVersionInfo = null;
            hFWUVersionInfo = this.getThisHSModelInfo(f_hFWUVersionInfo.getHSModel());
            if (null == hFWUVersionInfo)
            {
                hFWUVersionInfo = this.setThisHSModelInfo(f_hFWUVersionInfo.getHSModel(), f_hFWUVersionInfo.getFWU_URL());
            }
            if (null != hFWUVersionInfo)
            {
                hFWUVersionInfo.copyValues(f_hFWUVersionInfo);
                // The entry was either found in the list or appended by the string overload, so
                // this check only stops it from being added twice.
                if (!this.InnerList.Contains(hFWUVersionInfo))
                {
                    this.InnerList.Add(hFWUVersionInfo);
                }
            }
            IFWUVersionInfo hRetVal = hFWUVersionInfo;
            return hRetVal;
        }

        /// <summary>
        /// For a non-empty name this returns a freshly built entry that replaces the model's
        /// earlier one. It returns null if the model has no known adapter, and in that case the
        /// earlier entry stays in the list. An empty name gives null. While substitution is on, the
        /// entry that gets replaced is the one found for the substitute name.
        /// </summary>
        public IFWUVersionInfo setThisHSModelInformation(string f_hStrModelName, string f_hStrFWU_URL)
        {
            IFWUVersionInfo hFWUVersionInfo = null;
            hFWUVersionInfo = this.getThisHSModelInfo(f_hStrModelName);
            if (!string.IsNullOrEmpty(f_hStrModelName))
            {
                hFWUVersionInfo = this.createFirmwareVersionObject(f_hStrModelName, f_hStrFWU_URL);
            }
            IFWUVersionInfo hRetVal = hFWUVersionInfo;
            return hRetVal;
        }

        /// <summary>
        /// Copies the entries into a new list, so callers can add or remove items without changing
        /// the collection. The entry objects themselves are shared.
        /// </summary>
        public List<IFWUVersionInfo> getListOfFWUVersions()
        {
            System.Collections.IEnumerator hEnumerator = null;
            List<IFWUVersionInfo> hlstVersions = null;
            IFWUVersionInfo hFWUVersionInfo = null;
            hlstVersions = new List<IFWUVersionInfo>();
            hEnumerator = this.InnerList.GetEnumerator();
            List<IFWUVersionInfo> hRetVal;
            try
            {
                while (hEnumerator.MoveNext())
                {
                    hFWUVersionInfo = (IFWUVersionInfo)hEnumerator.Current;
                    hlstVersions.Add(hFWUVersionInfo);
                }
            }
            finally
            {
                IDisposable hDisposable = hEnumerator as IDisposable;
                if (null != hDisposable)
                {
                    hDisposable.Dispose();
                }
            }
            hRetVal = hlstVersions;
            return hRetVal;
        }

        /// <summary>
        /// Marks every entry as not updatable, passing an empty string to each.
        /// </summary>
        public void setFWCannotBeUpdated()
        {
            System.Collections.IEnumerator hEnumerator = null;
            IFWUVersionInfo hFWUVersionInfo = null;
            hEnumerator = this.InnerList.GetEnumerator();
            try
            {
                while (hEnumerator.MoveNext())
                {
                    hFWUVersionInfo = (IFWUVersionInfo)hEnumerator.Current;
                    hFWUVersionInfo.setAsCannotBeUpdated(string.Empty);
                }
            }
            finally
            {
                IDisposable hDisposable = hEnumerator as IDisposable;
                if (null != hDisposable)
                {
                    hDisposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates the shared instance lazily; only the first call's log manager is used.
        /// </summary>
        public static CFWUCollection getInstance(CLogManager f_hLogManager)
        {
            if (null == ms_hActiveInstance)
            {
                ms_hActiveInstance = new CFWUCollection(f_hLogManager);
            }
            CFWUCollection hRetVal = ms_hActiveInstance;
            return hRetVal;
        }

        /// <summary>
        /// Reads the whole stream, keeping the text of the last model element and the last URL
        /// element seen. Only then does it rebuild the model's entry through
        /// setThisHSModelInformation, replacing any earlier entry. Returns false for a null reader
        /// or malformed XML, and the exception skips the update. Otherwise it returns true even
        /// when nothing was changed.
        /// </summary>
        public bool readHSFWUInfo(XmlReader f_hXmlTextReader)
        {
            string hStrModelName = null;
            string hStrFWU_URL = null;
            string hStrValue = null;
            IFWUVersionInfo hFWUVersionInfo = null;
            bool boSuccess;
            bool boRetVal;
            boSuccess = true;
            if (null == f_hXmlTextReader)
            {
                boRetVal = false;
            }
            else
            {
                hFWUVersionInfo = null;
                hStrModelName = string.Empty;
                hStrFWU_URL = string.Empty;
                try
                {
                    while (f_hXmlTextReader.Read())
                    {
                        if (XmlNodeType.Element == f_hXmlTextReader.NodeType)
                        {
                            // A later element of the same name overwrites the earlier value, so a
                            // stream with two model elements ends up with the second one.
                            if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_MODEL))
                            {
                                hStrValue = f_hXmlTextReader.ReadString();
                                hStrModelName = hStrValue;
                            }
                            else if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_FWURL))
                            {
                                hStrValue = f_hXmlTextReader.ReadString();
                                hStrFWU_URL = hStrValue;
                            }
                        }
                    }
                    // Both values must be non-empty; a model without a URL leaves the collection
                    // as it is.
                    if (!string.IsNullOrEmpty(hStrModelName) && !string.IsNullOrEmpty(hStrFWU_URL))
                    {
                        hFWUVersionInfo = this.getThisHSModelInfo(hStrModelName);
                        hFWUVersionInfo = this.setThisHSModelInformation(hStrModelName, hStrFWU_URL);
                    }
                }
                catch (XmlException hException)
                {
                    this.writeToLog("BelmeTro::CFWUCollection::readHSFWUInfo", "Exception : " + hException.Message);
                    boSuccess = false;
                }
                boRetVal = boSuccess;
            }
            return boRetVal;
        }

        /// <summary>
        /// Reads the same way as readHSFWUInfo, but keeps an existing entry as it is. Only a model
        /// that has no entry yet gets a new one.
        /// </summary>
        public bool readHSFWUInformation(XmlReader f_hXmlTextReader)
        {
            string hStrModelName = null;
            string hStrFWU_URL = null;
            string hStrValue = null;
            IFWUVersionInfo hFWUVersionInfo = null;

            bool boSuccess;
            bool boRetVal;
            boSuccess = true;
            if (null == f_hXmlTextReader)
            {
                boRetVal = false;
            }
            else
            {
                hFWUVersionInfo = null;
                hStrModelName = string.Empty;
                hStrFWU_URL = string.Empty;
                try
                {
                    while (f_hXmlTextReader.Read())
                    {
                        if (XmlNodeType.Element == f_hXmlTextReader.NodeType)
                        {
                            if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_MODEL))
                            {
                                hStrValue = f_hXmlTextReader.ReadString();
                                hStrModelName = hStrValue;
                            }
                            else if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_FWURL))
                            {
                                hStrValue = f_hXmlTextReader.ReadString();
                                hStrFWU_URL = hStrValue;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(hStrModelName) && !string.IsNullOrEmpty(hStrFWU_URL))
                    {
                        hFWUVersionInfo = this.getThisHSModelInfo(hStrModelName);
                        // An existing entry is kept, so a URL different from the stored one has no
                        // effect.
                        if (null == hFWUVersionInfo)
                        {
                            hFWUVersionInfo = this.setThisHSModelInfo(hStrModelName, hStrFWU_URL);
                        }
                    }
                }
                catch (XmlException hException)
                {
                    this.writeToLog("BelmeTro::CFWUCollection::readHSFWUInformation", "Exception : " + hException.Message);
                    boSuccess = false;
                }
                boRetVal = boSuccess;
            }
            return boRetVal;
        }

        /// <summary>
        /// Writes "function: message", for example "BelmeTro::CFWUCollection::getThisHSModelInfo:
        /// Model name is NULL". Nothing is written when there is no log manager or when either
        /// argument is null. An empty message is still written.
        /// </summary>
        public void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            string hStrLogMessage = null;
            if (null != this.m_hLogManager)
            {
                if ((null != f_hStrFuncnName) && (null != f_hStrMessage))
                {
                    hStrLogMessage = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                    this.m_hLogManager.writeLog(LogTypes.LOG_FILE, hStrLogMessage);
                }
            }
        }

        /// <summary>
        /// Has every entry's version file read. readFWUVersionInfo hands each model named in a file
        /// to that model's own entry, so one file can update several entries, and an entry whose
        /// file is absent may still be updated from another entry's file.
        /// </summary>
        public void fwVersionFileDownloaded()
        {
            System.Collections.IEnumerator hEnumerator = null;
            IFWUVersionInfo hFWUVersionInfo = null;

            this.writeToLog("BelmeTro::CFWUCollection::fwVersionFileDownloaded", "");
            hEnumerator = this.InnerList.GetEnumerator();
            try
            {
                while (hEnumerator.MoveNext())
                {
                    hFWUVersionInfo = (IFWUVersionInfo)hEnumerator.Current;
                    this.readFWUVersionInfo(hFWUVersionInfo);
                }
            }
            finally
            {
                IDisposable hDisposable = hEnumerator as IDisposable;
                if (null != hDisposable)
                {
                    hDisposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the first model mapped to the adapter, in the dictionary's enumeration order, or
        /// an empty string if none is. With A→2 and B→2, asking for adapter 2 returns whichever of
        /// A and B is enumerated first.
        /// </summary>
        public string get1stHSModelOfThisAdapter(FWUAdapter f_eAdapter)
        {
            System.Collections.Generic.IEnumerator<string> hKeyEnumerator = null;
            string hStrFoundModel = null;
            string hStrModel = null;
            hKeyEnumerator = this.m_hProductAdapterData.Keys.GetEnumerator();

            string hStrRetVal;
            int iModelAdapter;
            int iRequestedAdapter = (int)f_eAdapter;
            hStrFoundModel = string.Empty;
            while (hKeyEnumerator.MoveNext())
            {
                hStrModel = hKeyEnumerator.Current;
                iModelAdapter = this.m_hProductAdapterData[hStrModel];

                if (iModelAdapter == iRequestedAdapter)
                {
                    hStrFoundModel = hStrModel;
                    break;
                }

            }
            hStrRetVal = hStrFoundModel;
            return hStrRetVal;
        }

        /// <summary>
        /// Refills the same dictionary object, so a reference obtained earlier from
        /// getFWUAdapterInformation sees the new contents.
        /// </summary>
        public void updateConfigData()
        {
            this.m_hProductAdapterData.Clear();
            CCommonUtilities.updateProductAdapterData(this.m_hProductAdapterData);
        }

        /// <summary>
        /// Returns the live mapping, not a copy. A caller's changes affect getProductAdapter and
        /// the class chosen for new entries.
        /// </summary>
        public Dictionary<string, int> getFWUAdapterInformation()
        {
            Dictionary<string, int> hRetVal = this.m_hProductAdapterData;
            return hRetVal;
        }

        /// <summary>
        /// The adapter that the model's product config names, or NOT_SET for a model without one.
        /// </summary>
        public FWUAdapter getProductAdapter(string f_hStrModelName)
        {
            FWUAdapter eAdapter = FWUAdapter.NOT_SET;
            // The name is trimmed for both the check and the lookup, so " X1 " finds key "X1".
            // Case must still match, unlike in getThisHSModelInfo.
            if (!string.IsNullOrEmpty(f_hStrModelName) && this.m_hProductAdapterData.ContainsKey(f_hStrModelName.Trim()))
            {
                eAdapter = (FWUAdapter)this.m_hProductAdapterData[f_hStrModelName.Trim()];
            }
            return eAdapter;
        }

        /// <summary>
        /// The version class follows the model's adapter: DW gives CDWOVersionInfo, Capricorn
        /// CCSRVersionInfo, Boston (USB-CX) CBostonVersionInfo and BTROM CBTROMVersionInfo. A model
        /// of no known adapter gives null. The object is not added to the collection here.
        /// </summary>
        private IFWUVersionInfo createFWVersionObject(string f_hStrModelName, string f_hStrFWU_URL)
        {
            IFWUVersionInfo hFWUVersionInfo = null;
            FWUAdapter eAdapter = this.getProductAdapter(f_hStrModelName);

            if (FWUAdapter.FWU_ADAPTER_DRAGON == eAdapter)
            {
                hFWUVersionInfo = new CDWOVersionInfo(this.m_hLogManager);
            }
            else if (FWUAdapter.FWU_ADAPTER_CAPRICORN == eAdapter)
            {
                hFWUVersionInfo = new CCSRVersionInfo(this.m_hLogManager);
            }
            else if (FWUAdapter.FWU_ADAPTER_BOSTON == eAdapter)
            {
                hFWUVersionInfo = new CBostonVersionInfo(this.m_hLogManager);
            }
            else if (FWUAdapter.FWU_ADAPTER_BTROM == eAdapter)
            {
                hFWUVersionInfo = new CBTROMVersionInfo(this.m_hLogManager);
            }
            else
            {
                this.writeToLog("BelmeTro::CFWUCollection::createFWVersionObject", "No adapter known for model : " + f_hStrModelName);
                // Returning here skips setting the name and URL, so callers get null rather than a
                // half-filled object.
                return null;
            }
            // The name is stored as given, untrimmed, although the adapter lookup trimmed it.
            hFWUVersionInfo.setModelName(f_hStrModelName);
            hFWUVersionInfo.setFWU_URL(f_hStrFWU_URL);
            return hFWUVersionInfo;
        }

        /// <summary>
        /// Like createFWVersionObject, and the new object takes the place of the model's earlier
        /// entry in the collection, as the update index has been read again.
        /// </summary>
        private IFWUVersionInfo createFirmwareVersionObject(string f_hStrModelName, string f_hStrFWU_URL)
        {
            IFWUVersionInfo hFWUVersionInfo = this.createFWVersionObject(f_hStrModelName, f_hStrFWU_URL);
            if (null != hFWUVersionInfo)
            {
                // The earlier entry is looked up before the new object is added, so the new object
                // is not the one removed. This keeps one entry per name.
                this.InnerList.Remove(this.getThisHSModelInfo(f_hStrModelName));
                this.InnerList.Add(hFWUVersionInfo);
            }
            return hFWUVersionInfo;
        }

        /// <summary>
        /// The versions that follow the model element in a version file, keyed by component.
        /// </summary>
        private Dictionary<string, string> readVersionInfo(XmlTextReader f_hXmlReader, string f_hStrModelName)
        {
            this.writeToLog("BelmeTro::CFWUCollection::readVersionInfo", "Model : " + f_hStrModelName);
            // The reader is positioned just after the model element's text. The model name itself
            // is only logged and not passed on.
            return CLorneDexeUtilities.readNewVersionInfo(f_hXmlReader, null, CFWUpdateStrings.FWU_HEADSETVERSION,
                CFWUpdateStrings.FWU_BASESTATIONVERSION, CFWUpdateStrings.FWU_DONGLEVERSION, CFWUpdateStrings.FWU_MODI_DONGLEVERSION);
        }

        /// <summary>
        /// For each model in the collection: a product config missing locally is asked for at the
        /// model's firmware URL. One older than the model's HeadsetConfig entry in the DFU files
        /// list is downloaded again into the config download folder, under the local file name;
        /// the updater copies it into place when the download is done.
        /// </summary>
        public void checkAndUpdateConfigFiles()
        {
            string hStrModel = null;
            string hStrLocalConfigFile = null;
            Version hLocalVersion = null;
            CFWUFileInformation hServerConfigInfo = null;
            IDictionary<string, string> hlstFiles = null;

            if (null == this.m_hEventListener)
            {
                return;
            }
            // The downloader is fetched on every call; it is disposed only in releaseResources.
            this.m_hFWUFiles = CDownloadDFUFiles.getInstance(this.m_hLogManager);
            foreach (CFWUFileInformation hConfigFileInfo in this.getConfigDatFileInformation())
            {
                hStrModel = hConfigFileInfo.getExtraInformation();
                hStrLocalConfigFile = CCommonUtilities.getHeadsetConfigFile(hStrModel);
                if (!System.IO.File.Exists(hStrLocalConfigFile))
                {
                    this.writeToLog("BelmeTro::CFWUCollection::checkAndUpdateConfigFiles", "Config file missing for : " + hStrModel);
                    this.m_hEventListener.downloadConfigForThisHSModel(hStrModel, hConfigFileInfo.getDownloadURL());
                    // A missing local file is requested whole, with no version comparison.
                    continue;
                }
                hServerConfigInfo = this.m_hFWUFiles.getInfoOfThisFileType(DownloadFileType.CONFIG_FILES, hStrModel);
                if (null == hServerConfigInfo)
                {
                    continue;
                }
                // A local version that cannot be read converts to null and counts as older.
                // Otherwise, for example, local 1.2 against server 1.3 compares negative and
                // triggers a download, while equal versions are skipped.
                hLocalVersion = CCommonUtilities.convertToVersion(CCommonUtilities.readConfigFile(hStrLocalConfigFile, CFWUpdateStrings.FWU_ELEMENT_CONFIG_FILE_VERSION));
                if ((null == hLocalVersion) || (0 > hLocalVersion.CompareTo(hServerConfigInfo.getFileVersion())))
                {
                    this.writeToLog("BelmeTro::CFWUCollection::checkAndUpdateConfigFiles", "Newer config file for : " + hStrModel);
                    hlstFiles = new Dictionary<string, string>();
                    foreach (string hStrFile in hServerConfigInfo.getDownloadFileList())
                    {
                        // Every server file is mapped to the same target, made from the config
                        // download folder and the local file's name. For example, a local file
                        // named abc.dat is downloaded as abc.dat inside that folder.
                        hlstFiles.Add(hStrFile, string.Format("{0}\\{1}", CLorneDexeUtilities.getConfigFileDownloadPath(), System.IO.Path.GetFileName(hStrLocalConfigFile)));
                    }
                    this.m_hEventListener.downloadFilesForFWU(DownloadFileType.CONFIG_FILES, hlstFiles);
                }
            }
        }

        /// <summary>
        /// Like readHSFWUInformation, but for one model only. The first model element whose text
        /// differs from the requested name ends reading and returns true with no change. The
        /// comparison is exact and case-sensitive, so "abc" and "ABC" differ here. If the stream
        /// has no model element at all, the requested name is used together with whatever URL was
        /// read.
        /// </summary>
        public bool readHSFWUInformationForThisModel(XmlReader f_hXmlTextReader, string f_hModelName)
        {
            bool boRetVal;
            string hStrFWU_URL = null;
            string hStrValue = null;
            string hStrModelName = null;
            IFWUVersionInfo hFWUVersionInfo = null;

            bool boSuccess;
            boSuccess = true;
            if (null == f_hXmlTextReader)
            {
                boRetVal = false;
            }
            else
            {
                hFWUVersionInfo = null;
                hStrModelName = string.Empty;
                hStrFWU_URL = string.Empty;
                try
                {
                    while (f_hXmlTextReader.Read())
                    {
                        if (XmlNodeType.Element == f_hXmlTextReader.NodeType)
                        {
                            if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_MODEL))
                            {
                                hStrValue = f_hXmlTextReader.ReadString();
                                hStrModelName = hStrValue;
                                if (f_hModelName != hStrModelName)
                                {
                                    return true;
                                }
                            }
                            else if (0 == f_hXmlTextReader.Name.CompareTo(CPeltezaStrings.XMLTAG_FW_UPDATE_HEADSET_FWURL))
                            {
                                hStrValue = f_hXmlTextReader.ReadString();
                                hStrFWU_URL = hStrValue;
                            }
                        }
                    }
                    // From here the requested name is used. Because a differing model element
                    // returns early, it equals the file's text whenever a model element was read.
                    if (!string.IsNullOrEmpty(f_hModelName) && !string.IsNullOrEmpty(hStrFWU_URL))
                    {
                        hFWUVersionInfo = this.getThisHSModelInfo(f_hModelName);
                        if (null == hFWUVersionInfo)
                        {
                            hFWUVersionInfo = this.setThisHSModelInfo(f_hModelName, hStrFWU_URL);
                        }
                    }
                }
                catch (XmlException hException)
                {
                    this.writeToLog("BelmeTro::CFWUCollection::readHSFWUInformationForThisModel", "Exception : " + hException.Message);
                    boSuccess = false;
                }
                boRetVal = boSuccess;
            }
            return boRetVal;
        }

        /// <summary>
        /// Returns the versions read after the last model element in the file. Returns null for an
        /// empty file name, for a file with no model element, or when reading fails before a model
        /// is reached. Errors met while reading are logged, not passed on. The collection itself is
        /// not changed.
        /// </summary>
        public Dictionary<string, string> readVersionInfoFile(string f_hStrFileName)
        {
            XmlTextReader hXmlReader = null;
            string hStrModelName = null;
            Dictionary<string, string> hVersionInfo = null;
            Dictionary<string, string> hRetVal;
            if (string.IsNullOrEmpty(f_hStrFileName))
            {
                hRetVal = null;
            }
            else
            {
                try
                {
                    hXmlReader = new XmlTextReader(f_hStrFileName);
                    // With no resolver, the reader does not fetch external DTDs or entities.
                    hXmlReader.XmlResolver = null;
                    hStrModelName = "";
                    while (hXmlReader.Read())
                    {
                        if (XmlNodeType.Element != hXmlReader.NodeType)
                        {
                            continue;
                        }
                        // The root element and elements named CPDSDataStrings.EMPTY_STRING are
                        // passed over; only model elements start a version read.
                        if (0 == string.Compare(NorreTro.CFWUpdateStrings.FWU_VERSION_INFO_FILE_ROOT, hXmlReader.Name))
                        {
                            continue;
                        }
                        if (0 == hXmlReader.Name.CompareTo(SylaZo.CPDSDataStrings.EMPTY_STRING))
                        {
                            continue;
                        }
                        if (0 == hXmlReader.Name.CompareTo(NorreTro.CFWUpdateStrings.FWU_VERSION_INFO_HEADSET_MODEL))
                        {
                            // The name is trimmed before use. With several model elements each
                            // read replaces the previous result, so only the last model's versions
                            // are returned.
                            hStrModelName = hXmlReader.ReadString().Trim();
                            hVersionInfo = this.readVersionInfo(hXmlReader, hStrModelName);
                        }
                    }
                }
                catch (KeyNotFoundException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readVersionInfoFile", "Exception : " + hException.Message);
                }
                catch (XmlException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readVersionInfoFile", "Exception : " + hException.Message);
                }
                catch (InvalidOperationException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readVersionInfoFile", "Exception : " + hException.Message);
                }
                catch (System.IO.FileNotFoundException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readVersionInfoFile", "Exception : " + hException.Message);
                }
                catch (System.IO.DirectoryNotFoundException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readVersionInfoFile", "Exception : " + hException.Message);
                }
                catch (Exception hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readVersionInfoFile", "Exception : " + hException.Message);
                }
                finally
                {
                    if (null != hXmlReader)
                    {
                        hXmlReader.Close();
                    }
                }
                hRetVal = hVersionInfo;
            }
            return hRetVal;
        }

        /// <summary>
        /// One item per entry, in collection order. Whatever each entry's getConfigFileInfo returns
        /// is added as it is.
        /// </summary>
        private List<CFWUFileInformation> getConfigDatFileInformation()
        {
            System.Collections.IEnumerator hEnumerator = null;
            List<CFWUFileInformation> hlstFileInfo = null;
            IFWUVersionInfo hFWUVersionInfo = null;
            this.writeToLog("BelmeTro::CFWUCollection::getConfigDatFileInformation", "");
            hlstFileInfo = new List<CFWUFileInformation>();
            hEnumerator = this.InnerList.GetEnumerator();
            List<CFWUFileInformation> hRetVal;
            try
            {
                while (hEnumerator.MoveNext())
                {
                    hFWUVersionInfo = (IFWUVersionInfo)hEnumerator.Current;
                    hlstFileInfo.Add(hFWUVersionInfo.getConfigFileInfo());
                }
            }
            finally
            {
                IDisposable hDisposable = hEnumerator as IDisposable;
                if (null != hDisposable)
                {
                    hDisposable.Dispose();
                }
            }
            hRetVal = hlstFileInfo;
            return hRetVal;
        }

        /// <summary>
        /// Opens the file at the given entry's location, if it exists. For every model element in
        /// the file, the reader is passed to that model's entry, found by trimmed name, which reads
        /// its versions; models without an entry are skipped. A missing file changes nothing, and
        /// read errors are logged.
        /// </summary>
        private void readFWUVersionInfo(IFWUVersionInfo f_hFWUVersion)
        {
            XmlTextReader hXmlReader = null;
            string hStrModelName = null;
            IFWUVersionInfo hFWUVersionInfo = null;
            string hStrFileLocation = null;
            if (null != f_hFWUVersion)
            {
                try
                {
                    hStrFileLocation = f_hFWUVersion.getFWUFileLocation();
                    if (System.IO.File.Exists(hStrFileLocation))
                    {
                        hXmlReader = new XmlTextReader(hStrFileLocation);
                        hXmlReader.XmlResolver = null;
                        hStrModelName = "";
                        while (hXmlReader.Read())
                        {
                            if (XmlNodeType.Element != hXmlReader.NodeType)
                            {
                                continue;
                            }
                            if (0 == string.Compare(NorreTro.CFWUpdateStrings.FWU_VERSION_INFO_FILE_ROOT, hXmlReader.Name))
                            {
                                continue;
                            }
                            if (0 == hXmlReader.Name.CompareTo(SylaZo.CPDSDataStrings.EMPTY_STRING))
                            {
                                continue;
                            }
                            if (0 == hXmlReader.Name.CompareTo(NorreTro.CFWUpdateStrings.FWU_VERSION_INFO_HEADSET_MODEL))
                            {
                                hStrModelName = hXmlReader.ReadString();
                                // The lookup is case-insensitive, but the record below is keyed on
                                // the trimmed name as written in the file.
                                hFWUVersionInfo = this.getThisHSModelInfo(hStrModelName.Trim());
                                if (null != hFWUVersionInfo)
                                {
                                    hFWUVersionInfo.readNewVersionInfo(hXmlReader);
                                    // The record is null only after releaseResources.
                                    if (null != this.m_hlstDownloadedProductConfigs)
                                    {
                                        // Checking first avoids the ArgumentException that
                                        // Dictionary.Add throws for a key that is already present,
                                        // for example when two files name the same model.
                                        if (!this.m_hlstDownloadedProductConfigs.ContainsKey(hStrModelName.Trim()))
                                        {
                                            this.m_hlstDownloadedProductConfigs.Add(hStrModelName.Trim(), true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (KeyNotFoundException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readFWUVersionInfo", "Exception : " + hException.Message);
                }
                catch (XmlException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readFWUVersionInfo", "Exception : " + hException.Message);
                }
                catch (InvalidOperationException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readFWUVersionInfo", "Exception : " + hException.Message);
                }
                catch (System.IO.FileNotFoundException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readFWUVersionInfo", "Exception : " + hException.Message);
                }
                catch (System.IO.DirectoryNotFoundException hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readFWUVersionInfo", "Exception : " + hException.Message);
                }
                catch (Exception hException)
                {
                    hXmlReader.Close();
                    this.writeToLog("BelmeTro::CFWUCollection::readFWUVersionInfo", "Exception : " + hException.Message);
                }
                finally
                {
                    if (null != hXmlReader)
                    {
                        hXmlReader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Switches the substitution used by getThisHSModelInfo on or off. The name is stored even
        /// when the flag is false. The change applies from the next lookup on, including lookups
        /// made inside the setters and readers.
        /// </summary>
        public void changeHeadsetName(bool f_boChangeHeadsetName, string f_hStrChangedHeadsetName)
        {
            this.writeToLog("BelmeTro::CFWUCollection::changeHeadsetName", "Start");
            this.m_boChangeHeadsetName = f_boChangeHeadsetName;
            this.writeToLog("BelmeTro::CFWUCollection::changeHeadsetName", "Changed Headset Name : " + f_hStrChangedHeadsetName);
            this.m_hStrChangedHeadsetName = f_hStrChangedHeadsetName;
            this.writeToLog("BelmeTro::CFWUCollection::changeHeadsetName", "End");
        }

        /// <summary>
        /// Only a call with true releases anything; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool f_boDisposing)
        {
            if (f_boDisposing)
            {
                this.releaseResources();
            }
        }

        /// <summary>
        /// Does not reset ms_hActiveInstance, so getInstance keeps returning this object after
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
