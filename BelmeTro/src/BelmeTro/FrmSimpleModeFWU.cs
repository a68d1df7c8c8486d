/*
 * Shows a borderless window that lists the application and each connected headset as rows of
 * FrmLorneDexeComponents, with current version, new version and release note, and passes the rows'
 * callbacks on to a listener object. getInstance keeps one live form, and refreshDisplay stores
 * the version info and rebuilds every row. The application row always comes first, then one row
 * per headset built by firmware adapter type, matched back to the connected order and stacked
 * vertically in a scroll control. The listener is held as a plain object and cast on each call to
 * ISimpleUpdateListener, or to IFWUModeEventListener when the form is shown, and several methods
 * return a fixed value when that cast fails. m_hlstUpdatableComponents is the shared state: it is
 * rebuilt under a Monitor lock, read by the enable and select methods, and set to null on dispose,
 * after which the methods that check it return early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using RalteRia;
using BelmeTro;
using RenneNex;
using LorneDex;
using AppUpdateInterface;
using WelbeBex;
using TortaDex;
using SylaZo;

namespace BelmeTro
{
    /// <summary>
    /// This form will be displayed, when the FWU option is selected in  BelmeTro.
    /// FWU = Firmware Update
    /// </summary>

    public partial class
        FrmSimpleModeFWU
        : System.Windows.Forms.Form
        , IUpdatableComponentEventListener
    {
        #region Private members

        /// <summary>
        /// To have only one instance of FrmSimpleModeFWU running at any point of time.
        /// This is required to avoid the corruption of the already released pointer.
        /// </summary>

        private static FrmSimpleModeFWU ms_hActiveInstance;
        
        /// <summary>
        /// The language in which the SDFU should be displayed.
        /// The file SylaZo.CLanguages.* gives all the various languages supported.
        /// </summary>

        private string m_hStrAppLanguage;
        
        /// <summary>
        /// The listener where this window is created.
        /// It will be used to invoke the hanlder call back function
        /// to indicate user actions.
        /// </summary>

        private object m_hEventListener;
        
        /// <summary>
        /// The reference to the core DLLs CLogManager class instance.
        /// This will be used to write all the traces.
        /// </summary>

        private CLogManager m_hLogManager;
        
        /// <summary>
        /// The list of all updatable components.
        /// Which includes, all the headsets and the HS updater
        /// </summary>

        private List<FrmLorneDexeComponents> m_hlstUpdatableComponents;

        /// <summary>
        /// This variable will be used to store the headset state.
        /// If a headset can be updated, true is status and vice versa.
        /// </summary>

        private bool m_boHeadsetUpdateState;

        /// <summary>
        /// Will be used to retrieve all the release note name,
        /// version, and the new FW available information and display it.
        /// </summary>

        private CAppVersionInfo m_hAppVersionInfo;

        /// <summary>
        /// Holds the row controls. displayUpdateComponents clears and refills its Controls on every
        /// refresh, and arrangeHeadsetsForDisplay sets each row's Top inside it.
        /// </summary>
        private System.Windows.Forms.ScrollableControl m_hscrollCtrlHSUComponents;
        /// <summary>
        /// Serves only as a header strip above the rows. InitializeComponent makes it
        /// non-scrollable in Details view, and m_hlstViewHeaders_ColumnWidthChanging keeps every
        /// column at its current width, so the labels stay lined up with the row columns below.
        /// </summary>
        private System.Windows.Forms.ListView m_hlstViewHeaders;
        private System.Windows.Forms.ColumnHeader m_hcolHdrName;
        private System.Windows.Forms.ColumnHeader m_hcolHdrCurrentVersion;
        private System.Windows.Forms.ColumnHeader m_hcolHdrNewVersion;
        private System.Windows.Forms.ColumnHeader m_hcolHdrReleaseNote;
        /// <summary>
        /// Designer container; cleanupMembers disposes it after all rows are gone.
        /// </summary>
        private System.ComponentModel.Container components;
        #endregion

        /// <summary>
        /// New instance of the FrmSimpleModeFWU class,  if there is not already such instance available
        /// otherwise the existing instance will be returned
        /// </summary>
        /// <param name="f_hlistener"></param>
        /// <param name="f_hStrLanguage"></param>
        /// <param name="f_hLogManager"></param>
        /// <returns>Active instance of FrmSimpleModeFWU class</returns>

        public static FrmSimpleModeFWU
            getInstance
            (
                object f_hlistener
                , string f_hStrLanguage
                , CLogManager f_hLogManager
            )
        {
            // Only one live instance of the form exists at a time. Later calls return it and ignore
            // their arguments, so a different listener, language or log manager passed later has no
            // effect.
            if
            (
                null == ms_hActiveInstance
                || ms_hActiveInstance.IsDisposed
            )
            {
                // The constructor is private, so this is the only place a form is created. A form
                // that has been closed and disposed is replaced by a new one built with the
                // arguments of this call.
                ms_hActiveInstance =
                    new FrmSimpleModeFWU
                    (
                        f_hlistener
                        , f_hStrLanguage
                        , f_hLogManager
                    );
            }

            //return the existing instance
            return ms_hActiveInstance;
        }

        /// <summary>
        /// Set this object as the one with the updated Language, this means
        /// this object will have all the strings translated in the language selected
        /// for the application, if not the default will be English.
        /// </summary>

        public void
            setAsCurrentLanguageAndUpdateUI
            (
                string f_hStrLanguage
            )
        {
            // Keeps the caught exception only long enough to log its message; nothing is rethrown,
            // so a caller is never told that relabelling failed.
            Exception hException = null;

            writeToLog
            (
                "FrmSimpleModeFWU::setAsCurrentLanguageAndUpdateUI()"
                , "Start"
            );

            //delete any existing buffers
            if
            (
                null != m_hStrAppLanguage
            )
                m_hStrAppLanguage = null;

            // A null or empty language falls back to English. Any other string is stored as given
            // and is later handed to CultureInfo by getFrmStringLiteral, so it must be a culture
            // name that CultureInfo accepts.
            if (string.IsNullOrEmpty(f_hStrLanguage))
            {
                m_hStrAppLanguage = CLanguages.ENGLISH_LANGUAGE;
            }
            else
            {
                m_hStrAppLanguage = f_hStrLanguage;
            }

            //load default strings into this form
            loadDefaults();

            // The try wraps the whole loop, so a throw from one row skips every row after it.
            // After cleanupMembers has set the list to null, the foreach throws at once; the
            // exception ends up in the catch below and is only logged.
            try
            {
                //now traverse the list of headsets and update the UI
                //with the translated string
                foreach (FrmLorneDexeComponents updatableComponent in m_hlstUpdatableComponents)
                    updatableComponent.setAsCurrentLanguageAndUpdateUI
                    (
                        m_hStrAppLanguage
                    );
            }
            catch (Exception ex)
            {
                hException =
                    ex;

                writeToLog
                (
                    "BelmeTro::FrmSimpleModeFWU::setAsCurrentLanguageAndUpdateUI"
                    , hException.Message
                );
            }                                   
            writeToLog
            (
                "FrmSimpleModeFWU::setAsCurrentLanguageAndUpdateUI()"
                , "End"
            );
        }

        /// <summary>
        /// Redisplay the window with new information of VersionInfo and Headsets info
        /// </summary>
        /// <param name="f_hVersionInfo">CAppVersionInfo class instance</param>
        /// <param name="f_hlstConnectedHS">List of connected HS list</param>
        /// <param name="f_hFirmwareInformation">Object holding the available HS FW versions</param>
        public void
            refreshDisplay
            (
                CAppVersionInfo f_hVersionInfo
                , List<CHeadsetInfo> f_hlstConnectedHS
                , CFWUCollection f_hFirmwareInformation
            )
        {
            // An empty message is still written, because writeToLog skips only null strings.
            writeToLog
            (
                "FrmSimpleModeFWU::refreshDisplay()"
                , ""
            );

            // Kept for later use. updateThisComponent reads the update file destination path from
            // it when the application row asks to be updated, so that request depends on an
            // earlier refreshDisplay.
            m_hAppVersionInfo =
                    f_hVersionInfo;

            // Rebuilds every row from these three inputs. A null headset list or null firmware
            // information still leaves the application row on screen.
            displayUpdateComponents
            (
                m_hAppVersionInfo
                ,
                f_hlstConnectedHS
                ,
                f_hFirmwareInformation
            );
        }

        /// <summary>
        /// Called to change the access rights to Update Headset option
        /// </summary>
        /// <param name="f_boSetting">
        /// true = allow headset update
        /// false = dont allow headset update
        /// </param>

        public
            void
            changeHeadsetUpdateAccess
            (
                [MarshalAs(UnmanagedType.U1)]bool f_boSetting
            )
        {
            //the component being traversed
            FrmLorneDexeComponents hComponent =
                null;

            writeToLog
            (
                "FrmSimpleModeFWU::changeHeadsetUpdateAccess()"
                , ""
            );

            // Stored even when there are no rows yet, because displayUpdateComponents calls this
            // method with the stored value after each rebuild. Newly created headset rows
            // therefore inherit the last setting.
            m_boHeadsetUpdateState =
                f_boSetting;

            // The list is null only after cleanupMembers. The setting has already been stored
            // above, so it is kept even then.
            if
            (
                null ==
                (
                    object
                ) m_hlstUpdatableComponents
            )
                return;

            foreach
            (
                FrmLorneDexeComponents
                hTraverseComponent
                in
                m_hlstUpdatableComponents
            )
            {
                hComponent =
                    hTraverseComponent;

                // Only rows that report themselves as headset components get the new state; every
                // other row keeps its current one.
                if
                (
                    true ==
                    hComponent.isComponentOfHeadset()
                )
                    hComponent.setUpdateState
                    (
                        m_boHeadsetUpdateState
                    );
            }
            return;
        }

        /// <summary>
        /// Display the current UI
        /// </summary>

        public void
            showUI()
        {
            //bring this form to focus
            this.BringToFront();
            // Setting TopMost to true and back to false around Show lifts the window above other
            // top-level windows once, without leaving it pinned on top.
            this.TopMost = true;

            this.Show();

            this.TopMost = false;
        }

        /// <summary>
        /// De-select the other conexant headset that is having the same 
        /// device path and same name as the passed HS.
        /// 
        /// We got issue with conexant HS update, where after taking the
        /// HS into bootmode, device path becomes same for BEPRO and ATSM HS. 
        /// As a result we are deselecting the other conexant headset. 
        /// and selecting only the passed headset.
        /// 
        /// </summary>
        /// <param name="f_hStrHeadsetName">Headset name</param>
        /// <param name="f_hStrDevicePath">Headset device path</param>
        public void
            deselectOtherConexantHS
            (
                string f_hStrHeadsetName
                , string f_hStrDevicePath
            )
        {
            FrmLorneDexeComponents hUpdatableComponent =
                null;

            writeToLog("BelmeTro::FrmSimpleModeFWU::deselectOtherConexantHS",
                "Start");

            // Both values are needed to match a row. If either is missing, the method logs and
            // leaves every checkbox as it is.
            if (string.IsNullOrEmpty(f_hStrHeadsetName) ||
                string.IsNullOrEmpty(f_hStrDevicePath))
            {
                writeToLog("BelmeTro::FrmSimpleModeFWU::deselectOtherConexantHS",
                    "Returning as either HS name or HS device path is Null or Empty.");
                return;
            }

            if (null != m_hlstUpdatableComponents)
            {
                foreach (FrmLorneDexeComponents hUpdatableCompnt
                    in m_hlstUpdatableComponents)
                {
                    hUpdatableComponent = hUpdatableCompnt;

                    // The row's name and path are lowercased but the arguments are not, so only
                    // lowercase arguments can match. For example, a row named "HS-A" matches
                    // f_hStrHeadsetName "hs-a" but not "HS-A". Every row that matches both name
                    // and path is unchecked; no row is checked here.
                    if (hUpdatableComponent.isComponentOfHeadset() &&
                        hUpdatableComponent.getComponentName().ToLower() ==
                        f_hStrHeadsetName &&
                        hUpdatableComponent.getComponentPath().ToLower() ==
                        f_hStrDevicePath)
                    {
                        writeToLog("BelmeTro::FrmSimpleModeFWU::deselectOtherConexantHS",
                            "Deselcting check box for "+ f_hStrHeadsetName);

                        hUpdatableComponent.setCheckboxCheckedState(false);
                    }
                }
            }
            writeToLog("BelmeTro::FrmSimpleModeFWU::deselectOtherConexantHS",
                "End");
        }
        #region IUpdatableComponentEventListener's Members

        /// <summary>
        /// UnmanagedType.U1 marshals the bool as one byte when the call crosses into native code.
        /// The bool parameters of the listener methods below carry the same attribute.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool markThisHeadsetForUpgrade([MarshalAs(UnmanagedType.U1)]bool f_bochkBoxval, string f_hStrComponentName, string f_hStrComponentPath)
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            writeToLog
            (
                "FrmSimpleModeFWU::markThisHeadsetForUpgrade()"
                , "Start"
            );

            // The listener is stored as a plain object and cast on every call. When it does not
            // implement ISimpleUpdateListener, the row is told that marking succeeded.
            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            if
            (
                null == hEventListener
            )
                return true;


            return
            (
                hEventListener.markThisHeadsetForUpgrade
                (
                        f_bochkBoxval,
                        f_hStrComponentName,
                        f_hStrComponentPath
                )
            );
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isDeviceAlreadyPresentInList(string f_hStrComponentPath)
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener = null;
            hEventListener =
                m_hEventListener as
                ISimpleUpdateListener;

            // Without a listener, the device is reported as not already present in the list.
            if (null == hEventListener)
                return
                  false;
            return (
                hEventListener.isDeviceAlreadyPresentInList
                (
                   f_hStrComponentPath
                )
            );
        }

        public virtual void changeHeadsetName
            (
                [MarshalAs
                (UnmanagedType.U1)]bool f_boChangeHeadsetName,
                string f_hStrChangedHeadsetName
            )
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            writeToLog("BelmeTro::FrmSimpleModeFWU::changeHeadsetName",
                "Start");

            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            // Without a listener, the name change is dropped; only the Start and End entries are
            // logged.
            if (hEventListener != null)
            {
                hEventListener.changeHeadsetName(f_boChangeHeadsetName, f_hStrChangedHeadsetName);
            }
            writeToLog("BelmeTro::FrmSimpleModeFWU::changeHeadsetName",
                "End");
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool showWarningMessageForAplicationUpgrade()
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            
            // The answer comes straight from the listener; this form adds nothing to it.
            bool boUpdateStatus = hEventListener.showWarningMessageForAplicationUpgrade();

            return boUpdateStatus;
        }

        public virtual void enableOrDisableCheckboxesOfHeadsetForApplicationUpgrade(
            [MarshalAs(UnmanagedType.U1)]bool f_boEnableStatus)
        {
            //variable to hold the updatable component
            FrmLorneDexeComponents hUpdatableComponent =
                null;

            // Every row except the one named APPLICATION_TITLE_STRING gets the new enable state.
            // displayUpdateComponents gives the application row that name, so this call leaves the
            // application row's own checkbox alone.
            foreach (FrmLorneDexeComponents hUpdatableCompnt in m_hlstUpdatableComponents)
            {
                hUpdatableComponent = hUpdatableCompnt;
                if (hUpdatableComponent.getComponentName() != CAppStrings.APPLICATION_TITLE_STRING)
                {
                    hUpdatableComponent.setCheckboxEnableStatus(f_boEnableStatus);
                }
            }
        }

        public virtual void enableOrDisableUpdateSelectedButton(
            [MarshalAs(UnmanagedType.U1)]bool f_boButtonStatus)
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            // InitializeComponent builds no such button on this form, so the request is passed to
            // the listener.
            hEventListener.enableOrDisableUpdateSelectedButton(f_boButtonStatus);
        }

        public virtual void setApplicationSelectedForUpgradeBoolean(
            [MarshalAs(UnmanagedType.U1)]bool f_boStatus)
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            // The listener holds the flag for whether the application is selected for upgrade.
            // MarkThisDeviceForFU clears it through this method.
            hEventListener.setApplicationSelectedForUpgradeBoolean(f_boStatus);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isSDFUSelectedForUpgrade()
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            // Read from the listener on each call. MarkThisDeviceForFU calls this once per row it
            // visits.
            bool boIsSDFUSelectedForUpgrade = hEventListener.isSDFUSelectedForUpgrade();

            return boIsSDFUSelectedForUpgrade;
        }
 
    [return:
     MarshalAs(UnmanagedType.U1)]
 public virtual bool
     areHeadsetsMarkedForUpgrade()
 {
     //handle object upcasted to interface type
     ISimpleUpdateListener
     hEventListener
     =
         null;

     hEventListener
     =
         m_hEventListener as
         ISimpleUpdateListener;

     // Whether any headset is marked is answered by the listener, not by the rows held here.
     bool
     boAreHeadsetsMarkedForUpdate
     =
     hEventListener.areHeadsetsMarkedForUpgrade();

     return
     boAreHeadsetsMarkedForUpdate;
 }
    
        public virtual void updateThisComponent
            (
                [MarshalAs(UnmanagedType.U1)]
                bool f_boIsHeadset,
                string f_hStrComponentName,
                string f_hStrComponentPath)
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            writeToLog
            (
                "FrmSimpleModeFWU::updateThisComponent()"
                , "Start"
            );

            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            // Without a listener, nothing is updated and the End entry is not logged.
            if (null == hEventListener)
                return;

            // false means the application row. The listener receives the update file destination
            // path from the version info stored by refreshDisplay, and the component name and path
            // are not used.
            if
            (
                false == f_boIsHeadset
            )
            {

                hEventListener.updateSDFUSetup(m_hAppVersionInfo.getUpdateFileDestnPath());

            }
            else
            {
                // A headset update goes through canUpdateFirmware(true) first. If that returns
                // false, no update starts and this form shows nothing. The name and path identify
                // the device, and the trailing false is passed on unchanged.
                if(hEventListener.canUpdateFirmware(true))
                    hEventListener.updateFirmwareOfThisHeadset
                    (
                        f_hStrComponentName,
                        f_hStrComponentPath,
                        false
                    );

                writeToLog
                (
                    "FrmSimpleModeFWU::updateThisComponent()"
                    , "End"
                );
            }
            return;
        }

        public virtual void displayReleaseNote
            (
                string f_hStrReleaseNoteFile,
                string f_hStrUSBPath
            )
        {
            //handle object upcasted to interface type
            ISimpleUpdateListener hEventListener =
                null;

            hEventListener =
                 m_hEventListener as ISimpleUpdateListener;

            // Without a listener, the release note is not shown.
            if
            (
                null == hEventListener
            )
                return;

            // Both the file name and the USB path come from the row that was clicked; showing the
            // note is up to the listener.
            hEventListener.displayReleaseNote
            (
                f_hStrReleaseNoteFile,
                f_hStrUSBPath
            );

            return;
        }

        public virtual void updateHSImageFile
            (
                string m_hStrHSModel
            )
        {
            ISimpleUpdateListener hEventListener =
                 m_hEventListener as ISimpleUpdateListener;

            // The model string goes to the listener unchanged; without a listener nothing happens.
            if(null == hEventListener)
                return;

            hEventListener.updateHSImageFile
            (
                m_hStrHSModel
            );

            return;
        }

        public virtual void MarkThisDeviceForFU
            (
                string f_hStrComponentPath
            )
        {
            FrmLorneDexeComponents hUpdatableComponent =
                null;

            foreach
            (
                FrmLorneDexeComponents
                hUpdatableCompnt
                in
                m_hlstUpdatableComponents
            )
            {
                // Every row is visited once. A single pass both withdraws the application upgrade
                // and enables firmware update for the matching device.
                hUpdatableComponent =
                    hUpdatableCompnt;

                // condition to fetch the software update component
                if ((hUpdatableComponent.getComponentName() == CAppStrings.APPLICATION_TITLE_STRING) &&
                    (this.isSDFUSelectedForUpgrade()))
                {
                    // When the loop reaches the application row while an application upgrade is
                    // selected, that row's checkbox is disabled and the listener's selection flag
                    // is cleared.
                    hUpdatableComponent.setCheckboxEnableStatus(false);
                    this.setApplicationSelectedForUpgradeBoolean(false);
                }

                    // Compares paths without regard to case, so "USB\A" and "usb\a" match. Every
                    // row with a matching path gets enabled for firmware update, not just the
                    // first.
                    if (0 == string.
                        Compare
                        (
                            hUpdatableComponent.getComponentPath(),
                            f_hStrComponentPath,
                            true
                        )
                    )
                {
                    hUpdatableComponent.setCheckboxEnableStatusForFU(true);
                }
            }
            return;
        }
        #endregion

        #region constructors and destructors

        #region Private
        /// <summary>
        /// Cleanup all the associated member objects.
        /// Dispose the list object holding the headsets and clear the all elements and finally set it to null
        /// Dispose the components container
        /// </summary>

        private void
            cleanupMembers()
        {
            //the component being deleted
            FrmLorneDexeComponents
            hDelUpdtComponent =
                null;

            // The log labels read like a destructor because this method runs only from
            // Dispose(true).
            writeToLog
            (
                "FrmSimpleModeFWU::~FrmSimpleModeFWU()"
                , ""
            );

            //delete the headset updatable components, from the container
            if
            (
                null != m_hlstUpdatableComponents
            )
            {
                // Each pass takes index 0, removes it and then disposes it, which empties the list
                // front to back. This avoids changing the list while a foreach is enumerating it,
                // and each row is already out of the list when it is disposed.
                while
                (
                    m_hlstUpdatableComponents.Count > 0
                )
                {
                    hDelUpdtComponent
                    =
                    m_hlstUpdatableComponents
                    [
                        0
                    ];

                    m_hlstUpdatableComponents.
                        RemoveAt
                    (
                        0
                    );
                    //call dispose
                    if
                    (
                        null != hDelUpdtComponent
                    )
                        hDelUpdtComponent.Dispose();
                }

                // Setting the list to null marks the form as cleaned up.
                // changeHeadsetUpdateAccess, displayUpdateComponents and the headset deselect
                // method check for null and return, and setAsCurrentLanguageAndUpdateUI catches
                // the exception that results.
                m_hlstUpdatableComponents = null;
            }

            writeToLog
            (
                "BelmeTro::FrmSimpleModeFWU::~FrmSimpleModeFWU"
                , "Start"
            );

            if
            (
                this.components != null
            )
            {
                // Releases whatever the designer registered in the container.
                this.components.Dispose();
            }

            writeToLog
            (
                "BelmeTro::FrmSimpleModeFWU::~FrmSimpleModeFWU"
                , "End"
            );
        }

        /// <summary>
        /// Releases the resources used by this form
        /// </summary>
        /// <param name="f_boDisposing">true to release the member objects as well</param>

        protected override void
            Dispose
            (
                [MarshalAs(UnmanagedType.U1)]
                bool f_boDisposing
            )
        {
            // true comes from an explicit Dispose or from closing the form; false comes from the
            // finalizer. In the finalizer case only the base class runs, because the member rows
            // are managed objects that may already have been finalized.
            if
            (
                f_boDisposing
            )
            {
                try
                {
                    // The finally makes base.Dispose(true) run even if one row's Dispose throws
                    // partway through the cleanup.
                    cleanupMembers();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Constructor to create an instance of the FrmSimpleModeFWU
        /// Internally;
        /// Call to the InitializeComponent
        /// Set all the private member variables 
        /// </summary>
        /// <param name="f_hlistener">Callback object</param>
        /// <param name="f_hStrLanguage">Name of the language</param>
        /// <param name="f_hLogManager">Core log manager instance</param>

        private FrmSimpleModeFWU
            (
                object f_hlistener
                , string f_hStrLanguage
                , CLogManager f_hLogManager
            )
        {
            string
            strTitle = null;

            bool
            boSuccess = false;
            try
            {

                // The controls must exist before the title, loadDefaults and the header event
                // handler below use them.
                InitializeComponent();

                // getUITitleString works from the designer text. Only a non-empty result replaces
                // it; otherwise the resource title stays.
                strTitle =
                    CCommonUtilities.
                        getUITitleString
                        (
                             this.Text
                        );

                if
                    (
                            false ==
                            string.IsNullOrEmpty(strTitle)
                    )
                {
                    this.Text = strTitle;
                }

                // Set before the first writeToLog below, because writeToLog writes nothing while
                // m_hLogManager is null.
                m_hEventListener =
                    f_hlistener;

                m_hLogManager =
                    f_hLogManager;

                writeToLog
                (
                    "FrmSimpleModeFWU::FrmSimpleModeFWU()"
                    , ""
                );


                //create the data structure to manage all the
                //updatable components
                m_hlstUpdatableComponents =
                    new
                    List
                    <
                        FrmLorneDexeComponents
                    >();


                // Same fallback as in setAsCurrentLanguageAndUpdateUI. There are no rows yet, so
                // only the header labels need to be loaded.
                if (string.IsNullOrEmpty(f_hStrLanguage))
                {
                    m_hStrAppLanguage = CLanguages.ENGLISH_LANGUAGE;
                }
                else
                {
                    m_hStrAppLanguage = f_hStrLanguage;
                }

                //load default strings for this form
                loadDefaults();

                // Locks the header column widths; see m_hlstViewHeaders_ColumnWidthChanging.
                m_hlstViewHeaders.ColumnWidthChanging +=
                    new ColumnWidthChangingEventHandler
                         (
                        this.m_hlstViewHeaders_ColumnWidthChanging);

                // Reached only when every step above completed without throwing.
                boSuccess = true;
            }
            finally
            {
                // If any step above throws, boSuccess stays false and base.Dispose(true) releases
                // the half-built form. The exception still propagates, so getInstance leaves
                // ms_hActiveInstance unchanged. The base method is called directly, so
                // cleanupMembers does not run here.
                if
                    (
                        boSuccess != true
                    )
                {
                    base.Dispose(true);
                }
            } //end of try-finally
        }
        #endregion

        /// <summary>
        /// This function will be called from the refreshDisplay and updates the UI accordingly
        /// </summary>
        /// <param name="f_hVersionInfo">CAppVersionInfo class instance</param>
        /// <param name="f_hlstConnectedHS">List of connected HS list</param>
        /// <param name="f_hFirmwareInformation">Object holding the available HS FW versions</param>
        private void
            displayUpdateComponents
            (
                CAppVersionInfo f_hVersionInfo
                ,
                List<CHeadsetInfo> f_hlstConnectedHS
                ,
                CFWUCollection f_hFirmwareInformation
            )
        {
            FrmLorneDexeComponents
            hSDFUAppUpdateComponent =
                null;

            FrmLorneDexeComponents
            hDelUpdatableCompnt =
                null;

           List<FrmLorneDexeComponents>
            hlstHSComponents
            =
           null;

            // The language is applied first. This relabels the old rows just before they are
            // disposed, and getFrmStringLiteral sets the thread UI culture that the rows built
            // below read.
            writeToLog
            (
                "FrmSimpleModeFWU::displayUpdateComponents()"
                , "Start"
            );

            //Set the language for this UI
            setAsCurrentLanguageAndUpdateUI
            (
                m_hStrAppLanguage
            );

            // The list is null only after cleanupMembers, so a refresh on a disposed form draws
            // nothing.
            if
            (
                null ==
                (
                    object
                )
                m_hlstUpdatableComponents
            )
            {
                writeToLog
                (
                    "FrmSimpleModeFWU::displayUpdateComponents()"
                    , "Returning 1"
                );

                return;
            }

            // The list object itself serves as the lock. Any other code that locks the same list
            // waits until the rebuild reaches Monitor.Exit below.
            Monitor.Enter(m_hlstUpdatableComponents);
            //Clear the display
            m_hscrollCtrlHSUComponents.Controls.Clear();

            // Old rows are first removed from the scroll control, then disposed, then cleared from
            // the list, so no disposed row stays on screen or in the list.
            if
            (
                0
                <
                (
                    m_hlstUpdatableComponents.Count
                )
            )
            {
                foreach
                (
                    FrmLorneDexeComponents
                    _hDelUpdatableCompnt
                    in
                    m_hlstUpdatableComponents
                )
                {
                    hDelUpdatableCompnt =
                        _hDelUpdatableCompnt;

                    if
                    (
                        null != hDelUpdatableCompnt
                    )
                        hDelUpdatableCompnt.Dispose();

                    hDelUpdatableCompnt =
                        null;
                }
            }

            // The list is empty from here until the application row is added.
            m_hlstUpdatableComponents.Clear();


            // The application row is built on every rebuild that gets this far. Its name and path
            // are both APPLICATION_TITLE_STRING, and its icon comes from getSDFUAppIconPath.
            // Current version, new version, release note file and update-available flag come from
            // f_hVersionInfo. No model is given and the border is kept. As index 0 of the list, it
            // is later placed at Top 0, above every headset row.
            hSDFUAppUpdateComponent =
                            new FrmLorneDexeComponents
                            (
                                this
                                ,
                                m_hscrollCtrlHSUComponents
                                ,
                                CAppStrings.APPLICATION_TITLE_STRING
                                ,
                                CAppStrings.APPLICATION_TITLE_STRING
                                ,
                                CCommonUtilities.getSDFUAppIconPath()
                                ,
                                f_hVersionInfo.getCurrentAppVersion()
                                ,
                                f_hVersionInfo.getNewAppVersion()
                                ,
                                f_hVersionInfo.getReleaseNoteDestnFileName()
                                ,
                                f_hVersionInfo.isUpdateAvailable()
                                ,
                                false
                                ,
                                string.Empty
                                ,
                                m_hLogManager
                                ,
                                false
                            );

            // Logged only after the application row has been built, before any headset work
            // starts.
            writeToLog
            (
                "FrmSimpleModeFWU::displayUpdateComponents()"
                , "HSU Component added. Now add headsets"
            );

            //add the application component to the list
            //of all the update componets
            m_hlstUpdatableComponents.Add
            (
                 hSDFUAppUpdateComponent
            );

            // Added to the scroll control and shown here, so it appears even when
            // arrangeHeadsetsForDisplay returns early for a null or empty headset list.
            m_hscrollCtrlHSUComponents.Controls.Add
            (
                (
                    System.Windows.Forms.Control
                )
                hSDFUAppUpdateComponent
            );

            hSDFUAppUpdateComponent.Show();


             // Headset rows go into a separate list first and join m_hlstUpdatableComponents only
             // in arrangeHeadsetsForDisplay, in connected order. The result is null when either
             // input is null.
             hlstHSComponents =
                createListForHeadsets
                (
                    f_hlstConnectedHS,
                    f_hFirmwareInformation
                );

            // Moves the new headset rows into the main list, adds not-supported rows where needed,
            // and positions every row.
            arrangeHeadsetsForDisplay
            (
                f_hlstConnectedHS,
                hlstHSComponents
            );

            // Applies the stored access setting to the headset rows that were just created.
            changeHeadsetUpdateAccess
            (
                m_boHeadsetUpdateState
            );

            // Releases the lock taken before the rebuild.
            Monitor.Exit(m_hlstUpdatableComponents);

            writeToLog
            (
                "FrmSimpleModeFWU::displayUpdateComponents()"
                , "End"
            );

            return;
        }

        #region Funcitons to access form controls

        private void
            m_hlstViewHeaders_ColumnWidthChanging
            (
                object f_hObjSender
                ,
                System.Windows.Forms.ColumnWidthChangingEventArgs f_hEvntArgs
            )
        {
            // Logged on every resize attempt, even though the resize is always refused.
            writeToLog("Column Resizing", "");
            // Setting NewWidth back to the current width and cancelling keeps the column fixed.
            // For example, dragging a 120-pixel column to 200 leaves it at 120.
            f_hEvntArgs.NewWidth =
                this.m_hlstViewHeaders.Columns[f_hEvntArgs.ColumnIndex].Width;
            f_hEvntArgs.Cancel = true;
        }

        /// <summary>
        /// Loads all the default strings from the resource file
        /// </summary>

        private void
            loadDefaults()
        {
            writeToLog
            (
                "FrmSimpleModeFWU::loadDefaults()"
                , ""
            );

            // Each lookup also sets the thread UI culture again (see getFrmStringLiteral); the
            // five labels are the four column headers and the scroll control text.
            m_hcolHdrName.Text = getFrmStringLiteral("m_hcolHdrName.Text");
            m_hcolHdrCurrentVersion.Text = getFrmStringLiteral("m_hcolHdrCurrentVersion.Text");
            m_hcolHdrNewVersion.Text = getFrmStringLiteral("m_hcolHdrNewVersion.Text");
            m_hcolHdrReleaseNote.Text = getFrmStringLiteral("m_hcolHdrReleaseNote.Text");
            // Sets the scroll control's text from the string table along with the headers.
            m_hscrollCtrlHSUComponents.Text = getFrmStringLiteral("m_hscrollCtrlHSUComponents.Text");
        }

        /// <summary>
        /// Creates the updatable components for the connected headsets
        /// </summary>
        /// <param name="f_hlstConnectedHS">List of connected HS</param>
        /// <param name="f_hFirmwareInformation">Object holding the available HS FW versions</param>
        /// <returns>List of the created headset components</returns>

        private
            List
            <
                FrmLorneDexeComponents
            >

            createListForHeadsets
            (
                List<CHeadsetInfo> f_hlstConnectedHS
                ,
                CFWUCollection f_hFirmwareInformation
            )
        {
            //The temp headset info
            CHeadsetInfo
            hHeadset = null;

            //local list that will be created
            List<FrmLorneDexeComponents>
            hlstHSComponents
            =
            null;

            bool
            boFirstHSBosmalFound;

            IFWUVersionInfo
            hHSModelWithFW =
            null;

            List<CHeadsetInfo>
            hlstHeadsets =
                null;

            int
            iHeadsetCount
            ,
            iHeadSetIterator;

            bool
            boIsLastHSToProcess
            ,
            boFirstBostonHSFound;

            writeToLog
            (
                "FrmSimpleModeFWU::createListForHeadsets()"
                , "Start"
            );

            // The list is created before the checks, so an empty headset list returns an empty
            // list. A null input returns null instead, which arrangeHeadsetsForDisplay treats as
            // nothing to place.
            hlstHSComponents
                =
                new List<FrmLorneDexeComponents>();

            if
            (
                null == f_hlstConnectedHS
                ||
                null == f_hFirmwareInformation
            )
            {
                return null;
            }

            if
            (
                f_hlstConnectedHS.Count
                <=
                0
            )
            {
                return
                    hlstHSComponents;
            }

            // The loop runs over this copy, and the count that decides the last-headset flag is
            // taken from the copy.
            hlstHeadsets = new List<CHeadsetInfo>();

            foreach (CHeadsetInfo hHeadSet in f_hlstConnectedHS)
            {
                    hlstHeadsets.Add(hHeadSet);
            }

            // Passed only to the DWO and Boston builders, and cleared after the first headset of
            // each kind. Each flag is true for the first such headset only.
            boFirstHSBosmalFound = true;
            boFirstBostonHSFound = true;

            iHeadsetCount = hlstHeadsets.Count;
            iHeadSetIterator = 0;
            boIsLastHSToProcess = false;

            if
            (
                null != f_hlstConnectedHS
            )
            {
                List<IFWUVersionInfo> hlstFWUInfo = f_hFirmwareInformation.getListOfFWUVersions();
                
                foreach
                (
                    CHeadsetInfo
                    hTmpHSName
                    in
                    hlstHeadsets
                )
                {
                    // The counter is incremented before the comparison, so it counts from 1. With
                    // three headsets it reads 1, 2 and 3, and only the third sets the last flag,
                    // which the row uses to drop its border.
                    iHeadSetIterator =
                        iHeadSetIterator +
                        1;

                    if
                    (
                        iHeadSetIterator
                        ==
                        iHeadsetCount
                    )
                    {
                        boIsLastHSToProcess =
                            true;
                    }

                    hHeadset =
                        hTmpHSName;

                    // Firmware information is looked up by model and is null when the collection
                    // has none for that model. Each builder then keeps
                    // FWU_NO_NEW_VERSION_AVAILABLE and an empty release note.
                    hHSModelWithFW =
                        f_hFirmwareInformation.
                            getThisHSModelInfo
                            (
                                hHeadset.m_hStrModel
                            );

                    int iFWType = hHeadset.getFirmwareAdapter();

                    // The adapter value is shifted down by one to select a case: adapter 1 reaches
                    // case 0 (DWO), 2 reaches Capricorn, 3 reaches Boston and 4 reaches BTROM.
                    iFWType = iFWType - 1;
                    switch (iFWType)

                    {
                        case 0:

                            addDWOHeadsetInformation
                            (
                                hHSModelWithFW
                                ,
                                hHeadset
                                ,
                                boFirstHSBosmalFound
                                ,
                                hlstHSComponents
                                ,
                                //if this all the HS in the list, then 
                                //remove the border
                                boIsLastHSToProcess
                            );

                            // Later DWO headsets receive false as their first-headset argument.
                            boFirstHSBosmalFound = false;

                            break;

                        case 1:

                            addCapricornHeadsetsInfo
                            (
                                hHSModelWithFW
                                ,
                                hHeadset
                                ,
                                hlstHSComponents
                                ,
                                //if this all the HS in the list, then 
                                //remove the border
                                boIsLastHSToProcess
                            );
                            break;

                        case 2:
                            addBostonHeadsetsInfo
                            (
                                hHSModelWithFW
                                ,
                                hHeadset
                                , boFirstBostonHSFound
                                ,
                                hlstHSComponents
                                ,
                                //if this all the HS in the list, then 
                                //remove the border
                                boIsLastHSToProcess
                            );

                            // Later Boston headsets receive false as their first-headset argument.
                            boFirstBostonHSFound = false;
                            break;

                        case 3:

                            addBTROMHeadsetsInfo
                            (
                                hHSModelWithFW
                                ,
                                hHeadset,
                                hlstHSComponents
                                ,
                                boIsLastHSToProcess
                            );

                            break;

                        // Any other adapter value builds no row. arrangeHeadsetsForDisplay then
                        // finds no match for this headset and adds a not-supported row, unless a
                        // spare row of the same model is still left.
                        default:
                            break;
                    }
                }
            }
            writeToLog
            (
                "FrmSimpleModeFWU::createListForHeadsets()"
                , "End"
            );

            // The rows are created but not yet shown, positioned or added to the main list.
            return hlstHSComponents;
        }
        
        private
            void
            arrangeHeadsetsForDisplay
            (
                List<CHeadsetInfo> f_hlstConnectedHS
                ,
                List<FrmLorneDexeComponents> f_hlstHSComponents
            )
        {
            FrmLorneDexeComponents
                hUpdtBleHeadset =
                null;

            FrmLorneDexeComponents
                hUpdatableCompnt =
                null;

            int
                iElement,
                iTop = 0;

            bool
            boHSModelFound = false,
            boIsLastHSToProcess;

            writeToLog
            (
                "FrmSimpleModeFWU::arrangeHeadsetsForDisplay()"
                , "Start"
            );

            // A null list comes from createListForHeadsets when the headset list or the firmware
            // information is null; no headset rows are placed in that case.
            if
            (
                null == f_hlstHSComponents
            )
            {
                return;
            }

            // With no connected headsets, the layout loop below is skipped as well. The
            // application row stays where displayUpdateComponents put it.
            if
            (
                f_hlstConnectedHS.Count
                <=
                0
            )
            {
                return;
            }

            boIsLastHSToProcess = false;

            // This counter drives the last flag for not-supported rows only; matched rows got
            // their flag in createListForHeadsets.
            int iHSItr = 0, iHsListCount = f_hlstConnectedHS.Count;

            foreach
            (
                CHeadsetInfo
                hTmpHS
                in
                f_hlstConnectedHS
            )
            {
                boHSModelFound = false;
                iHSItr = iHSItr + 1;

                // Pairs each headset with the first remaining row of the same model, ignoring
                // case. The row is removed once it is taken, so two headsets of one model get two
                // different rows in creation order. For example, with connected models X, Y, X and
                // rows X1, Y1, X2, the first X takes X1, Y takes Y1 and the second X takes X2.
                for (iElement = 0; iElement <
                    f_hlstHSComponents.Count;
                    iElement ++)
                {
                    hUpdtBleHeadset = f_hlstHSComponents[iElement];
                    //for all headsets add the HS present in HS list
                    if
                        (
                            0
                            ==
                            string
                            .Compare
                            (
                                hTmpHS.m_hStrModel,
                                hUpdtBleHeadset.getHeadsetModel(),
                                true
                            )
                        )
                    {
                        boHSModelFound = true;

                        // The row is moved, not copied: it is added to the main list and dropped
                        // from the temporary one, so it cannot be matched again.
                        m_hlstUpdatableComponents.Add(hUpdtBleHeadset);

                        f_hlstHSComponents.Remove(hUpdtBleHeadset);

                        break;
                    }
                }

                //if its a last HS that we process
                if
                (
                    iHSItr == iHsListCount
                )
                {
                    boIsLastHSToProcess = true;
                }


                // A headset without a matching row gets a not-supported row at this same position
                // in the connected order.
                if (false == boHSModelFound)
                    addUpdateNotSupportedComponent
                    (
                        hTmpHS
                        ,
                        boIsLastHSToProcess
                    );
            }

            // Stacks every row, starting with the application row. Top starts at 0 and grows by
            // each row's height, so an application row 40 high followed by two headset rows 60
            // high gets tops 0, 40 and 100.
            foreach
            (
                FrmLorneDexeComponents
                _hUpdatableCompnt
                in
                m_hlstUpdatableComponents
            )
            {
                hUpdatableCompnt = _hUpdatableCompnt;

                m_hscrollCtrlHSUComponents.Controls.Add
                (
                    hUpdatableCompnt
                );
                
                hUpdatableCompnt.Top =
                    iTop;

                hUpdatableCompnt.
                    Show();

                iTop +=
                     hUpdatableCompnt.Height;
            }
            writeToLog
            (
                "FrmSimpleModeFWU::arrangeHeadsetsForDisplay()"
                , "End"
            );
        }

        private
            void
            addUpdateNotSupportedComponent
            (
                CHeadsetInfo f_hHeadset
                ,
                [MarshalAs(UnmanagedType.U1)]
                bool f_boRemoveBorder
            )
        {
            FrmLorneDexeComponents
                hUpdtBleHeadsetTmp =
                null;

            string
                hStrModelImagePath = null;

            writeToLog
            (
                "FrmSimpleModeFWU::addUpdateNotSupportedComponent()"
                , "Start"
            );

            // Starts empty; getPathOfHSModelImage fills it by reference from the model.
            hStrModelImagePath = string.Empty;

            CCommonUtilities.getPathOfHSModelImage
            (
               f_hHeadset.m_hStrModel,
               ref hStrModelImagePath
            );

            // Both version columns show FWU_NOT_SUPPORTED_CURRENT_VERSION. There is no release
            // note, the update state is false, and the headset's name, USB path and model are
            // passed on.
            hUpdtBleHeadsetTmp =
                new
                FrmLorneDexeComponents
                (
                    this
                    ,
                    m_hscrollCtrlHSUComponents
                    ,
                    f_hHeadset.m_hStrHSName
                    ,
                    f_hHeadset.m_hStrUSBHSPath
                    ,
                    hStrModelImagePath
                    ,
                    CPeltezaStrings.FWU_NOT_SUPPORTED_CURRENT_VERSION
                    ,
                    CPeltezaStrings.FWU_NOT_SUPPORTED_CURRENT_VERSION
                    ,
                    string.Empty
                    ,
                    false
                    ,
                    true
                    ,
                    f_hHeadset.m_hStrModel
                    ,
                    m_hLogManager
                    ,
                    //if this all HS in list to process then 
                    //remove the border
                    f_boRemoveBorder
                );

            // Goes straight into the main list rather than the temporary headset list, so it takes
            // its place in the loop order of arrangeHeadsetsForDisplay.
            m_hlstUpdatableComponents.Add(hUpdtBleHeadsetTmp);

            writeToLog
                (
                "FrmSimpleModeFWU::addUpdateNotSupportedComponent()"
                , "End"
                );
        }
private
void
addDWOHeadsetInformation
(
    IFWUVersionInfo f_hHSFW
    , CHeadsetInfo f_hlstHeadsets
    , [MarshalAs(UnmanagedType.U1)]
    bool f_boIsFirstDECTHS,
    List<FrmLorneDexeComponents> f_hlstHSComponents,
    //true if the HS is the last HS in the list
    [MarshalAs(UnmanagedType.U1)]
    bool f_boRemoveBorder
)
{

    //the model of this HS
    System.String
        hStrModel = null;

    CHeadsetInfo
    hHSDetail = null;

    bool
    boCanFWBeUpdated = true;

    #region Declaring variables for DWO HS

    System.String
    hStrReleaseNoteDestnPath
    ,
    hStrModelImagePath
    ,
    hStrCurrentFWVersion
    ,
    hStrNewFWVersion = null;

    #endregion

    //set the model string
    hStrModel =
        f_hlstHeadsets.m_hStrModel;

    //Initialize the headset information
    hStrModelImagePath
    = string.Empty;

    hHSDetail =
        f_hlstHeadsets;

    hStrReleaseNoteDestnPath =
    string.Empty;

    // The default when the collection has no firmware for this model.
    hStrNewFWVersion =
        CPeltezaStrings.
         FWU_NO_NEW_VERSION_AVAILABLE;

    // DWO rows are always built with an empty image path.
    hStrModelImagePath = string.Empty;

    // The headset's raw version is formatted as the DW_AP adapter reports it.
    hStrCurrentFWVersion =
        CCommonUtilities
        .getCurrentHSVersion
        (
            hHSDetail.getCurrentVersion(),
            NorreTro.FWUAdapter.DW_AP
        );


    //if there is some FW available
    if
    (
        null != 
        (
            object
        )
        f_hHSFW
    )
    {
        //get the new FW
        hStrNewFWVersion =
            f_hHSFW.getNewVersion();

        // Set only when firmware information was found; otherwise it stays empty.
        hStrReleaseNoteDestnPath
            =
            f_hHSFW.getReleaseNoteDestnPath();
    }

    boCanFWBeUpdated = true;

    // canFWBeUpdated decides from the two version strings. When no firmware was found, the new
    // version is FWU_NO_NEW_VERSION_AVAILABLE.
    boCanFWBeUpdated =
        CCommonUtilities.
        canFWBeUpdated
        (
             hStrCurrentFWVersion,
             hStrNewFWVersion
        );

    // When the current version equals FWU_DW_OFFICE_CURRENT_VERSION, the row is never offered for
    // update, whatever the comparison returned.
    if
    (
        hStrCurrentFWVersion ==
        CPeltezaStrings.
            FWU_DW_OFFICE_CURRENT_VERSION
    )
        boCanFWBeUpdated = false;

    // Arguments follow the createAndAddHSInfo order: name, USB path, empty image path, versions,
    // release note and model.
    createAndAddHSInfo
    (
        hHSDetail.m_hStrHSName,
        hHSDetail.m_hStrUSBHSPath,
        hStrModelImagePath,
        hStrCurrentFWVersion,
        hStrNewFWVersion,
        hStrReleaseNoteDestnPath,
        hStrModel,
        boCanFWBeUpdated,
        f_hlstHSComponents,
        f_boRemoveBorder
    );
}

        private
            void
            addCapricornHeadsetsInfo
            (
                IFWUVersionInfo f_hHSFW
                ,
                CHeadsetInfo
                f_hlstHeadsets
                ,
                List<FrmLorneDexeComponents> f_hlstHSComponents,
                //true if the HS is the last HS in the list
                [MarshalAs(UnmanagedType.U1)]
                bool f_boRemoveBorder
            )
        {
            // if HS is last in the list then remove the border

            #region Declaring variables for Capricorn HS
            
            CHeadsetInfo hHSAdapterInfo = null;

            System.String
                hStrHSName
                ,
                hStrCurrentFWVersion
                ,
                hStrReleaseNoteDestnPath
                ,
                hStrNewFWVersion
                ,
                hStrModelImagePath = null;
            #endregion

            //set the model string
            hStrModelImagePath
                =
            f_hlstHeadsets.m_hStrModel;

            // The default when the collection has no firmware for this model.
            hStrNewFWVersion =
            CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE;


            hStrReleaseNoteDestnPath = string.Empty;

            if
            (
                null != f_hHSFW
            )
            {
                hStrNewFWVersion = f_hHSFW.getNewVersion();
                hStrReleaseNoteDestnPath =
                    f_hHSFW.getReleaseNoteDestnPath();
            }

            hHSAdapterInfo
                =
                    f_hlstHeadsets;

            // The headset's raw version is formatted as the USB_HID adapter reports it.
            hStrCurrentFWVersion =
                CCommonUtilities.getCurrentHSVersion
                (
                    hHSAdapterInfo.getCurrentVersion(),
                    NorreTro.FWUAdapter.USB_HID
                );

            hStrHSName = string.Empty;

            // hStrHSName is empty and fills the image-path slot, while hStrModelImagePath holds
            // the model and fills the model slot. The row therefore gets no image and the
            // headset's model.
            createAndAddHSInfo
            (
                hHSAdapterInfo.m_hStrHSName,
                hHSAdapterInfo.m_hStrUSBHSPath,
                hStrHSName,
                hStrCurrentFWVersion,
                hStrNewFWVersion,
                hStrReleaseNoteDestnPath,
                hStrModelImagePath,
                CCommonUtilities.canFWBeUpdated
                (
                    hStrCurrentFWVersion,
                    hStrNewFWVersion
                ),
                f_hlstHSComponents,
                //if this all HS in list to process then 
                //remove the border
                f_boRemoveBorder
            );
        }
        private
            void
            addBTROMHeadsetsInfo
            (
                IFWUVersionInfo f_hHSFW
                , CHeadsetInfo f_hlstHeadsets
                ,
                List<FrmLorneDexeComponents> f_hlstHSComponents,
                //true if the HS is the last HS in the list
                [MarshalAs(UnmanagedType.U1)]
                bool f_boRemoveBorder
            )
        {
            #region Local variables
            System.String
                hStrModel = null;

            CHeadsetInfo
                hHSAdapterInfo = null;

            System.String
                hStrCurrentFWVersion
                ,
                hStrReleaseNoteDestnPath
                ,
                hStrNewFWVersion
                ,
                hStrModelImagePath = null;
            #endregion

            //set the model string
            hStrModel =
                f_hlstHeadsets.m_hStrModel;

            // The default when the collection has no firmware for this model.
            hStrNewFWVersion =
                CPeltezaStrings.
                FWU_NO_NEW_VERSION_AVAILABLE;

            hStrReleaseNoteDestnPath =
                    string.Empty;

            //if there is some FW available
            if
            (
                null != f_hHSFW
            )
            {
                //get the new FW
                hStrNewFWVersion =
                    f_hHSFW.getNewVersion();

                // Only for the BTROM adapter, the new version is cut to the text before the first
                // '.'. "12.3.4" becomes "12", and a version without a dot is kept whole. The
                // shortened string is also what canFWBeUpdated compares below.
                if
                    (
                        (
                            (int)NorreTro.
                                FWUAdapter.BTROM
                            ==
                            f_hlstHeadsets.
                            getFirmwareAdapter()
                        )
                    )
                {
                     System.Char[]
                         hSplitFullFWWithChar = { '.' } ;

                    System.String[]
                        hSplitFullFWNameString;

                    hSplitFullFWNameString =
                        hStrNewFWVersion.
                            Split(hSplitFullFWWithChar);

                    hStrNewFWVersion =
                    hSplitFullFWNameString[0];
                }

                hStrReleaseNoteDestnPath
                =
                f_hHSFW.getReleaseNoteDestnPath();
            }

            hHSAdapterInfo
                =
                    f_hlstHeadsets;

            // The headset's raw version is formatted as the BTROM adapter reports it, so both
            // compared strings use that adapter's form.
            hStrCurrentFWVersion =
                CCommonUtilities.getCurrentHSVersion
                (
                    hHSAdapterInfo.getCurrentVersion(),
                    NorreTro.FWUAdapter.BTROM
                );

            // BTROM rows are built with an empty image path.
            hStrModelImagePath = string.Empty;

            createAndAddHSInfo
            (
                hHSAdapterInfo.m_hStrHSName,
                hHSAdapterInfo.m_hStrUSBHSPath,
                hStrModelImagePath,
                hStrCurrentFWVersion,
                hStrNewFWVersion,
                hStrReleaseNoteDestnPath,
                hStrModel,
                CCommonUtilities.canFWBeUpdated
                (
                    hStrCurrentFWVersion,
                    hStrNewFWVersion
                ),
                f_hlstHSComponents,
                //if this all HS in list to process then 
                //remove the border
                f_boRemoveBorder
            );
        }

        /// <summary>
        /// Boston (USB-CX) headsets: current version as that adapter reports it, new version and
        /// release note from the server information when there is some.
        /// </summary>
        private void addBostonHeadsetsInfo(IFWUVersionInfo f_hHSFW, CHeadsetInfo f_hlstHeadsets, [MarshalAs(UnmanagedType.U1)] bool f_boIsFirstBostonHS,
            List<FrmLorneDexeComponents> f_hlstHSComponents, [MarshalAs(UnmanagedType.U1)] bool f_boRemoveBorder)
        {
            string hStrNewFWVersion = CPeltezaStrings.FWU_NO_NEW_VERSION_AVAILABLE;
            string hStrReleaseNoteDestnPath = string.Empty;
            // The headset's raw version is formatted as the FWU_ADAPTER_BOSTON adapter reports it.
            string hStrCurrentFWVersion = CCommonUtilities.getCurrentHSVersion(f_hlstHeadsets.getCurrentVersion(), NorreTro.FWUAdapter.FWU_ADAPTER_BOSTON);
            if (null != f_hHSFW)
            {
                hStrNewFWVersion = f_hHSFW.getNewVersion();
                hStrReleaseNoteDestnPath = f_hHSFW.getReleaseNoteDestnPath();
            }
            // The row gets an empty image path. Update state is the result of comparing the two
            // version strings.
            createAndAddHSInfo(f_hlstHeadsets.m_hStrHSName, f_hlstHeadsets.m_hStrUSBHSPath, string.Empty, hStrCurrentFWVersion, hStrNewFWVersion,
                hStrReleaseNoteDestnPath, f_hlstHeadsets.m_hStrModel, CCommonUtilities.canFWBeUpdated(hStrCurrentFWVersion, hStrNewFWVersion),
                f_hlstHSComponents, f_boRemoveBorder);
        }

        /// <summary>
        /// As in FrmBelmeTroApp, the UI thread's culture is set to the application language; the
        /// updatable components built right after read it from there.
        /// </summary>
        private string getFrmStringLiteral(string f_hStrLiteralId)
        {
            // The CultureInfo constructor throws for a name it does not recognise, so
            // m_hStrAppLanguage must be a valid culture name. The culture is set again on every
            // lookup, for whichever thread calls this.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(m_hStrAppLanguage);
            // The form type and literal id select the string, and the language is also passed
            // explicitly.
            return CStringTable.getFormString(typeof(FrmSimpleModeFWU), f_hStrLiteralId, m_hStrAppLanguage);
        }

        /// <summary>
        /// This function is used to create and add the HS information to the list
        /// </summary>
        /// <param name="f_hStrHeadsetName">Name of the headset</param>
        /// <param name="f_hStrHeadsetPath">Headset path</param>
        /// <param name="f_hStrImagePath">Image path display user understandable format</param>
        /// <param name="f_hStrCurrentFWVersion">Current FW version</param>
        /// <param name="f_hStrNewFWVersion">New FW version</param>
        /// <param name="f_hStrReleaseNotePath">Release note file full path</param>
        /// <param name="f_hStrHSModel">HS model</param>
        /// <param name="f_boUpdateState">True if it can be updated or false</param>
        /// <param name="f_hlstHSComponents">The list to which this HS has to be added</param>
        private
            void
            createAndAddHSInfo
            (
                string f_hStrHeadsetName,
                string f_hStrHeadsetPath,
                string f_hStrImagePath,
                string f_hStrCurrentFWVersion,
                string f_hStrNewFWVersion,
                string f_hStrReleaseNotePath,
                string f_hStrHSModel,
                [MarshalAs(UnmanagedType.U1)]
                bool f_boUpdateState,
                List<FrmLorneDexeComponents>
                f_hlstHSComponents,
                [MarshalAs(UnmanagedType.U1)]
                bool f_boRemoveBorder
            )
        {
            FrmLorneDexeComponents
                hUpdtBleHeadset = null;

            // The row gets this form as the listener for its callbacks and the scroll control as
            // its host.
            hUpdtBleHeadset =
                new FrmLorneDexeComponents
                (
                    this,
                    m_hscrollCtrlHSUComponents,
                    f_hStrHeadsetName,
                    f_hStrHeadsetPath,
                    f_hStrImagePath,
                    f_hStrCurrentFWVersion,
                    f_hStrNewFWVersion,
                    f_hStrReleaseNotePath,
                    f_boUpdateState,
                    true,
                    f_hStrHSModel,
                    m_hLogManager
                    ,
                    //if this all HS in list to process then 
                    //remove the border
                f_boRemoveBorder
                );

            // Only appended. arrangeHeadsetsForDisplay later shows it, positions it and moves it
            // into the main list.
            f_hlstHSComponents.Add
            (
                hUpdtBleHeadset
            );
        }
        /// <summary>
        /// Write to log shortcut ouside this DLL.
        /// This will check for null log manager and
        /// then log to the given log manager
        /// </summary>
        /// <param name="f_hStrFuncnName"></param>
        /// <param name="f_hStrMessage"></param>
        private
            void
            writeToLog
            (
                string f_hStrFuncnName
                ,
                string f_hStrMessage
            )
        {
            System.String
                hStrTraceMessage = null;

            //check for valid log manager
            if
            (
                null == m_hLogManager
            )
                return;

            //do not log if we do not have either
            //or both trace message and function name
            if
            (
                (string)null == f_hStrFuncnName
                ||
                (string)null == f_hStrMessage
            )
                return;

            // For example, ("FrmSimpleModeFWU::showUI()", "Start") becomes
            // "FrmSimpleModeFWU::showUI(): Start". Empty strings pass the checks above; only null
            // ones are skipped.
            hStrTraceMessage = string.Empty;

            //form the message format
            hStrTraceMessage =
                string.Format
                (
                    "{0}: {1}",
                    f_hStrFuncnName,
                    f_hStrMessage
                );

            //log it
            m_hLogManager.writeLog
            (
                LogTypes.Application
                ,
                hStrTraceMessage
            );
        }
      
        #endregion

        #endregion
        private void btnClose_Click
            (
                object f_hObjSender,
                System.EventArgs f_hEvtArgs
            )
        {
            // Closing raises FormClosed, which notifies the listener.
            this.Close();
        }

        private void
            FrmSDFUVersionInfo_Load
            (
                object f_hObjSender,
                System.EventArgs f_hEvtArgs
            )
        {
            // Writes only the function name followed by an empty message.
            writeToLog
            (
                "FrmSimpleModeFWU::FrmSDFUVersionInfo_Load()"
                , ""
            );
        }

        /// <summary>
        /// The window has no border and no control box, so it closes only from code. On every
        /// close, the listener is notified.
        /// </summary>
        private void FrmSDFUVersionInfo_FormClosed(
                object f_hObjSender,
                System.Windows.Forms.
                    FormClosedEventArgs
                        f_eFormClosedEvtArgs
            )
        {
            ISimpleUpdateListener hEventListener =
                null;

            hEventListener =
                m_hEventListener as ISimpleUpdateListener;

            if
            (
                null == hEventListener
            )
                return;

            // Lets the listener know the update window has closed.
            hEventListener.swUpdateWndClosed();
        }

        private void FrmSimpleModeFWU_Shown(
                object sender,
                EventArgs e
            )
        {
            IFWUModeEventListener
                hEventListener =
                null;

            // Uses a different interface from the other callbacks. If the listener does not also
            // implement IFWUModeEventListener, showing the form does not ask it to fill in the
            // rows.
            hEventListener =
                m_hEventListener as IFWUModeEventListener;

            if
            (
                null == hEventListener
            )
                return;

            // Showing the form asks the listener to display the update components.
            hEventListener.displayUpdateComponents();
        }

        /// <summary>
        /// Builds the header list view and the scroll control from resources, removes the border,
        /// control box, minimise and maximise boxes and the size grip, and wires the Load, Shown
        /// and FormClosed handlers. The four column headers sit in one Details-view list view that
        /// cannot scroll.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager
                resources
                =
                new
                System.ComponentModel.
                ComponentResourceManager
                (
                    typeof(FrmSimpleModeFWU)
                );

            m_hscrollCtrlHSUComponents =
                new ScrollableControl();

            m_hlstViewHeaders = new ListView();
            m_hcolHdrName = new ColumnHeader();
            m_hcolHdrCurrentVersion = new ColumnHeader();
            m_hcolHdrNewVersion = new ColumnHeader();
            m_hcolHdrReleaseNote = new ColumnHeader();
            // 
            // m_hscrollCtrlHSUComponents
            // 

            this.SuspendLayout();
            resources.ApplyResources
            (
                this.m_hscrollCtrlHSUComponents
                , "m_hscrollCtrlHSUComponents"
            );

            this.m_hscrollCtrlHSUComponents.BackColor =
                        System.Drawing.SystemColors.Control;
            this.m_hscrollCtrlHSUComponents.Name =
                "m_hscrollCtrlHSUComponents";
            this.m_hscrollCtrlHSUComponents.Click +=
                new EventHandler
                    (
                        this.m_hscrollCtrlHSUComponents_Click
                    );

            // 
            // m_hlstViewHeaders
            // 
            resources.ApplyResources
            (
                this.m_hlstViewHeaders,
                "m_hlstViewHeaders"
            );
            this.m_hlstViewHeaders.Columns.AddRange
            (
                new
                System.
                Windows.Forms.ColumnHeader[]
                {
                    this.m_hcolHdrName,
                    this.m_hcolHdrCurrentVersion,
                    this.m_hcolHdrNewVersion,
                    this.m_hcolHdrReleaseNote
                }
            );
            this.m_hlstViewHeaders.Name = "m_hlstViewHeaders";
            this.m_hlstViewHeaders.Scrollable = false;
            this.m_hlstViewHeaders.UseCompatibleStateImageBehavior = false;
            this.m_hlstViewHeaders.View =
                System.Windows.Forms.View.Details;

            resources.ApplyResources
            (
                this.m_hcolHdrName,
                "m_hcolHdrName"
            );

            resources.ApplyResources
            (
                this.m_hcolHdrCurrentVersion,
                "m_hcolHdrCurrentVersion"
            );

            resources.ApplyResources
            (
                this.m_hcolHdrNewVersion,
                "m_hcolHdrNewVersion"
            );

            resources.ApplyResources
            (
                this.m_hcolHdrReleaseNote,
                "m_hcolHdrReleaseNote"
            );
            // 
            // FrmSimpleModeFWU
            // 
            resources.ApplyResources(this, "$this");

            this.AutoScaleMode =
            System.Windows.Forms.AutoScaleMode.Font;

            this.BackColor =
            System.Drawing.SystemColors.Control;

            this.ControlBox = false;

            this.Controls.Add(this.m_hlstViewHeaders);
            this.Controls.Add(this.m_hscrollCtrlHSUComponents);

            //stop form border
            this.FormBorderStyle =
                System.Windows.Forms
                .FormBorderStyle
                .None;

            //Stop form from being maximised
            this.MaximizeBox = false;
            //Stop form from being minimised
            this.MinimizeBox = false;

            this.Name = "FrmSimpleModeFWU";

            this.SizeGripStyle =
                System.Windows
                .Forms
                .SizeGripStyle.Hide;

            this.FormClosed +=
                new System.Windows.Forms.FormClosedEventHandler
                (
                    this.FrmSDFUVersionInfo_FormClosed
                );

            this.Load += new EventHandler
            (
                this.FrmSDFUVersionInfo_Load
            );

            this.Shown
            += new
            System.
            EventHandler
            (
                this
                .FrmSimpleModeFWU_Shown
            );


            this.ResumeLayout(false);
        }



        private void m_hscrollCtrlHSUComponents_Click(object sender, EventArgs e)
        {

        }
    }
}
