#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using RalteRia;

#endregion

namespace BelmeTro
{
    /// <summary>
    ///This is a class of form display all updated headsets list successfully and failed.
    /// </summary>
    public class frmUpdatedHeadsetsList : Form
    {
        #region Data Members

        /*List box to display all successfully upgraded headsets*/
        private ListBox m_hlstBoxSuccessfulUpgraded;
        /*List box to display all failed upgraded headsets*/
        private ListBox m_hlstBoxFailedUpgraded;
        /*Label of list box to display all successfully upgraded headsets*/
        private Label m_hlabel1;
        /*Label of list box to display all failed upgraded headsets*/
        private Label m_hlabel2;
        /*Button to close this form*/
        private Button m_hbtnOk;
        /*Display warning label to check phone and restart capricorn after DFU failed*/
        private System.Windows.Forms.Label m_hWarningLbl1;
        /*Display warning label to check phone and restart capricorn after DFU failed*/
        private System.Windows.Forms.Label m_hWarningLbl2;
        /*Display warning label to check phone and restart capricorn after DFU failed*/
        private System.Windows.Forms.Label m_hWarningLbl3;
        /*Display warning label to check phone and restart capricorn after DFU failed*/
        private System.Windows.Forms.Label m_hWarningLbl4;
        /* Label 1 to display if capecorn DUF failed */
        private Label m_hlblMsgLine1;
        /* Label 2 to display if capecorn DUF failed */
        private Label m_hlblMsgLine2;
        /* Label 3 to display if capecorn DUF failed */
        private Label m_hlblMsgLine3;
        /*log manager object*/
        private CLogManager m_hLogManager = null;
        /** 
        ** m_hListener is used to communicate between updater control interface 
        ** and application. This is a listener using ITechnicalUpdateListener
        ** interface for updater.
        **/
        private ITechnicalUpdateListener m_hListener;
        /*Container of the form's components*/
        private System.ComponentModel.Container components;

        #endregion

        #region Private Functions

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="f_hEventListener">listener to parent</param>
        /// <param name="f_boDWOHeadsetUndocked">To check whether head set is detached when upgradation in progress</param>
        /// <param name="f_boConnexantFUFailed">To check whether connexant head set upgradation failed</param>
        public frmUpdatedHeadsetsList(Object f_hEventListener, bool f_boDWOHeadsetUndocked, bool f_boConnexantFUFailed)
        {
            // The failed list is declared null first so that any early exit leaves nothing half
            // filled in.
            List<string> f_hlstFailedupgrade;

            f_hlstFailedupgrade = null;
            Boolean f_boFuncSucceed = false;

            try
            {
                // The cast throws InvalidCastException when the listener does not implement
                // ITechnicalUpdateListener; the finally block then disposes the half-built form.
                m_hListener = (ITechnicalUpdateListener)f_hEventListener;
                InitializeComponent();

                //frmUpdatedHeadsetsList-02.
                if (false == f_boDWOHeadsetUndocked && false == f_boConnexantFUFailed)
                {
                    Size f_newSize = new Size(287, 258);
                    this.Size = f_newSize;

                    Point f_newLoc = new Point(185, 193);
                    this.m_hbtnOk.Location = f_newLoc;

                    m_hWarningLbl1.Visible = false;
                    m_hWarningLbl2.Visible = false;
                    m_hWarningLbl3.Visible = false;
                    m_hWarningLbl4.Visible = false;

                    m_hlblMsgLine1.Visible = false;
                    m_hlblMsgLine2.Visible = false;
                    m_hlblMsgLine3.Visible = false;
                }

                //frmUpdatedHeadsetsList-03.Do not capricorn DFU fail message.
                if (true == f_boConnexantFUFailed)
                {
                    m_hWarningLbl1.Visible = false;
                    m_hWarningLbl2.Visible = false;
                    m_hWarningLbl3.Visible = false;
                    m_hWarningLbl4.Visible = false;

                    Size f_newSize = new Size(287, 300);
                    this.Size = f_newSize;

                    Point f_newLoc = new Point(184, 246);
                    this.m_hbtnOk.Location = f_newLoc;
                }

                //Dative Dongle undocked notification message.
                if (true == f_boDWOHeadsetUndocked)
                {
                    m_hlblMsgLine1.Visible = false;
                    m_hlblMsgLine2.Visible = false;
                    m_hlblMsgLine3.Visible = false;
                }
                               
                // Both lists come from the listener; a null list makes the foreach throw, and the
                // form is then disposed in the finally block.
                f_hlstFailedupgrade = m_hListener.getListOfFailedUpgrade();

                foreach (String f_hStrFailedUpgradeHs in f_hlstFailedupgrade)
                {
                    m_hlstBoxFailedUpgraded.Items.Add(f_hStrFailedUpgradeHs);
                }



                List<string> f_hlstUpdatedHeadsets = m_hListener.getListOfSuccessfulUpgrade();

                foreach (String f_hStrUpdatedHs in f_hlstUpdatedHeadsets)
                {
                    m_hlstBoxSuccessfulUpgraded.Items.Add(f_hStrUpdatedHs);
                }
                // This is set only after every step has run, so the finally block disposes only a
                // form whose construction threw.
                f_boFuncSucceed = true;
            }
            finally
            {
                // Disposing here frees controls already created by InitializeComponent before the
                // exception leaves the constructor.
                if (false == f_boFuncSucceed)
                {
                    base.Dispose(true);
                }
            }
        }



