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
    /// Dialog that lists the headsets chosen for upgrade and reports OK or Cancel back to the
    /// listener through SetOKbtnvariable.
    /// </summary>
    public class frmSelectedHSForUpgradeList : Form
    {
        #region Private Fields
        //
        // List of selected Devices for Upgarde
        //
        private List<string> m_hlstDevicesToUpgrade = null;
        //
        // List of DevComponentInHSList
        //
        private List<frmDevComponentInHSList> m_hlstDevCompList = null;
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
        private System.Windows.Forms.Label m_hlblSelectedDevs;
        private System.Windows.Forms.Button m_hbtnDevsUpgradeOK;
        private System.Windows.Forms.Button m_hbtnDevsUpgradeCancel;
        private System.Windows.Forms.GroupBox m_hgrpBoxDevsToUpgrade;
        private System.Windows.Forms.ScrollableControl m_hscrollCtrlDevsToUpgrade;
        //
        // Required designer variable
        //
        private System.ComponentModel.Container components = null;
        #endregion
        #region Public Constructor
        /// <summary>
        /// Summary for frmSelectedHSForUpgradeList 
        /// Public Constructor
        /// </summary>
        /// <param name="f_hEventListener"></param>
        /// <param name="f_hStrCurrentLanguage"></param>
        public frmSelectedHSForUpgradeList(object f_hEventListener,string f_hStrCurrentLanguage)
        {
            // Any failure while building the list disposes the half-built form and rethrows, so
            // the caller never gets a partly set-up dialog.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                //
                // assign the HS upgrade listener Object
                //
                m_hListener = (ITechnicalUpdateListener)f_hEventListener;
                //
                // declare and intialize
                //
                m_hlstDevicesToUpgrade = new List<string>();
                m_hlstDevicesToUpgrade.Clear();
                //
                // intilize the m_hlstDevCompList
                //
                m_hlstDevCompList = new List<frmDevComponentInHSList>();
                m_hlstDevCompList.Clear();
                //
                // assign the device list Object
                //
                m_hlstDevicesToUpgrade = m_hListener.getListOfSelectedHeadsets();
                //
                // assigning the language
                //
                m_hStrCurrentLanguage = f_hStrCurrentLanguage;
                makeSettingsForLanguage();
                //
                // code to add the dynamic labes list
                //
                foreach (string lstring in m_hlstDevicesToUpgrade)
                {
                    // Null or empty names get no row, so the row list can be shorter than the name
                    // list.
                    if (!string.IsNullOrEmpty(lstring))
                    {
                        //
                        // add in the device component list
                        //
                        frmDevComponentInHSList lDevComponentInHSList =
                                                new frmDevComponentInHSList(f_hEventListener, lstring);
                        // Each row becomes a child of the scroll control, so disposing the form
                        // disposes the rows with it.
                        this.m_hscrollCtrlDevsToUpgrade.Controls.Add(lDevComponentInHSList);
                        m_hlstDevCompList.Add(lDevComponentInHSList);
                    }

                }
                // Stacks the rows under one another. With row heights 30, 30 and 30, the second
                // row moves down by 30 and the third by 60. Each row keeps the Top it started with
                // as its offset.
                int controlHeight = 0;
                // If no name gives a row, there is nothing to stack and the list stays empty.
                if (m_hlstDevCompList.Count > 0)
                {
                    controlHeight = m_hlstDevCompList[0].Height;
                }

                foreach (frmDevComponentInHSList control in m_hlstDevCompList)
                {
                    // The first row stays where it is, and its height is the first offset.
                    if (control != m_hlstDevCompList[0])
                    {
                        control.Top = control.Top + controlHeight;
                        controlHeight = controlHeight + control.Height;
                    }
                }
            }
            catch
            {
                //
                // Dispose
                //
                base.Dispose(true);
                throw;
            }
        }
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
            * release the selected Headset List from memory
            */
            if (null != m_hlstDevicesToUpgrade)
            {
                //
                // clear the device list
                //
                m_hlstDevicesToUpgrade.Clear();
                //
                // cast the list to IDisposable
                //
                IDisposable lHlstDevs = m_hlstDevicesToUpgrade as IDisposable;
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
                m_hlstDevicesToUpgrade = null;
            }
            /*
            * Release the device component list from the memory
            */
            if (null != m_hlstDevCompList)
            {
                //
                // clear the device list
                //
                m_hlstDevCompList.Clear();
                //
                // cast the list to IDisposable
                //
                IDisposable lHlstDevCompHSListDevs = m_hlstDevCompList as IDisposable;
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
                m_hlstDevCompList = null;

            }//if (null != m_hlstDevCompList)
        }//end of __CleanUp()
        #endregion
        #region Public Event Methods
        //
        // This method handles the m_hbtnDevsUpgradeOK_Click
        //
        // Input:
        //  f_hObj - Object
        //  f_hEvtArgs - EventArgs
        //
        // Output: No Return Value
        //
        private void m_hbtnDevsUpgradeOK_Click(Object f_hObj, EventArgs f_hEvtArgs)
        {
            // Tells the listener the user confirmed before closing, so the caller can read the
            // choice once the dialog returns.
            m_hListener.SetOKbtnvariable(true);
            this.Close();
        }
        //
        // This method handles the m_hbtnDevsUpgradeCancel_Click
        //
        // Input:
        //  f_hObj - Object
        //  f_hEvtArgs - EventArgs
        //
        // Output: No Return Value
        //
        private void m_hbtnDevsUpgradeCancel_Click(Object f_hObj, EventArgs f_hEvtArgs)
        {
            // Reports false so the caller sees a cancel rather than the value left from an earlier
            // showing.
            m_hListener.SetOKbtnvariable(false);
            this.Close();
        }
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
            lhResourceManager = new ComponentResourceManager(typeof(BelmeTro.frmSelectedHSForUpgradeList));

            //
            // for cultre info from the current language selected
            //
            lhCultureInfo = new System.Globalization.CultureInfo(this.m_hStrCurrentLanguage);
            // Changes the UI culture of the calling thread as well, and that change lasts after
            // this call. The language string must be a culture name that CultureInfo accepts, or
            // this throws.
            System.Threading.Thread.CurrentThread.CurrentUICulture = lhCultureInfo;

            //
            // get the literal as per the literal sent
            //
            lhStrLiteral = lhResourceManager.GetString(f_hStrLiteralId);

            // Falls back to the resource key itself, so a missing translation shows the key
            // instead of blank text.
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
            // The OK button's text is not set here, so it keeps the text applied from resources.
            this.m_hlblSelectedDevs.Text = getFrmStringLiteral("m_hlblSelectedDevs.Text");
            this.m_hgrpBoxDevsToUpgrade.Text = getFrmStringLiteral("m_hgrpBoxDevsToUpgrade.Text");
            this.m_hbtnDevsUpgradeCancel.Text = getFrmStringLiteral("m_hbtnDevsUpgradeCancel.Text");
        }//end of makeSettingsForLanguage()       
        #endregion

        #region Windows Generated code
        //
        // This method is required for Designer support. Do not make any
        // modification using the Code Editor. Use the Form Editor.
        //
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectedHSForUpgradeList));
            this.m_hlblSelectedDevs = new System.Windows.Forms.Label();
            this.m_hbtnDevsUpgradeOK = new System.Windows.Forms.Button();
            this.m_hbtnDevsUpgradeCancel = new System.Windows.Forms.Button();
            this.m_hgrpBoxDevsToUpgrade = new System.Windows.Forms.GroupBox();
            this.m_hscrollCtrlDevsToUpgrade = new System.Windows.Forms.ScrollableControl();
            this.m_hgrpBoxDevsToUpgrade.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_hlblSelectedDevs
            // 
            resources.ApplyResources(this.m_hlblSelectedDevs, "m_hlblSelectedDevs");
            this.m_hlblSelectedDevs.Name = "m_hlblSelectedDevs";
            this.m_hlblSelectedDevs.Click += new System.EventHandler(this.m_hlblSelectedDevs_Click);
            // 
            // m_hbtnDevsUpgradeOK
            // 
            resources.ApplyResources(this.m_hbtnDevsUpgradeOK, "m_hbtnDevsUpgradeOK");
            this.m_hbtnDevsUpgradeOK.Name = "m_hbtnDevsUpgradeOK";
            this.m_hbtnDevsUpgradeOK.UseVisualStyleBackColor = true;
            this.m_hbtnDevsUpgradeOK.Click += new System.EventHandler(this.m_hbtnDevsUpgradeOK_Click);
            // 
            // m_hbtnDevsUpgradeCancel
            // 
            resources.ApplyResources(this.m_hbtnDevsUpgradeCancel, "m_hbtnDevsUpgradeCancel");
            this.m_hbtnDevsUpgradeCancel.Name = "m_hbtnDevsUpgradeCancel";
            this.m_hbtnDevsUpgradeCancel.UseVisualStyleBackColor = true;
            this.m_hbtnDevsUpgradeCancel.Click += new System.EventHandler(this.m_hbtnDevsUpgradeCancel_Click);
            // 
            // m_hgrpBoxDevsToUpgrade
            // 
            resources.ApplyResources(this.m_hgrpBoxDevsToUpgrade, "m_hgrpBoxDevsToUpgrade");
            this.m_hgrpBoxDevsToUpgrade.Controls.Add(this.m_hscrollCtrlDevsToUpgrade);
            this.m_hgrpBoxDevsToUpgrade.Name = "m_hgrpBoxDevsToUpgrade";
            this.m_hgrpBoxDevsToUpgrade.TabStop = false;
            // 
            // m_hscrollCtrlDevsToUpgrade
            // 
            resources.ApplyResources(this.m_hscrollCtrlDevsToUpgrade, "m_hscrollCtrlDevsToUpgrade");
            this.m_hscrollCtrlDevsToUpgrade.BackColor = System.Drawing.SystemColors.Control;
            this.m_hscrollCtrlDevsToUpgrade.Name = "m_hscrollCtrlDevsToUpgrade";
            // 
            // frmSelectedHSForUpgradeList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_hgrpBoxDevsToUpgrade);
            this.Controls.Add(this.m_hbtnDevsUpgradeCancel);
            this.Controls.Add(this.m_hbtnDevsUpgradeOK);
            this.Controls.Add(this.m_hlblSelectedDevs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectedHSForUpgradeList";
            this.ShowInTaskbar = false;
            this.m_hgrpBoxDevsToUpgrade.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void m_hlblSelectedDevs_Click(object sender, EventArgs e)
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
                    // Releases this form's own fields before base disposal tears down the child
                    // controls.
                    __CleanUp();
                    /*
                    *  This has to be called last as this 
                    *  has to clean up all the other components
                    *  which use the container resources
                    */
                }
                finally
                {
                    // Runs even when __CleanUp throws, so the window handle and child controls are
                    // always released.
                    base.Dispose(true);
                }

            }
            else
            {
                // The finalizer path touches no managed fields; it only passes through to the base
                // class.
                base.Dispose(false);
            }
        }//end of Dispose()
        #endregion
    }//end of frmSelectedHSForUpgradeList
}//end of namespace BelmeTro
