using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace BelmeTro
{
    /// <summary>
    /// Dialog that shows the headsets that updated and those that failed. It sizes itself and picks
    /// its warning text from the undock flag and the chip-update-failed flag.
    /// </summary>
    public class frmUpdateStausOfHS : Form
    {
        #region Private Fields
        //
        // List of Successful Upgrade Devices
        //
        private List<string> m_hlstSuccessfulDevices = null;
        //
        // List of UnSuccessful Upgrade Devices
        //
        private List<string> m_hlstFailedDevices = null;
        //
        // List of Sucessful DevComponentInHSList
        //
        private List<frmDevComponentInHSList> m_hlstSuccessfulDevCompList = null;
        //
        // List of UnSucessful DevComponentInHSList
        //
        private List<frmDevComponentInHSList> m_hlstFailedDevCompList = null;
        //
        // Upgrade listener notified when an event has to be sent
        //
        private ITechnicalUpdateListener m_hListener = null;
        //
        // Current/selected language
        //
        private string m_hStrCurrentLanguage = null;
        //
        // Form controls
        //
        private System.Windows.Forms.Button m_hbtnOK;
        private System.Windows.Forms.GroupBox m_hgrpBoxSuccessfulUpgrade;
        private System.Windows.Forms.Label m_hlblSuccessfulDevices;
        private System.Windows.Forms.Label m_hlblUnsuccessfulUpgrades;
        private System.Windows.Forms.GroupBox m_hgrpBoxUnsuccessfulUpgrade;
        private System.Windows.Forms.ScrollableControl m_hscrollCtrlSuccessfulUpgrades;
        private System.Windows.Forms.Label m_hlblMsgLine1;
        private System.Windows.Forms.Label m_hlblMsgLine2;
        private System.Windows.Forms.Label m_hlblMsgLine3;
        private System.Windows.Forms.Label m_hWarningLbl1;
        private System.Windows.Forms.Label m_hWarningLbl2;
        private System.Windows.Forms.Label m_hWarningLbl3;
        private System.Windows.Forms.Label m_hWarningLbl4;
        private System.Windows.Forms.ScrollableControl m_hscrollCtrlUnsuccessfulUpgrades;
        //
        // Required designer variable
        //
        private System.ComponentModel.Container components = null;
        #endregion //private fields
        #region Public Constructor
        /// <summary>
        /// Summary for frmUpdateStausOfHS Constructor
        /// Public Constructor
        /// </summary>
        /// <param name="f_hEventListener"></param>
        /// <param name="f_boDWOHeadsetUndocked"></param>
        public frmUpdateStausOfHS(object f_hEventListener, [MarshalAs(UnmanagedType.U1)] bool f_boDWOHeadsetUndocked, [MarshalAs(UnmanagedType.U1)] bool f_boConnexantFUFailed, string f_hStrCurrentLanguage)
        {
            // On any failure the form is disposed and the exception rethrown, so a caller never
            // holds a half-built dialog.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                //
                // get the listner into the local variable
                //
                m_hListener = (ITechnicalUpdateListener)f_hEventListener;
                //
                // the language variable has to initilized first
                //
                m_hStrCurrentLanguage = f_hStrCurrentLanguage;
                makeSettingsForLanguage();
                // 
                // Check the check conditions, if DWO headset is undocked,
                // change the variables of the message labels accordingly
                //
                if (false == f_boDWOHeadsetUndocked && false == f_boConnexantFUFailed)
                {
                    this.Size = new System.Drawing.Size(333, 380);
                    this.m_hbtnOK.Location = new System.Drawing.Point(208, 310);
                    this.m_hWarningLbl1.Visible = false;
                    this.m_hWarningLbl2.Visible = false;
                    this.m_hWarningLbl3.Visible = false;
                    this.m_hWarningLbl4.Visible = false;
                    this.m_hlblMsgLine1.Visible = false;
                    this.m_hlblMsgLine2.Visible = false;
                    this.m_hlblMsgLine3.Visible = false;
                }
                // A chip update failure keeps the message lines, hides the four warning labels,
                // and uses the taller 333x437 layout.
                if (f_boConnexantFUFailed)
                {
                    this.m_hWarningLbl1.Visible = false;
                    this.m_hWarningLbl2.Visible = false;
                    this.m_hWarningLbl3.Visible = false;
                    this.m_hWarningLbl4.Visible = false;
                    this.Size = new System.Drawing.Size(333, 437);
                    this.m_hbtnOK.Location = new System.Drawing.Point(208, 367);
                }
                // Undock keeps the warning labels and hides the message lines. When both flags are
                // set, this block runs after the one above, so both label sets end up hidden in
                // the tall layout.
                if (f_boDWOHeadsetUndocked)
                {
                    this.m_hlblMsgLine1.Visible = false;
                    this.m_hlblMsgLine2.Visible = false;
                    this.m_hlblMsgLine3.Visible = false;
                    this.Size = new System.Drawing.Size(333, 437);
                    this.m_hbtnOK.Location = new System.Drawing.Point(208, 367);

                }
                //
                // declare and intialize the list
                //
                m_hlstSuccessfulDevices = new List<string>();
                m_hlstSuccessfulDevices.Clear();
                //
                // intilize the m_hlstDevCompList
                //
                m_hlstSuccessfulDevCompList = new List<frmDevComponentInHSList>();
                m_hlstSuccessfulDevCompList.Clear();
                //
                // assign the device list Object
                //
                m_hlstSuccessfulDevices = m_hListener.getListOfSuccessfulUpgrade();
                //
                // declare and intialize the list
                //
                m_hlstFailedDevices = new List<string>();
                m_hlstFailedDevices.Clear();
                //
                // intilize the m_hlstDevCompList
                //
                m_hlstFailedDevCompList = new List<frmDevComponentInHSList>();
                m_hlstFailedDevCompList.Clear();
                //
                // assign the device list Object
                //
                m_hlstFailedDevices = m_hListener.getListOfFailedUpgrade();

                // The Count check skips an empty list; a list that holds only null or empty
                // names adds no rows, so index 0 is read only when a row exists.
                if (m_hlstSuccessfulDevices.Count > 0)
                {

                    foreach (string lstring in m_hlstSuccessfulDevices)
                    {
                        if (!string.IsNullOrEmpty(lstring))
                        {
                            //
                            // add in the device component list
                            //
                            frmDevComponentInHSList lDevComponentInHSList =
                                                    new frmDevComponentInHSList(f_hEventListener, lstring);
                            // The rows are children of the scroll control, so base disposal frees
                            // them.
                            this.m_hscrollCtrlSuccessfulUpgrades.Controls.Add(lDevComponentInHSList);
                            m_hlstSuccessfulDevCompList.Add(lDevComponentInHSList);
                        }//if(!string.IsNullOrEmpty(lstring))
                    }//foreach(string lstring in m_hlstSuccessfulDevices)
                    // Same stacking as the failed list: with heights 30, 30 and 30, the rows move
                    // down by 0, 30 and 60.
                    int controlHeight = 0;
                    if (m_hlstSuccessfulDevCompList.Count > 0)
                    {
                        controlHeight = m_hlstSuccessfulDevCompList[0].Height;
                    }
                    foreach (frmDevComponentInHSList control in m_hlstSuccessfulDevCompList)
                    {
                        if (control != m_hlstSuccessfulDevCompList[0])
                        {
                            control.Top = control.Top + controlHeight;
                            controlHeight = controlHeight + control.Height;
                        }
                    }
                }//if (m_hlstSuccessfulDevices.Count > 0)
                //
                // code to add the dynamic labes list
                //
                if (m_hlstFailedDevices.Count > 0)
                {
                    // Failed headsets are built into their own scroll control with the same row
                    // type as the successful ones.
                    foreach (string lstring in m_hlstFailedDevices)
                    {
                        if (!string.IsNullOrEmpty(lstring))
                        {
                            //
                            // add in the device component list
                            //
                            frmDevComponentInHSList lDevComponentInHSList =
                                                    new frmDevComponentInHSList(f_hEventListener, lstring);
                            this.m_hscrollCtrlUnsuccessfulUpgrades.Controls.Add(lDevComponentInHSList);
                            m_hlstFailedDevCompList.Add(lDevComponentInHSList);
                        }//if(!string.IsNullOrEmpty(lstring))
                    }//foreach(string lstring in m_hlstFailedDevices)

                    // Offsets start again from 0 for this panel. Each panel has its own scroll
                    // control, so its rows are stacked separately.
                    int controlHeight = 0;
                    if (m_hlstFailedDevCompList.Count > 0)
                    {
                        controlHeight = m_hlstFailedDevCompList[0].Height;
                    }

                    foreach (frmDevComponentInHSList control in m_hlstFailedDevCompList)
                    {
                        // Compares by reference, so only the first row object is skipped.
                        if (control != m_hlstFailedDevCompList[0])
                        {
                            control.Top = control.Top + controlHeight;
                            controlHeight = controlHeight + control.Height;
                        }
                    }
                }//if (m_hlstFailedDevices.Count > 0)
            }
            catch
            {
                //
                // Dispose
                //
                base.Dispose(true);
                throw;
            }
        }//end of frmUpdateStausOfHS Contructor 
        #endregion
        #region Protected/Public Methods
        //
        // Cleans up any resources being used.
        //
        private void __CleanUp()
        {
            /*
            *  Clean up the components
            */
            if (null != components)
            {
                //
                // dispose all the components
                //
                components.Dispose();

            }
            /*
            * release the successful device  List from memory
            */
            if (null != m_hlstSuccessfulDevices)
            {
                //
                // clear the device list
                //
                m_hlstSuccessfulDevices.Clear();
                //
                // cast the list to IDisposable
                //
                IDisposable lHlstDevs = m_hlstSuccessfulDevices as IDisposable;
                if (null != lHlstDevs)
                {
                    //
                    // call the dispose
                    //
                    lHlstDevs.Dispose();

                }
                //
                // clean it by assigning to null
                //
                m_hlstSuccessfulDevices = null;
            }
            /*
            * release the unsuccessful device  List from memory
            */
            if (null != m_hlstFailedDevices)
            {
                //
                // clear the device list
                //
                m_hlstFailedDevices.Clear();
                //
                // cast the list to IDisposable
                //
                IDisposable lHlstDevs = m_hlstFailedDevices as IDisposable;
                if (null != lHlstDevs)
                {
                    //
                    // call the dispose
                    //
                    lHlstDevs.Dispose();

                }
                //
                // clean it by assigning to null
                //
                m_hlstFailedDevices = null;
            }
            /*
            * Release the failed device component list from the memory
            */
            if (null != m_hlstFailedDevCompList)
            {
                //
                // clear the device list
                //
                m_hlstFailedDevCompList.Clear();
                //
                // cast the list to IDisposable
                //
                IDisposable lHlstDevCompHSListDevs = m_hlstFailedDevCompList as IDisposable;
                if (null != lHlstDevCompHSListDevs)
                {
                    //
                    // call the dispose
                    //
                    lHlstDevCompHSListDevs.Dispose();

                }
                //
                // clean it by assigning to null
                //
                m_hlstFailedDevCompList = null;

            }
            /*
            * Release the sucessful device component list from the memory
            */
            if (null != m_hlstSuccessfulDevCompList)
            {
                //
                // clear the device list
                //
                m_hlstSuccessfulDevCompList.Clear();
                //
                // cast the list to IDisposable
                //
                IDisposable lHlstDevCompHSListDevs = m_hlstSuccessfulDevCompList as IDisposable;
                if (null != lHlstDevCompHSListDevs)
                {
                    //
                    // call the dispose
                    //
                    lHlstDevCompHSListDevs.Dispose();

                }
                //
                // clean it by assigning to null
                //
                m_hlstSuccessfulDevCompList = null;

            }//if (null != m_hlstSuccessfulDevCompList)
        }//end of __CleanUp()
        #endregion
        #region Public Event Methods
        //
        // This method handles the m_hbtnOK_Click 
        //
        // Input:
        //  f_hObjOwner - Object
        //  f_hEvtArgs - EventArgs
        //
        // Output: No Return Value
        //
        private void m_hbtnOK_Click(Object f_hObjOwner, EventArgs f_hEvtArgs)
        {
            // Closing sends nothing to the listener; this dialog only reports results.
            this.Close();
        }
        #endregion

        #region Private Methods
        //
        // This method gets the Form String literals
        //  by default it returns the literal id
        //  if read fails
        //
        // Input: f_hStrLiteralId
        //
        // Output: Language specific literals
        //
        private string getFrmStringLiteral(string f_hStrLiteralId)
        {
            string lhStrLiteral = null;
            CultureInfo lhCultureInfo = null;
            ComponentResourceManager lhResourceManager = null;
            lhCultureInfo = null;
            lhStrLiteral = null;

            //
            // get the resources of this form
            //
            lhResourceManager = new ComponentResourceManager(typeof(BelmeTro.frmUpdateStausOfHS));

            //
            // for cultre info from the current language selected
            //
            lhCultureInfo = new System.Globalization.CultureInfo(this.m_hStrCurrentLanguage);
            // Changes the calling thread's UI culture and leaves it changed after this call. An
            // unknown culture name throws here.
            System.Threading.Thread.CurrentThread.CurrentUICulture = lhCultureInfo;

            //
            // get the literal as per the literal sent
            //
            lhStrLiteral = lhResourceManager.GetString(f_hStrLiteralId);

            // A missing or empty resource falls back to the key, so the label shows the key
            // instead of nothing.
            if (null == lhStrLiteral || 0 >= lhStrLiteral.Length)
            {
                //
                // for blank or null return "f_hStrLiteralId"
                //
                lhStrLiteral = f_hStrLiteralId;
            }//if (null == lhStrLiteral || 0 >= lhStrLiteral.Length)
            //
            // return the string
            //
            return lhStrLiteral;

        }//end of getFrmStringLiteral(string f_hStrLiteralId)
        //
        // This method makes settings for the language selected
        // default is English
        //
        // Input: None
        //
        // Output: No Return value
        //
        private void makeSettingsForLanguage()
        {
            this.m_hlblSuccessfulDevices.Text = getFrmStringLiteral("m_hlblSuccessfulDevices.Text");
            this.m_hgrpBoxSuccessfulUpgrade.Text = getFrmStringLiteral("m_hgrpBoxSuccessfulUpgrade.Text");
            this.m_hlblUnsuccessfulUpgrades.Text = getFrmStringLiteral("m_hlblUnsuccessfulUpgrades.Text");
            this.m_hgrpBoxUnsuccessfulUpgrade.Text = getFrmStringLiteral("m_hgrpBoxUnsuccessfulUpgrade.Text");

            // The message lines and warning labels get text whether or not they are visible; the
            // constructor alone decides which set is shown.
            this.m_hlblMsgLine1.Text = getFrmStringLiteral("m_hlblMsgLine1.Text");
            this.m_hlblMsgLine2.Text = getFrmStringLiteral("m_hlblMsgLine2.Text");
            this.m_hlblMsgLine3.Text = getFrmStringLiteral("m_hlblMsgLine3.Text");
            this.m_hWarningLbl1.Text = getFrmStringLiteral("m_hWarningLbl1.Text");
            this.m_hWarningLbl2.Text = getFrmStringLiteral("m_hWarningLbl2.Text");
            this.m_hWarningLbl3.Text = getFrmStringLiteral("m_hWarningLbl3.Text");
            this.m_hWarningLbl4.Text = getFrmStringLiteral("m_hWarningLbl4.Text");
            this.m_hbtnOK.Text = getFrmStringLiteral("m_hbtnOK.Text");
        }//end of makeSettingsForLanguage()
        #endregion

        #region Windows Generated code
        //
        // This method is required for Designer support. Do not make any
        // modification using the Code Editor. Use the Form Editor.
        //
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdateStausOfHS));
            this.m_hbtnOK = new System.Windows.Forms.Button();
            this.m_hgrpBoxSuccessfulUpgrade = new System.Windows.Forms.GroupBox();
            this.m_hscrollCtrlSuccessfulUpgrades = new System.Windows.Forms.ScrollableControl();
            this.m_hlblSuccessfulDevices = new System.Windows.Forms.Label();
            this.m_hlblUnsuccessfulUpgrades = new System.Windows.Forms.Label();
            this.m_hgrpBoxUnsuccessfulUpgrade = new System.Windows.Forms.GroupBox();
            this.m_hscrollCtrlUnsuccessfulUpgrades = new System.Windows.Forms.ScrollableControl();
            this.m_hlblMsgLine1 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine2 = new System.Windows.Forms.Label();
            this.m_hlblMsgLine3 = new System.Windows.Forms.Label();
            this.m_hWarningLbl1 = new System.Windows.Forms.Label();
            this.m_hWarningLbl2 = new System.Windows.Forms.Label();
            this.m_hWarningLbl3 = new System.Windows.Forms.Label();
            this.m_hWarningLbl4 = new System.Windows.Forms.Label();
            this.m_hgrpBoxSuccessfulUpgrade.SuspendLayout();
            this.m_hgrpBoxUnsuccessfulUpgrade.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hbtnOK
            // 
            resources.ApplyResources(this.m_hbtnOK, "m_hbtnOK");
            this.m_hbtnOK.Name = "m_hbtnOK";
            this.m_hbtnOK.UseVisualStyleBackColor = true;
            this.m_hbtnOK.Click += new System.EventHandler(this.m_hbtnOK_Click);
            // 
            // m_hgrpBoxSuccessfulUpgrade
            // 
            this.m_hgrpBoxSuccessfulUpgrade.Controls.Add(this.m_hscrollCtrlSuccessfulUpgrades);
            resources.ApplyResources(this.m_hgrpBoxSuccessfulUpgrade, "m_hgrpBoxSuccessfulUpgrade");
            this.m_hgrpBoxSuccessfulUpgrade.Name = "m_hgrpBoxSuccessfulUpgrade";
            this.m_hgrpBoxSuccessfulUpgrade.TabStop = false;
            // 
            // m_hscrollCtrlSuccessfulUpgrades
            // 
            resources.ApplyResources(this.m_hscrollCtrlSuccessfulUpgrades, "m_hscrollCtrlSuccessfulUpgrades");
            this.m_hscrollCtrlSuccessfulUpgrades.BackColor = System.Drawing.SystemColors.Control;
            this.m_hscrollCtrlSuccessfulUpgrades.Name = "m_hscrollCtrlSuccessfulUpgrades";
            // 
            // m_hlblSuccessfulDevices
            // 
            resources.ApplyResources(this.m_hlblSuccessfulDevices, "m_hlblSuccessfulDevices");
            this.m_hlblSuccessfulDevices.Name = "m_hlblSuccessfulDevices";
            // 
            // m_hlblUnsuccessfulUpgrades
            // 
            resources.ApplyResources(this.m_hlblUnsuccessfulUpgrades, "m_hlblUnsuccessfulUpgrades");
            this.m_hlblUnsuccessfulUpgrades.Name = "m_hlblUnsuccessfulUpgrades";
            // 
            // m_hgrpBoxUnsuccessfulUpgrade
            // 
            this.m_hgrpBoxUnsuccessfulUpgrade.Controls.Add(this.m_hscrollCtrlUnsuccessfulUpgrades);
            resources.ApplyResources(this.m_hgrpBoxUnsuccessfulUpgrade, "m_hgrpBoxUnsuccessfulUpgrade");
            this.m_hgrpBoxUnsuccessfulUpgrade.Name = "m_hgrpBoxUnsuccessfulUpgrade";
            this.m_hgrpBoxUnsuccessfulUpgrade.TabStop = false;
            // 
            // m_hscrollCtrlUnsuccessfulUpgrades
            // 
            resources.ApplyResources(this.m_hscrollCtrlUnsuccessfulUpgrades, "m_hscrollCtrlUnsuccessfulUpgrades");
            this.m_hscrollCtrlUnsuccessfulUpgrades.BackColor = System.Drawing.SystemColors.Control;
            this.m_hscrollCtrlUnsuccessfulUpgrades.Name = "m_hscrollCtrlUnsuccessfulUpgrades";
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
            this.m_hlblMsgLine3.Click += new System.EventHandler(this.m_hlblMsgLine3_Click);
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
            resources.ApplyResources(this.m_hWarningLbl4, "m_hWarningLbl4");
            this.m_hWarningLbl4.ForeColor = System.Drawing.Color.Red;
            this.m_hWarningLbl4.Name = "m_hWarningLbl4";
            // 
            // frmUpdateStausOfHS
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_hWarningLbl4);
            this.Controls.Add(this.m_hlblMsgLine3);
            this.Controls.Add(this.m_hlblMsgLine2);
            this.Controls.Add(this.m_hlblMsgLine1);
            this.Controls.Add(this.m_hgrpBoxUnsuccessfulUpgrade);
            this.Controls.Add(this.m_hlblUnsuccessfulUpgrades);
            this.Controls.Add(this.m_hlblSuccessfulDevices);
            this.Controls.Add(this.m_hgrpBoxSuccessfulUpgrade);
            this.Controls.Add(this.m_hbtnOK);
            this.Controls.Add(this.m_hWarningLbl1);
            this.Controls.Add(this.m_hWarningLbl2);
            this.Controls.Add(this.m_hWarningLbl3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpdateStausOfHS";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.m_hgrpBoxSuccessfulUpgrade.ResumeLayout(false);
            this.m_hgrpBoxUnsuccessfulUpgrade.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }//end of   InitializeComponent() 

        private void m_hlblMsgLine3_Click(object sender, EventArgs e)
        {

        }
        #endregion

        #region Dispose

        /// <summary>
        /// Lets corrupted-state exceptions reach the finally below, so base disposal still runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Drops the name lists and row lists first. The row controls themselves are
                    // disposed by base.Dispose as children of the scroll controls.
                    __CleanUp();
                    /*
                    *  This has to be called last as this 
                    *  has to clean up all the other components
                    *  which use the container resources
                    */
                }
                finally
                {
                    // Runs even if cleanup throws, so the window and child controls are always
                    // released.
                    base.Dispose(true);
                }

            }
            else
            {
                // On the finalizer path, managed fields are left alone.
                base.Dispose(false);
            }
        }//end of Dispose()
        #endregion
    }//end of class frmUpdateStausOfHS : Form
}//end of namespace BelmeTro
