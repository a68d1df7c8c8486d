/*
 * Shows a confirmation dialog in one of two modes chosen by the constructor: Yes and No buttons
 * with one set of three labels, or a lone Ok button with another set of three. Clicks go to an
 * ITechnicalUpdateListener: Yes asks it to recover the device in DFU mode and then closes this
 * form, while No and Ok only call the listener's closeRecoverDFUDeviceMessage and leave closing to
 * it. Text and layout come from the form's resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelmeTro
{
    /// <summary>
    /// Summary description for frmRecoverDFUDevice.
    /// </summary>
    public class frmRecoverDFUDevice : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label m_hlabel1;
        private System.Windows.Forms.Label m_hlabel2;
        private System.Windows.Forms.Button m_hYesButton;
        private System.Windows.Forms.Button m_hNoButton;
        private System.Windows.Forms.Button m_hOkButton;
        private System.Windows.Forms.Label m_hlabel3;
        private System.Windows.Forms.Label m_hlbl4;
        private System.Windows.Forms.Label m_hlbl5;
        private System.Windows.Forms.Label m_hlbl6;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Pointer
        /// Pointer to hold Listener object
        /// </summary>
        private ITechnicalUpdateListener m_hListener;

        /// <summary>
        /// Method : frmRecoverDFUDevice
        /// Constructor
        /// </summary>
        /// 
        public frmRecoverDFUDevice(object f_hEventListener, String f_hStrLanguage, bool f_boShowOkButton)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The direct cast throws InvalidCastException for an object that doesn't implement the
            // listener interface; a null object is stored and only fails when a button is clicked.
            m_hListener = (ITechnicalUpdateListener)f_hEventListener;  

            //If second parameter is true then we will have only Ok button for creating
            //recovery.zip file. Otherwise we will have only Yes/No buttons for Recover DFU device.
            if(f_boShowOkButton)
            {
                // Ok mode: labels 1 to 3 belong to the Yes/No prompt and are hidden, leaving
                // labels 4 to 6 visible; the else branch does the reverse.
                m_hYesButton.Visible = false;
                m_hNoButton.Visible = false;
                m_hOkButton.Visible = true;
                // we have to make those labels visible false here
                 m_hlabel1.Visible = false;
                 m_hlabel2.Visible = false;
                 m_hlabel3.Visible = false;
                
            }
            else
            {
                m_hYesButton.Visible = true;
                m_hNoButton.Visible = true;
                m_hOkButton.Visible = false;
                //we have to make those labels visible false here
                m_hlbl4.Visible = false;
                m_hlbl5.Visible = false;
                m_hlbl6.Visible = false;
                
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void releaseResources()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Method : m_hbtnYes_Click
        /// called when Yes button clicked
        /// </summary>
        /// <param name="f_hObjSender">The Object that sent the event</param>
        /// <param name="f_hEvntArgs">The event data arguments</param>
        private void m_hbtnYes_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            // The handler waits for recoverDFUModeDevice to return before closing, so the form
            // stays open while the listener's recovery call runs.
            m_hListener.recoverDFUModeDevice();
            this.Close();
        }

        private void m_hbtnNo_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            // Unlike Yes, this does not call Close; the form stays open unless the listener closes
            // or hides it.
            m_hListener.closeRecoverDFUDeviceMessage();
        }

        private void m_hbtnOk_Click(object f_hObjSender, System.EventArgs f_hEvntArgs)
        {
            // Ok mode reports through the same listener call as No, so the listener cannot tell
            // them apart by this call alone.
            m_hListener.closeRecoverDFUDeviceMessage();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRecoverDFUDevice));
            this.m_hlabel1 = new System.Windows.Forms.Label();
            this.m_hlabel2 = new System.Windows.Forms.Label();
            this.m_hYesButton = new System.Windows.Forms.Button();
            this.m_hNoButton = new System.Windows.Forms.Button();
            this.m_hOkButton = new System.Windows.Forms.Button();
            this.m_hlabel3 = new System.Windows.Forms.Label();
            this.m_hlbl4 = new System.Windows.Forms.Label();
            this.m_hlbl5 = new System.Windows.Forms.Label();
            this.m_hlbl6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_hlabel1
            // 
            resources.ApplyResources(this.m_hlabel1, "m_hlabel1");
            this.m_hlabel1.Name = "m_hlabel1";
            // 
            // m_hlabel2
            // 
            resources.ApplyResources(this.m_hlabel2, "m_hlabel2");
            this.m_hlabel2.Name = "m_hlabel2";
            // 
            // m_hYesButton
            // 
            resources.ApplyResources(this.m_hYesButton, "m_hYesButton");
            this.m_hYesButton.Name = "m_hYesButton";
            this.m_hYesButton.UseVisualStyleBackColor = true;
            this.m_hYesButton.Click += new System.EventHandler(this.m_hbtnYes_Click);
            // 
            // m_hNoButton
            // 
            resources.ApplyResources(this.m_hNoButton, "m_hNoButton");
            this.m_hNoButton.Name = "m_hNoButton";
            this.m_hNoButton.UseVisualStyleBackColor = true;
            this.m_hNoButton.Click += new System.EventHandler(this.m_hbtnNo_Click);
            // 
            // m_hOkButton
            // 
            resources.ApplyResources(this.m_hOkButton, "m_hOkButton");
            this.m_hOkButton.Name = "m_hOkButton";
            this.m_hOkButton.UseVisualStyleBackColor = true;
            this.m_hOkButton.Click += new System.EventHandler(this.m_hbtnOk_Click);
            // 
            // m_hlabel3
            // 
            resources.ApplyResources(this.m_hlabel3, "m_hlabel3");
            this.m_hlabel3.Name = "m_hlabel3";
            // 
            // m_hlbl4
            // 
            resources.ApplyResources(this.m_hlbl4, "m_hlbl4");
            this.m_hlbl4.Name = "m_hlbl4";
            // 
            // m_hlbl5
            // 
            resources.ApplyResources(this.m_hlbl5, "m_hlbl5");
            this.m_hlbl5.Name = "m_hlbl5";
            // 
            // m_hlbl6
            // 
            resources.ApplyResources(this.m_hlbl6, "m_hlbl6");
            this.m_hlbl6.Name = "m_hlbl6";
            // 
            // frmRecoverDFUDevice
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.m_hlbl6);
            this.Controls.Add(this.m_hlbl5);
            this.Controls.Add(this.m_hlbl4);
            this.Controls.Add(this.m_hlabel3);
            this.Controls.Add(this.m_hOkButton);
            this.Controls.Add(this.m_hNoButton);
            this.Controls.Add(this.m_hYesButton);
            this.Controls.Add(this.m_hlabel2);
            this.Controls.Add(this.m_hlabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRecoverDFUDevice";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Designer components are released first and base resources in finally, so the base
            // dispose still runs if that step throws; finalizer calls skip releaseResources.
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
