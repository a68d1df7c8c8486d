/*
 * A WinForms user control that shows one row of an update list, for either the updater application
 * or a headset: a picture, the name, the current and new versions, an Update button, a selection
 * check box and a release-note link. The constructor fills the row from its arguments, shows one
 * of two picture boxes, asks the listener once per model for a missing headset picture, and sets
 * whether the button and check box are enabled. Clicks on the button, link and check box are
 * passed to the listener object, which is cast to IUpdatableComponentEventListener at each use.
 * The static list of models already asked for is shared by every row for the life of the process,
 * and Dispose releases the loaded pictures through cmt.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using RalteRia;
using LorneDex;



namespace BelmeTro
{
    public partial class FrmLorneDexeComponents : UserControl
    {
        #region GLOBAL DATA

        /// <summary>
        /// Stays null until setAsCurrentLanguageAndUpdateUI runs, which sets it to the given name
        /// or to "". While it is null, getFrmStringLiteral falls back to the UI thread's culture.
        /// </summary>
        private string m_hStrAppLanguage;
        private Control m_hParentControl = null;
        // Variables and Structures
        private string m_hStrComponentName;
        private string m_hStrComponentPath;
        private string m_hStrImagePath;
        private string m_hStrCurrentVersion;
        private string m_hStrNewVersion;
        private string m_hStrReleaseNoteURL;

        private bool m_boUpdateSupported;
        private bool m_boUpdateAvailable;
        private bool m_boComponentIsHeadset;
        private string m_hStrHSModel;

        /// <summary>
        /// Held as object. The constructor casts it directly, so a listener of another type throws
        /// there, but only for headset rows. The event handlers use "as" and return quietly when
        /// the cast gives null.
        /// </summary>
        object m_hListener;

        /// <summary>
        /// Created only by displayNoReleaseNoteLink, so it is null for rows that have a release
        /// note.
        /// </summary>
        Label m_hlblNoReleaseNote;

        CheckBox m_hchkBox;

        CLogManager m_hLogManager = null;

        // the models whose picture the rows have asked the update server for
        private static System.Collections.Generic.List<string> ms_hlstModelsAskedForImage = new System.Collections.Generic.List<string>();

        private System.ComponentModel.Container components;


        #endregion GLOBAL DATA



        #region SETUP METHODS

        public FrmLorneDexeComponents()
        {
            InitializeComponent();

        }

        /// <summary>
        /// One row of the simple-mode list: the updater itself (f_boComponentIsHeadset false) or a
        /// headset. The row shows its picture, name, current and new version, the Update button
        /// and check box (enabled when an update is available) and the release-note link when the
        /// note file is there.
        /// </summary>
        public FrmLorneDexeComponents(object f_hListener, Control f_hParentControl, string f_hStrComponentName, string f_hStrComponentPath,
            string f_hStrImagePath, string f_hStrCurrentVersion, string f_hStrNewVersion, string f_hStrReleaseNotePath,
            bool f_boUpdateAvailable, bool f_boComponentIsHeadset, string f_hStrHSModel, CLogManager f_hLogManager, bool f_boRemoveBorder)
        {
            InitializeComponent();

            m_hListener = f_hListener;
            m_hParentControl = f_hParentControl;
            m_hStrComponentName = f_hStrComponentName;
            m_hStrComponentPath = f_hStrComponentPath;
            m_hStrImagePath = f_hStrImagePath;
            m_hStrCurrentVersion = f_hStrCurrentVersion;
            m_hStrNewVersion = f_hStrNewVersion;
            m_hStrReleaseNoteURL = f_hStrReleaseNotePath;
            m_boUpdateAvailable = f_boUpdateAvailable;
            m_boComponentIsHeadset = f_boComponentIsHeadset;
            m_hStrHSModel = f_hStrHSModel;
            m_hLogManager = f_hLogManager;

            writeToLog("FrmLorneDexeComponents::FrmLorneDexeComponents()", "Start");

            // Headsets passed without a picture get their model's picture; one not downloaded yet
            // is asked for once a run (rows are built anew often, and the server may have none),
            // and the rows built anew once it has arrived show it.
            if (m_boComponentIsHeadset && string.IsNullOrEmpty(m_hStrImagePath) && !CCommonUtilities.getPathOfHSModelImage(m_hStrHSModel, ref m_hStrImagePath)
                && !ms_hlstModelsAskedForImage.Contains(m_hStrHSModel))
            {
                // The model is added before the listener is called, so it is not asked for again
                // even if that call throws.
                ms_hlstModelsAskedForImage.Add(m_hStrHSModel);
                ((IUpdatableComponentEventListener)m_hListener).updateHSImageFile(m_hStrHSModel);
            }
            // Exactly one of the two picture boxes is visible, and the image below goes into that
            // one. File.Exists is false for a null or empty path, so such a row shows no image.
            m_hpicBoxHSU.Visible = !m_boComponentIsHeadset;
            m_hpicBoxHeadset.Visible = m_boComponentIsHeadset;
            // Image.FromFile keeps the file locked until the image is disposed, which cmt does
            // when the row is disposed.
            if (System.IO.File.Exists(m_hStrImagePath))
            {
                (m_boComponentIsHeadset ? m_hpicBoxHeadset : m_hpicBoxHSU).Image = System.Drawing.Image.FromFile(m_hStrImagePath);
            }

            // The row takes its width from the parent's client area as it is when the row is
            // built.
            this.Width = m_hParentControl.ClientSize.Width;
            CUIDisplayUtilities.adjustTextOn2Labels(m_hStrComponentName, m_hlblCompName, m_hlblCompNameContd, m_hlblCurrentVersion.Left);
            m_hlblCurrentVersion.Text = m_hStrCurrentVersion;
            m_hlblNewVersion.Text = m_hStrNewVersion;
            m_hpnlBorder.Visible = !f_boRemoveBorder;

            m_hbtnUpdate.Enabled = m_boUpdateAvailable;
            // The check box can be enabled even with no update, when the name starts with
            // PELTEZA_DEVICE_IN_DFU_MODE_STRING.
            m_hchkBox.Enabled = m_boUpdateAvailable || m_hStrComponentName.StartsWith(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING);
            // a row built anew for a headset marked for the update shows it ticked
            m_hchkBox.Checked = m_boComponentIsHeadset && ((IUpdatableComponentEventListener)m_hListener).isDeviceAlreadyPresentInList(m_hStrComponentPath);

            // loadDefaults has to come first. It sets the link text and adds a link, and
            // displayNoReleaseNoteLink then overwrites that text with "-", hides the label and
            // clears the links. In the reverse order the row would show the link again.
            loadDefaults();
            if (string.IsNullOrEmpty(m_hStrReleaseNoteURL) || !System.IO.File.Exists(m_hStrReleaseNoteURL))
            {
                displayNoReleaseNoteLink();
            }

            writeToLog("FrmLorneDexeComponents::FrmLorneDexeComponents()", "End");
        }




        /// <summary>
        /// Changing the language re-runs loadDefaults. On a row without a release note this
        /// restores the link text and link, but the label keeps Visible false, so it stays hidden.
        /// </summary>
        public void setAsCurrentLanguageAndUpdateUI(string f_hStrLanguage)
        {
            if (null != m_hStrAppLanguage)
            {
                // free up the string memory
                m_hStrAppLanguage = null;
            }

            // Both null and "" are stored as "". After any call the thread-culture fallback is no
            // longer used, because "??" only replaces null.
            if (string.IsNullOrEmpty(f_hStrLanguage))
            {
                m_hStrAppLanguage = "";
            }
            else
            {
                m_hStrAppLanguage = f_hStrLanguage;
            }

            loadDefaults();
        }

        #endregion SETUP METHODS


        #region INFO METHODS

        public string getComponentName()
        {
            string m_hStrName = m_hStrComponentName;
            return (m_hStrName);
        }

        /// <summary>
        /// Returns an empty string for the updater row, not null.
        /// </summary>
        public string getHeadsetModel()
        {
            string m_hStrHSModel_Local = null;
            m_hStrHSModel_Local = string.Empty;

            if (m_boComponentIsHeadset)
            {
                m_hStrHSModel_Local = m_hStrHSModel;
            }

            string m_hStrModelHS = m_hStrHSModel_Local;
            return (m_hStrModelHS);
        }

        public bool isComponentOfHeadset()
        {
            bool m_bComponentIsHaadset = m_boComponentIsHeadset;
            return (m_bComponentIsHaadset);
        }

        /// <summary>
        /// The button is disabled while the listener already holds this component's path in its
        /// list. Otherwise it goes back to whether an update is available. The state argument is
        /// not read.
        /// </summary>
        public void setUpdateState(bool f_boUpdateState)
        {

            IUpdatableComponentEventListener listener = null;

            listener = m_hListener as IUpdatableComponentEventListener;

            if (listener.isDeviceAlreadyPresentInList(m_hStrComponentPath))
            {
                m_hbtnUpdate.Enabled = false;
            }
            else
            {
                this.m_hbtnUpdate.Enabled = m_boUpdateAvailable;
            }

            writeToLog("FrmLorneDexeComponents::setUpdateState()", "Update possible");
        }


        /// <summary>
        /// Setting Checked in code does not raise the Click event, so m_hchkBox_Click does not run
        /// and the listener is not told of the change.
        /// </summary>
        public void setCheckboxCheckedState(bool f_boCheckedState)
        {
            string m_hStrMessage;
            string m_hStrLogOp = null;

            m_hStrMessage = "";

            m_hStrLogOp = "FrmLorneDexeComponents::setCheckboxCheckedState ---";

            if (null != m_hLogManager)
            {
                m_hLogManager.writeLog(LogTypes.LOGTYPES_INFORMATION, m_hStrLogOp);
            }

             if (null == m_hchkBox)
            {
                m_hStrMessage = "returning as check box is null for " + m_hStrComponentName;
                if (null != m_hLogManager)
                {
                    m_hLogManager.writeLog(LogTypes.LOGTYPES_INFORMATION, m_hStrMessage);
                }
                return;
            }

            m_hchkBox.Checked = f_boCheckedState;
}

        /// <summary>
        /// With false, the box is disabled and unticked and the listener is told to unmark this
        /// row. With true, the box is enabled only when an update is available or the name starts
        /// with the DFU-mode string. For example, true with no update and an ordinary name leaves
        /// the box as it was.
        /// </summary>
        public void setCheckboxEnableStatus(bool f_boStatus)
        {
            bool boTrue = true;

            IUpdatableComponentEventListener listener = null;

            if (false == f_boStatus)
            {
                m_hchkBox.Enabled = f_boStatus;
                m_hchkBox.Checked = f_boStatus;

                listener = m_hListener as IUpdatableComponentEventListener;
                listener.markThisHeadsetForUpgrade(f_boStatus, m_hStrComponentName, m_hStrComponentPath);
            }

            if ((boTrue == m_boUpdateAvailable) || (boTrue == m_hStrComponentName.StartsWith(TortaDex.CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING)))
            {
                m_hchkBox.Enabled = f_boStatus;
            }

        }


        public string getComponentPath()
        {
            string path = m_hStrComponentPath;
            return (path);
        }


        /// <summary>
        /// Enables and ticks the box together, or disables and unticks it. It does not check
        /// whether an update is available and does not call the listener.
        /// </summary>
        public void setCheckboxEnableStatusForFU(bool f_boStatus)
        {
            if (null == m_hchkBox)
            {
                return;
            }

            m_hchkBox.Enabled = f_boStatus;
            m_hchkBox.Checked = f_boStatus;
        }

        #endregion INFO METHODS


        #region PRIVATE METHODS

        /// <summary>
        /// Disposes each image and then its picture box, and nulls both fields so a second call
        /// skips them. Called from Dispose(true).
        /// </summary>
        private void cmt()
{
            writeToLog("BelmeTro::FrmLorneDexeComponents::~FrmLorneDexeComponents", "Start");

            if (null != m_hpicBoxHeadset)
            {
                if (null != m_hpicBoxHeadset.Image)
                {
                    m_hpicBoxHeadset.Image.Dispose();
                    m_hpicBoxHeadset.Image = null;
                }

                m_hpicBoxHeadset.Dispose();
                m_hpicBoxHeadset = null;
            }

            if (null != m_hpicBoxHSU)
            {
                if (null != m_hpicBoxHSU.Image)
                {
                    m_hpicBoxHSU.Image.Dispose();
                    m_hpicBoxHSU.Image = null;
                }

                m_hpicBoxHSU.Dispose();
                m_hpicBoxHSU = null;
            }

            if (components != null)
            {
                components.Dispose();
            }


            writeToLog("BelmeTro::FrmLorneDexeComponents::~FrmLorneDexeComponents", "End");
        }

        private void loadDefaults()
        {
           m_hlinkLblReleaseNote.AutoSize = true;

            m_hbtnUpdate.Text = getFrmStringLiteral("m_hbtnUpdate.Text");

            m_hlinkLblReleaseNote.Text = getFrmStringLiteral("m_hlinkLblReleaseNote.Text");

            // Every old link must be removed first, because LinkLabel throws when a new link
            // region overlaps an existing one.
            while (m_hlinkLblReleaseNote.Links.Count > 0)
            {
                m_hlinkLblReleaseNote.Links.RemoveAt(0);
            }
            


            // The link covers the whole current text, from 0 to Text.Length, and carries the
            // release-note path as its data. So it must be added again whenever the text changes.
            // An empty text gives a zero-length link.
            m_hlinkLblReleaseNote.Links.Add(0, m_hlinkLblReleaseNote.Text.Length, m_hStrReleaseNoteURL);
         }



        /// <summary>
        /// A row built before any language is set follows the UI thread's culture, which the
        /// simple-mode form sets to the application language just before it builds the rows.
        /// </summary>
        private string getFrmStringLiteral(string f_hStrLiteralId)
        {
            // The "??" only catches null, so an empty language set through
            // setAsCurrentLanguageAndUpdateUI is passed on as "".
            return CStringTable.getFormString(typeof(FrmLorneDexeComponents), f_hStrLiteralId, m_hStrAppLanguage ?? System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
        }

        /// <summary>
        /// Hides the link label and puts a plain "-" label at its position. Each call adds one more
        /// label; in the shown code it is called only from the constructor.
        /// </summary>
        private void displayNoReleaseNoteLink()
        {
            m_hlinkLblReleaseNote.Text = "-";
            m_hlinkLblReleaseNote.Visible = false;
            m_hlinkLblReleaseNote.LinkBehavior = LinkBehavior.NeverUnderline;
            if (m_hlinkLblReleaseNote.Links.Count > 0)
            {
                m_hlinkLblReleaseNote.Links.Clear();
            }

                m_hlblNoReleaseNote = new Label();

                this.Controls.Add(m_hlblNoReleaseNote);
                m_hlblNoReleaseNote.Text = "-";
                m_hlblNoReleaseNote.AutoSize = true;
                m_hlblNoReleaseNote.Left = m_hlinkLblReleaseNote.Left;
                m_hlblNoReleaseNote.Top = m_hlinkLblReleaseNote.Top;
                m_hlblNoReleaseNote.Visible = true;
        }

        /// <summary>
        /// Logs nothing when there is no log manager or either argument is null. Otherwise it
        /// writes "&lt;function&gt;: &lt;component name&gt; - &lt;message&gt;" as information.
        /// </summary>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            string m_hStrLogMsg = null;

            // return, because the Log Manager couldn't be initialized
            if (null == m_hLogManager)
            {
                return;
            }

            if ((null != f_hStrFuncnName) && (null != f_hStrMessage))
            {
                m_hStrLogMsg = "";

                m_hStrLogMsg = string.Format("{0}: {1} - {2}", f_hStrFuncnName, m_hStrComponentName, f_hStrMessage);

                m_hLogManager.writeLog(LogTypes.LOGTYPES_INFORMATION, m_hStrLogMsg);
            }
        }

        #endregion PRIVATE METHODS


        #region EVENTS

        private void FrmLorneDexeComponents_Load(object f_hObjSender, EventArgs f_hEvntArgs)
        {

        }



        /// <summary>
        /// Forwards to the listener with this row's kind, name and path. The row changes no state
        /// of its own here.
        /// </summary>
        private void m_hbtnUpdate_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            IUpdatableComponentEventListener listener = null;

            listener = m_hListener as IUpdatableComponentEventListener;

            if (null == listener)
            {
                return;
            }

            listener.updateThisComponent(m_boComponentIsHeadset, m_hStrComponentName, m_hStrComponentPath);
        }

        /// <summary>
        /// Passes the stored path rather than the clicked link's data, which holds the same value.
        /// </summary>
        private void m_hlinkLblReleaseNote_LinkClicked(object f_hObjSender, LinkLabelLinkClickedEventArgs f_hEvntArgs)
        {
            IUpdatableComponentEventListener listener = null;

            listener = m_hListener as IUpdatableComponentEventListener;

            if (null == listener)
            {
                return;
            }

            listener.displayReleaseNote(m_hStrReleaseNoteURL, m_hStrComponentPath);
        }

        /// <summary>
        /// Click is raised after the box has already toggled, so Checked holds the new state. On a
        /// headset row, a false reply from the listener unticks the box and enables the Update
        /// button. On the application row, ticking shows the warning. If it is declined, the box is
        /// unticked and the block at the end clears the flag, enables the headset boxes again, and
        /// disables Update Selected unless some headset is marked. If it is accepted, the headset
        /// boxes are disabled and Update Selected is enabled.
        /// </summary>
        private void m_hchkBox_Click(object f_hObjSender, EventArgs f_hEvtArgs)
        {
            bool boTrue = true;
            bool boFalse = false;

            IUpdatableComponentEventListener listener = null;

            listener = m_hListener as IUpdatableComponentEventListener;

            if (null == listener)
            {
                return;
            }

            // Stores the state after the click. It is read only within this handler.
            m_bochkBoxVal = m_hchkBox.Checked;

            bool boTemp;
            bool boAreHSsMarkedForUpgrade;

            if (m_hStrComponentName != SylaZo.CAppStrings.APPLICATION_TITLE_STRING)
            {
                boTemp = listener.markThisHeadsetForUpgrade(m_bochkBoxVal, m_hStrComponentName, m_hStrComponentPath);

                if (boTrue != boTemp)
                {
                    m_bochkBoxVal = false;
                    m_hchkBox.Checked = false;
                    m_hbtnUpdate.Enabled = true;
                }
            }
            else // case handling like when m_hStrComponentName == SylaZo.CAppStrings.APPLICATION_TITLE_STRING
            {
                if (m_bochkBoxVal == true)
                {
                    if (boTrue == m_hchkBox.Checked)
                    {
                        listener.setApplicationSelectedForUpgradeBoolean(boTrue);

                        boTemp = listener.showWarningMessageForAplicationUpgrade();

                        if (boFalse == boTemp)
                        {
                            m_hchkBox.Checked = false;
                        }
                        else
                        {
                            if (boTrue == boTemp)
                            {
                                listener.enableOrDisableCheckboxesOfHeadsetForApplicationUpgrade(false);
                                listener.enableOrDisableUpdateSelectedButton(boTrue);
                            }
                        }
                    }
                }

                // Runs after the block above, so it also catches the case where the box was just
                // unticked because the warning was declined.
                if (false == m_hchkBox.Checked)
                {
                    listener.setApplicationSelectedForUpgradeBoolean(boFalse);

                    boAreHSsMarkedForUpgrade = listener.areHeadsetsMarkedForUpgrade();

                    listener.enableOrDisableCheckboxesOfHeadsetForApplicationUpgrade(true);

                    if (false == boAreHSsMarkedForUpgrade)
                    {
                        listener.enableOrDisableUpdateSelectedButton(false);
                    }
                }
            }
        }

        #endregion EVENTS


        #region UI WIDGET DATA

        private PictureBox m_hpicBoxHSU;
        private Label m_hlblCompName;
        private Label m_hlblCurrentVersion;
        private Label m_hlblNewVersion;
        private Button m_hbtnUpdate;
        private LinkLabel m_hlinkLblReleaseNote;
        private System.Windows.Forms.Panel m_hpnlBorder;
        private PictureBox m_hpicBoxHeadset;
        private Label m_hlblCompNameContd;
        private bool m_bochkBoxVal;
        #endregion UI WIDGET DATA

        /// <summary>
        /// Must run before anything else in both constructors, since the constructor uses the
        /// controls created here. That includes m_hchkBox, which is declared with the global data.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLorneDexeComponents));
            m_hpicBoxHSU = new PictureBox();
            m_hlblCompName = new Label();
            m_hlblCurrentVersion = new Label();
            m_hlblNewVersion = new Label();
            m_hbtnUpdate = new Button();
            m_hlinkLblReleaseNote = new LinkLabel();
            m_hpnlBorder = new System.Windows.Forms.Panel();
            m_hpicBoxHeadset = new System.Windows.Forms.PictureBox();
            m_hlblCompNameContd = new System.Windows.Forms.Label();
            m_hchkBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHSU)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadset)).BeginInit();
            this.SuspendLayout();
            // 
            // m_hpicBoxHSU
            // 
            resources.ApplyResources(this.m_hpicBoxHSU, "m_hpicBoxHSU");
            this.m_hpicBoxHSU.Name = "m_hpicBoxHSU";
            this.m_hpicBoxHSU.TabStop = false;
            // 
            // m_hlblCompName
            // 
            resources.ApplyResources(this.m_hlblCompName, "m_hlblCompName");
            this.m_hlblCompName.Name = "m_hlblCompName";
            this.m_hlblCompName.Click += new System.EventHandler(this.m_hlblCompName_Click);
            // 
            // m_hlblCurrentVersion
            // 
            resources.ApplyResources(this.m_hlblCurrentVersion, "m_hlblCurrentVersion");
            this.m_hlblCurrentVersion.Name = "m_hlblCurrentVersion";
            // 
            // m_hlblNewVersion
            // 
            resources.ApplyResources(this.m_hlblNewVersion, "m_hlblNewVersion");
            this.m_hlblNewVersion.Name = "m_hlblNewVersion";
            // 
            // m_hbtnUpdate
            // 
            resources.ApplyResources(this.m_hbtnUpdate, "m_hbtnUpdate");
            this.m_hbtnUpdate.Name = "m_hbtnUpdate";
            this.m_hbtnUpdate.UseVisualStyleBackColor = true;
            this.m_hbtnUpdate.Click += new System.EventHandler(this.m_hbtnUpdate_Click);
            // 
            // m_hlinkLblReleaseNote
            // 
            resources.ApplyResources(this.m_hlinkLblReleaseNote, "m_hlinkLblReleaseNote");
            this.m_hlinkLblReleaseNote.Name = "m_hlinkLblReleaseNote";
            this.m_hlinkLblReleaseNote.TabStop = true;
            this.m_hlinkLblReleaseNote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_hlinkLblReleaseNote_LinkClicked);
            // 
            // m_hpnlBorder
            // 
            resources.ApplyResources(this.m_hpnlBorder, "m_hpnlBorder");
            System.Drawing.Color temp = System.Drawing.SystemColors.GrayText;
            this.m_hpnlBorder.BackColor = temp;
            this.m_hpnlBorder.Name = "m_hpnlBorder";
            // 
            // m_hpicBoxHeadset
            // 
            resources.ApplyResources(this.m_hpicBoxHeadset, "m_hpicBoxHeadset");
            this.m_hpicBoxHeadset.Name = "m_hpicBoxHeadset";
            this.m_hpicBoxHeadset.TabStop = false;
            // 
            // m_hlblCompNameContd
            // 
            resources.ApplyResources(this.m_hlblCompNameContd, "m_hlblCompNameContd");
            this.m_hlblCompNameContd.Name = "m_hlblCompNameContd";
            // 
            // m_hchkBox
            // 
            resources.ApplyResources(this.m_hchkBox, "m_hchkBox");
            this.m_hchkBox.Name = "m_hchkBox";
            this.m_hchkBox.UseVisualStyleBackColor = true;
            this.m_hchkBox.Click += new System.EventHandler(this.m_hchkBox_Click);
            // 
            // FrmLorneDexeComponents
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_hchkBox);
            this.Controls.Add(this.m_hlblCompNameContd);
            this.Controls.Add(this.m_hpnlBorder);
            this.Controls.Add(this.m_hbtnUpdate);
            this.Controls.Add(this.m_hlblNewVersion);
            this.Controls.Add(this.m_hlblCurrentVersion);
            this.Controls.Add(this.m_hlblCompName);
            this.Controls.Add(this.m_hpicBoxHSU);
            this.Controls.Add(this.m_hpicBoxHeadset);
            this.Controls.Add(this.m_hlinkLblReleaseNote);
            this.Name = "FrmLorneDexeComponents";
            this.Load += new System.EventHandler(this.FrmLorneDexeComponents_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHSU)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void m_hlblCompName_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// cmt runs inside try, so base.Dispose(true) still runs if cmt throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    cmt();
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
    }
}
