/*
 * A plain 300×300 Windows Forms window with an empty component container. The constructor disposes
 * the form itself if setup fails, and Dispose frees the container before the base Form does its
 * own cleanup.
 */
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace DWAdapterImpl
{
    public class DWEventListener : Form
    {
        public DWEventListener()
        {
            bool fInit = false;
            try
            {
                InitializeComponent();
                fInit = true;
            }
            finally
            {
                // If InitializeComponent throws, fInit stays false, so the half-built form is
                // disposed here before the exception propagates.
                if (!fInit) Dispose(true);
            }
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void FreeResources()
        {
            if (components != null) components.Dispose();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Text = "DWEventListener";
            this.Padding = new System.Windows.Forms.Padding(0);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    FreeResources();
                }
                finally
                {
                    // Sitting in finally, the base Form's disposal still runs even when freeing
                    // the container throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private System.ComponentModel.Container components = null;


        #endregion // Windows Form Designer generated code

    }//public class DWEventListener : Form
}//namespace DWAdapterImpl
