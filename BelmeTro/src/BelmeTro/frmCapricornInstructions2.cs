/*
 * Shows an instruction dialog with three text labels, a picture of a headset's instructions and
 * Ok, Cancel and Back buttons, and reports which button closed it through an
 * ITechnicalUpdateListener passed to the constructor. The constructor enables Ok only when the
 * listener reports a Bluetooth headset connected over USB. The caller can then fill the picture
 * with loadBluetoothInstructionImage and relabel controls with makeSettingsForLanguage, which
 * reads strings from this form's resources under the language given at construction. Each button
 * sets its own flag on the listener before closing, and Cancel closes only when the listener's
 * warning prompt returns true. Errors go through writeToLog, which does nothing while no log
 * manager is set.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using RalteRia;

namespace BelmeTro
{
    /// <summary>
    /// Summary description for frmCapricornInstructions2.
    /// </summary>
    public class frmCapricornInstructions2 : System.Windows.Forms.Form
    {
        //Control Declarations
        private System.Windows.Forms.Label m_hlabel1;
        private System.Windows.Forms.Label m_hlabel2;
        private System.Windows.Forms.Label m_hlabel3;
        private System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.Button m_hbtnOk;
        private System.Windows.Forms.Button m_hbtnCancel;
        private System.Windows.Forms.Button m_hbtnBack;
        private System.ComponentModel.Container components = null;

        private CLogManager m_hLogManager;
        /// <summary>
        /// Set by the constructor; every button handler and the Ok-enable check call through it, so
        /// it must be non-null before the form is used.
        /// </summary>
        public ITechnicalUpdateListener m_hListener = null;
        public string m_hStrCurrentLanguage;

        /// <summary>
        /// constructor
        /// </summary>
        public frmCapricornInstructions2(object f_hEventListener, string f_hStrCurrentLanguage)
        {
            // The direct cast throws InvalidCastException if the object doesn't implement
            // ITechnicalUpdateListener, and a null object gives a null listener that fails at the
            // headset check below.
            m_hListener = (ITechnicalUpdateListener)f_hEventListener;
            // Kept for getFrmStringLiteral, which builds a CultureInfo from it on every call; a
            // null value makes that constructor throw ArgumentNullException.
            m_hStrCurrentLanguage = f_hStrCurrentLanguage;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            /** Check Bluetooth headset is connected ? - Defect Fix #2412 */
            if (m_hListener.isBluetoothHeadsetConnectedOverUSB() == true)
            {
                // InitializeComponent must run first so the button exists; when no headset is
                // reported, Enabled stays whatever the resources applied.
                m_hbtnOk.Enabled = true;

            }
            /*** Defect Fix #2412 : Ends */
        }

        /// <summary>
        /// Called from Dispose(true), which runs base.Dispose afterwards even if this logging or
        /// component disposal throws.
        /// </summary>
        private void releaseResources()
        {
            writeToLog("frmCapricornInstructions::~frmCapricornInstructions()", "");
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Writes the log.
        /// </summary>
        /// <param name="f_hStrFuncnName">Name of the f STR funcn.</param>
        /// <param name="f_hStrMessage">The f_H STR message.</param>
        private void writeToLog(String f_hStrFuncnName, String f_hStrMessage)
        {
            string hStrWriteln = null;

            // The do/while(false) is a block that break can leave early; the body runs exactly
            // once.
            do
            {
                if (null == m_hLogManager)
                {
                    break;
                }

                // A null name or message skips logging; an empty string still logs, e.g. ("f", "")
                // writes "f: ".
                if (null == f_hStrFuncnName || null == f_hStrMessage)
                {
                    break;
                }

                hStrWriteln = "";

                hStrWriteln = String.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);

                // Every message goes out at error level, whatever its content.
                m_hLogManager.writeLog(LogTypes.LOG_ERROR, hStrWriteln);

            } while (false);
        }

        //Ok Button Click Event
        private void m_hbtnOk_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            // The button's DialogResult is OK, so a ShowDialog caller also gets DialogResult.OK in
            // addition to this flag.
            m_hListener.setVariableOfOkBtn(true);
            this.Close();
        }

        //Cancel Button Click Event
        private void m_hbtnCancel_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            /* To close Technical update screen while pressing "No" button in warning message of channel back button can be done by passing true to showWarningMessageForCapricorn() of previous page */
            if (true == m_hListener.showWarningMessageForCapricorn())
            { 
                // When the warning returns false, neither the flag nor Close runs and the dialog
                // stays open.
                m_hListener.setCancelbtnVariable(true);
                this.Close();
            }
        }

        //Back Button Click Event
        private void m_hbtnBack_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            // Back closes without any prompt, unlike Cancel.
            m_hListener.setBackbtnVariable(true);
            this.Close();
        }

        //To Load the headset images in the Instruction Image window
        public void loadBluetoothInstructionImage(string f_hStrHSName)
        {
            do
            {
                //Buffer to store the Image path
                string hStrPathofInstructionImage = "";
                // A null or empty name logs and leaves the current picture untouched.
                if (String.IsNullOrEmpty(f_hStrHSName))
                {
                    writeToLog("BelmeTro::frmCapricornInstructions2::loadBluetoothInstructionImage", "Name of Headset is NULL");
                    break;
                }
                // The path comes back through the ref argument, which starts empty; an empty
                // string left after the call is treated as failure below.
                CCommonUtilities.getPathOfInstructionImage(f_hStrHSName, ref hStrPathofInstructionImage);

                if (String.IsNullOrEmpty(hStrPathofInstructionImage))
                {
                    writeToLog("BelmeTro::frmCapricornInstructions2::loadBluetoothInstructionImage", "Path of instruction image is NULL");
                    break;
                }
                try
                {
                    if (pictureBox1.Image != null)
                    {
                        // The old image is disposed to release its memory and, for FromFile
                        // images, the file lock; because this happens before loading, a failing
                        // FromFile leaves the box empty rather than showing the previous image.
                        pictureBox1.Image.Dispose();
                        pictureBox1.Image = null;
                    }
                    pictureBox1.Image = System.Drawing.Image.FromFile(hStrPathofInstructionImage);
                }

                catch (Exception hException)
                {
                    // Errors from disposing or loading, such as a missing or unreadable file, are
                    // logged and swallowed; the method has no return value to signal failure.
                    writeToLog("BelmeTro::frmCapricornInstructions2::loadBluetoothInstructionImage", "Exception : " + hException.Message);
                    break;
                }
            } while (false);
        }

        /********************** Multi language Changes - APPSW-00771 BEGIN ***************************/

        /// <summary>
        /// Get The LiteralStrings from the resource based on current Language
        /// </summary>
        /// <param name="f_hStrLiteralId"></param>
        /// <returns></returns>
        public string getFrmStringLiteral(string f_hStrLiteralId)
        {
            String hStrLiteralFrmResource = null;
            CultureInfo hCulInfo = null; ;
            System.Resources.ResourceManager hResMgr = null;
            hStrLiteralFrmResource = null;
            // A new resource manager is built on every call; it reads the same resources
            // InitializeComponent applies, keyed as control name plus property, e.g.
            // "m_hlabel1.Text".
            hResMgr = new System.ComponentModel.ComponentResourceManager(typeof(frmCapricornInstructions2));
            hCulInfo = new System.Globalization.CultureInfo(m_hStrCurrentLanguage);
            // Side effect: the calling thread's UI culture stays changed after the method returns,
            // which affects later resource lookups on that thread.
            System.Threading.Thread.CurrentThread.CurrentUICulture = hCulInfo;
            hStrLiteralFrmResource = hResMgr.GetString(f_hStrLiteralId);
            // Missing or empty resources fall back to the key itself, so a missing "m_hbtnOk.Text"
            // puts that literal text on the button instead of throwing.
            if (null == hStrLiteralFrmResource || 0 >= hStrLiteralFrmResource.Length)
            {
                hStrLiteralFrmResource = f_hStrLiteralId;
            }
            return hStrLiteralFrmResource;
        }

        /// <summary>
        /// make the settings for the Controls based on selected language
        /// </summary>
        public void makeSettingsForLanguage()
        {


            // Must run after the constructor, since the controls exist only once
            // InitializeComponent has run; each call below rebuilds the resource manager and
            // culture.
            m_hlabel1.Text = getFrmStringLiteral("m_hlabel1.Text");
            m_hlabel2.Text = getFrmStringLiteral("m_hlabel2.Text");
            m_hlabel3.Text = getFrmStringLiteral("m_hlabel3.Text");
            m_hbtnBack.Text = getFrmStringLiteral("m_hbtnBack.Text");
            m_hbtnCancel.Text = getFrmStringLiteral("m_hbtnCancel.Text");
            m_hbtnOk.Text = getFrmStringLiteral("m_hbtnOk.Text");

        }
        /********************** Multi language Changes - APPSW-00771 END ***************************/

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCapricornInstructions2));
            this.m_hlabel1 = new System.Windows.Forms.Label();
            this.m_hlabel2 = new System.Windows.Forms.Label();
            this.m_hlabel3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_hbtnCancel = new System.Windows.Forms.Button();
            this.m_hbtnOk = new System.Windows.Forms.Button();
            this.m_hbtnBack = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_hlabel1
            // 
            resources.ApplyResources(this.m_hlabel1, "m_hlabel1");
            this.m_hlabel1.Name = "m_hlabel1";
            this.m_hlabel1.Click += new System.EventHandler(this.m_hlabel1_Click);
            // 
            // m_hlabel2
            // 
            resources.ApplyResources(this.m_hlabel2, "m_hlabel2");
            this.m_hlabel2.Name = "m_hlabel2";
            this.m_hlabel2.Click += new System.EventHandler(this.m_hlabel2_Click);
            // 
            // m_hlabel3
            // 
            resources.ApplyResources(this.m_hlabel3, "m_hlabel3");
            this.m_hlabel3.Name = "m_hlabel3";
            this.m_hlabel3.Click += new System.EventHandler(this.m_hlabel3_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // m_hbtnCancel
            // 
            resources.ApplyResources(this.m_hbtnCancel, "m_hbtnCancel");
            this.m_hbtnCancel.Name = "m_hbtnCancel";
            this.m_hbtnCancel.UseVisualStyleBackColor = true;
            this.m_hbtnCancel.Click += new System.EventHandler(this.m_hbtnCancel_Click);
            // 
            // m_hbtnOk
            // 
            this.m_hbtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_hbtnOk, "m_hbtnOk");
            this.m_hbtnOk.Name = "m_hbtnOk";
            this.m_hbtnOk.UseVisualStyleBackColor = true;
            this.m_hbtnOk.Click += new System.EventHandler(this.m_hbtnOk_Click);
            // 
            // m_hbtnBack
            // 
            resources.ApplyResources(this.m_hbtnBack, "m_hbtnBack");
            this.m_hbtnBack.Name = "m_hbtnBack";
            this.m_hbtnBack.UseVisualStyleBackColor = true;
            this.m_hbtnBack.Click += new System.EventHandler(this.m_hbtnBack_Click);
            // 
            // frmCapricornInstructions2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hbtnBack);
            this.Controls.Add(this.m_hbtnOk);
            this.Controls.Add(this.m_hbtnCancel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_hlabel3);
            this.Controls.Add(this.m_hlabel2);
            this.Controls.Add(this.m_hlabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCapricornInstructions2";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Subscribed in InitializeComponent; removing one of these handlers also requires removing
        /// its subscription there or the form won't compile.
        /// </summary>
        private void m_hlabel1_Click(object sender, EventArgs e)
        {

        }

        private void m_hlabel2_Click(object sender, EventArgs e)
        {

        }

        private void m_hlabel3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
        {
            // base.Dispose runs in finally so the form's handle and child controls are released
            // even if releaseResources throws; finalizer calls skip releaseResources.
            if (disposing)
            {
                try
                {
                    releaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }
    }
}
