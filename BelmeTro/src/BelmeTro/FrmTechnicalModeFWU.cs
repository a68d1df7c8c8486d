/*
 * Shows and collects the firmware-update settings of a technical mode screen for connected
 * headsets, as one borderless form handed out by getInstance. Callers push a configuration type
 * and nested dictionaries: showThisConfig picks the panel, then setTheseConfigItems routes each
 * category to the version, installation and feature setters, which set visibility, enabled state
 * and values from hidden, update, locked and data entries. Headset connection calls switch between
 * a single-model view, a numbered headset list and an empty view, and m_boManyHSConnected blocks
 * single-model updates while the list is up. The start click reads the controls back into
 * dictionaries of the same shape and passes them through the listener's apply, validate,
 * permission and start calls; in RD mode it only checks that the picked files exist. The RD flag
 * and the language must be set before the pushes and the click that read them.
 */
using FWUInterface;
using SylaZo;
using RenneNex;
using RalteRia;
using TortaDex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
namespace BelmeTro
{
    public partial class FrmTechnicalModeFWU : Form
    {
        /// <summary>
        /// Holds the one form that getInstance hands out. It is static, so every caller in the
        /// process shares it, and it is replaced only when it is null or its form has been
        /// disposed.
        /// </summary>
        private static FrmTechnicalModeFWU m_hActiveInstance;
        /// <summary>
        /// Set once in the constructor from the caller's argument. When it is null, writeToLog
        /// returns at once, so the form still works but nothing is logged.
        /// </summary>
        private CLogManager m_hLogManager;
        /// <summary>
        /// This is only ever set to true; most entry points return early when it is false.
        /// </summary>
        private bool m_boFirmwareUpdateSupported;
        /// <summary>
        /// Null until displayAsConnectedHeadset first runs with a headset. The default and unknown
        /// layouts empty the model labels but leave this value, so the last model still goes to
        /// startUpgrade. A null here adds no text when it is concatenated into the
        /// invalid-configuration message.
        /// </summary>
        private string m_hStrCurrentHeadsetModel;
        string m_hStrHSModel;
        /// <summary>
        /// Assigned by a cast in the constructor. A null argument casts to null without error, and
        /// the first method that calls through it, such as showNoHeadsetConnected or
        /// getCurrentLanguage, then throws NullReferenceException.
        /// </summary>
        private ITechnicalUpdateListener m_hEventListener;
        /// <summary>
        /// Rebuilt from the messages category of each valid-config push. The new dictionary holds
        /// the same value objects as the caller's inner dictionary; only the dictionary itself is
        /// new, so clearing the caller's copy leaves these entries in place.
        /// </summary>
        private IDictionary<string, object> m_hlstStatusWindowMessages;
        /// <summary>
        /// Null until setAsCurrentLanguageAndUpdateUI runs. checkUIChanges compares it with
        /// string.Compare, which counts null as equal only to null, so while this is still null any
        /// non-null language from the listener adds a language entry.
        /// </summary>
        private string m_hStrCurrentLanguage;
        /// <summary>
        /// This only decides whether a downgrade error shows a message.
        /// </summary>
        bool m_boCanDowngrade;
        /// <summary>
        /// True while the multi-headset list is shown, and it blocks the single-headset display.
        /// </summary>
        private bool m_boManyHSConnected;
        /// <summary>
        /// Chooses the RD layout in setFirmwareInstallationElements and the file checks in the
        /// start click. Set it before the installation elements are pushed.
        /// </summary>
        private bool m_boRDModeState;
        /// <summary>
        /// The first call's listener and log manager are kept; later calls ignore their arguments
        /// and return the same form while it is not disposed.
        /// </summary>
        public static FrmTechnicalModeFWU getInstance(object f_hEventListener, CLogManager f_hLogManager)
        {
            // A form that has been closed is disposed, so the next call builds a new one with the
            // new listener and log manager instead of returning the dead form.
            if (null == FrmTechnicalModeFWU.m_hActiveInstance || m_hActiveInstance.IsDisposed)
            {
                // If construction throws, the field keeps its earlier value and the exception
                // reaches the caller. The constructor has already disposed the half-built form.
                m_hActiveInstance = new FrmTechnicalModeFWU(f_hEventListener, f_hLogManager);
            }

            return m_hActiveInstance;
        }

        /// <summary>
        /// Disposes the designer container. Of the designer components, only the image list is
        /// created with that container, so it is the one released here; base.Dispose disposes the
        /// controls themselves through the form's Controls collection.
        /// </summary>
        private void releaseResources()
        {
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::~FrmTechnicalModeFWU", "Start");
            if (this.components != null)
            {
                IDisposable hDisposable = this.components;
                if (hDisposable != null)
                {
                    hDisposable.Dispose();
                }
            }
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::~FrmTechnicalModeFWU", "End");
        }

