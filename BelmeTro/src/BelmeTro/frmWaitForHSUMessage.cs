using System;
using System.Windows.Forms;

namespace BelmeTro
{
    /// <summary>
    /// FrmWaitForHSUMessage class that displays waiting for HSU message.
    /// </summary>
    public partial class frmWaitForHSUMessage : Form
    {
        /// <summary>
        /// Holds Language code to set UI.
        /// </summary>
        private String m_hStrAppLanguage;

        /// <summary>
        /// Handle to listener class that has necessary implementations to call during download status.
        /// </summary>
        private ISimpleUpdateListener m_hListener;

        /// <summary>
        /// Log manager handle
        /// </summary>
        private RalteRia.CLogManager m_hLogManager;

        /// <summary>
        /// Flag that indicates that HSU check for updates initiated already.
        /// </summary>
        private bool m_boCheckingInitiated;
        
        /// <summary>
        /// Time out value in milli seconds, to complete HSU update check.
        /// </summary>
        private int m_lDownloadTimeout;

        /// <summary>
        /// frameWaitForHSUMessage constructor
        /// </summary>
        /// <param name="f_hListener">Listener Interface instance.</param>
        /// <param name="f_hStrLanguage">Language code string.</param>
        /// <param name="f_hLogManager">Log Manager Handle</param>
        public frmWaitForHSUMessage(Object f_hListener, String f_hStrLanguage, int f_lDownloadTimeout,
                                    RalteRia.CLogManager f_hLogManager)
        {
            String l_hStrMainFormTitleTxt = null;
            // The flag stays false until the language is set, so an exception earlier makes the
            // finally block dispose the partly built form.
            bool l_boDisposeStatus = false;

            try
            {
                InitializeComponent();
                m_boCheckingInitiated = false;
                m_lDownloadTimeout = f_lDownloadTimeout;
                l_hStrMainFormTitleTxt = CCommonUtilities.getUITitleString(this.Text);
                if (false == String.IsNullOrEmpty(l_hStrMainFormTitleTxt))
                {
                    this.Text = l_hStrMainFormTitleTxt;
                }
                // The listener is taken with "as", so an object of another type leaves it null and
                // the timer tick throws when it calls the listener.
                m_hListener = f_hListener as ISimpleUpdateListener;
                this.m_hLogManager = f_hLogManager;
                writeToLog("frmWaitForHSUMessage::frmWaitForHSUMessage()", "");

                // An invalid language falls back to English so showMessageString always gets a
                // usable language code.
                if (true == CCommonUtilities.checkIfLanguageIsValid(f_hStrLanguage))
                {
                    this.m_hStrAppLanguage = f_hStrLanguage;
                    l_boDisposeStatus = true;
                }
                /*
                 * By default use English language.
                 */
                else
                {
                    this.m_hStrAppLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
                    l_boDisposeStatus = true;
                }
            }
            finally
            {
                if (false == l_boDisposeStatus)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Updates UI in the specified language
        /// </summary>
        /// <param name="f_hStrLanguage">Language to be set for UI</param>
        public void setAsCurrentLanguageAndUpdateUI(String f_hStrLanguage)
        {
            writeToLog("frmWaitForHSUMessage::setAsCurrentLanguageAndUpdateUI()", "");
            if (null != m_hStrAppLanguage)
            {
                m_hStrAppLanguage = null;
            }
            if (String.IsNullOrEmpty(f_hStrLanguage))
            {
                m_hStrAppLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
            }
            else
            {
                m_hStrAppLanguage = f_hStrLanguage;
            }
            loadDefaults();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        private void frmDestructor()
        {
            writeToLog("frmWaitForHSUMessage::~frmWaitForHSUMessage()", "");
            if (null != components)
            {
                components.Dispose();
            }
        }

        // Private Member Functions

        /// <summary>
        /// This function will load default values when form is displayed.
        /// </summary>
        private void loadDefaults()
        {
            showMessageString();
        }

        /// <summary>
        /// Show text message on UI window.
        /// </summary>
        private void showMessageString()
        {
            String l_hStrText = null;

            writeToLog("frmWaitForHSUMessage::showMessageString()", "Start");
            l_hStrText = CLocalizedStrings.getLocalizedMessageString("WAIT_SDFU_CHECKING_UPDATE_STR", m_hStrAppLanguage);
            m_hlblMsgLine2.Text = String.Empty;
            CUIDisplayUtilities.adjustTextOn2Labels(l_hStrText, m_hlblMsgLine1, m_hlblMsgLine2, m_hlblMsgLine2.Width);
            // When the text fits on the first line the second label is hidden and moved so the
            // single line sits centred in the form.
            if (true == string.IsNullOrEmpty(m_hlblMsgLine2.Text))
            {
                m_hlblMsgLine2.Visible = false;
                m_hlblMsgLine2.Top = 27;
            }
            else
            {
                m_hlblMsgLine2.Visible = true;
                m_hlblMsgLine2.Top = 19;
                // The second assignment overrides the first, so a visible second line always ends
                // at top 36.
                m_hlblMsgLine2.Top = 36;
            }
            writeToLog("frmWaitForHSUMessage::showMessageString()", "Start");
        }

        /// <summary>
        /// Log method
        /// </summary>
        /// <param name="f_hStrFuncnName">Function Name</param>
        /// <param name="f_hStrMessage">Message to write in the log file</param>
        private void writeToLog(String f_hStrFuncnName, String f_hStrMessage)
        {
            String l_hStrMessage = null;

            if (null == this.m_hLogManager)
            {
                return;
            }

            if ((null != f_hStrFuncnName) && (null != f_hStrMessage))
            {
                l_hStrMessage = "";
                l_hStrMessage = String.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                this.m_hLogManager.writeLog(RalteRia.LogTypes.debug, l_hStrMessage);
            }
            return;
        }

        /// <summary>
        /// Event that calls when the form is loaded.
        /// </summary>
        /// <param name="f_hObjSender">Instance to this Form</param>
        /// <param name="f_hEvntArgs">Event Arguments to this form</param>
        private void frmWaitForHSUMessage_Load(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            writeToLog("frmWaitForHSUMessage::frmWaitForHSUMessage_Load()", "");
            showMessageString();
        }

        /// <summary>
        /// Event that calls when the form is shown.
        /// </summary>
        /// <param name="f_hObjSender">Instance to this Form</param>
        /// <param name="f_hEvntArgs">Event Arguments to this form</param>
        private void frmWaitForHSUMessage_Shown(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            writeToLog("frmWaitForHSUMessage::frmWaitForHSUMessage_Shown()", "");
            // The check starts from Shown, not Load, so the wait message is on screen before the
            // first tick a second later begins the check.
            m_hTimerStartChecking.Enabled = true;
        }

        /// <summary>
        /// Call on every tick of the timer.
        /// </summary>
        /// <param name="f_hObjSender">Instance to this Form</param>
        /// <param name="f_hEvntArgs">Event Arguments to this form</param>
        private void m_hTimerStartChecking_Tick(Object f_hObjSender, EventArgs f_hEvntArgs)
        {
            writeToLog("frmWaitForHSUMessage::m_hTimerStartChecking_Tick()", "");
            // The timer is stopped on every tick, so each tick acts once: the first starts the
            // check and re-arms it with the timeout, the second stops the check.
            m_hTimerStartChecking.Enabled = false;
            if (false == m_boCheckingInitiated)
            {
                m_hListener.manuallyCheckForApplicnUpdates();
                m_boCheckingInitiated = true;
                // The first tick uses the designer interval of 1000 ms; after it the interval
                // becomes the update-check timeout in milliseconds, and zero or less throws.
                m_hTimerStartChecking.Interval = m_lDownloadTimeout;
                m_hTimerStartChecking.Enabled = true;
            }
            else
            {
                m_hListener.stopCheckingForUpdates();
            }
        }
    }
}
