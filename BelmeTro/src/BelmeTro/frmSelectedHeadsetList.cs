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
    ///This is a class of form display all selected headsets for upgrade
    /// </summary>
    public class frmSelectedHeadsetList : Form
    {
        #region Data Members

        /*List box to display all headsets selected by user for upgradation*/
        private ListBox m_hlstSelectedHeadsetList;
        /*Button to cancel upgradation*/
        private Button m_hbtnCancel;
        /*Button to upgrade*/
        private Button m_hbtnOK;
        /*Label to display upgrade message*/
        private Label m_hlblSelectedDevices2;
        /*Label to display upgrade message*/
        private Label m_hlblSelectedDevices1;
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
        /// <param name="f_hEventListener">ITechnicalUpdateListener as f_hEventListener</param>
        /// <param name="f_boCalledFromUpdateLocalServer">It specifies whether this form is called from Update Local Server or from Technical Update Execution Interface control. </param>
        public frmSelectedHeadsetList(Object f_hEventListener, Boolean f_boCalledFromUpdateLocalServer)
        {
            // The headset list stays null until one of the two branches fills it, depending on
            // which caller opened the form.
            List<String> f_hStrlstUpdateAvailableHS = null;
            String f_hStrHeadset;
            String f_hStrMessage = null;
            Boolean f_boFuncSucceed = false;
            f_hStrHeadset = null;

            try
            {
                // An object that does not implement ITechnicalUpdateListener makes this cast
                // throw, and the form is disposed in the finally block.
                m_hListener = (ITechnicalUpdateListener)f_hEventListener;
                InitializeComponent();

                /*Reset value to check OK button clicked*/
                f_hStrlstUpdateAvailableHS = null;


                // When opened from the local server the form cannot be cancelled, so Cancel is
                // hidden and the list and OK button are moved and resized to fill the layout.
                if (true == f_boCalledFromUpdateLocalServer)
                {
                    /*Hide cancel button for UpdateLocalServer*/
                    this.m_hbtnCancel.Visible = false;

                    /*Change OK button location for UpdateLocalServer*/
                    Point f_hNewBtnLoc = new Point(94, 145);
                    this.m_hbtnOK.Location = f_hNewBtnLoc;

                    /*Change listbox location for UpdateLocalServer*/
                    Point f_hNewListLoc = new Point(8, 48);
                    this.m_hlstSelectedHeadsetList.Location = f_hNewListLoc;

                    /*Change listbox size for UpdateLocalServer*/
                    Size f_hNewListSize = new Size(247, 95);
                    this.m_hlstSelectedHeadsetList.Size = f_hNewListSize;

                    /*Display second line of common lable*/
                    this.m_hlblSelectedDevices2.Visible = true;

                    /*Get updates available string*/
                    f_hStrMessage = string.Empty;
                    // The message comes back through the ref argument; it starts empty so an unset
                    // message still gives a string.
                    m_hListener.getUpdatesAvailableMessageString(ref f_hStrMessage);

                    // The second label is cleared before the message is split so that text from
                    // the designer does not remain when the split leaves it empty.
                    this.m_hlblSelectedDevices2.Text = string.Empty;

                    // The message is spread over both labels, using the width of the second label
                    // as the limit for a line.
                    CUIDisplayUtilities.adjustTextOn2Labels(f_hStrMessage, 
                                                m_hlblSelectedDevices1, 
                                                m_hlblSelectedDevices2,
                                                m_hlblSelectedDevices2.Width);

                    /*Get updates available list*/
                    f_hStrlstUpdateAvailableHS = m_hListener.getListOfUpdateAvailableHeadsets();
                }
                else
                {
                    // Outside the local server the list holds the headsets the user selected, not
                    // every headset that has an update available.
                    f_hStrlstUpdateAvailableHS = m_hListener.getListOfSelectedHeadsets();
                }

                // A null list from the listener throws here, and the form is then disposed in the
                // finally block.
                foreach (String f_StrCurrengUpdateHS_temp in f_hStrlstUpdateAvailableHS)
                {
                    f_hStrHeadset = f_StrCurrengUpdateHS_temp;
                    m_hlstSelectedHeadsetList.Items.Add(f_hStrHeadset);
                }
                f_boFuncSucceed = true;
            }
            finally
            {
                // This runs only when construction threw before the success flag was set.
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
            // Nothing is logged unless m_hLogManager is set, because writeToLog checks it first.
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
        /// Button click to cancel event.
        /// </summary>
        /// <param name="f_hObjSender">The object which send the event</param>
        /// <param name="f_hEvntArgs">Event argument</param>
        private void m_hbtnCancel_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            // The listener is told about the choice before closing so it can read the result once
            // the dialog is gone.
            m_hListener.SetOKbtnvariable(false);
            Close();
        }

        /// <summary>
        /// Button click to OK event.
        /// </summary>
        /// <param name="f_hObjSender">The object which send the event</param>
        /// <param name="f_hEvntArgs">Event argument</param>
        private void m_hbtnOK_Click(object f_hObjSender, EventArgs f_hEvntArgs)
        {
            // The OK choice is recorded in the listener, not in DialogResult, so callers must
            // query the listener for it.
            m_hListener.SetOKbtnvariable(true);
            Close();
        }

        /// <summary>
        /// form closing event.
        /// </summary>
        /// <param name="f_hObjSender">The object which send the event</param>
        /// <param name="f_hEvntArgs">Event argument</param>
        private void frmSelectedHeadsetList_FormClosed(object f_hObjSender, FormClosedEventArgs f_hEvntArgs)
        {

        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectedHeadsetList));
            this.m_hlstSelectedHeadsetList = new System.Windows.Forms.ListBox();
            this.m_hlblSelectedDevices1 = new System.Windows.Forms.Label();
            this.m_hbtnCancel = new System.Windows.Forms.Button();
            this.m_hbtnOK = new System.Windows.Forms.Button();
            this.m_hlblSelectedDevices2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_hlstSelectedHeadsetList
            // 
            this.m_hlstSelectedHeadsetList.FormattingEnabled = true;
            resources.ApplyResources(this.m_hlstSelectedHeadsetList, "m_hlstSelectedHeadsetList");
            this.m_hlstSelectedHeadsetList.Name = "m_hlstSelectedHeadsetList";
            // 
            // m_hlblSelectedDevices1
            // 
            resources.ApplyResources(this.m_hlblSelectedDevices1, "m_hlblSelectedDevices1");
            this.m_hlblSelectedDevices1.Name = "m_hlblSelectedDevices1";
            // 
            // m_hbtnCancel
            // 
            resources.ApplyResources(this.m_hbtnCancel, "m_hbtnCancel");
            this.m_hbtnCancel.Name = "m_hbtnCancel";
            this.m_hbtnCancel.UseVisualStyleBackColor = true;
            this.m_hbtnCancel.Click += new System.EventHandler(this.m_hbtnCancel_Click);
            // 
            // m_hbtnOK
            // 
            resources.ApplyResources(this.m_hbtnOK, "m_hbtnOK");
            this.m_hbtnOK.Name = "m_hbtnOK";
            this.m_hbtnOK.UseVisualStyleBackColor = true;
            this.m_hbtnOK.Click += new System.EventHandler(this.m_hbtnOK_Click);
            // 
            // m_hlblSelectedDevices2
            // 
            resources.ApplyResources(this.m_hlblSelectedDevices2, "m_hlblSelectedDevices2");
            this.m_hlblSelectedDevices2.Name = "m_hlblSelectedDevices2";
            this.m_hlblSelectedDevices2.Click += new System.EventHandler(this.m_hlblSelectedDevices2_Click);
            // 
            // frmSelectedHeadsetList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_hlblSelectedDevices2);
            this.Controls.Add(this.m_hbtnOK);
            this.Controls.Add(this.m_hbtnCancel);
            this.Controls.Add(this.m_hlblSelectedDevices1);
            this.Controls.Add(this.m_hlstSelectedHeadsetList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectedHeadsetList";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSelectedHeadsetList_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private void m_hlblSelectedDevices2_Click(object sender, EventArgs e)
        {

        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The base disposal runs in a finally block so the form is released even when
            // releasing components throws.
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