        /// <summary>
        /// releaseResources runs inside try, so base.Dispose(true) still runs if logging or
        /// component disposal throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // True comes from Dispose or Close, false from the finalizer. Only the true path
            // touches the container and the log, because managed objects may already be finalized
            // when the finalizer runs.
            if (disposing)
            {
                try
                {
                    this.releaseResources();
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
        /// Private, so instances come only from getInstance. f_hEventListener must implement
        /// ITechnicalUpdateListener, or the cast throws InvalidCastException.
        /// </summary>
        private FrmTechnicalModeFWU(object f_hEventListener, CLogManager f_hLogManager)
        {
            string CurrentTitle = null;
            // Turns true only as the last step of the try, so the finally can tell a finished
            // construction from one that threw at any earlier step.
            bool boConstructed = false;
            try
            {
                // Creates every control. It must run first, because the title code and every later
                // setter read or write these fields.
                this.InitializeComponent();
                // The designer title is kept when the formatted title comes back empty.
                CurrentTitle = CCommonUtilities.getUITitleString(base.Text);
                if (!string.IsNullOrEmpty(CurrentTitle))
                {
                    base.Text = CurrentTitle;
                }
                // The log manager is stored before the listener cast, so a failing cast still
                // leaves a written Start entry behind.
                m_hLogManager = f_hLogManager;
                // Logging does nothing until m_hLogManager is set, so this is the first call that
                // can be written.
                this.writeToLog("BelmeTro::FrmTechnicalModeFWU::FrmTechnicalModeFWU", "Start");
                this.m_hEventListener = (ITechnicalUpdateListener)f_hEventListener;
                // Sets the update-supported flag to true. The public methods that check the flag
                // cannot be reached sooner, because getInstance returns the form only after the
                // constructor finishes.
                intializeVariables();
                this.writeToLog("BelmeTro::FrmTechnicalModeFWU::FrmTechnicalModeFWU", "End");
                boConstructed = true;
            }
            finally
            {
                // Any failure above disposes the half-built form before the exception propagates.
                if (!boConstructed)
                {
                    // base.Dispose is called directly, so this class's Dispose override and its
                    // releaseResources do not run for a failed construction.
                    base.Dispose(true);
                }
            }
           
        }

        private void intializeVariables()
        {
            this.m_boFirmwareUpdateSupported = true;
            // Starts in the single-headset state, so displayAsConnectedHeadset updates the model
            // labels until a list is shown.
            this.m_boManyHSConnected = false;
        }

        /// <summary>
        /// Null or empty selects English. checkUIChanges compares the stored value with the
        /// listener's language.
        /// </summary>
        public void setAsCurrentLanguageAndUpdateUI(string f_hStrLanguage)
        {
            if (null != this.m_hStrCurrentLanguage)
            {
                this.m_hStrCurrentLanguage = null;
            }
            // Example: null or "" stores the English constant and returns; any other text,
            // including spaces only, is stored as given.
            if (string.IsNullOrEmpty(f_hStrLanguage))
            {
                this.m_hStrCurrentLanguage = CLanguages.ENGLISH_LANGUAGE;
                return;
            }
            this.m_hStrCurrentLanguage = f_hStrLanguage;
        }

        /// <summary>
        /// Writes "source message" as an information entry, and silently does nothing without a log
        /// manager.
        /// </summary>
        public void writeToLog(string f_hStrSource, string f_hMessage)
        {
            string hStrTemp = null;
            if (null == this.m_hLogManager)
            {
                return;
            }
            // Example: source "BelmeTro::FrmTechnicalModeFWU::showThisConfig" and message "Start"
            // are joined by one space into a single information entry.
            hStrTemp = string.Format("{0} {1}", f_hStrSource, f_hMessage);
            this.m_hLogManager.writeLog(LogTypes.INFORMATION_LOG, hStrTemp);
        }

        /// <summary>
        /// Sets layout and content in one call. f_hlstItemDetails may be null or empty, and then
        /// only the layout changes, because setTheseConfigItems returns early in both cases.
        /// </summary>
        public void showThisConfig(NorreTro.FWUConfigType f_eConfigType, IDictionary<string, object> f_hlstItemDetails, List<CHeadsetInfo> f_hlstHSList)
        {
            // Layout must run first. showThisConfig resets group visibility, and the section
            // setters then show or hide groups from the pushed data. The other order would throw
            // away the data-driven visibility.
            this.showThisConfig(f_eConfigType, f_hlstHSList);
            this.setTheseConfigItems(f_eConfigType, f_hlstItemDetails);
        }

        /// <summary>
        /// Switches the layout by config type. INFORM shows the unknown-config panel and the
        /// headset list, DEFAULT shows the default panel, VALID shows the valid-config panel with
        /// the version and model groups, and any other value hides the groups. The INFORM and VALID
        /// branches catch and log their own exceptions. The DEFAULT branch and the fallback have no
        /// try, so an exception there reaches the caller.
        /// </summary>
        public void showThisConfig(NorreTro.FWUConfigType f_eConfigType, List<CHeadsetInfo> f_hlstHSList)
        {
            Exception exception = null;
            Exception ex = null;
            ex = null;
            Exception ex2 = null;
            Exception ex3 = null;
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showThisConfig", "Start");
            // An unsupported form returns after the Start entry and before any control changes,
            // and writes no End entry.
            if (!this.m_boFirmwareUpdateSupported)
            {
                return;
            }
            try
            {
                // Every config panel starts hidden so that only the chosen one is shown below. A
                // failure here is logged, and the chosen branch still runs.
                this.m_hgrpBoxFWVersion.Visible = false;
                this.m_hgrpBoxUnknownConfig.Visible = false;
                this.m_hpnlValidConfig.Visible = false;
                this.m_hgrpBoxDefaultConfig.Visible = false;
                this.m_hpnlUnknown.Visible = false;
                this.m_hpnlDefault.Visible = false;
            }
            catch (Exception caughtException)
            {
                exception = caughtException;
                this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showThisConfig", "Exception : " + exception.ToString());
            }
            NorreTro.FWUConfigType eConfigType = f_eConfigType;
            if (eConfigType != NorreTro.FWUConfigType.INFORM_CONFIG)
            {
                if (eConfigType != NorreTro.FWUConfigType.DEFAULT_CONFIG)
                {
                    if (eConfigType != NorreTro.FWUConfigType.VALID_CONFIG)
                    {
                        // Any other config type hides all groups, including the headset list.
                        this.writeToLog("showThisConfig 2", "Error");
                        // The panels were already hidden by the reset above. This branch also
                        // hides the headset list, which the reset does not touch.
                        this.m_hgrpBoxFWVersion.Visible = false;
                        this.m_hgrpBoxUnknownConfig.Visible = false;
                        this.m_hpnlValidConfig.Visible = false;
                        this.m_hgrpBoxDefaultConfig.Visible = false;
                        this.m_hgrpBoxHSList.Visible = false;
                    }
                    else
                    {
                        this.writeToLog("showThisConfig 2", "Valid");
                        try
                        {
                            // Clearing the flag lets displayAsConnectedHeadset update the model
                            // labels again.
                            m_boManyHSConnected = false;
                            this.m_hgrpBoxFWVersion.Visible = true;
                            this.m_hpnlValidConfig.Visible = true;
                            this.m_hpnlValidConfig.BringToFront();
                            // The list is hidden but still moved and resized, so a later call that
                            // shows it without moving it, such as the INFORM branch or an empty
                            // version push, gets this compact layout.
                            this.m_hgrpBoxHSList.Visible = false;
                            // This is the compact list layout below the version group;
                            // showManyHSConnected uses a taller one at (7, 132). Both keep the
                            // list box 15 pixels narrower than its group (199 - 184).
                            System.Drawing.Point location = new System.Drawing.Point(7, 190);
                            this.m_hgrpBoxHSList.Location = location;
                            System.Drawing.Size size = new System.Drawing.Size(199, 92);
                            this.m_hgrpBoxHSList.Size = size;
                            System.Drawing.Size size2 = new System.Drawing.Size(184, 64);
                            this.m_hlstbHSList.Size = size2;
                            // Sending the list to the back and then bringing the version group to
                            // the front keeps the version labels on top where the two groups
                            // overlap.
                            this.m_hgrpBoxHSList.SendToBack();
                            // The model group and both model labels become visible. Their text
                            // stays as it was until displayAsConnectedHeadset writes the next
                            // model.
                            this.m_hgrpBoxHSModelName.Visible = true;
                            this.m_hlblConnectedHSModel.Visible = true;
                            this.m_hlblConnectedHSModelContd.Visible = true;
                            this.m_hgrpBoxFWVersion.Visible = true;
                            this.m_hgrpBoxFWVersion.BringToFront();

                        }
                        catch (Exception caughtException)
                        {
                            ex = caughtException;
                            this.writeToLog("Exception : ", ex.ToString());
                        }
                    }
                }
                else
                {
                    this.writeToLog("showThisConfig 2", "Default");
                    // Clearing the flag here lets single-headset updates through again, as in the
                    // valid branch.
                    this.m_boManyHSConnected = false;
                    this.m_hpnlDefault.Visible = true;
                    this.m_hpnlDefault.BringToFront();
                    // An empty model string makes loadHeadsetImage clear the picture and return
                    // before it looks for a file.
                    this.loadHeadsetImage("", this.m_hlblConnectedHSImage);
                    this.m_hlblConnectedHSModel.Text = "";
                    this.m_hlblConnectedHSModelContd.Text = string.Empty;
                    // The group lives inside the default panel, so bringing it to the front orders
                    // it within that panel.
                    this.m_hgrpBoxDefaultConfig.Visible = true;
                    this.m_hgrpBoxDefaultConfig.BringToFront();
                    // The version group and the headset list are hidden, so this view shows no
                    // per-headset data.
                    this.m_hgrpBoxFWVersion.Visible = false;
                    this.m_hgrpBoxHSList.Visible = false;
                }
            }
            else
            {
                this.writeToLog("showThisConfig 2", "Unknown");
                try
                {
                    // The unknown panel contains the unknown-config group, so both must be visible
                    // for the warning to show.
                    this.m_hpnlUnknown.Visible = true;
                    this.m_hpnlUnknown.BringToFront();
                    this.loadHeadsetImage("", this.m_hlblConnectedHSImage);
                    this.m_hlblConnectedHSModel.Text = "";
                    this.m_hlblConnectedHSModelContd.Text = string.Empty;
                    this.m_hgrpBoxUnknownConfig.Visible = true;
                    this.m_hgrpBoxUnknownConfig.BringToFront();
                    this.m_hgrpBoxFWVersion.Visible = false;
                    // This checks the list as filled by an earlier push; displayHSConnectedList
                    // below refills it from f_hlstHSList.
                    if (m_hlstbHSList.Items.Count > 1)
                    {
                        this.m_hgrpBoxHSList.Visible = true;
                        this.m_hgrpBoxHSModelName.Visible = false;
                        this.m_hlblConnectedHSModel.Visible = false;
                        this.m_hlblConnectedHSModelContd.Visible = false;
                    }
                    // A non-empty list switches to the multi-headset view and sets
                    // m_boManyHSConnected. Null or empty gives the no-headset view.
                    this.displayHSConnectedList(f_hlstHSList);
                }
                catch (Exception caughtException)
                {
                    ex2 = caughtException;
                    this.writeToLog("Exception : ", ex2.ToString());
                }
            }
            try
            {
                // Refresh repaints at once instead of waiting for the message loop. A failure here
                // is only logged.
                this.Refresh();
            }
            catch (Exception caughtException)
            {
                ex3 = caughtException;
                this.writeToLog("Exception : ", ex3.ToString());
            }
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showThisConfig", "End");
        }

        /// <summary>
        /// Shows version labels from a dictionary keyed by component, where each value is a
        /// dictionary that may hold FWU_HIDDEN_VALUE. Null input changes nothing. Empty input hides
        /// the version group and shows the headset list.
        /// </summary>
        public void setFirmwareVersionElements(IDictionary<string, object> f_hlstElements)
        {
            Label CurrentLabel;
            Label OpLabel;
            string hStrKeyStr;
            IDictionary<string, object> hlstValueDict;
            bool bCheckForVisibleElements;
            int iLoop;
            int iInnerLoop;
            string CurrentLblKey;
            string hStrLblValueStr;
            IEnumerator<string> hInnerDictKeyEnumeratorObj;
            IEnumerator<string> hDictKeyEnumeratorObj = null;
            OpLabel = (CurrentLabel = null);
            hlstValueDict = null;
            hInnerDictKeyEnumeratorObj = (hDictKeyEnumeratorObj = null);
            hStrLblValueStr = null;
            Exception exceptionObj = null;
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFirmwareVersionElements", "Start");
            if (this.m_boFirmwareUpdateSupported)
            {
                // A null push is ignored after the Start entry; no control changes and no End
                // entry is written.
                if (null == f_hlstElements)
                {
                    return;
                }
                if (f_hlstElements.Count <= 0)
                {
                    // An empty push hides the version group and shows the headset list in whatever
                    // position and with whatever items it last had. No End entry is written on
                    // this path.
                    this.m_hgrpBoxFWVersion.Visible = false;
                    m_hgrpBoxHSList.Visible = true;

                }
                else
                {
                    try
                    {
                        // The keys are walked with MoveNext as many times as Count. If the
                        // dictionary changes during the walk, MoveNext throws
                        // InvalidOperationException, and the catch below logs it.
                        hDictKeyEnumeratorObj = f_hlstElements.Keys.GetEnumerator();
                        bCheckForVisibleElements = false;
                        // All eight labels start hidden, so a component missing from this push
                        // does not keep the visibility of an earlier push.
                        this.m_hlblHeadsetVer.Visible = false;
                        this.m_hlblShowHeadsetVer.Visible = false;
                        this.m_hlblBaseStationVer.Visible = false;
                        this.m_hlblShowBaseStationVer.Visible = false;
                        this.m_hlblInterfaceBoardVer.Visible = false;
                        this.m_hlblShowInterfaceBoardVer.Visible = false;
                        this.m_hlblDongleVer.Visible = false;
                        this.m_hlblShowDongleVer.Visible = false;
                        for (iLoop = 0; iLoop < f_hlstElements.Count; ++iLoop)
                        {
                            hDictKeyEnumeratorObj.MoveNext();
                            hStrKeyStr = hDictKeyEnumeratorObj.Current;
                            // The two-argument string.Compare is case-sensitive and uses the
                            // current culture; 0 means the key equals the named constant. Every
                            // setter in this form picks keys with the same test.
                            if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_HEADSETVERSION))
                            {
                                CurrentLabel = this.m_hlblHeadsetVer;
                                OpLabel = this.m_hlblShowHeadsetVer;
                            }
                            else
                            {
                                if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_BASESTATIONVERSION))
                                {
                                    CurrentLabel = this.m_hlblBaseStationVer;
                                    OpLabel = this.m_hlblShowBaseStationVer;
                                }
                                else
                                {
                                    if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_INTERFACEBOARDVERSION))
                                    {
                                        CurrentLabel = this.m_hlblInterfaceBoardVer;
                                        OpLabel = this.m_hlblShowInterfaceBoardVer;
                                    }
                                    else
                                    {
                                        if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION))
                                        {
                                            CurrentLabel = this.m_hlblDongleVer;
                                            OpLabel = this.m_hlblShowDongleVer;
                                        }
                                    }
                                }
                            }
                            OpLabel.Tag = hStrKeyStr;
                            CurrentLabel.Visible = false;
                            OpLabel.Visible = false;
                            // Each value must be a dictionary. Any other value gives null here,
                            // and the next line throws. The catch below logs it, and the rest of
                            // the push is not applied.
                            hlstValueDict = (f_hlstElements[hStrKeyStr] as IDictionary<string, object>);
                            hInnerDictKeyEnumeratorObj = hlstValueDict.Keys.GetEnumerator();
                            // Only the hidden key of the inner dictionary is acted on; every other
                            // inner key is walked and skipped.
                            for (iInnerLoop = 0; iInnerLoop < hlstValueDict.Count; ++iInnerLoop)
                            {
                                hInnerDictKeyEnumeratorObj.MoveNext();
                                CurrentLblKey = hInnerDictKeyEnumeratorObj.Current;
                                if (0 == string.Compare(CurrentLblKey, NorreTro.CFWUpdateStrings.FWU_HIDDEN_VALUE))
                                {
                                    // The stored value must be a boxed bool. Any other type throws
                                    // InvalidCastException on unboxing, which is caught below.
                                    bool bIsHidden = (bool)hlstValueDict[CurrentLblKey];
                                    if (bIsHidden)
                                    {
                                        CurrentLabel.Visible = false;
                                        OpLabel.Visible = false;
                                    }
                                    else
                                    {
                                        CurrentLabel.Visible = true;
                                        OpLabel.Visible = true;
                                    }
                                    // Once any entry is unhidden the flag stays true, so the group
                                    // shows when at least one component is visible. Entries
                                    // without a hidden key keep their labels hidden from the reset
                                    // above.
                                    if (false == bCheckForVisibleElements && bIsHidden)
                                    {
                                        bCheckForVisibleElements = false;
                                    }
                                    else
                                    {
                                        bCheckForVisibleElements = true;
                                    }
                                }
                            }
                        }
                        // Example: headset with hidden false and dongle with hidden true gives
                        // true, so the group shows with only the headset pair visible. All
                        // components hidden, or none carrying a hidden key, gives false and hides
                        // the group.
                        this.m_hgrpBoxFWVersion.Visible = bCheckForVisibleElements;
                    }
                    catch (Exception caughtException)
                    {
                        exceptionObj = caughtException;
                        // An exception stops the walk part way. Labels already reset or set keep
                        // that state, and the group keeps the visibility it had before this push,
                        // because the summary line is skipped. Only the message is logged, not the
                        // stack.
                        this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFirmwareVersionElements", "Exception received: " + exceptionObj.Message);
                    }
                    this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFirmwareVersionElements", "End");
                }

            }
        }

        /// <summary>
        /// Shows the versions read from the headset on the version labels of their components.
        /// </summary>
        public void showFirmwareVersion(Dictionary<string, string> f_hVersionInfo)
        {
            // The two arrays are parallel: index 0 pairs the headset label with the headset key,
            // then base station, interface board and dongle follow. A new component needs an entry
            // at the same index in both.
            Label[] hlblVersions = { this.m_hlblHeadsetVer, this.m_hlblBaseStationVer, this.m_hlblInterfaceBoardVer, this.m_hlblDongleVer };
            string[] hStrKeys = { NorreTro.CFWUpdateStrings.FWU_HEADSETVERSION, NorreTro.CFWUpdateStrings.FWU_BASESTATIONVERSION, NorreTro.CFWUpdateStrings.FWU_INTERFACEBOARDVERSION, NorreTro.CFWUpdateStrings.FWU_DONGLEVERSION };
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showFirmwareVersion", "Start");
            // A key missing from f_hVersionInfo leaves its label's earlier text, and
            // clearInfoAbtHsFromTechMode is what empties them. A null dictionary throws
            // NullReferenceException at the first ContainsKey. The supported flag is not checked
            // here.
            for (int iLoop = 0; iLoop < hStrKeys.Length; ++iLoop)
            {
                if (f_hVersionInfo.ContainsKey(hStrKeys[iLoop]))
                {
                    // Only Text is set. Whether the label shows is decided by
                    // setFirmwareVersionElements.
                    hlblVersions[iLoop].Text = f_hVersionInfo[hStrKeys[iLoop]];
                }
            }
        }

        /// <summary>
        /// Shows the model's picture on the label; an empty model clears it.
        /// </summary>
        private void loadHeadsetImage(string f_hStrModel, Label f_hlblImage)
        {
            string hStrImagePath = string.Empty;
            // The picture is cleared before any check, so a model without a matching file ends
            // with no picture rather than the previous headset's.
            f_hlblImage.Image = null;
            if (string.IsNullOrEmpty(f_hStrModel))
            {
                return;
            }
            CCommonUtilities.getPathOfHSModelImage(f_hStrModel, ref hStrImagePath);
            // File.Exists returns false for an empty or missing path, so a model for which no
            // picture file exists also leaves the label blank.
            if (File.Exists(hStrImagePath))
            {
                f_hlblImage.Image = Image.FromFile(hStrImagePath);
            }
        }

        /// <summary>
        /// Fills the region and PIN controls from a dictionary keyed by feature, where each value
        /// is a dictionary of hidden, update, locked, data and data-list entries. Null input
        /// changes nothing.
        /// </summary>
        public void setFeatureUpdateElements(IDictionary<string, object> f_hlstElements)
        {
            CheckBox chkControl = null;
            string hStrKeyStr;
            string hStrLblValueStr;
            IDictionary<string, object> hlstValueDict;
            int iLoop;
            bool bCheckForVisibleElements;
            bool bUpdateAccess;
            Control CurrentLabel = null;
            int iInnerLoop;
            bool bLockState;
            List<string> hlstValues;
            IEnumerator<string> hInnerDictKeyEnumeratorObj;
            Control OpLabel;
            IEnumerator<string> hDictKeyEnumeratorObj = null;
            string hStrCurrKeyStr;
            Exception exceptionObj;
            string hStrDataLstCurrentValue;
            string hStrDataElemValue;
            hStrCurrKeyStr = null;
            hStrLblValueStr = null;
            hlstValueDict = null;
            hInnerDictKeyEnumeratorObj = null;
            OpLabel = null;
            hlstValues = null;
            hDictKeyEnumeratorObj = (hInnerDictKeyEnumeratorObj = null);
            exceptionObj = null;
            hStrDataLstCurrentValue = null;
            hStrDataElemValue = null;
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFeatureUpdateElements", "Start");
            if (this.m_boFirmwareUpdateSupported)
            {
                // A null push is ignored after the Start entry, with no End entry.
                if (null != f_hlstElements)
                {
                    try
                    {
                        // An empty push hides the group and returns from inside the try, so the
                        // End log line is not written.
                        if (f_hlstElements.Count <= 0)
                        {
                            this.m_hgrpBoxFeatureUpdate.Visible = false;
                            return;
                        }
                        hDictKeyEnumeratorObj = f_hlstElements.Keys.GetEnumerator();
                        bCheckForVisibleElements = (bUpdateAccess = false);
                        for (iLoop = 0; iLoop < f_hlstElements.Count; ++iLoop)
                        {
                            bool bVisRetainFlag = false;
                            CurrentLabel = null;
                            hDictKeyEnumeratorObj.MoveNext();
                            hStrCurrKeyStr = hDictKeyEnumeratorObj.Current;
                            // A value that is not a dictionary gives null, and GetEnumerator on
                            // the next line throws. The catch logs it, and the group keeps its
                            // earlier visibility and Enabled state.
                            hlstValueDict = (f_hlstElements[hStrCurrKeyStr] as IDictionary<string, object>);
                            hInnerDictKeyEnumeratorObj = hlstValueDict.Keys.GetEnumerator();
                            // Only region and PIN entries bind to controls. Other keys are still
                            // walked, but with no bound control their hidden, update and lock
                            // values are ignored and never count toward group visibility or
                            // access.
                            if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_REGION))
                            {
                                CurrentLabel = this.m_hchkBoxRegion;
                                OpLabel = this.m_hcmbBoxRegion;
                                bVisRetainFlag = true;
                            }
                            else
                            {
                                if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_AUTHENTICATION_CODE))
                                {
                                    CurrentLabel = this.m_hchkBoxPIN;
                                    OpLabel = this.m_htxtBoxPIN;
                                    bVisRetainFlag = true;
                                }
                            }
                            // The checkbox carries the feature key in its Tag. Keys bound to no
                            // control leave CurrentLabel null, and the hidden, update and locked
                            // branches below check for that before they touch a control.
                            if (null != CurrentLabel)
                            {
                                CurrentLabel.Tag = hStrCurrKeyStr;
                            }
                            for (iInnerLoop = 0; iInnerLoop < hlstValueDict.Count; ++iInnerLoop)
                            {
                                hInnerDictKeyEnumeratorObj.MoveNext();
                                hStrLblValueStr = hInnerDictKeyEnumeratorObj.Current;
                                if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_HIDDEN_VALUE))
                                {
                                    // The hidden value must be a boxed bool, as in
                                    // setFirmwareVersionElements; any other type throws
                                    // InvalidCastException, which the catch below logs.
                                    bool bIsHidden = (bool)hlstValueDict[hStrLblValueStr];
                                    if (null != CurrentLabel)
                                    {
                                        CurrentLabel.Visible = !bIsHidden;
                                        // OpLabel is the region combo or the PIN box that pairs
                                        // with the checkbox, so each pair shows or hides together.
                                        OpLabel.Visible = !bIsHidden;
                                        if (false == bCheckForVisibleElements && bIsHidden)
                                        {
                                            bCheckForVisibleElements = false;
                                        }
                                        else
                                        {
                                            bCheckForVisibleElements = true;
                                        }
                                    }
                                    continue;
                                }
                                if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_UPDATE_VALUE))
                                {
                                    // The update value sets the checkbox tick, which
                                    // checkIfFWUpdateOptionsChanged later reads back for the start
                                    // click.
                                    bool bIsEnabled = (bool)hlstValueDict[hStrLblValueStr];
                                    if (null != CurrentLabel)
                                    {
                                        // The bound control for these keys is always one of the
                                        // region or PIN checkboxes, so this cast never gives null.
                                        chkControl = (CurrentLabel as CheckBox);
                                        chkControl.Checked = bIsEnabled;
                                        continue;
                                    }
                                    continue;
                                }
                                if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_LOCKED_VALUE))
                                {
                                    bLockState = (bool)hlstValueDict[hStrLblValueStr];
                                    if (null != CurrentLabel)
                                    {
                                        // Locking disables both the checkbox and its data control.
                                        // The group's own Enabled is decided after the walk.
                                        CurrentLabel.Enabled = !bLockState;
                                        OpLabel.Enabled = !bLockState;
                                        // This works as an OR: the group stays enabled if any
                                        // bound element is unlocked. Example: region locked and
                                        // PIN unlocked gives an enabled group with only the region
                                        // controls disabled.
                                        if (false == bUpdateAccess && bLockState)
                                        {
                                            bUpdateAccess = false;
                                            continue;
                                        }
                                        bUpdateAccess = true;
                                        continue;
                                    }
                                    continue;
                                }
                                if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE))
                                {
                                    if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_AUTHENTICATION_CODE))
                                    {
                                        // The PIN data is written to the box at once. A value that
                                        // is not a string throws InvalidCastException, which the
                                        // catch below logs.
                                        hStrDataElemValue = (string)hlstValueDict[hStrLblValueStr];
                                        this.m_htxtBoxPIN.Text = hStrDataElemValue;
                                        continue;
                                    }
                                    if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_REGION))
                                    {
                                        // The value is held for the data-list step below. The
                                        // selection only lands when this key is walked before the
                                        // data-list key of the same entry.
                                        hStrDataLstCurrentValue = (string)hlstValueDict[hStrLblValueStr];
                                        continue;
                                    }
                                    continue;
                                }
                                else
                                {
                                    if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_DATA_LIST))
                                    {
                                        if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_REGION))
                                        {
                                            // The list value must be a List<string>. Any other
                                            // type gives null, and Count then throws into the
                                            // catch below. The combo's items are replaced, not
                                            // merged.
                                            hlstValues = (hlstValueDict[hStrLblValueStr] as List<string>);
                                            this.m_hcmbBoxRegion.Items.Clear();
                                            for (int hStrListElement = 0; hStrListElement < hlstValues.Count; ++hStrListElement)
                                            {
                                                this.m_hcmbBoxRegion.Items.Add(hlstValues[hStrListElement]);
                                            }
                                        }
                                        // Items.Clear has already dropped the selection. A value
                                        // not found in the new list leaves the combo with nothing
                                        // selected.
                                        int hStrIdx = this.m_hcmbBoxRegion.Items.IndexOf(hStrDataLstCurrentValue);
                                        if (0 <= hStrIdx)
                                        {
                                            // Example: a new list of two items whose second
                                            // matches the held value gives SelectedIndex 1.
                                            this.m_hcmbBoxRegion.SelectedIndex = hStrIdx;
                                            continue;
                                        }
                                        continue;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        this.m_hgrpBoxFeatureUpdate.Visible = bCheckForVisibleElements;
                        // Enabled is only touched when the group is shown; a hidden group keeps
                        // its earlier Enabled state.
                        if (bCheckForVisibleElements)
                        {
                            this.m_hgrpBoxFeatureUpdate.Enabled = bUpdateAccess;
                        }
                    }
                    catch (Exception caughtException)
                    {
                        exceptionObj = caughtException;
                        // On an exception the summary lines above are skipped. The group keeps its
                        // earlier Visible and Enabled state, while the controls already walked
                        // keep what was set on them.
                        this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFeatureUpdateElements", "Exception received: " + exceptionObj.Message);
                    }
                    this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFeatureUpdateElements", "End");
                    return;
                }
            }
        }

        /// <summary>
        /// Fills either the folder layout or the RD file layout, chosen by m_boRDModeState, from a
        /// dictionary keyed by headset, base station and directory. Null input changes nothing;
        /// empty input hides the folder group.
        /// </summary>
        public void setFirmwareInstallationElements(IDictionary<string, object> f_hlstElements)
        {
            Control CurrentUIElement;
            CheckBox chkControl = null;
            string hStrKeyStr;
            string hStrLblValueStr;
            IDictionary<string, object> hlstValueDict;
            int iLoop;
            bool bCheckForVisibleElements = false;
            bool bLockState;
            IDictionary<string, object> hIboxDict;
            int iInnerLoop;
            IEnumerator<string> hInnerDictKeyEnumeratorObj = null;
            string hStrCurrKeyStr;
            string hStrDir;
            Exception exceptionObj = null;
            CurrentUIElement = null;
            hIboxDict = null;
            hInnerDictKeyEnumeratorObj = null;
            hStrDir = null;
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFirmwareInstallationElements", "Start");
            if (this.m_boFirmwareUpdateSupported)
            {
                if (null != f_hlstElements)
                {
                    // An empty push hides only the folder group; the RD group keeps whatever state
                    // it had.
                    if (f_hlstElements.Count <= 0)
                    {
                        this.m_hgrpBoxFWInstalln.Visible = false;
                    }
                    else
                    {
                        try
                        {
                            // Both layouts start hidden, and the RD flag picks which one is built.
                            // setRDModeState must therefore be called before this push.
                            this.m_hgrpBoxFWInstalln.Visible = false;
                            this.m_hgrpFWinsRD.Visible = false;
                            m_llblFirmwareFileRD1.Visible = false;
                            // One key enumerator serves whichever layout is built below, and each
                            // branch walks it Count times.
                            IEnumerator<string> hDictKeyEnumeratorObj = f_hlstElements.Keys.GetEnumerator();
                            bool bVisRetain = false;
                            bool bLockRetain = false;
                            // The headset and base-station checkboxes stay hidden unless their
                            // entry arrives with hidden set to false.
                            this.m_hchkBoxHeadset.Visible = false;
                            this.m_hchkBoxBaseStation.Visible = false;

                            if (!m_boRDModeState)
                            {

                                // This is provisional; the visibility summary at the end
                                // overwrites it.
                                m_hgrpBoxFWInstalln.Visible = true;
                                // The headset key binds to the headset checkbox, the base-station
                                // key to the base-station checkbox, and the directory key to the
                                // folder text box. Other keys bind to nothing and change nothing.
                                for (int hStrCurrValueStr = 0; hStrCurrValueStr < f_hlstElements.Count; ++hStrCurrValueStr)
                                {
                                    CurrentUIElement = null;
                                    hDictKeyEnumeratorObj.MoveNext();
                                    hStrCurrKeyStr = hDictKeyEnumeratorObj.Current;
                                    hlstValueDict = (f_hlstElements[hStrCurrKeyStr] as IDictionary<string, object>);
                                    hInnerDictKeyEnumeratorObj = hlstValueDict.Keys.GetEnumerator();
                                    if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_HEADSET))
                                    {
                                        CurrentUIElement = this.m_hchkBoxHeadset;
                                    }
                                    else if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_BASESTATION))
                                    {
                                        CurrentUIElement = this.m_hchkBoxBaseStation;
                                    }
                                    else if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_DIRECTORY))
                                    {
                                        CurrentUIElement = this.m_htxtBoxFWDirectory;
                                    }
                                    if (null != CurrentUIElement)
                                    {
                                        CurrentUIElement.Tag = hStrCurrKeyStr;
                                    }
                                    for (int hInnerDictKeyEnumeratorObj2 = 0; hInnerDictKeyEnumeratorObj2 < hlstValueDict.Count; ++hInnerDictKeyEnumeratorObj2)
                                    {
                                        hInnerDictKeyEnumeratorObj.MoveNext();
                                        hStrLblValueStr = hInnerDictKeyEnumeratorObj.Current;
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_HIDDEN_VALUE))
                                        {
                                            bool bIsHidden = (bool)hlstValueDict[hStrLblValueStr];
                                            if (null != CurrentUIElement)
                                            {
                                                // The directory entry's hidden value shows or hides
                                                // the folder text box only; its label and browse
                                                // button are not touched here.
                                                CurrentUIElement.Visible = !bIsHidden;
                                                if (false == bVisRetain && bIsHidden)
                                                {
                                                    bVisRetain = false;
                                                }
                                                else
                                                {
                                                    bVisRetain = true;
                                                }
                                            }
                                            continue;
                                        }
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_UPDATE_VALUE))
                                        {
                                            bool bIsEnabled = (bool)hlstValueDict[hStrLblValueStr];
                                            if (null != CurrentUIElement)
                                            {
                                                chkControl = (CurrentUIElement as CheckBox);
                                                // Only checkboxes take the update value. The
                                                // directory box is skipped by the null result of the
                                                // cast.
                                                if (null != chkControl)
                                                {
                                                    chkControl.Checked = bIsEnabled;
                                                }
                                            }
                                            continue;
                                        }
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_LOCKED_VALUE))
                                        {
                                            bLockState = (bool)hlstValueDict[hStrLblValueStr];
                                            if (null != CurrentUIElement)
                                            {
                                                // A locked checkbox keeps its tick but the user
                                                // cannot change it, and
                                                // checkIfFWUpdateOptionsChanged still reports that
                                                // tick.
                                                CurrentUIElement.Enabled = !bLockState;
                                                if (false == bLockRetain && bLockState)
                                                {
                                                    bLockRetain = false;
                                                }
                                                else
                                                {
                                                    bLockRetain = true;
                                                }
                                            }
                                            continue;
                                        }
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE) &&
                                            0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_DIRECTORY))
                                        {
                                            // The directory text must be a string, or the cast
                                            // throws into the catch below. Data under the headset
                                            // or base-station keys is ignored.
                                            hStrDir = (string)hlstValueDict[hStrLblValueStr];
                                            this.m_htxtBoxFWDirectory.Text = hStrDir;
                                            this.m_htxtBoxFWDirectory.Tag = hStrCurrKeyStr;
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                // The RD group is shown whatever the entries say. The summary at
                                // the end sets only the folder group, which was hidden above.
                                m_hgrpFWinsRD.Visible = true;
                                // In RD mode the base-station controls and both selection
                                // checkboxes stay hidden unless a base-station entry arrives. A
                                // headset-only push therefore gives a single file picker.
                                m_hbtnBSfileRD.Visible = false;
                                m_htxtboxBSfileRD.Visible = false;
                                m_hlblBSfileRD.Visible = false;
                                m_hchkBoxHS.Visible = false;
                                m_hchkBoxBS.Visible = false;
                                for (int hStrCurrValueStr = 0; hStrCurrValueStr < f_hlstElements.Count; ++hStrCurrValueStr)
                                {
                                    CurrentUIElement = null;
                                    hDictKeyEnumeratorObj.MoveNext();
                                    hStrCurrKeyStr = hDictKeyEnumeratorObj.Current;
                                    hlstValueDict = (f_hlstElements[hStrCurrKeyStr] as IDictionary<string, object>);
                                    hInnerDictKeyEnumeratorObj = hlstValueDict.Keys.GetEnumerator();
                                    if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_HEADSET))
                                    {
                                        // An unchecked headset checkbox leaves the headset entry
                                        // unbound. Its hidden and lock values are then skipped,
                                        // and it does not count toward group visibility or access.
                                        if (m_hchkBoxHS.Checked)
                                        {
                                            // With the headset checkbox ticked, the headset file
                                            // box and its browse button are enabled and the entry
                                            // binds to the file box.
                                            m_hTxtboxHSfileRD.Enabled = true;
                                            m_hButtonFwfileRD.Enabled = true;
                                            CurrentUIElement = this.m_hTxtboxHSfileRD;
                                        }
                                        else
                                        {
                                            m_hTxtboxHSfileRD.Enabled = false;
                                            m_hButtonFwfileRD.Enabled = false;
                                        }
                                    }
                                    else if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_BASESTATION))
                                    {
                                        // A base-station entry reveals the selection checkboxes,
                                        // the base-station file box, its label and browse button,
                                        // and the second firmware-file label. The start click
                                        // checks for this two-file layout.
                                        m_htxtboxBSfileRD.Visible = true;
                                        m_hchkBoxHS.Visible = true;
                                        m_hchkBoxBS.Visible = true;

                                        // The checkbox keeps its tick from the designer or the
                                        // user. Only a ticked one enables the base-station file
                                        // box and binds the entry.
                                        if (m_hchkBoxBS.Checked)
                                        {
                                            m_htxtboxBSfileRD.Enabled = true;
                                            CurrentUIElement = this.m_htxtboxBSfileRD;
                                        }
                                        else
                                        {
                                            m_htxtboxBSfileRD.Enabled = false;
                                        }
                                        m_hlblBSfileRD.Visible = true;
                                        m_hbtnBSfileRD.Visible = true;
                                        m_llblFirmwareFileRD1.Visible = true;
                                    }

                                    else if (0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_DIRECTORY))
                                    {
                                        // The directory entry binds to the headset file box, so
                                        // its hidden and lock values apply there.
                                        CurrentUIElement = this.m_hTxtboxHSfileRD;
                                        if (true != m_hButtonFwfileRD.Enabled)
                                        {
                                            m_hButtonFwfileRD.Enabled = true;
                                        }
                                    }
                                    if (null != CurrentUIElement)
                                    {
                                        CurrentUIElement.Tag = hStrCurrKeyStr;
                                    }
                                    for (int hInnerDictKeyEnumeratorObj2 = 0; hInnerDictKeyEnumeratorObj2 < hlstValueDict.Count; ++hInnerDictKeyEnumeratorObj2)
                                    {
                                        hInnerDictKeyEnumeratorObj.MoveNext();
                                        hStrLblValueStr = hInnerDictKeyEnumeratorObj.Current;
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_HIDDEN_VALUE))
                                        {
                                            bool bIsHidden = (bool)hlstValueDict[hStrLblValueStr];
                                            if (null != CurrentUIElement)
                                            {
                                                // A bound file box shows or hides by the hidden
                                                // value, as in the folder layout.
                                                CurrentUIElement.Visible = !bIsHidden;
                                                if (false == bVisRetain && bIsHidden)
                                                {
                                                    bVisRetain = false;
                                                }
                                                else
                                                {
                                                    bVisRetain = true;
                                                }
                                            }
                                            continue;
                                        }
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_UPDATE_VALUE))
                                        {
                                            bool bIsEnabled = (bool)hlstValueDict[hStrLblValueStr];
                                            if (null != CurrentUIElement)
                                            {
                                                // In RD mode the bound controls are text boxes, so
                                                // update values have no effect.
                                                chkControl = (CurrentUIElement as CheckBox);
                                                if (null != chkControl)
                                                {
                                                    chkControl.Checked = bIsEnabled;
                                                }
                                            }
                                            continue;
                                        }
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_LOCKED_VALUE))
                                        {
                                            bLockState = (bool)hlstValueDict[hStrLblValueStr];
                                            if (null != CurrentUIElement)
                                            {
                                                // Locking disables the bound file box only; its
                                                // browse button keeps its Enabled state.
                                                CurrentUIElement.Enabled = !bLockState;
                                                if (false == bLockRetain && bLockState)
                                                {
                                                    bLockRetain = false;
                                                }
                                                else
                                                {
                                                    bLockRetain = true;
                                                }
                                            }
                                            continue;
                                        }
                                        if (0 == string.Compare(hStrLblValueStr, NorreTro.CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE) &&
                                            0 == string.Compare(hStrCurrKeyStr, NorreTro.CFWUpdateStrings.FWU_DIRECTORY))
                                        {
                                            // In this mode too, the directory value goes to the
                                            // folder box, not to either file box.
                                            hStrDir = (string)hlstValueDict[hStrLblValueStr];
                                            this.m_htxtBoxFWDirectory.Text = hStrDir;
                                            this.m_htxtBoxFWDirectory.Tag = hStrCurrKeyStr;
                                            continue;
                                        }
                                    }
                                }

                            }

                            // Visibility is the OR of "not hidden" over the bound elements.
                            // Enabled is the OR of "not locked", and it is applied only when the
                            // group is shown.
                            this.m_hgrpBoxFWInstalln.Visible = bVisRetain;
                            // Example: headset hidden false and base station hidden true give a
                            // visible group. If both are locked, or no bound entry carries a
                            // locked key, the lock flag stays false and the visible group is
                            // disabled; one unlocked entry enables it.
                            if (bVisRetain)
                            {
                                this.m_hgrpBoxFWInstalln.Enabled = bLockRetain;
                            }
                        }
                        catch (Exception caughtException)
                        {
                            exceptionObj = caughtException;
                            // Only the message is logged. The lines after the failure, including
                            // the summary, are skipped for this push.
                            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFirmwareInstallationElements", "Exception received: " + exceptionObj.Message);
                        }
                        this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setFirmwareInstallationElements", "End");
                    }
                }
            }
        }

        /// <summary>
        /// Applies color, text, bold, size and alignment from the details dictionary to one
        /// control. l_hlstDetails must not be null. f_boControlIsLabel must match the control's
        /// type, because the alignment branch casts with "as" and a mismatch ends in a
        /// NullReferenceException.
        /// </summary>
        public void setDisplayLabels(Control f_hControl, IDictionary<string, object> l_hlstDetails, bool f_boControlIsLabel)
        {
            string hStrKeyStr = null;
            Label hLabelObj = null;
            TextBox hTextObj = null;
            // Returns without logging when updates are unsupported, before the details are read.
            if (!this.m_boFirmwareUpdateSupported)
            {
                return;
            }
            IEnumerator<string> hDictKeyEnumeratorObj = l_hlstDetails.Keys.GetEnumerator();
            // Keys are applied in the dictionary's order. Keys other than color, text, bold, size
            // and alignment are ignored.
            for (int iLoop = 0; iLoop < l_hlstDetails.Count; ++iLoop)
            {
                hDictKeyEnumeratorObj.MoveNext();
                hStrKeyStr = hDictKeyEnumeratorObj.Current;
                if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_MESSAGE_ELEMENT_COLOR))
                {
                    // The value must be a boxed Color, or unboxing throws InvalidCastException.
                    f_hControl.ForeColor = (Color)l_hlstDetails[hStrKeyStr];
                }
                else if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_MESSAGETEXT))
                {
                    // A value that is not a string gives null, and a Windows Forms control stores
                    // a null Text as an empty string.
                    f_hControl.Text = (l_hlstDetails[hStrKeyStr] as string);
                }
                else
                {
                    if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_MESSAGE_ELEMENT_BOLDSTYLE))
                    {
                        // The bold value must be a boxed bool. This method has no try, so a wrong
                        // type throws InvalidCastException out to the caller.
                        bool bIsToBold = (bool)l_hlstDetails[hStrKeyStr];
                        if (bIsToBold)
                        {
                            // This replaces the whole style with Bold, dropping italic or
                            // underline. A false value leaves the current font, so bold is never
                            // removed here.
                            f_hControl.Font = new Font(f_hControl.Font.Name, f_hControl.Font.Size, FontStyle.Bold, f_hControl.Font.Unit);
                        }
                    }
                    else if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_MESSAGE_ELEMENT_FONTSIZE))
                    {
                        // The value must be a boxed float; a boxed double or int throws
                        // InvalidCastException. The font is rebuilt only when the size differs and
                        // keeps the current style, so bold survives whichever key comes first.
                        float fFontSize = (float)l_hlstDetails[hStrKeyStr];
                        // Example: a current size of 8.25 and a value of 8.25f match, so the font
                        // is left as it is. A value of 10f builds a 10-point font in the same
                        // family, style and unit.
                        if ((double)fFontSize != (double)f_hControl.Font.Size)
                        {
                            f_hControl.Font = new Font(f_hControl.Font.Name, fFontSize, f_hControl.Font.Style, f_hControl.Font.Unit);
                        }
                    }
                    else if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_MESSAGE_CENTERALIGN))
                    {
                        // The alignment value must also be a boxed bool, or InvalidCastException
                        // reaches the caller.
                        bool bAlignCenter = (bool)l_hlstDetails[hStrKeyStr];
                        if (f_boControlIsLabel)
                        {
                            hLabelObj = (f_hControl as Label);
                            if (bAlignCenter)
                            {
                                // Labels and text boxes use different alignment enums, hence the
                                // two paths.
                                hLabelObj.TextAlign = ContentAlignment.MiddleCenter;
                            }
                            else
                            {
                                hLabelObj.TextAlign = ContentAlignment.MiddleLeft;
                            }
                        }
                        else
                        {
                            hTextObj = (f_hControl as TextBox);
                            if (bAlignCenter)
                            {
                                hTextObj.TextAlign = HorizontalAlignment.Center;
                            }
                            else
                            {
                                hTextObj.TextAlign = HorizontalAlignment.Left;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes category dictionaries to the section setters for a valid config, or fills the
        /// warning panel for an INFORM or DEFAULT config. Null or empty input changes nothing, and
        /// any other config type only logs.
        /// </summary>
        public void setTheseConfigItems(NorreTro.FWUConfigType f_eConfigType, IDictionary<string, object> f_hlstCategoryDetails)
        {
            IDictionary<string, object> hlstValueDict = null;
            string hStrKeyStr;
            Label hTitleLbl;
            Label hTitleAddLbl;
            Panel hErrorPanel;
            IEnumerator<string> hDictKeyEnumeratorObj = null;
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setTheseConfigItems", "Start");
            // Returns after the Start entry when updates are unsupported, and no End entry is
            // written.
            if (!this.m_boFirmwareUpdateSupported)
            {
                return;
            }
            // Returns with no End entry, and the layout set by showThisConfig stays as it is.
            if (null == f_hlstCategoryDetails || f_hlstCategoryDetails.Count <= 0)
            {
                return;
            }
            hDictKeyEnumeratorObj = f_hlstCategoryDetails.Keys.GetEnumerator();
            NorreTro.FWUConfigType eConfigType = f_eConfigType;
            TextBox hTextBox;
            // VALID routes every known category, while INFORM and DEFAULT use only messages. Any
            // other type matches neither branch and reaches only the End entry.
            if (eConfigType != NorreTro.FWUConfigType.INFORM_CONFIG && eConfigType != NorreTro.FWUConfigType.DEFAULT_CONFIG)
            {
                if (eConfigType == NorreTro.FWUConfigType.VALID_CONFIG)
                {
                    for (int hStrValueStr = 0; hStrValueStr < f_hlstCategoryDetails.Count; ++hStrValueStr)
                    {
                        hDictKeyEnumeratorObj.MoveNext();
                        hStrKeyStr = hDictKeyEnumeratorObj.Current;
                        if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_CATEGORY_MESSAGES))
                        {
                            // This method has no try, so a category value that is not a dictionary
                            // gives null and the next line throws out to the caller.
                            hlstValueDict = (f_hlstCategoryDetails[hStrKeyStr] as IDictionary<string, object>);

                            IEnumerator<string> hInnerDictKeyEnumeratorObj = hlstValueDict.Keys.GetEnumerator(); ;
                            // This is replaced on each valid-config push that carries a messages
                            // category. It stays null until the first one, and that null is what
                            // startUpgrade receives if none has arrived.
                            this.m_hlstStatusWindowMessages = new Dictionary<string, object>();
                            for (int iLoop = 0; iLoop < hlstValueDict.Count; ++iLoop)
                            {
                                hInnerDictKeyEnumeratorObj.MoveNext();
                                string current = hInnerDictKeyEnumeratorObj.Current;
                                // The target is new and the source keys are unique, so Add cannot
                                // meet a duplicate key.
                                this.m_hlstStatusWindowMessages.Add(current, hlstValueDict[current]);
                            }
                            // The caller's messages dictionary is emptied once its entries are
                            // copied, so only this form's copy survives and startUpgrade later
                            // receives that copy. Clearing the inner dictionary does not change
                            // the outer one, so the outer key enumerator stays valid.
                            hlstValueDict.Clear();
                            continue;
                        }
                        if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_CATEGORY_FIRMWARE_VERSION))
                        {
                            hlstValueDict = (f_hlstCategoryDetails[hStrKeyStr] as IDictionary<string, object>);
                            // Each section setter applies its own null and empty rules to the
                            // category it receives.
                            this.setFirmwareVersionElements(hlstValueDict);
                            continue;
                        }
                        if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_CATEGORY_FIRMWARE_INSTALL_DETAILS))
                        {
                            hlstValueDict = (f_hlstCategoryDetails[hStrKeyStr] as IDictionary<string, object>);
                            // The installation setter reads the RD flag as it stands at this call.
                            this.setFirmwareInstallationElements(hlstValueDict);
                            continue;
                        }
                        if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_CATEGORY_FEATURE_UPDATE))
                        {
                            hlstValueDict = (f_hlstCategoryDetails[hStrKeyStr] as IDictionary<string, object>);
                            this.setFeatureUpdateElements(hlstValueDict);
                        }
                    }
                }
            }
            else
            {
                // Only the messages category is used for these config types; other categories are
                // ignored.
                for (int iLoop = 0; iLoop < f_hlstCategoryDetails.Count; ++iLoop)
                {
                    hDictKeyEnumeratorObj.MoveNext();
                    hStrKeyStr = hDictKeyEnumeratorObj.Current;
                    if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_CATEGORY_MESSAGES))
                    {
                        // A messages value that is not a dictionary gives null here and returns
                        // like a missing category.
                        hlstValueDict = (f_hlstCategoryDetails[hStrKeyStr] as IDictionary<string, object>);
                        break;
                    }
                }
                if (null == hlstValueDict)
                {
                    return;
                }
                // INFORM writes to the unknown-config controls and DEFAULT to the default-config
                // ones, and both then share the code below.
                if (NorreTro.FWUConfigType.INFORM_CONFIG == f_eConfigType)
                {
                    hTextBox = this.m_htxtBoxUnknownConfigDetails;
                    // An INFORM config uses the unknown-config controls, which are the panel
                    // showThisConfig shows for it.
                    hTitleLbl = this.m_hlblUnknownConfig_Warning;
                    hTitleAddLbl = this.m_hlblUnknownConfig_WarningContd;
                    hErrorPanel = this.m_hpnlUnknownConfigWarningPanel;
                }
                else
                {
                    hTextBox = this.m_htxtBoxDefaultConfigDetails;
                    hTitleLbl = this.m_hlblDefaultConfigWarning;
                    hTitleAddLbl = this.m_hlblDefaultConfigWarningContd;
                    hErrorPanel = this.m_hpnlDefConfig_WarningPanel;
                }
                // A single message entry means only the warning title, so the details box is
                // hidden.
                if (hlstValueDict.Count == 1)
                {
                    hTextBox.Visible = false;
                }
                else
                {
                    hTextBox.Visible = true;
                }
                IEnumerator<string> hInnerDictKeyEnumeratorObj2 = hlstValueDict.Keys.GetEnumerator();
                // Only the warning and text-details entries are used. Any other message entry only
                // counts toward the single-entry check above.
                for (int iLoop = 0; iLoop < hlstValueDict.Count; ++iLoop)
                {
                    hInnerDictKeyEnumeratorObj2.MoveNext();
                    hStrKeyStr = hInnerDictKeyEnumeratorObj2.Current;
                    if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_MESSAGENAME_WARNING))
                    {
                        // A warning value that is not a dictionary gives null, and
                        // setDisplayLabels then throws when it reads the keys.
                        IDictionary<string, object> hlstWarnDetails = (hlstValueDict[hStrKeyStr] as IDictionary<string, object>);
                        // true tells setDisplayLabels the title is a Label, so its alignment uses
                        // ContentAlignment.
                        this.setDisplayLabels(hTitleLbl, hlstWarnDetails, true);
                        // Splits the title over the two labels to fit the panel width. The
                        // continuation label gets whatever does not fit, or empty text.
                        CUIDisplayUtilities.adjustTextOn2Labels(hTitleLbl.Text, hTitleLbl, hTitleAddLbl, hErrorPanel.Width);
                        if (hTitleAddLbl.Text.Length <= 0)
                        {
                            // For a single line, the continuation label is taken out of the panel.
                            // The panel then ends 5 pixels below the title, and the details box
                            // moves to start right under it. Example: title Top 4 and Height 20
                            // give a panel height of 29.
                            hErrorPanel.Controls.Remove(hTitleAddLbl);
                            hErrorPanel.Height = hTitleLbl.Height + hTitleLbl.Top + 5;
                            // Example: a panel at Top 10 with Height 29 puts the details box at
                            // Top 39.
                            hTextBox.Top = hErrorPanel.Height + hErrorPanel.Top;
                        }
                        else
                        {
                            // For two lines, the continuation copies the title's font, alignment
                            // and color, and sits right under the title. The panel is two title
                            // heights plus 5. Example: title height 20 gives 45.
                            if (!hErrorPanel.Controls.Contains(hTitleAddLbl))
                            {
                                // A continuation label removed by an earlier single-line warning
                                // is put back before it is styled.
                                hErrorPanel.Controls.Add(hTitleAddLbl);
                            }
                            // The copy takes the title's family and size with its style, so bold
                            // set by setDisplayLabels carries over.
                            hTitleAddLbl.Font = new Font(hTitleLbl.Font, hTitleLbl.Font.Style);
                            hTitleAddLbl.TextAlign = hTitleLbl.TextAlign;
                            hTitleAddLbl.ForeColor = hTitleLbl.ForeColor;
                            hTitleAddLbl.Top = hTitleLbl.Top + hTitleLbl.Height;
                            hErrorPanel.Height = hTitleLbl.Height * 2 + 5;
                        }
                    }
                    else
                    {
                        if (0 == string.Compare(hStrKeyStr, NorreTro.CFWUpdateStrings.FWU_MESSAGENAME_TEXTDETAILS))
                        {
                            IDictionary<string, object> hlstTextBoxDetails = (hlstValueDict[hStrKeyStr] as IDictionary<string, object>);
                            // false selects the text box path in setDisplayLabels, so alignment
                            // uses HorizontalAlignment.
                            this.setDisplayLabels(hTextBox, hlstTextBoxDetails, false);
                        }
                    }
                }
            }
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setTheseConfigItems", "End");
        }

        /// <summary>
        /// Unchecking clears the headset path, so checking it again starts empty. The start click
        /// only checks paths whose checkbox is checked.
        /// </summary>
        public void m_hchkBoxHS_CheckedChanged(object m_hObjSender, EventArgs m_hEvtArgs)
        {
            // The handler runs whenever Checked changes, whether the user or code such as
            // disableHeadsetChkBox changes it.
            this.m_hTxtboxHSfileRD.Enabled = this.m_hchkBoxHS.Checked;
            if (!this.m_hchkBoxHS.Checked)
            {
                m_hTxtboxHSfileRD.Text = string.Empty;
            }
            m_hButtonFwfileRD.Enabled = this.m_hchkBoxHS.Checked;
        }

        /// <summary>
        /// Same rule for the base-station file box and its browse button.
        /// </summary>
        public void m_hchkBoxBS_CheckedChanged(object m_hObjSender, EventArgs m_hEvtArgs)
        {
            this.m_htxtboxBSfileRD.Enabled = this.m_hchkBoxBS.Checked;
            if (!this.m_hchkBoxBS.Checked)
            {
                m_htxtboxBSfileRD.Text = string.Empty;
            }
            m_hbtnBSfileRD.Enabled = this.m_hchkBoxBS.Checked;
        }

        /// <summary>
        /// Asks the listener to validate the folder path and logs around the call; no control on
        /// the form changes.
        /// </summary>
        public void setStartUpgradeAccess()
        {
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setStartUpgradeAccess", "Start");
            NorreTro.FWUUpdateErrors eError = this.m_hEventListener.checkForValidUpgradeFile(this.m_htxtBoxFWDirectory.Text);
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::setStartUpgradeAccess", "End");
        }

        public void displayPairedHeadsetsList(List<CHeadsetInfo> f_hlstPairedHeadsetsList)
        {
            if (null == f_hlstPairedHeadsetsList)
            {
                return;
            }
            int iLoop = f_hlstPairedHeadsetsList.Count - 1;
            CHeadsetInfo hHeadsetInfo;
            while (iLoop > 0)
            {
                hHeadsetInfo = f_hlstPairedHeadsetsList[iLoop];
                iLoop--;
            }
        }

        /// <summary>
        /// Shows one headset's model and picture, unless the list view is active.
        /// </summary>
        public void displayAsConnectedHeadset(CHeadsetInfo f_hConnectedHS)
        {
            string hStrDisplayStr = null;
            bool bNameIsToLong = false;
            // While the list view is up, single-headset updates are ignored. This lasts until
            // showThisConfig (valid or default) or showNoHeadsetConnected clears the flag.
            if (this.m_boManyHSConnected)
            {
                return;
            }
            // A null headset is treated as a disconnect and gives the empty view.
            if (null == f_hConnectedHS)
            {
                showNoHeadsetConnected();
                return;
            }
            // The model is kept for startUpgrade and for the invalid-configuration message. A null
            // headset returns before this line and leaves the previous model in place.
            this.m_hStrCurrentHeadsetModel = f_hConnectedHS.m_hStrModel;
            // Formatting a null model with "{0}" gives an empty string, so a headset without a
            // model empties the model labels.
            hStrDisplayStr = string.Format("{0}", f_hConnectedHS.m_hStrModel);
            // The width passed is the continuation label's own width, not a panel width.
            CUIDisplayUtilities.adjustTextOn2Labels(hStrDisplayStr, this.m_hlblConnectedHSModel, this.m_hlblConnectedHSModelContd, this.m_hlblConnectedHSModelContd.Width);
            // The picture is looked up from the raw model, not from the formatted string.
            this.loadHeadsetImage(f_hConnectedHS.m_hStrModel, this.m_hlblConnectedHSImage);
        }

        public void showNoHeadsetConnected()
        {
            // The list flag is cleared first, so the next displayAsConnectedHeadset can show a
            // single headset again.
            m_boManyHSConnected = false;
            // The listener must be set. While an upgrade runs, the model name labels are left as
            // they are; everything below is still cleared.
            bool bIsAnyUpgradeOngoing = m_hEventListener.checkIfAnyUpgradeIsOngoing();
            if (bIsAnyUpgradeOngoing == false)
            {
                this.m_hlblConnectedHSModel.Text = "";
                this.m_hlblConnectedHSModelContd.Text = "";
                this.m_hgrpBoxHSModelName.Visible = false;
                this.m_hlblConnectedHSModel.Visible = false;
                this.m_hlblConnectedHSModelContd.Visible = false;
            }

            // The list and the picture are cleared in every case, whether or not an upgrade is
            // running.
            this.m_hgrpBoxHSList.Visible = false;
            this.loadHeadsetImage("", this.m_hlblConnectedHSImage);
            // This also empties the folder path and both file paths, so a new path has to be
            // picked after a disconnect.
            clearInfoAbtHsFromTechMode();
        }
        /// <summary>
        /// Empties the four version labels and the three path boxes. Checkboxes, PIN, region and
        /// group visibility are left as they are.
        /// </summary>
        public void clearInfoAbtHsFromTechMode()
        {
            if (null != this.m_hlblBaseStationVer)
            {
                m_hlblBaseStationVer.Text = "";
            }
            if (null != this.m_hlblHeadsetVer)
            {
                m_hlblHeadsetVer.Text = "";
            }
            if (null != this.m_hlblInterfaceBoardVer)
            {
                m_hlblInterfaceBoardVer.Text = "";
            }
            if (null != this.m_hlblDongleVer)
            {
                this.m_hlblDongleVer.Text = "";
            }
            if (null != this.m_htxtBoxFWDirectory)
            {
                this.m_htxtBoxFWDirectory.Text = "";
            }
            if (null != this.m_htxtboxBSfileRD)
            {
                this.m_htxtboxBSfileRD.Text = "";
            }
            if (null != this.m_hTxtboxHSfileRD)
            {
                this.m_hTxtboxHSfileRD.Text = "";
            }
        }
        /// <summary>
        /// A failed connection shows the same empty view as a disconnect, including the cleared
        /// paths.
        /// </summary>
        public void updateAsHSConnectFailed()
        {
            this.showNoHeadsetConnected();
        }

        /// <summary>
        /// English is preset, so it is returned if the listener leaves the ref argument unchanged.
        /// </summary>
        public string getCurrentLanguage()
        {
            string languageInUse = null;
            string language = null;
            language = CLanguages.ENGLISH_LANGUAGE;
            // The listener writes the language through the ref argument.
            m_hEventListener.getCurrentLanguage(ref language);
            languageInUse = language;
            return languageInUse;
        }
        /// <summary>
        /// A list of one or more headsets goes to showManyHSConnected, and null or empty goes to
        /// showNoHeadsetConnected. Count is never negative, so these cases cover every input.
        /// </summary>
        public void displayHSConnectedList(List<CHeadsetInfo> f_hlstHSList)
        {
            if (f_hlstHSList != null)
            {
                // A single headset also counts as a list: any count of 1 or more takes the list
                // view.
                if (1 <= f_hlstHSList.Count)
                {
                    showManyHSConnected(f_hlstHSList);
                    return;
                }
                if (0 == f_hlstHSList.Count)
                {
                    showNoHeadsetConnected();
                }
            }
            else
            {
                showNoHeadsetConnected();
            }
        }

        public void setCanDowngrade(bool f_boDowngradeAccess)
        {
            this.m_boCanDowngrade = f_boDowngradeAccess;
        }

        /// <summary>
        /// Only stores the flag. No control changes until the next installation push and the next
        /// start click read it.
        /// </summary>
        public void setRDModeState(bool f_boRDModeState)
        {
            this.m_boRDModeState = f_boRDModeState;
        }
        /// <summary>
        /// true enables both headset checkboxes and checks the RD one. false unchecks and disables
        /// both.
        /// </summary>
        public void disableHeadsetChkBox(bool f_boEnableChkBox)
        {
            if (f_boEnableChkBox)
            {
                if (m_hchkBoxHeadset != null)
                    m_hchkBoxHeadset.Enabled = true;
                if (m_hchkBoxHS != null)
                {
                    m_hchkBoxHS.Enabled = true;
                    // Checking raises CheckedChanged only when the state changes, and that handler
                    // enables the headset file box and browse button.
                    m_hchkBoxHS.Checked = true;
                }
            }
            else
            {
                if (m_hchkBoxHeadset != null)
                {
                    // The folder-layout headset checkbox is unticked before it is disabled, so
                    // checkIfFWUpdateOptionsChanged then reports false for the headset.
                    m_hchkBoxHeadset.Checked = false;
                    m_hchkBoxHeadset.Enabled = false;
                }
                if (m_hchkBoxHS != null)
                {
                    // Unchecking raises CheckedChanged when the state changes, which clears the
                    // headset file path and disables its box and browse button.
                    m_hchkBoxHS.Checked = false;
                    m_hchkBoxHS.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Outside RD mode, the UI state goes to the listener, the folder is validated, and a
        /// failure may show a message. In RD mode only the picked file paths are checked. Either
        /// way the listener's canUpdateFirmware(false) decides whether startUpgrade runs.
        /// </summary>
        private void m_hbtnStartUpgrade_Click(object sender, EventArgs e)
        {
            IDictionary<string, object> hlstUpdations = null;
            if (!m_boRDModeState)
            {
                bool checkForUIChanges = true;
                bool uiFWUSettChanged = false;
                checkForUIChanges = true;
                if (checkForUIChanges)
                {

                    // While updates are supported, the result always holds the firmware-update
                    // entry, and it holds a language entry only when the language differs.
                    hlstUpdations = this.checkUIChanges();
                    if (hlstUpdations.Count > 0)
                    {
                        IEnumerator<string> hlstUpdationsKeyEnumerator = hlstUpdations.Keys.GetEnumerator();
                        // A new enumerator starts before the first key, so one MoveNext puts it on
                        // the first entry before the loop reads Current.
                        hlstUpdationsKeyEnumerator.MoveNext();
                        // This strips every entry except the firmware-update one, and stops once
                        // one entry or none is left. Example: {language, fwUpdate} becomes
                        // {fwUpdate}, and {language} alone becomes empty.
                        while (checkForUIChanges)
                        {
                            string hStrCurrKeystr = hlstUpdationsKeyEnumerator.Current;
                            if (0 == string.Compare(hStrCurrKeystr, SylaZo.CPDSDataStrings.XMLTAG_FW_UPDATE))
                            {
                                hlstUpdationsKeyEnumerator.MoveNext();
                            }
                            else
                            {
                                uiFWUSettChanged = true;
                                hlstUpdations.Remove(hStrCurrKeystr);
                                // Removing from a Dictionary breaks its live enumerator. So a
                                // fresh enumerator is taken after every Remove, and the walk
                                // restarts from the first remaining key.
                                hlstUpdationsKeyEnumerator = hlstUpdations.Keys.GetEnumerator();
                                hlstUpdationsKeyEnumerator.MoveNext();
                            }
                            // With only the firmware-update entry from the start, the loop runs
                            // once and removes nothing.
                            if (hlstUpdations.Count <= 1)
                            {
                                checkForUIChanges = false;
                            }
                        }
                        // This runs before the upgrade file is checked. The checkbox, folder, PIN
                        // and region choices therefore reach the listener even when the validation
                        // below stops the upgrade.
                        m_hEventListener.applyUIChanges(hlstUpdations, true);
                    }
                }
                // Any error other than none stops here. Only the errors listed below show a
                // message; the rest return silently.
                NorreTro.FWUUpdateErrors eError = m_hEventListener.checkForValidUpgradeFile(this.m_htxtBoxFWDirectory.Text);
                if (NorreTro.FWUUpdateErrors.FWUERROR_NONE != eError)
                {
                    if (NorreTro.FWUUpdateErrors.FWUERROR_INVALID_FILE == eError)
                    {
                        this.showMessageBox("Please select Base station/Headset or Both for upgrading.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);
                    }

                    if (NorreTro.FWUUpdateErrors.FWUERROR_CURRENT_FIRMWARE_VERSION == eError)
                    {
                        this.showMessageBox("Provided firmware file version is same as the current version.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);
                    }
                    if (NorreTro.FWUUpdateErrors.FWUERROR_FILE_NOT_FOUND == eError)
                    {
                        this.showMessageBox("Update file not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);
                    }

                    // The configuration error names the last connected model in an error box; the
                    // other listed errors use information boxes.
                    if (NorreTro.FWUUpdateErrors.FWUERROR_INVALID_CONFIGURATION == eError)
                    {
                        this.showMessageBox("Invalid configuration file for " + m_hStrCurrentHeadsetModel + " firmware upgrade", SylaZo.MessageBoxType.ERROR_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);
                    }
                    else if (false == this.m_boCanDowngrade && NorreTro.FWUUpdateErrors.FWUERROR_DOWNGRADE_NOT_APPLICABLE == eError)
                    {
                        this.showMessageBox("The firmware cannot be downgraded.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);
                    }
                    return;
                }
                // The listener has the final say. startUpgrade receives the status messages, which
                // are null if no messages category has arrived, and the model last shown as
                // connected.
                if (m_hEventListener.canUpdateFirmware(false))
                { m_hEventListener.startUpgrade(this.m_hlstStatusWindowMessages, m_hStrCurrentHeadsetModel); }
            }
            else
            {
                // Both selection checkboxes are visible only after a base-station entry in RD
                // mode. Each checked one needs a non-empty path to an existing file, and at least
                // one must be checked.
                if (m_hchkBoxHS.Visible && m_hchkBoxBS.Visible)
                {

                    // Each ticked checkbox needs its own path. An empty box and a path to no
                    // existing file both give the same not-found message and stop the start.
                    if (this.m_hchkBoxHS.Checked)
                    {
                        if (String.IsNullOrEmpty(m_hTxtboxHSfileRD.Text))
                        {
                            this.showMessageBox("Update files not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);

                            return;
                        }
                        else
                        {
                            // File.Exists returns false instead of throwing for malformed paths or
                            // denied access. Those cases are also reported as not found.
                            if (!File.Exists(m_hTxtboxHSfileRD.Text))
                            {
                                this.showMessageBox("Update files not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);

                                return;
                            }
                        }
                    }
                    if (this.m_hchkBoxBS.Checked)
                    {
                        if (String.IsNullOrEmpty(m_htxtboxBSfileRD.Text))
                        {
                            this.showMessageBox("Update files not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);

                            return;
                        }
                        else
                        {
                            if (!File.Exists(m_htxtboxBSfileRD.Text))
                            {
                                this.showMessageBox("Update files not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);

                                return;
                            }
                        }
                    }
                    // With both checkboxes visible and neither ticked, the start stops even though
                    // no path was checked.
                    if (!this.m_hchkBoxHS.Checked && !this.m_hchkBoxBS.Checked)
                    {
                        this.showMessageBox("Update files not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);

                        return;
                    }
                }
                else
                {
                    // In the headset-only layout, the headset file is required whatever its
                    // checkbox says.
                    if (String.IsNullOrEmpty(m_hTxtboxHSfileRD.Text))
                    {
                        this.showMessageBox("Update files not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);
                        return;
                    }
                    else
                    {
                        if (!File.Exists(m_hTxtboxHSfileRD.Text))
                        {
                            this.showMessageBox("Update files not found.", SylaZo.MessageBoxType.INFORMATION_MESSAGE_BOX, SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_OK);
                            return;
                        }
                    }
                }
                // RD mode skips the listener's file check and applyUIChanges; only the existence
                // of the picked files is checked.
                if (m_hEventListener.canUpdateFirmware(false))
                    m_hEventListener.startUpgrade(this.m_hlstStatusWindowMessages, m_hStrCurrentHeadsetModel);
            }
        }
        /// <summary>
        /// Lets the user pick the firmware folder and writes it to the folder box; cancelling keeps
        /// the earlier text.
        /// </summary>
        private void m_hbtnFWDirectory_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            DialogResult hDlgResult = default(DialogResult);
            Exception exceptionObj = null;
            string hStrCurrFolderPath = null;
            if (!this.m_boFirmwareUpdateSupported)
            {
                return;
            }
            // The dialog opens at the current folder, or at the desktop when the box is empty.
            if (!string.IsNullOrEmpty(this.m_htxtBoxFWDirectory.Text))
            {
                this.m_hFolderBrowserDialog.SelectedPath = this.m_htxtBoxFWDirectory.Text;
            }
            else
            {
                hStrCurrFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                this.m_hFolderBrowserDialog.SelectedPath = hStrCurrFolderPath;
            }
            try
            {
                // ShowDialog blocks until the dialog closes. Any exception it throws is logged and
                // then treated as a cancel.
                hDlgResult = this.m_hFolderBrowserDialog.ShowDialog();
            }
            catch (Exception caughtException)
            {
                exceptionObj = caughtException;
                this.writeToLog("Exception : ", exceptionObj.Message);
            }
            // If ShowDialog throws, the result stays DialogResult.None and the box is left
            // unchanged.
            if (DialogResult.OK != hDlgResult)
            {
                return;
            }
            // Only an OK result replaces the folder text.
            this.m_htxtBoxFWDirectory.Text = this.m_hFolderBrowserDialog.SelectedPath;
        }

        /// <summary>
        /// Designer-wired handlers with no body. The four feature and install checkboxes are read
        /// back only by checkIfFWUpdateOptionsChanged, so ticking them changes no other control.
        /// </summary>
        private void m_hchkBoxHeadset_CheckedChanged(object f_hObjSender, EventArgs f_hEvntArgs)
        {
        }

        private void m_hchkBoxBaseStation_CheckedChanged(object f_hObjSender, EventArgs f_hEvntArgs)
        {
        }

        private void m_hchkBoxPIN_CheckedChanged(object f_hObjSender, EventArgs f_hEvntArgs)
        {
        }

        private void m_hchkBoxRegion_CheckedChanged(object f_hObjSender, EventArgs f_hEvntArgs)
        {
        }

        /// <summary>
        /// Lets the user pick the headset firmware file. Unlike the folder dialog, it opens at the
        /// desktop every time rather than at the current path.
        /// </summary>
        private void m_hButtonFwfileRD_Click(object sender, EventArgs e)
        {
            DialogResult hDlgResult = default(DialogResult);
            Exception exceptionObj = null;
            string hStrCurrFolderPath = null;

            if (!this.m_boFirmwareUpdateSupported)
            {
                return;
            }
            // The path is cleared before the dialog opens. Cancelling therefore leaves it empty,
            // and a later start reports the file as not found.
            this.m_hTxtboxHSfileRD.Text = string.Empty;
            hStrCurrFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            this.m_hFileBrowserDialog.InitialDirectory = hStrCurrFolderPath;
            // Clearing FileName keeps an earlier pick from being offered again as the default
            // name.
            this.m_hFileBrowserDialog.FileName = string.Empty;
            try
            {
                hDlgResult = this.m_hFileBrowserDialog.ShowDialog();
            }
            catch (Exception caughtException)
            {
                exceptionObj = caughtException;
                this.writeToLog("Exception : ", exceptionObj.Message);
            }
            if (DialogResult.OK != hDlgResult)
            {
                return;
            }
            // The chosen full path goes to the headset file box, which the RD start click checks
            // with File.Exists.
            this.m_hTxtboxHSfileRD.Text = this.m_hFileBrowserDialog.FileName;
        }

        /// <summary>
        /// Same flow as the headset file picker, with its own dialog for the base-station file.
        /// </summary>
        private void m_hbtnBSfileRD_Click(object sender, EventArgs e)
        {
            DialogResult hDlgResult = default(DialogResult);
            Exception exceptionObj = null;
            string hStrCurrFolderPath = null;
            if (!this.m_boFirmwareUpdateSupported)
            {
                return;
            }

            // As with the headset file, cancelling leaves the base-station path empty.
            this.m_htxtboxBSfileRD.Text = string.Empty;
            hStrCurrFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            this.m_hBSFileBrowserDialog.InitialDirectory = hStrCurrFolderPath;
            this.m_hBSFileBrowserDialog.FileName = string.Empty;
            try
            {
                hDlgResult = this.m_hBSFileBrowserDialog.ShowDialog();
            }
            catch (Exception caughtException)
            {
                exceptionObj = caughtException;
                this.writeToLog("Exception : ", exceptionObj.Message);
            }
            if (DialogResult.OK != hDlgResult)
            {
                return;
            }
            this.m_htxtboxBSfileRD.Text = this.m_hBSFileBrowserDialog.FileName;
        }

        /// <summary>
        /// Collects what the start click may pass to the listener: a language entry when the
        /// listener's language differs from the stored one, and the firmware-update options.
        /// </summary>
        private IDictionary<string, object> checkUIChanges()
        {
            IDictionary<string, object> hlstUpdations = null;
            string hStrLngReferenceStr = null;
            hlstUpdations = new Dictionary<string, object>();
            // Calls through the listener, so a null listener throws here, at the start of every
            // start click outside RD mode.
            hStrLngReferenceStr = getCurrentLanguage();
            // Example: both sides holding the same language string give 0 and no entry; any
            // difference, including a stored null, adds the entry.
            if (0 != string.Compare(hStrLngReferenceStr, this.m_hStrCurrentLanguage))
            {
                this.writeToLog("BelmeTro::FrmTechnicalModeFWU::checkUIChanges", "checkUIChanges - Change in language");
                hlstUpdations.Add(SylaZo.CPDSDataStrings.XMLTAG_LANGUAGE_USED, "en");
            }
            if (this.m_boFirmwareUpdateSupported)
            {
                IDictionary<string, object> hlstUpdateFW = this.checkIfFWUpdateOptionsChanged();
                // The start click keeps only this entry of the result.
                hlstUpdations.Add(SylaZo.CPDSDataStrings.XMLTAG_FW_UPDATE, hlstUpdateFW);
            }
            return hlstUpdations;
        }

        /// <summary>
        /// Reports the current state of every option, keyed like the dictionaries the section
        /// setters read. Each key maps to a dictionary holding FWU_UPDATE_VALUE (bool),
        /// FWU_ELEMENT_DATA_VALUE (string), or both.
        /// </summary>
        private IDictionary<string, object> checkIfFWUpdateOptionsChanged()
        {
            IDictionary<string, object> hlstFWUpdateSetts = null;
            IDictionary<string, object> hlstUpdateFW = null;
            // Unsupported updates give an empty dictionary rather than null, so callers can still
            // read Count.
            hlstUpdateFW = new Dictionary<string, object>();
            if (!this.m_boFirmwareUpdateSupported)
            {
                return hlstUpdateFW;
            }
            hlstFWUpdateSetts = new Dictionary<string, object>();
            // Hidden or disabled checkboxes still report their Checked state, which the designer
            // starts as true.
            hlstFWUpdateSetts.Add(NorreTro.CFWUpdateStrings.FWU_UPDATE_VALUE, this.m_hchkBoxHeadset.Checked);
            hlstUpdateFW.Add(NorreTro.CFWUpdateStrings.FWU_HEADSET, hlstFWUpdateSetts);
            hlstFWUpdateSetts = new Dictionary<string, object>();
            hlstFWUpdateSetts.Add(NorreTro.CFWUpdateStrings.FWU_UPDATE_VALUE, this.m_hchkBoxBaseStation.Checked);
            hlstUpdateFW.Add(NorreTro.CFWUpdateStrings.FWU_BASESTATION, hlstFWUpdateSetts);
            // The directory entry is left out when the box is empty.
            if (!string.IsNullOrEmpty(this.m_htxtBoxFWDirectory.Text))
            {
                hlstFWUpdateSetts = new Dictionary<string, object>();
                hlstFWUpdateSetts.Add(NorreTro.CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE, this.m_htxtBoxFWDirectory.Text);
                hlstUpdateFW.Add(NorreTro.CFWUpdateStrings.FWU_DIRECTORY, hlstFWUpdateSetts);
            }
            hlstFWUpdateSetts = new Dictionary<string, object>();
            // The PIN entry carries both the tick and the typed characters.
            hlstFWUpdateSetts.Add(NorreTro.CFWUpdateStrings.FWU_UPDATE_VALUE, this.m_hchkBoxPIN.Checked);
            // With ExcludePromptAndLiterals, Text holds only the typed characters, without prompt
            // or mask literals.
            hlstFWUpdateSetts.Add(NorreTro.CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE, this.m_htxtBoxPIN.Text);
            hlstUpdateFW.Add(NorreTro.CFWUpdateStrings.FWU_AUTHENTICATION_CODE, hlstFWUpdateSetts);
            hlstFWUpdateSetts = new Dictionary<string, object>();
            hlstFWUpdateSetts.Add(NorreTro.CFWUpdateStrings.FWU_UPDATE_VALUE, this.m_hchkBoxRegion.Checked);
            // The Text of a DropDownList combo is the selected item, or empty when nothing is
            // selected.
            hlstFWUpdateSetts.Add(NorreTro.CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE, this.m_hcmbBoxRegion.Text);
            hlstUpdateFW.Add(NorreTro.CFWUpdateStrings.FWU_REGION, hlstFWUpdateSetts);
            // Result shape: headset and base station carry only an update flag, PIN and region
            // carry a flag and text, and the directory carries text. That is four keys always, or
            // five when a folder is set.
            return hlstUpdateFW;
        }

        /// <summary>
        /// The return marshalling attribute only affects calls through interop; a managed caller
        /// gets a plain bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool getUpgradeAccessState()
        {
            string hStrCurrPath = null;
            bool bFoundAccess = false;
            hStrCurrPath = this.m_htxtBoxFWDirectory.Text;
            int hDirCount = 0;
            NorreTro.FWUUpdateErrors eError = this.m_hEventListener.checkForValidUpgradeFile(hStrCurrPath);
            return bFoundAccess;
        }

        /// <summary>
        /// Returns -1 for a null or blank message without showing anything, 0 for an unhandled box
        /// type, and otherwise handleMessageBox's code. Buttons are honoured only for query and
        /// question boxes; information and error boxes always show OK.
        /// </summary>
        private int showMessageBox(string f_hStrMessage, MessageBoxType f_eMsgBoxType, SylaZo.MessageBoxButton f_eMsgBoxButton)
        {
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showMessageBox", "Start");
            int iButtonResult;
            // A null message logs its own End entry and returns -1 without showing anything.
            if (f_hStrMessage == null)
            {
                this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showMessageBox", "End as message pointer invalid");
                return -1;
            }
            // The message is trimmed first, so whitespace alone counts as empty.
            f_hStrMessage = f_hStrMessage.Trim();
            if (0 >= f_hStrMessage.Length)
            {
                this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showMessageBox", "End as Message Empty");
                return -1;
            }
            iButtonResult = 0;
            MessageBoxType eMsgBoxType = f_eMsgBoxType;
            // A box type that no case matches leaves the result at 0 and shows nothing.
            switch (eMsgBoxType)
            {
                case MessageBoxType.INFORMATION_MESSAGE_BOX:
                    // Asterisk, Exclamation and Hand are the information, warning and error icons
                    // of Windows Forms.
                    iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                case MessageBoxType.QUERY_MESSAGE_BOX:
                    switch (f_eMsgBoxButton)
                    {
                        case SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_YES_NO:
                            iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                            break;
                        case SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_YES_NO_CANCEL:
                            iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                            break;
                        default:
                            iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                    }
                    break;
                case MessageBoxType.ERROR_MESSAGE_BOX:
                    iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case MessageBoxType.QUESTION_MESSAGE_BOX:
                    switch (f_eMsgBoxButton)
                    {
                        case SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_YES_NO:
                            iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNo, MessageBoxIcon.None);
                            break;
                        case SylaZo.MessageBoxButton.MESSAGE_BOX_BUTTON_YES_NO_CANCEL:
                            iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.None);
                            break;
                        default:
                            iButtonResult = this.handleMessageBox(f_hStrMessage, MessageBoxButtons.OK, MessageBoxIcon.None);
                            break;
                    }
                    break;
            }
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::showMessageBox", "End");
            return iButtonResult;
        }

        /// <summary>
        /// Maps the result to 2 for Yes, 3 for No, 4 for Cancel, and 1 for anything else, including
        /// OK.
        /// </summary>
        private int handleMessageBox(string f_hStrMessage, MessageBoxButtons f_eMsgBoxType, MessageBoxIcon f_eMsgBoxIcon)
        {
            int returnValue;
            string hStrMbInfo = null;
            hStrMbInfo = CAppStrings.APPLICATION_TITLE_STRING;
            // The caption goes through the same title formatting as the form title.
            hStrMbInfo = CCommonUtilities.getUITitleString(hStrMbInfo);
            // The box has no owner window and blocks until it is closed. Its caption is the
            // formatted application title.
            DialogResult eDialogResult = MessageBox.Show(f_hStrMessage, hStrMbInfo, f_eMsgBoxType, f_eMsgBoxIcon);
            if (DialogResult.Yes == eDialogResult)
            {
                returnValue = 2;
            }
            else if (DialogResult.No == eDialogResult)
            {
                returnValue = 3;
            }
            else if (DialogResult.Cancel == eDialogResult)
            {
                returnValue = 4;
            }
            else
            {
                returnValue = 1;
            }
            this.writeToLog("BelmeTro::FrmTechnicalModeFWU::handleMessageBox", "End");
            return returnValue;
        }

        /// <summary>
        /// Sets the list-view flag and shows the headset list in place of the model name and
        /// version groups. The caller must pass a non-null list.
        /// </summary>
        private void showManyHSConnected(List<CHeadsetInfo> f_hlstHSList)
        {
            // Counts the entries as they are added, for the numbering.
            int iLoop = 0;
            m_boManyHSConnected = true;
            this.m_hlblConnectedHSModel.Text = "";
            this.m_hlblConnectedHSModelContd.Text = "";
            this.m_hgrpBoxHSModelName.Visible = true;
            this.m_hlblConnectedHSModel.Visible = true;
            this.m_hlblConnectedHSModelContd.Visible = true;
            // A generic image is used because no single model applies.
            this.loadHeadsetImage(CPeltezaStrings.DEFAULT_FENLANIX_HEADSET_IMAGE_STRING, this.m_hlblConnectedHSImage);
            // The list is emptied before it is refilled, so a repeated call does not add
            // duplicates.
            this.m_hlstbHSList.Items.Clear();
            this.m_hgrpBoxHSModelName.Visible = false;
            this.m_hlblConnectedHSModel.Visible = false;
            this.m_hlblConnectedHSModelContd.Visible = false;
            this.m_hgrpBoxFWVersion.Visible = false;
            this.m_hgrpBoxFWVersion.SendToBack();
            this.m_hgrpBoxHSList.Visible = true;
            // This taller layout starts higher, over the area the version group uses: group
            // 199x144, list 184x114.
            System.Drawing.Point location = new System.Drawing.Point(7, 132);
            this.m_hgrpBoxHSList.Location = location;
            System.Drawing.Size size = new System.Drawing.Size(199, 144);
            this.m_hgrpBoxHSList.Size = size;
            System.Drawing.Size size2 = new System.Drawing.Size(184, 114);
            this.m_hlstbHSList.Size = size2;
            this.m_hgrpBoxHSList.BringToFront();
            // Example: two headsets named A and B give "1. A" and "2. B". A null name adds only
            // the number, because string.Concat treats null as empty.
            foreach (CHeadsetInfo current in f_hlstHSList)
            {
                iLoop++;
                // Entries are numbered from 1, so the first reads "1. " followed by the headset
                // name.
                this.m_hlstbHSList.Items.Add(string.Concat(iLoop, ". ",
                    current.m_hStrHSName));
            }
        }

        /// <summary>
        /// Designer layout. All feature and install checkboxes start checked, and CheckedChanged
        /// fires only on later changes. The headset list has SelectionMode None and is display
        /// only, and the folder dialog cannot create folders.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTechnicalModeFWU));
            this.m_hlblConnectedHSImage = new Label();
            this.m_hpnlValidConfig = new Panel();
            this.m_hgrpFWinsRD = new GroupBox();
            this.m_hchkBoxBS = new CheckBox();
            this.m_llblFirmwareFileRD1 = new Label();
            this.m_hchkBoxHS = new CheckBox();
            this.m_hlblBSfileRD = new Label();
            this.m_lblHSfileRD = new Label();
            this.m_hbtnBSfileRD = new Button();
            this.m_htxtboxBSfileRD = new TextBox();
            this.m_hButtonFwfileRD = new Button();
            this.m_hTxtboxHSfileRD = new TextBox();
            this.m_llblFirmwareFileRD = new Label();
            this.m_hbtnStartUpgrade = new Button();
            this.m_hgrpBoxFeatureUpdate = new GroupBox();
            this.m_hcmbBoxRegion = new ComboBox();
            this.m_htxtBoxPIN = new MaskedTextBox();
            this.m_hchkBoxRegion = new CheckBox();
            this.m_hchkBoxPIN = new CheckBox();
            this.m_hgrpBoxFWInstalln = new GroupBox();
            this.m_hbtnFWDirectory = new Button();
            this.m_hchkBoxBaseStation = new CheckBox();
            this.m_hchkBoxHeadset = new CheckBox();
            this.m_htxtBoxFWDirectory = new TextBox();
            this.m_hlblFWDirectory = new Label();
            this.m_hpnlDefault = new Panel();
            this.m_hgrpBoxDefaultConfig = new GroupBox();
            this.m_hpnlDefConfig_WarningPanel = new Panel();
            this.m_hlblDefaultConfigWarningContd = new Label();
            this.m_hlblDefaultConfigWarning = new Label();
            this.m_htxtBoxDefaultConfigDetails = new TextBox();
            this.m_hlblConnectedHSModelContd = new Label();
            this.m_himgLstHeadSet = new ImageList(this.components);
            this.m_hFolderBrowserDialog = new FolderBrowserDialog();
            this.m_hlblConnectedHSModel = new Label();
            this.m_hlblShowBaseStationVer = new Label();
            this.m_hlblShowHeadsetVer = new Label();
            this.m_hlblShowInterfaceBoardVer = new Label();
            this.m_hlblBaseStationVer = new Label();
            this.m_hlblHeadsetVer = new Label();
            this.m_hlblInterfaceBoardVer = new Label();
            this.m_hlblShowDongleVer = new Label();
            this.m_hlblDongleVer = new Label();
            this.m_hgrpBoxFWVersion = new GroupBox();
            this.m_hgrpBoxHSList = new GroupBox();
            this.m_hlstbHSList = new ListBox();
            this.m_hpnlUnknown = new Panel();
            this.m_hgrpBoxUnknownConfig = new GroupBox();
            this.m_hpnlUnknownConfigWarningPanel = new Panel();
            this.m_hlblUnknownConfig_WarningContd = new Label();
            this.m_hlblUnknownConfig_Warning = new Label();
            this.m_htxtBoxUnknownConfigDetails = new TextBox();
            this.m_hFileBrowserDialog = new OpenFileDialog();
            this.m_hBSFileBrowserDialog = new OpenFileDialog();
            this.m_hgrpBoxHSModelName = new GroupBox();
            this.m_hpnlValidConfig.SuspendLayout();
            this.m_hgrpFWinsRD.SuspendLayout();
            this.m_hgrpBoxFeatureUpdate.SuspendLayout();
            this.m_hgrpBoxFWInstalln.SuspendLayout();
            this.m_hpnlDefault.SuspendLayout();
            this.m_hgrpBoxDefaultConfig.SuspendLayout();
            this.m_hpnlDefConfig_WarningPanel.SuspendLayout();
            this.m_hgrpBoxFWVersion.SuspendLayout();
            this.m_hgrpBoxHSList.SuspendLayout();
            this.m_hpnlUnknown.SuspendLayout();
            this.m_hgrpBoxUnknownConfig.SuspendLayout();
            this.m_hpnlUnknownConfigWarningPanel.SuspendLayout();
            this.m_hgrpBoxHSModelName.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hlblConnectedHSImage
            // 
            resources.ApplyResources(this.m_hlblConnectedHSImage, "m_hlblConnectedHSImage");
            this.m_hlblConnectedHSImage.Name = "m_hlblConnectedHSImage";
            // 
            // m_hpnlValidConfig
            // 
            this.m_hpnlValidConfig.BackColor = SystemColors.Control;
            this.m_hpnlValidConfig.Controls.Add(this.m_hgrpFWinsRD);
            this.m_hpnlValidConfig.Controls.Add(this.m_hbtnStartUpgrade);
            this.m_hpnlValidConfig.Controls.Add(this.m_hgrpBoxFeatureUpdate);
            this.m_hpnlValidConfig.Controls.Add(this.m_hgrpBoxFWInstalln);
            resources.ApplyResources(this.m_hpnlValidConfig, "m_hpnlValidConfig");
            this.m_hpnlValidConfig.Name = "m_hpnlValidConfig";
            // 
            // m_hgrpFWinsRD
            // 
            this.m_hgrpFWinsRD.Controls.Add(this.m_hchkBoxBS);
            this.m_hgrpFWinsRD.Controls.Add(this.m_llblFirmwareFileRD1);
            this.m_hgrpFWinsRD.Controls.Add(this.m_hchkBoxHS);
            this.m_hgrpFWinsRD.Controls.Add(this.m_hlblBSfileRD);
            this.m_hgrpFWinsRD.Controls.Add(this.m_lblHSfileRD);
            this.m_hgrpFWinsRD.Controls.Add(this.m_hbtnBSfileRD);
            this.m_hgrpFWinsRD.Controls.Add(this.m_htxtboxBSfileRD);
            this.m_hgrpFWinsRD.Controls.Add(this.m_hButtonFwfileRD);
            this.m_hgrpFWinsRD.Controls.Add(this.m_hTxtboxHSfileRD);
            this.m_hgrpFWinsRD.Controls.Add(this.m_llblFirmwareFileRD);
            this.m_hgrpFWinsRD.ForeColor = Color.Black;
            resources.ApplyResources(this.m_hgrpFWinsRD, "m_hgrpFWinsRD");
            this.m_hgrpFWinsRD.Name = "m_hgrpFWinsRD";
            this.m_hgrpFWinsRD.TabStop = false;
            this.m_hgrpFWinsRD.Enter += new EventHandler(this.m_hgrpFWinsRD_Enter);
            // 
            // m_hchkBoxBS
            // 
            resources.ApplyResources(this.m_hchkBoxBS, "m_hchkBoxBS");
            this.m_hchkBoxBS.Checked = true;
            this.m_hchkBoxBS.CheckState = CheckState.Checked;
            this.m_hchkBoxBS.Name = "m_hchkBoxBS";
            this.m_hchkBoxBS.UseVisualStyleBackColor = true;
            this.m_hchkBoxBS.CheckedChanged += new EventHandler(this.m_hchkBoxBS_CheckedChanged);
            // 
            // m_llblFirmwareFileRD1
            // 
            resources.ApplyResources(this.m_llblFirmwareFileRD1, "m_llblFirmwareFileRD1");
            this.m_llblFirmwareFileRD1.Name = "m_llblFirmwareFileRD1";
            this.m_llblFirmwareFileRD1.Click += new EventHandler(this.label1_Click);
            // 
            // m_hchkBoxHS
            // 
            resources.ApplyResources(this.m_hchkBoxHS, "m_hchkBoxHS");
            this.m_hchkBoxHS.Checked = true;
            this.m_hchkBoxHS.CheckState = CheckState.Checked;
            this.m_hchkBoxHS.Name = "m_hchkBoxHS";
            this.m_hchkBoxHS.UseVisualStyleBackColor = true;
            this.m_hchkBoxHS.CheckedChanged += new EventHandler(this.m_hchkBoxHS_CheckedChanged);
            // 
            // m_hlblBSfileRD
            // 
            resources.ApplyResources(this.m_hlblBSfileRD, "m_hlblBSfileRD");
            this.m_hlblBSfileRD.Name = "m_hlblBSfileRD";
            // 
            // m_lblHSfileRD
            // 
            resources.ApplyResources(this.m_lblHSfileRD, "m_lblHSfileRD");
            this.m_lblHSfileRD.Name = "m_lblHSfileRD";
            // 
            // m_hbtnBSfileRD
            // 
            resources.ApplyResources(this.m_hbtnBSfileRD, "m_hbtnBSfileRD");
            this.m_hbtnBSfileRD.Name = "m_hbtnBSfileRD";
            this.m_hbtnBSfileRD.UseVisualStyleBackColor = true;
            this.m_hbtnBSfileRD.Click += new EventHandler(this.m_hbtnBSfileRD_Click);
            // 
            // m_htxtboxBSfileRD
            // 
            resources.ApplyResources(this.m_htxtboxBSfileRD, "m_htxtboxBSfileRD");
            this.m_htxtboxBSfileRD.Name = "m_htxtboxBSfileRD";
            // 
            // m_hButtonFwfileRD
            // 
            resources.ApplyResources(this.m_hButtonFwfileRD, "m_hButtonFwfileRD");
            this.m_hButtonFwfileRD.Name = "m_hButtonFwfileRD";
            this.m_hButtonFwfileRD.UseVisualStyleBackColor = true;
            this.m_hButtonFwfileRD.Click += new EventHandler(this.m_hButtonFwfileRD_Click);
            // 
            // m_hTxtboxHSfileRD
            // 
            resources.ApplyResources(this.m_hTxtboxHSfileRD, "m_hTxtboxHSfileRD");
            this.m_hTxtboxHSfileRD.Name = "m_hTxtboxHSfileRD";
            // 
            // m_llblFirmwareFileRD
            // 
            resources.ApplyResources(this.m_llblFirmwareFileRD, "m_llblFirmwareFileRD");
            this.m_llblFirmwareFileRD.Name = "m_llblFirmwareFileRD";
            // 
            // m_hbtnStartUpgrade
            // 
            resources.ApplyResources(this.m_hbtnStartUpgrade, "m_hbtnStartUpgrade");
            this.m_hbtnStartUpgrade.Name = "m_hbtnStartUpgrade";
            this.m_hbtnStartUpgrade.UseVisualStyleBackColor = true;
            this.m_hbtnStartUpgrade.Click += new EventHandler(this.m_hbtnStartUpgrade_Click);
            // 
            // m_hgrpBoxFeatureUpdate
            // 
            this.m_hgrpBoxFeatureUpdate.Controls.Add(this.m_hcmbBoxRegion);
            this.m_hgrpBoxFeatureUpdate.Controls.Add(this.m_htxtBoxPIN);
            this.m_hgrpBoxFeatureUpdate.Controls.Add(this.m_hchkBoxRegion);
            this.m_hgrpBoxFeatureUpdate.Controls.Add(this.m_hchkBoxPIN);
            this.m_hgrpBoxFeatureUpdate.ForeColor = Color.Black;
            resources.ApplyResources(this.m_hgrpBoxFeatureUpdate, "m_hgrpBoxFeatureUpdate");
            this.m_hgrpBoxFeatureUpdate.Name = "m_hgrpBoxFeatureUpdate";
            this.m_hgrpBoxFeatureUpdate.TabStop = false;
            // 
            // m_hcmbBoxRegion
            // 
            this.m_hcmbBoxRegion.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_hcmbBoxRegion.FormattingEnabled = true;
            resources.ApplyResources(this.m_hcmbBoxRegion, "m_hcmbBoxRegion");
            this.m_hcmbBoxRegion.Name = "m_hcmbBoxRegion";
            // 
            // m_htxtBoxPIN
            // 
            this.m_htxtBoxPIN.HidePromptOnLeave = true;
            resources.ApplyResources(this.m_htxtBoxPIN, "m_htxtBoxPIN");
            this.m_htxtBoxPIN.Name = "m_htxtBoxPIN";
            this.m_htxtBoxPIN.ResetOnSpace = false;
            this.m_htxtBoxPIN.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            // 
            // m_hchkBoxRegion
            // 
            resources.ApplyResources(this.m_hchkBoxRegion, "m_hchkBoxRegion");
            this.m_hchkBoxRegion.Checked = true;
            this.m_hchkBoxRegion.CheckState = CheckState.Checked;
            this.m_hchkBoxRegion.Name = "m_hchkBoxRegion";
            this.m_hchkBoxRegion.UseVisualStyleBackColor = true;
            this.m_hchkBoxRegion.CheckedChanged += new EventHandler(this.m_hchkBoxRegion_CheckedChanged);
            // 
            // m_hchkBoxPIN
            // 
            resources.ApplyResources(this.m_hchkBoxPIN, "m_hchkBoxPIN");
            this.m_hchkBoxPIN.Checked = true;
            this.m_hchkBoxPIN.CheckState = CheckState.Checked;
            this.m_hchkBoxPIN.Name = "m_hchkBoxPIN";
            this.m_hchkBoxPIN.UseVisualStyleBackColor = true;
            this.m_hchkBoxPIN.CheckedChanged += new EventHandler(this.m_hchkBoxPIN_CheckedChanged);
            // 
            // m_hgrpBoxFWInstalln
            // 
            this.m_hgrpBoxFWInstalln.Controls.Add(this.m_hbtnFWDirectory);
            this.m_hgrpBoxFWInstalln.Controls.Add(this.m_hchkBoxBaseStation);
            this.m_hgrpBoxFWInstalln.Controls.Add(this.m_hchkBoxHeadset);
            this.m_hgrpBoxFWInstalln.Controls.Add(this.m_htxtBoxFWDirectory);
            this.m_hgrpBoxFWInstalln.Controls.Add(this.m_hlblFWDirectory);
            this.m_hgrpBoxFWInstalln.ForeColor = Color.Black;
            resources.ApplyResources(this.m_hgrpBoxFWInstalln, "m_hgrpBoxFWInstalln");
            this.m_hgrpBoxFWInstalln.Name = "m_hgrpBoxFWInstalln";
            this.m_hgrpBoxFWInstalln.TabStop = false;
            // 
            // m_hbtnFWDirectory
            // 
            resources.ApplyResources(this.m_hbtnFWDirectory, "m_hbtnFWDirectory");
            this.m_hbtnFWDirectory.Name = "m_hbtnFWDirectory";
            this.m_hbtnFWDirectory.UseVisualStyleBackColor = true;
            this.m_hbtnFWDirectory.Click += new EventHandler(this.m_hbtnFWDirectory_Click);
            // 
            // m_hchkBoxBaseStation
            // 
            resources.ApplyResources(this.m_hchkBoxBaseStation, "m_hchkBoxBaseStation");
            this.m_hchkBoxBaseStation.Checked = true;
            this.m_hchkBoxBaseStation.CheckState = CheckState.Checked;
            this.m_hchkBoxBaseStation.Name = "m_hchkBoxBaseStation";
            this.m_hchkBoxBaseStation.UseVisualStyleBackColor = true;
            this.m_hchkBoxBaseStation.CheckedChanged += new EventHandler(this.m_hchkBoxBaseStation_CheckedChanged);
            // 
            // m_hchkBoxHeadset
            // 
            resources.ApplyResources(this.m_hchkBoxHeadset, "m_hchkBoxHeadset");
            this.m_hchkBoxHeadset.Checked = true;
            this.m_hchkBoxHeadset.CheckState = CheckState.Checked;
            this.m_hchkBoxHeadset.Name = "m_hchkBoxHeadset";
            this.m_hchkBoxHeadset.UseVisualStyleBackColor = true;
            this.m_hchkBoxHeadset.CheckedChanged += new EventHandler(this.m_hchkBoxHeadset_CheckedChanged);
            // 
            // m_htxtBoxFWDirectory
            // 
            resources.ApplyResources(this.m_htxtBoxFWDirectory, "m_htxtBoxFWDirectory");
            this.m_htxtBoxFWDirectory.Name = "m_htxtBoxFWDirectory";
            // 
            // m_hlblFWDirectory
            // 
            resources.ApplyResources(this.m_hlblFWDirectory, "m_hlblFWDirectory");
            this.m_hlblFWDirectory.Name = "m_hlblFWDirectory";
            // 
            // m_hpnlDefault
            // 
            this.m_hpnlDefault.BackColor = SystemColors.Control;
            this.m_hpnlDefault.Controls.Add(this.m_hgrpBoxDefaultConfig);
            resources.ApplyResources(this.m_hpnlDefault, "m_hpnlDefault");
            this.m_hpnlDefault.Name = "m_hpnlDefault";
            // 
            // m_hgrpBoxDefaultConfig
            // 
            resources.ApplyResources(this.m_hgrpBoxDefaultConfig, "m_hgrpBoxDefaultConfig");
            this.m_hgrpBoxDefaultConfig.BackColor = SystemColors.Control;
            this.m_hgrpBoxDefaultConfig.Controls.Add(this.m_hpnlDefConfig_WarningPanel);
            this.m_hgrpBoxDefaultConfig.Controls.Add(this.m_htxtBoxDefaultConfigDetails);
            this.m_hgrpBoxDefaultConfig.Name = "m_hgrpBoxDefaultConfig";
            this.m_hgrpBoxDefaultConfig.TabStop = false;
            // 
            // m_hpnlDefConfig_WarningPanel
            // 
            resources.ApplyResources(this.m_hpnlDefConfig_WarningPanel, "m_hpnlDefConfig_WarningPanel");
            this.m_hpnlDefConfig_WarningPanel.Controls.Add(this.m_hlblDefaultConfigWarningContd);
            this.m_hpnlDefConfig_WarningPanel.Controls.Add(this.m_hlblDefaultConfigWarning);
            this.m_hpnlDefConfig_WarningPanel.Name = "m_hpnlDefConfig_WarningPanel";
            // 
            // m_hlblDefaultConfigWarningContd
            // 
            resources.ApplyResources(this.m_hlblDefaultConfigWarningContd, "m_hlblDefaultConfigWarningContd");
            this.m_hlblDefaultConfigWarningContd.Name = "m_hlblDefaultConfigWarningContd";
            // 
            // m_hlblDefaultConfigWarning
            // 
            resources.ApplyResources(this.m_hlblDefaultConfigWarning, "m_hlblDefaultConfigWarning");
            this.m_hlblDefaultConfigWarning.Name = "m_hlblDefaultConfigWarning";
            // 
            // m_htxtBoxDefaultConfigDetails
            // 
            resources.ApplyResources(this.m_htxtBoxDefaultConfigDetails, "m_htxtBoxDefaultConfigDetails");
            this.m_htxtBoxDefaultConfigDetails.BorderStyle = BorderStyle.None;
            this.m_htxtBoxDefaultConfigDetails.Name = "m_htxtBoxDefaultConfigDetails";
            this.m_htxtBoxDefaultConfigDetails.ReadOnly = true;
            this.m_htxtBoxDefaultConfigDetails.TabStop = false;
            // 
            // m_hlblConnectedHSModelContd
            // 
            this.m_hlblConnectedHSModelContd.BackColor = SystemColors.Control;
            resources.ApplyResources(this.m_hlblConnectedHSModelContd, "m_hlblConnectedHSModelContd");
            this.m_hlblConnectedHSModelContd.Name = "m_hlblConnectedHSModelContd";
            // 
            // m_himgLstHeadSet
            // 
            this.m_himgLstHeadSet.ImageStream = ((ImageListStreamer)(resources.GetObject("m_himgLstHeadSet.ImageStream")));
            this.m_himgLstHeadSet.TransparentColor = Color.White;
            this.m_himgLstHeadSet.Images.SetKeyName(0, "");
            this.m_himgLstHeadSet.Images.SetKeyName(1, "");
            // 
            // m_hFolderBrowserDialog
            // 
            this.m_hFolderBrowserDialog.ShowNewFolderButton = false;
            // 
            // m_hlblConnectedHSModel
            // 
            resources.ApplyResources(this.m_hlblConnectedHSModel, "m_hlblConnectedHSModel");
            this.m_hlblConnectedHSModel.BackColor = SystemColors.Control;
            this.m_hlblConnectedHSModel.Name = "m_hlblConnectedHSModel";
            // 
            // m_hlblShowBaseStationVer
            // 
            resources.ApplyResources(this.m_hlblShowBaseStationVer, "m_hlblShowBaseStationVer");
            this.m_hlblShowBaseStationVer.Name = "m_hlblShowBaseStationVer";
            // 
            // m_hlblShowHeadsetVer
            // 
            resources.ApplyResources(this.m_hlblShowHeadsetVer, "m_hlblShowHeadsetVer");
            this.m_hlblShowHeadsetVer.Name = "m_hlblShowHeadsetVer";
            // 
            // m_hlblShowInterfaceBoardVer
            // 
            resources.ApplyResources(this.m_hlblShowInterfaceBoardVer, "m_hlblShowInterfaceBoardVer");
            this.m_hlblShowInterfaceBoardVer.Name = "m_hlblShowInterfaceBoardVer";
            // 
            // m_hlblBaseStationVer
            // 
            resources.ApplyResources(this.m_hlblBaseStationVer, "m_hlblBaseStationVer");
            this.m_hlblBaseStationVer.BackColor = SystemColors.Control;
            this.m_hlblBaseStationVer.Name = "m_hlblBaseStationVer";
            // 
            // m_hlblHeadsetVer
            // 
            resources.ApplyResources(this.m_hlblHeadsetVer, "m_hlblHeadsetVer");
            this.m_hlblHeadsetVer.BackColor = SystemColors.Control;
            this.m_hlblHeadsetVer.Name = "m_hlblHeadsetVer";
            // 
            // m_hlblInterfaceBoardVer
            // 
            resources.ApplyResources(this.m_hlblInterfaceBoardVer, "m_hlblInterfaceBoardVer");
            this.m_hlblInterfaceBoardVer.BackColor = SystemColors.Control;
            this.m_hlblInterfaceBoardVer.Name = "m_hlblInterfaceBoardVer";
            // 
            // m_hlblShowDongleVer
            // 
            resources.ApplyResources(this.m_hlblShowDongleVer, "m_hlblShowDongleVer");
            this.m_hlblShowDongleVer.Name = "m_hlblShowDongleVer";
            // 
            // m_hlblDongleVer
            // 
            resources.ApplyResources(this.m_hlblDongleVer, "m_hlblDongleVer");
            this.m_hlblDongleVer.BackColor = SystemColors.Control;
            this.m_hlblDongleVer.Name = "m_hlblDongleVer";
            // 
            // m_hgrpBoxFWVersion
            // 
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblShowBaseStationVer);
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblShowDongleVer);
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblInterfaceBoardVer);
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblHeadsetVer);
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblShowInterfaceBoardVer);
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblShowHeadsetVer);
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblDongleVer);
            this.m_hgrpBoxFWVersion.Controls.Add(this.m_hlblBaseStationVer);
            this.m_hgrpBoxFWVersion.ForeColor = Color.Black;
            resources.ApplyResources(this.m_hgrpBoxFWVersion, "m_hgrpBoxFWVersion");
            this.m_hgrpBoxFWVersion.Name = "m_hgrpBoxFWVersion";
            this.m_hgrpBoxFWVersion.TabStop = false;
            // 
            // m_hgrpBoxHSList
            // 
            this.m_hgrpBoxHSList.Controls.Add(this.m_hlstbHSList);
            this.m_hgrpBoxHSList.ForeColor = Color.Black;
            resources.ApplyResources(this.m_hgrpBoxHSList, "m_hgrpBoxHSList");
            this.m_hgrpBoxHSList.Name = "m_hgrpBoxHSList";
            this.m_hgrpBoxHSList.TabStop = false;
            // 
            // m_hlstbHSList
            // 
            this.m_hlstbHSList.BackColor = SystemColors.Control;
            this.m_hlstbHSList.BorderStyle = BorderStyle.None;
            this.m_hlstbHSList.FormattingEnabled = true;
            resources.ApplyResources(this.m_hlstbHSList, "m_hlstbHSList");
            this.m_hlstbHSList.Name = "m_hlstbHSList";
            this.m_hlstbHSList.SelectionMode = SelectionMode.None;
            // 
            // m_hpnlUnknown
            // 
            this.m_hpnlUnknown.BackColor = SystemColors.Control;
            this.m_hpnlUnknown.Controls.Add(this.m_hgrpBoxUnknownConfig);
            resources.ApplyResources(this.m_hpnlUnknown, "m_hpnlUnknown");
            this.m_hpnlUnknown.Name = "m_hpnlUnknown";
            // 
            // m_hgrpBoxUnknownConfig
            // 
            this.m_hgrpBoxUnknownConfig.Controls.Add(this.m_hpnlUnknownConfigWarningPanel);
            this.m_hgrpBoxUnknownConfig.Controls.Add(this.m_htxtBoxUnknownConfigDetails);
            resources.ApplyResources(this.m_hgrpBoxUnknownConfig, "m_hgrpBoxUnknownConfig");
            this.m_hgrpBoxUnknownConfig.Name = "m_hgrpBoxUnknownConfig";
            this.m_hgrpBoxUnknownConfig.TabStop = false;
            // 
            // m_hpnlUnknownConfigWarningPanel
            // 
            resources.ApplyResources(this.m_hpnlUnknownConfigWarningPanel, "m_hpnlUnknownConfigWarningPanel");
            this.m_hpnlUnknownConfigWarningPanel.BackColor = SystemColors.Control;
            this.m_hpnlUnknownConfigWarningPanel.Controls.Add(this.m_hlblUnknownConfig_WarningContd);
            this.m_hpnlUnknownConfigWarningPanel.Controls.Add(this.m_hlblUnknownConfig_Warning);
            this.m_hpnlUnknownConfigWarningPanel.Name = "m_hpnlUnknownConfigWarningPanel";
            // 
            // m_hlblUnknownConfig_WarningContd
            // 
            resources.ApplyResources(this.m_hlblUnknownConfig_WarningContd, "m_hlblUnknownConfig_WarningContd");
            this.m_hlblUnknownConfig_WarningContd.Name = "m_hlblUnknownConfig_WarningContd";
            // 
            // m_hlblUnknownConfig_Warning
            // 
            resources.ApplyResources(this.m_hlblUnknownConfig_Warning, "m_hlblUnknownConfig_Warning");
            this.m_hlblUnknownConfig_Warning.Name = "m_hlblUnknownConfig_Warning";
            // 
            // m_htxtBoxUnknownConfigDetails
            // 
            this.m_htxtBoxUnknownConfigDetails.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.m_htxtBoxUnknownConfigDetails, "m_htxtBoxUnknownConfigDetails");
            this.m_htxtBoxUnknownConfigDetails.Name = "m_htxtBoxUnknownConfigDetails";
            this.m_htxtBoxUnknownConfigDetails.ReadOnly = true;
            this.m_htxtBoxUnknownConfigDetails.TabStop = false;
            // 
            // m_hgrpBoxHSModelName
            // 
            this.m_hgrpBoxHSModelName.Controls.Add(this.m_hlblConnectedHSModel);
            this.m_hgrpBoxHSModelName.Controls.Add(this.m_hlblConnectedHSModelContd);
            resources.ApplyResources(this.m_hgrpBoxHSModelName, "m_hgrpBoxHSModelName");
            this.m_hgrpBoxHSModelName.Name = "m_hgrpBoxHSModelName";
            this.m_hgrpBoxHSModelName.TabStop = false;
            // 
            // FrmTechnicalModeFWU
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.m_hgrpBoxHSModelName);
            this.Controls.Add(this.m_hlblConnectedHSImage);
            this.Controls.Add(this.m_hpnlValidConfig);
            this.Controls.Add(this.m_hpnlUnknown);
            this.Controls.Add(this.m_hpnlDefault);
            this.Controls.Add(this.m_hgrpBoxFWVersion);
            this.Controls.Add(this.m_hgrpBoxHSList);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmTechnicalModeFWU";
            this.Load += new EventHandler(this.FrmTechnicalModeFWU_Load);
            this.m_hpnlValidConfig.ResumeLayout(false);
            this.m_hgrpFWinsRD.ResumeLayout(false);
            this.m_hgrpFWinsRD.PerformLayout();
            this.m_hgrpBoxFeatureUpdate.ResumeLayout(false);
            this.m_hgrpBoxFeatureUpdate.PerformLayout();
            this.m_hgrpBoxFWInstalln.ResumeLayout(false);
            this.m_hgrpBoxFWInstalln.PerformLayout();
            this.m_hpnlDefault.ResumeLayout(false);
            this.m_hgrpBoxDefaultConfig.ResumeLayout(false);
            this.m_hgrpBoxDefaultConfig.PerformLayout();
            this.m_hpnlDefConfig_WarningPanel.ResumeLayout(false);
            this.m_hpnlDefConfig_WarningPanel.PerformLayout();
            this.m_hgrpBoxFWVersion.ResumeLayout(false);
            this.m_hgrpBoxFWVersion.PerformLayout();
            this.m_hgrpBoxHSList.ResumeLayout(false);
            this.m_hpnlUnknown.ResumeLayout(false);
            this.m_hgrpBoxUnknownConfig.ResumeLayout(false);
            this.m_hgrpBoxUnknownConfig.PerformLayout();
            this.m_hpnlUnknownConfigWarningPanel.ResumeLayout(false);
            this.m_hpnlUnknownConfigWarningPanel.PerformLayout();
            this.m_hgrpBoxHSModelName.ResumeLayout(false);
            this.m_hgrpBoxHSModelName.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The designer wires this to the form's Load event. It does nothing, so setup happens in
        /// the constructor and in the calls that push data.
        /// </summary>
        private void FrmTechnicalModeFWU_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer wires this to the Click of the second RD firmware-file label, and clicking
        /// that label does nothing.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer wires this to the RD group's Enter event, and focus entering the group does
        /// nothing.
        /// </summary>
        private void m_hgrpFWinsRD_Enter(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Designer container. The image list is added to it, and releaseResources disposes it with
        /// the form.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Picker for the firmware folder. ShowNewFolderButton is false, so it offers no button to
        /// create a folder.
        /// </summary>
        private FolderBrowserDialog m_hFolderBrowserDialog;

        private ImageList m_himgLstHeadSet;

        /// <summary>
        /// Together with m_hlblConnectedHSModelContd, shows a model name that adjustTextOn2Labels
        /// splits over two labels.
        /// </summary>
        private Label m_hlblConnectedHSModel;

        /// <summary>
        /// The Show labels pair with the Ver labels: setFirmwareVersionElements sets the visibility
        /// of each pair together and puts the component key in the Show label's Tag, and
        /// showFirmwareVersion writes the version text to the Ver label.
        /// </summary>
        private Label m_hlblShowBaseStationVer;

        private Label m_hlblShowHeadsetVer;

        private Label m_hlblShowInterfaceBoardVer;

        private Label m_hlblBaseStationVer;

        private Label m_hlblHeadsetVer;

        private Label m_hlblInterfaceBoardVer;

        private Label m_hlblShowDongleVer;

        private Label m_hlblDongleVer;

        /// <summary>
        /// Holds the eight version labels. Its visibility comes from setFirmwareVersionElements and
        /// from the layout switches.
        /// </summary>
        private GroupBox m_hgrpBoxFWVersion;

        /// <summary>
        /// Holds the numbered headset list. Two layouts move and resize it: a compact one below the
        /// version group, or a tall one in the version group's place.
        /// </summary>
        private GroupBox m_hgrpBoxHSList;

        /// <summary>
        /// Display-only list with SelectionMode None, filled by showManyHSConnected.
        /// </summary>
        private ListBox m_hlstbHSList;

        /// <summary>
        /// Shows the headset picture through its Image property, which loadHeadsetImage sets or
        /// clears.
        /// </summary>
        private Label m_hlblConnectedHSImage;

        /// <summary>
        /// Valid-config panel holding the RD file group, the start button, the feature group and
        /// the folder group.
        /// </summary>
        private Panel m_hpnlValidConfig;

        private Button m_hbtnStartUpgrade;

        private GroupBox m_hgrpBoxFeatureUpdate;

        /// <summary>
        /// A DropDownList combo, so its Text is always one of the items or empty. The region data
        /// list fills it.
        /// </summary>
        private ComboBox m_hcmbBoxRegion;

        /// <summary>
        /// Masked PIN box. Its Text leaves out prompt and mask characters, and it hides the prompt
        /// when focus leaves.
        /// </summary>
        private MaskedTextBox m_htxtBoxPIN;

        private CheckBox m_hchkBoxRegion;

        private CheckBox m_hchkBoxPIN;

        /// <summary>
        /// Folder layout group holding the headset and base-station checkboxes, the folder box, its
        /// label and its browse button.
        /// </summary>
        private GroupBox m_hgrpBoxFWInstalln;

        private Button m_hbtnFWDirectory;

        private CheckBox m_hchkBoxBaseStation;

        private CheckBox m_hchkBoxHeadset;

        /// <summary>
        /// Folder path used by both layouts. The folder dialog and the directory entry write it,
        /// and the listener validates it.
        /// </summary>
        private TextBox m_htxtBoxFWDirectory;

        private Label m_hlblFWDirectory;

        /// <summary>
        /// Default-config panel holding its group, its warning panel and the read-only details box.
        /// </summary>
        private Panel m_hpnlDefault;

        private GroupBox m_hgrpBoxDefaultConfig;

        /// <summary>
        /// Warning panel whose height setTheseConfigItems recomputes for a one-line or two-line
        /// title.
        /// </summary>
        private Panel m_hpnlDefConfig_WarningPanel;

        private Label m_hlblDefaultConfigWarningContd;

        private Label m_hlblDefaultConfigWarning;

        /// <summary>
        /// Read-only, borderless details box. It moves up under the warning panel when the title
        /// fits on one line.
        /// </summary>
        private TextBox m_htxtBoxDefaultConfigDetails;

        /// <summary>
        /// Unknown-config panel, used for INFORM configs; its controls mirror the default panel's.
        /// </summary>
        private Panel m_hpnlUnknown;

        private GroupBox m_hgrpBoxUnknownConfig;

        private Panel m_hpnlUnknownConfigWarningPanel;

        private Label m_hlblUnknownConfig_WarningContd;

        private Label m_hlblUnknownConfig_Warning;

        private TextBox m_htxtBoxUnknownConfigDetails;

        /// <summary>
        /// RD layout group holding the headset and base-station file pickers and their selection
        /// checkboxes.
        /// </summary>
        private GroupBox m_hgrpFWinsRD;

        private Button m_hButtonFwfileRD;

        /// <summary>
        /// Public headset file box. The RD start click checks its path, and unticking the headset
        /// checkbox clears it.
        /// </summary>
        public TextBox m_hTxtboxHSfileRD;

        public Label m_llblFirmwareFileRD;

        public Button m_hbtnBSfileRD;

        public TextBox m_htxtboxBSfileRD;

        public Label m_hlblBSfileRD;

        public Label m_lblHSfileRD;

        /// <summary>
        /// Public headset file dialog, opened at the desktop with an empty file name each time.
        /// </summary>
        public OpenFileDialog m_hFileBrowserDialog;

        /// <summary>
        /// Separate dialog for the base-station file, set up the same way as the headset one.
        /// </summary>
        private OpenFileDialog m_hBSFileBrowserDialog;

        /// <summary>
        /// Second firmware-file label, shown only when an RD push carries a base-station entry.
        /// </summary>
        public Label m_llblFirmwareFileRD1;

        /// <summary>
        /// RD selection checkboxes, both ticked by the designer and visible only in the two-file RD
        /// layout.
        /// </summary>
        private CheckBox m_hchkBoxBS;

        private CheckBox m_hchkBoxHS;

        /// <summary>
        /// Group holding the two model labels. It is hidden while the list view or the empty view
        /// is shown.
        /// </summary>
        private GroupBox m_hgrpBoxHSModelName;

        private Label m_hlblConnectedHSModelContd;
    }
}
