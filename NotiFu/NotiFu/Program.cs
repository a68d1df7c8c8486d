using System;
using System.Windows.Forms;

namespace NotiFu
{
    static class Program
    {
        /// <summary>
        /// Forced upgrade pop-up; with no device to upgrade the form closes itself while it is
        /// built, and nothing is run.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            frmNotification l_hfrmNotification = new frmNotification();
            if (!l_hfrmNotification.IsDisposed)
            {
                Application.Run(l_hfrmNotification);
            }
        }
    }
}
