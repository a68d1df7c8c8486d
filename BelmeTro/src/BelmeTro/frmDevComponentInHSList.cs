/*
 * Builds one fixed-size list row showing a headset's name and, when an image file exists for its
 * model, a 35 by 35 stretched picture of that model. The constructor asks the listener for the
 * model belonging to the name and resolves the image path through CCommonUtilities; disposing
 * clears the stored name, path and listener references.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BelmeTro
{
    public class frmDevComponentInHSList : System.Windows.Forms.UserControl
    {

        //Variable declarations
        String m_hStrHeadsetName;
        String m_hStrHeadsetModelName;
        private ITechnicalUpdateListener m_hEventListener;
        string m_hStrHeadsetImage;


        //Controls declaration
        private System.Windows.Forms.Panel m_hpnlDevComInHSListBorder;
        private System.Windows.Forms.PictureBox m_hpicBoxHeadsetInList;
        private System.Windows.Forms.Label m_hlblHSNameInList;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// A row for the named headset, with the picture of its model.
        /// </summary>
        public frmDevComponentInHSList(object f_hEventListener, string f_hStrHeadsetName)
        {
            InitializeComponent();
            // The listener must implement ITechnicalUpdateListener: the as-cast yields null
            // otherwise, and the model lookup three lines down throws NullReferenceException.
            m_hEventListener = f_hEventListener as ITechnicalUpdateListener;
            m_hStrHeadsetName = f_hStrHeadsetName;
            m_hlblHSNameInList.Text = f_hStrHeadsetName;
            m_hStrHeadsetModelName = m_hEventListener.getModelOfThisHSName(f_hStrHeadsetName);
            m_hStrHeadsetImage = string.Empty;
            // The path starts empty and comes back through ref; File.Exists then rejects an empty
            // or nonexistent path, leaving the picture box blank.
            CCommonUtilities.getPathOfHSModelImage(m_hStrHeadsetModelName, ref m_hStrHeadsetImage);
            if (System.IO.File.Exists(m_hStrHeadsetImage))
            {
                // Image.FromFile keeps the file locked for as long as the image is alive.
                m_hpicBoxHeadsetInList.Image = Image.FromFile(m_hStrHeadsetImage);
            }
        }

        /// <summary>
        /// clean up unmanaged resources
        /// </summary>
        void releaseResources()
        {
            //Reset the string contents of the string variables
            if (null != m_hStrHeadsetImage)
            {
                m_hStrHeadsetImage = null;
            }
            if (null != m_hStrHeadsetName)
            {
                m_hStrHeadsetName = null;
            }

            //Make the interface pointer as null
            if (null != m_hEventListener)
            {
                // The listener (the UI manager, shared by the forms and the other rows) is not
                // this row's to dispose; only the reference is cleared.
                m_hEventListener = null;
            }

            if (this.components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// To initialize the components
        /// </summary>
        private void InitializeComponent()
        {
            this.m_hpnlDevComInHSListBorder = new System.Windows.Forms.Panel();
            this.m_hpicBoxHeadsetInList = new System.Windows.Forms.PictureBox();
            this.m_hlblHSNameInList = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadsetInList)).BeginInit();
            this.SuspendLayout();
            // 
            // m_hpnlDevComInHSListBorder
            // 
            this.m_hpnlDevComInHSListBorder.BackColor = System.Drawing.SystemColors.GrayText;
            this.m_hpnlDevComInHSListBorder.Location = new System.Drawing.Point(0, 38);
            this.m_hpnlDevComInHSListBorder.Name = "m_hpnlDevComInHSListBorder";
            this.m_hpnlDevComInHSListBorder.Size = new System.Drawing.Size(262, 1);
            this.m_hpnlDevComInHSListBorder.TabIndex = 3;
            // 
            // m_hpicBoxHeadsetInList
            // 
            this.m_hpicBoxHeadsetInList.Location = new System.Drawing.Point(5, 1);
            this.m_hpicBoxHeadsetInList.Name = "m_hpicBoxHeadsetInList";
            this.m_hpicBoxHeadsetInList.Size = new System.Drawing.Size(35, 35);
            this.m_hpicBoxHeadsetInList.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_hpicBoxHeadsetInList.TabIndex = 4;
            this.m_hpicBoxHeadsetInList.TabStop = false;
            // 
            // m_hlblHSNameInList
            // 
            this.m_hlblHSNameInList.AutoSize = true;
            this.m_hlblHSNameInList.Location = new System.Drawing.Point(67, 12);
            this.m_hlblHSNameInList.Name = "m_hlblHSNameInList";
            this.m_hlblHSNameInList.Size = new System.Drawing.Size(91, 16);
            this.m_hlblHSNameInList.TabIndex = 5;
            this.m_hlblHSNameInList.Text = "ComponentName";
            // 
            // frmDevComponentInHSList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_hlblHSNameInList);
            this.Controls.Add(this.m_hpicBoxHeadsetInList);
            this.Controls.Add(this.m_hpnlDevComInHSListBorder);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmDevComponentInHSList";
            this.Size = new System.Drawing.Size(260, 40);
            ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadsetInList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region component

        /// <summary>
        /// Dispose(true) runs releaseResources and then, in finally, the base dispose, so child
        /// controls are released even if cleanup throws; finalizer calls with false skip the field
        /// cleanup.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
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
        #endregion


    }
}
