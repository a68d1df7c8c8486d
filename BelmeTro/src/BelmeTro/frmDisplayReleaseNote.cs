using System;
using System.Windows.Forms;

namespace BelmeTro
{
    /// <summary>
    /// Display Release Note Dialog
    /// </summary>
    public partial class frmDisplayReleaseNote : Form
    {
        /// <summary>
        /// call back to this windows module from the class that do URL downloads.
        /// </summary>
        ISimpleUpdateListener m_hEvtListener;

        /// <summary>
        /// language for this update
        /// </summary>
        private String m_hStrAppLanguage;

        /// <summary>
        /// Display Release Note Dialog Constructor
        /// </summary>
        /// <param name="f_hEvtListener">Handle to the BelmeTro form</param>
        /// <param name="f_hStrAppLanguage">Language for this update</param>
        public frmDisplayReleaseNote(ISimpleUpdateListener f_hEvtListener, String f_hStrAppLanguage)
        {
            String l_hStrMainFormTitleTxt = null;
            // The flag is set in both branches so that the finally block disposes the form only
            // when an exception interrupts the constructor.
            bool l_boDisposeStatus = false;

            try
            {
                InitializeComponent();
                l_hStrMainFormTitleTxt = CCommonUtilities.getUITitleString(this.Text);
                if (false == String.IsNullOrEmpty(l_hStrMainFormTitleTxt))
                {
                    this.Text = l_hStrMainFormTitleTxt;
                }
                m_hEvtListener = f_hEvtListener;
                // An invalid or unsupported language falls back to English so the field is never
                // left unset.
                if (true == CCommonUtilities.checkIfLanguageIsValid(f_hStrAppLanguage))
                {
                    this.m_hStrAppLanguage = f_hStrAppLanguage;
                    l_boDisposeStatus = true;
                }
                /*
                 * By default use English language.
                 */
                else
                {
                    m_hStrAppLanguage = SylaZo.CLanguages.ENGLISH_LANGUAGE;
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
        /// Shows the release note file (RTF by its .rtf extension, plain text otherwise). Returns
        /// false when the file is not there.
        /// </summary>
        /// <param name="f_hStrFilePath">Full path of the release note file</param>
        public bool showThisFileContents(String f_hStrFilePath)
        {
            if (false == System.IO.File.Exists(f_hStrFilePath))
            {
                return false;
            }
            m_hrichTextBoxFileContents.LoadFile(f_hStrFilePath, (0 == String.Compare(System.IO.Path.GetExtension(f_hStrFilePath), ".rtf", true)) ? RichTextBoxStreamType.RichText : RichTextBoxStreamType.PlainText);
            return true;
        }

        /// <summary>
        /// Cleanup of the form.
        /// </summary>
        private void destructor()
        {
            if (null != components)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Load the defaults for the widgets
        /// </summary>
        private void loadDefaults()
        {
        }

        /// <summary>
        /// Apt release notes will be closed here.
        /// </summary>
        /// <param name="f_hObjSender">Object Instance on Releasenotes closing</param>
        /// <param name="f_hFormClosedEvtArgs">Event argumenrs for this form</param>
        private void frmDisplayReleaseNote_FormClosed(object f_hObjSender, FormClosedEventArgs f_hFormClosedEvtArgs)
        {
            // The listener is told on every close path, including the Close button and the
            // window's own close box; a null listener throws here.
            m_hEvtListener.releaseNoteWndClosed();
        }

        /// <summary>
        /// Call on closing the release notes.
        /// </summary>
        /// <param name="f_hObjSender">Instance ob this form</param>
        /// <param name="f_hEvtArgs">Event arguments for this form</param>
        private void m_hbtnClose_Click(object f_hObjSender, EventArgs f_hEvtArgs)
        {
            this.Close();
        }

        private void frmDisplayReleaseNote_Load(object sender, EventArgs e)
        {
        }
    }
}
