using System;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// A thread with a window-message loop, as a program's UI thread: the suite's singletons that
    /// are forms (download manager, adapters) are created and called on it.
    /// </summary>
    public static class UiThread
    {
        private static readonly Control ms_hInvoker = start();

        private static Control start()
        {
            Control hInvoker = null;
            ManualResetEvent hReady = new ManualResetEvent(false);
            Thread hThread = new Thread(() =>
            {
                hInvoker = new Control();
                hInvoker.CreateControl();
                hReady.Set();
                Application.Run();
            }) { IsBackground = true };
            hThread.SetApartmentState(ApartmentState.STA);
            hThread.Start();
            hReady.WaitOne();
            return hInvoker;
        }

        public static T invoke<T>(Func<T> f_hFunc)
        {
            return (T)ms_hInvoker.Invoke(f_hFunc);
        }
    }
}