        /// <summary>
        /// Releases the components of the form.
        /// </summary>
        private void releaseResources()
        {
            // Nothing is logged while m_hLogManager stays null, because writeToLog skips the call
            // in that case.
            writeToLog("frmUpdatedHeadsetsList::~frmUpdatedHeadsetsList()", "");
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Write log manager.
        /// </summary>
        /// <param name="f_hStrFuncnName">frunction name</param>
        /// <param name="f_hStrMessage">message</param>
        private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
        {
            string f_hStrLogMessage = null;

            // No log manager means no output; a null name or message is dropped as well, so
            // logging never throws on null input.
            if (null == m_hLogManager)
            {
                //Do Nothing
            }
            else if (null != f_hStrFuncnName && null != f_hStrMessage)
            {
                f_hStrLogMessage = "";
                f_hStrLogMessage = string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage);
                m_hLogManager.writeLog(LogTypes.FILE, f_hStrLogMessage);
            }
        }

        /// <summary>
        /// Button click to close form.
        /// </summary>
        /// <param name="f_hObjSender">The object which send the event</param>
        /// <param name="f_hEvtArgs">Event argument</param>
        private void m_hBtnOk_Click(object f_hObjSender, EventArgs f_hEvtArgs)
        {
            // This form only reports results, so closing it passes nothing back to the listener.
            Close();
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdatedHeadsetsList));
            this.m_hlstBoxSuccessfulUpgraded = new System.Windows.Forms.ListBox();
            this.m_hlstBoxFailedUpgraded = new System.Windows.Forms.ListBox();
            this.m_hlabel1 = new System.Windows.Forms.Label();
            this.m_hlabel2 = new System.Windows.Forms.Label();
            this.m_hbtnOk = new System.Windows.Forms.Button();
            this.m_hWarningLbl1 = new System.Windows.Forms.Label();
            this.m_hWarningLbl2 = new System.Windows.Forms.Label();
            this.m_hWarningLbl3 = new System.Windows.Forms.Label();
            this.m_hWarningLbl4 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine1 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine2 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_hlstBoxSuccessfulUpgraded
            // 
            resources.ApplyResources(this.m_hlstBoxSuccessfulUpgraded, "m_hlstBoxSuccessfulUpgraded");
            this.m_hlstBoxSuccessfulUpgraded.FormattingEnabled = true;
            this.m_hlstBoxSuccessfulUpgraded.Name = "m_hlstBoxSuccessfulUpgraded";
            this.m_hlstBoxSuccessfulUpgraded.SelectedIndexChanged += new System.EventHandler(this.m_hlstBoxSuccessfulUpgraded_SelectedIndexChanged);
            // 
            // m_hlstBoxFailedUpgraded
            // 
            resources.ApplyResources(this.m_hlstBoxFailedUpgraded, "m_hlstBoxFailedUpgraded");
            this.m_hlstBoxFailedUpgraded.FormattingEnabled = true;
            this.m_hlstBoxFailedUpgraded.Name = "m_hlstBoxFailedUpgraded";
            // 
            // m_hlabel1
            // 
            resources.ApplyResources(this.m_hlabel1, "m_hlabel1");
            this.m_hlabel1.Name = "m_hlabel1";
            this.m_hlabel1.Click += new System.EventHandler(this.label1_Click);
            // 
            // m_hlabel2
            // 
            resources.ApplyResources(this.m_hlabel2, "m_hlabel2");
            this.m_hlabel2.Name = "m_hlabel2";
            // 
            // m_hbtnOk
            // 
            resources.ApplyResources(this.m_hbtnOk, "m_hbtnOk");
            this.m_hbtnOk.Name = "m_hbtnOk";
            this.m_hbtnOk.UseVisualStyleBackColor = true;
            this.m_hbtnOk.Click += new System.EventHandler(this.m_hBtnOk_Click);
            // 
            // m_hWarningLbl1
            // 
            resources.ApplyResources(this.m_hWarningLbl1, "m_hWarningLbl1");
            this.m_hWarningLbl1.ForeColor = System.Drawing.Color.Red;
            this.m_hWarningLbl1.Name = "m_hWarningLbl1";
            // 
            // m_hWarningLbl2
            // 
            resources.ApplyResources(this.m_hWarningLbl2, "m_hWarningLbl2");
            this.m_hWarningLbl2.ForeColor = System.Drawing.Color.Red;
            this.m_hWarningLbl2.Name = "m_hWarningLbl2";
            // 
            // m_hWarningLbl3
            // 
            resources.ApplyResources(this.m_hWarningLbl3, "m_hWarningLbl3");
            this.m_hWarningLbl3.ForeColor = System.Drawing.Color.Red;
            this.m_hWarningLbl3.Name = "m_hWarningLbl3";
            // 
            // m_hWarningLbl4
            // 
            this.m_hWarningLbl4.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.m_hWarningLbl4, "m_hWarningLbl4");
            this.m_hWarningLbl4.Name = "m_hWarningLbl4";
            // 
            // m_hlblMsgLine1
            // 
            resources.ApplyResources(this.m_hlblMsgLine1, "m_hlblMsgLine1");
            this.m_hlblMsgLine1.ForeColor = System.Drawing.Color.Red;
            this.m_hlblMsgLine1.Name = "m_hlblMsgLine1";
            // 
            // m_hlblMsgLine2
            // 
            resources.ApplyResources(this.m_hlblMsgLine2, "m_hlblMsgLine2");
            this.m_hlblMsgLine2.ForeColor = System.Drawing.Color.Red;
            this.m_hlblMsgLine2.Name = "m_hlblMsgLine2";
            // 
            // m_hlblMsgLine3
            // 
            resources.ApplyResources(this.m_hlblMsgLine3, "m_hlblMsgLine3");
            this.m_hlblMsgLine3.ForeColor = System.Drawing.Color.Red;
            this.m_hlblMsgLine3.Name = "m_hlblMsgLine3";
            // 
            // frmUpdatedHeadsetsList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hlblMsgLine3);
            this.Controls.Add(this.m_hlblMsgLine2);
            this.Controls.Add(this.m_hlblMsgLine1);
            this.Controls.Add(this.m_hWarningLbl4);
            this.Controls.Add(this.m_hWarningLbl3);
            this.Controls.Add(this.m_hWarningLbl2);
            this.Controls.Add(this.m_hWarningLbl1);
            this.Controls.Add(this.m_hbtnOk);
            this.Controls.Add(this.m_hlabel2);
            this.Controls.Add(this.m_hlabel1);
            this.Controls.Add(this.m_hlstBoxFailedUpgraded);
            this.Controls.Add(this.m_hlstBoxSuccessfulUpgraded);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpdatedHeadsetsList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmUpdatedHeadsetsList_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion


        private void m_hlstBoxSuccessfulUpgraded_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void frmUpdatedHeadsetsList_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A true argument releases components and then always runs the base disposal, even if
        /// releasing throws; a false argument goes straight to the base class.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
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

    }
}
