using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace BelmeTro
{
    /// <summary>
    /// Download Status screen for the Application download
    /// </summary>
    public partial class frmSDFUDownloadStatus : Form
    {
        /// <summary>
        /// handle to this form
        /// </summary>
        public System.IntPtr m_hThisWnd;

        /// <summary>
        /// Language to be displayed on this screen
        /// </summary>
        private String m_hStrAppLanguage;

        /// <summary>
        /// Name of the file being downloaded
        /// </summary>
        private String m_hStrFileName;

        /// <summary>
        /// Event listener handle to get the file size downloaded.
        /// </summary>
        private ISDFUDownloadEventListener m_hEventListener;

        /// <summary>
        /// How much file downloaded( in bytes )
        /// </summary>
        private long m_LDownloadedLength;

        /// <summary>
        /// Maximum file size that will be downloaded.
        /// </summary>
        private long m_LFileSize;

        /// <summary>
        /// Log manager handle
        /// </summary>
        private RalteRia.CLogManager m_hLogManager;

        /// <summary>
        /// Delegate to show download progress bar
        /// </summary>
        /// <param name="f_LFileSize">Size of the file that being downloaded.</param>
        public delegate void ShowProgress(long f_LFileSize);

        /// <summary>
        /// Delegate to handle progress thru thread
        /// </summary>
        public ShowProgress m_hShowProgressDelegate;

        /// <summary>
        /// frm SDFU Download Status
        /// <param name="f_hEventListener">Listener to call APIs that handles file downloads</param>
        /// <param name="f_hStrFileName">Name of the file being downloaded</param>
        /// <param name="f_hStrAppLanguage">Language to be displayed on the screen</param>
        /// <param name="f_hLogManager">Log Manager Handle</param>
        /// </summary>
        public frmSDFUDownloadStatus(ISDFUDownloadEventListener f_hEventListener, String f_hStrFileName, String f_hStrAppLanguage,
                                        RalteRia.CLogManager f_hLogManager, int f_lUpgradeTimeout)
        {
            // The flag stays false until the last step, so any exception before it makes the
            // finally block dispose the half-built form before the exception leaves the
            // constructor.
            String l_hStrMainFormTitleTxt = null;
            bool l_boDisposeStatus = false;

            try
            {
                InitializeComponent();
                l_hStrMainFormTitleTxt = CCommonUtilities.getUITitleString(this.Text);
                if (false == String.IsNullOrEmpty(l_hStrMainFormTitleTxt))
                {
                    this.Text = l_hStrMainFormTitleTxt;
                }
                this.m_hEventListener = f_hEventListener;
                this.m_hLogManager = f_hLogManager;
                writeToLog("frmSDFUDownloadStatus::frmSDFUDownloadStatus()", "Start");

                this.m_hStrFileName = f_hStrFileName;

                /* If the file already exists then it must be deleted*/
                if (File.Exists(this.m_hStrFileName))
                {
                    // A leftover file would be measured as download progress by displayFileSize,
                    // so it is removed before the listener starts writing to this path.
                    CCommonUtilities.deleteThisFile(this.m_hStrFileName);
                }
                // English is set first so the field is never null when the passed language fails
                // the check; getFrmStringLiteral builds a CultureInfo from it.
                m_hStrAppLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
                if (true == CCommonUtilities.checkIfLanguageIsValid(f_hStrAppLanguage))
                {
                    m_hStrAppLanguage = f_hStrAppLanguage;
                }
                m_hShowProgressDelegate = new ShowProgress(showProgressMethod);

                // The watchdog interval is the timeout in milliseconds; a value of zero or less
                // makes the Timer setter throw, and the finally block then disposes the form.
                this.m_htimerDownloadStatus.Interval = f_lUpgradeTimeout;

                // This starts the watchdog at construction, before the form is shown, so the
                // timeout counts from here and not from Load or Shown.
                m_htimerDownloadStatus.Enabled = true;
                l_boDisposeStatus = true;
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
        /// Set this form as Current culture and update UI in this culture
        /// </summary>
        /// <param name="f_hStrLanguage">Current language</param>
        public void setAsCurrentLanguageAndUpdateUI(String f_hStrLanguage)
        {
            writeToLog("frmSDFUDownloadStatus::setAsCurrentLanguageAndUpdateUI()", "");
            // Unlike the constructor, this path does not validate the language; any non-empty
            // string is kept and later passed to CultureInfo.
            if (null != this.m_hStrAppLanguage)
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
            this.loadDefaults();
        }

        /// <summary>
        /// Set the Download File size
        /// </summary>
        /// <param name="f_LFileSize">Size of the file</param>
        public void setDownloadFileSize(long f_LFileSize)
        {
            // The size travels in an object array because Control.Invoke takes its arguments that
            // way; Invoke runs showProgressMethod on the UI thread and blocks the caller until it
            // returns.
            Object[] l_hObject = new object[1];
            l_hObject[0] = f_LFileSize;
            // Invoke needs the window handle, so this must not be called before the form is
            // created or after it is disposed.
            this.Invoke(m_hShowProgressDelegate, l_hObject);
        }

        /// <summary>
        /// Runs on this form's thread once the size of the file is known: the bar is scaled to it,
        /// the size polling starts and the listener is asked to download the file.
        /// </summary>
        /// <param name="f_LFileSize">Size of the file</param>
        public void showProgressMethod(long f_LFileSize)
        {
            writeToLog("frmSDFUDownloadStatus::showProgressMethod()", String.Format("File size: {0}", f_LFileSize));
            m_LFileSize = f_LFileSize;
            m_hprogBarDownloadStatus.Maximum = Convert.ToInt32(f_LFileSize);
            m_htimerCheckDownloadSize.Enabled = true;
            m_hEventListener.startDownload();
        }

        /// <summary>
        /// The whole file is there: both timers stop, 100% is shown and the form closes, which
        /// ends the modal download window.
        /// </summary>
        public void downloadCompleted()
        {
            writeToLog("frmSDFUDownloadStatus::downloadCompleted()", "");
            m_htimerCheckDownloadSize.Enabled = false;
            m_htimerDownloadStatus.Enabled = false;
            m_hlblUpdateStatus.Text = String.Format("{0}%", 100);
            this.Close();
        }

        /// <summary>
        /// Stops the size polling and enables OK so the user can close the form after reading the
        /// failure text.
        /// </summary>
        public void downloadFailed_HSU()
        {
            String l_hStrHsuInitializationFailedText = null;

            writeToLog("frmSDFUDownloadStatus::downloadFailed_HSU()", "");
            m_htimerCheckDownloadSize.Enabled = false;
            m_hbtnOk.Enabled = true;
            /*
            * Display download time out error message text.
            */
            l_hStrHsuInitializationFailedText = CLocalizedStrings.getLocalizedString("HSU_UPDATE_DOWNLOAD_FAILED_STR", m_hStrAppLanguage);
            // The failure message may be longer than one label, so it is split across the two
            // warning labels at the width of the second.
            CUIDisplayUtilities.adjustTextOn2Labels(l_hStrHsuInitializationFailedText, m_hlblWarning, m_hlblWarningContd, m_hlblWarningContd.Width);
        }

        /// <summary>
        /// destructor of the class. Destroying  is done here.
        /// </summary>
        private void frmDestructor()
        {
            writeToLog("frmSDFUDownloadStatus::~frmSDFUDownloadStatus()", "");
            if (null != this.components)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// Returns the string for this label form.
        /// </summary>
        /// <param name="f_hStrLiteralId">Literal ID String</param>
        /// <returns>Literal string for this form</returns>
        private String getFrmStringLiteral(String f_hStrLiteralId)
        {
            String l_hStrLiteral = null;
            CultureInfo l_hCultInfo = null;
            System.ComponentModel.ComponentResourceManager l_hFormResManager = null;

            l_hCultInfo = null;
            l_hStrLiteral = null;

            l_hFormResManager = new System.ComponentModel.ComponentResourceManager(typeof(frmSDFUDownloadStatus));
            l_hCultInfo = new CultureInfo(m_hStrAppLanguage);

            // This changes the UI culture of the whole calling thread, not just this form, and it
            // stays changed after the method returns.
            Thread.CurrentThread.CurrentUICulture = l_hCultInfo;
            l_hStrLiteral = l_hFormResManager.GetString(f_hStrLiteralId);

            // A missing or empty resource falls back to the identifier itself, so the button shows
            // "OK" when no localized entry exists.
            if ((null == l_hStrLiteral) || (0 >= l_hStrLiteral.Length))
            {
                l_hStrLiteral = f_hStrLiteralId;
            }

            return l_hStrLiteral;
        }

        /// <summary>
        /// Load the defaults settings for this form
        /// </summary>
        private void loadDefaults()
        {
            String l_hStrText = null;

            writeToLog("frmSDFUDownloadStatus::loadDefaults()", "");
            l_hStrText = "";

            this.m_hbtnOk.Text = getFrmStringLiteral("OK");
        }

        private void writeToLog(String f_hStrFuncnName, String f_hStrMessage)
        {
            String l_hStrMessage = null;

            if (null == this.m_hLogManager)
            {
                return;
            }

            // Null name or message skips logging without error; an empty message is still logged.
            if ((null != f_hStrFuncnName) && (null != f_hStrMessage))
            {
                l_hStrMessage = "";
                l_hStrMessage = String.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                this.m_hLogManager.writeLog(RalteRia.LogTypes.debug, l_hStrMessage);
            }
            return;
        }

        /// <summary>
        /// Display the file size which in downloaded
        /// </summary>
        private void displayFileSize()
        {
            long l_lFileSize;
            FileInfo l_hFileInfo = null;

            l_lFileSize = 0;
            if (File.Exists(this.m_hStrFileName))
            {
                l_hFileInfo = new FileInfo(this.m_hStrFileName);
                m_LDownloadedLength = l_hFileInfo.Length;
                // Percentage uses integer division: 512000 bytes of 2048000 gives 51200000 /
                // 2048000 = 25. A file size of zero throws DivideByZeroException.
                l_lFileSize = ((m_LDownloadedLength) * 100 / (long)m_LFileSize);
            }
            /* Update the file size label */
            m_hlblUpdateStatus.Text = String.Format("{0}%", l_lFileSize);
            /* Update the progress bar */
            m_hprogBarDownloadStatus.Value = Convert.ToInt32(m_LDownloadedLength);
        }

        /// <summary>
        /// Close this form in Ok button event
        /// </summary>
        /// <param name="f_hObjSender">Object Instance</param>
        /// <param name="f_hEvtArgs">Event Arguments</param>
        private void m_hbtnOk_Click(object f_hObjSender, EventArgs f_hEvtArgs)
        {
            this.Close();
        }

        /// <summary>
        /// Call on load of the form.
        /// </summary>
        /// <param name="f_hObjSender">Object Instance</param>
        /// <param name="f_hEvntArgs">Event Arguments</param>
        private void frmSDFUDownloadStatus_Load(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            writeToLog("frmSDFUDownloadStatus::frmSDFUDownloadStatus_Load()", "");
            loadDefaults();

            // Polling stays off here; it is enabled elsewhere once the file size is known through
            // the listener.
            m_htimerCheckDownloadSize.Enabled = false;

            // Requests the expected size; the answer comes back through setDownloadFileSize.
            m_hEventListener.getDownloadFileSize();
        }

        private void frmSDFUDownloadStatus_Shown(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            long l_lFileSize = 0;

            writeToLog("frmSDFUDownloadStatus::frmSDFUDownloadStatus_Shown()", "");
            // The designer sets the label to "100%", so it is reset to 0% when the form first
            // appears.
            m_hlblUpdateStatus.Text = String.Format("{0}%", l_lFileSize);
            m_hprogBarDownloadStatus.Value = 0;
        }

        private void m_htimerCheckDownloadSize_Tick(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            displayFileSize();
            // Completion is detected only by exact equality, so a file that ends larger than the
            // expected size never triggers downloadCompleted.
            if (m_LDownloadedLength == m_LFileSize)
            {
                downloadCompleted();
            }
        }

        /// <summary>
        /// This watchdog fires once: it disables itself first so the stop request is sent only one
        /// time.
        /// </summary>
        private void m_htimerDownloadStatus_Tick(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            /*
             * Stop the watch dog timer for download.
             */
            this.m_htimerDownloadStatus.Enabled = false;
            if (null != this.m_hEventListener)
            {
                this.m_hEventListener.stopSDFUAppUpdateDownload();
            }
        }
    }
}
