// Stand-in for the Windows message functions (user32 PostMessageW, SendNotifyMessageW,
// ShowWindow, RegisterWindowMessageW): the native part (sdfuwin32.c, which Mono's dllmap puts
// in place of user32/kernel32/msvcrt) hands each call to this class. A message for one of the
// program's windows goes onto Mono's own window-message queue; a broadcast (HWND_BROADCAST)
// reaches the program's top-level windows and, through a folder per running program, those of
// the suite's other programs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Win32StandIn
{
    internal static class CWin32StandIn
    {
        private const long HWND_BROADCAST = 0xffff;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int PostDelegate(IntPtr f_hWnd, uint f_unMsg, IntPtr f_hWParam, IntPtr f_hLParam);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate uint RegisterDelegate(IntPtr f_pName);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int ShowDelegate(IntPtr f_hWnd, int f_nCmd);

        [DllImport("libsdfuwin32.so")]
        private static extern void sdfu_set_callbacks(PostDelegate f_hPost, RegisterDelegate f_hRegister, ShowDelegate f_hShow);

        private static PostDelegate ms_hPost;
        private static RegisterDelegate ms_hRegister;
        private static ShowDelegate ms_hShow;
        private static MethodInfo ms_hXplatPost;
        private static Type ms_hMsgType;
        private static string ms_hStrFolder;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void install()
        {
            try
            {
                ms_hPost = post;
                ms_hRegister = register;
                ms_hShow = show;
                sdfu_set_callbacks(ms_hPost, ms_hRegister, ms_hShow);
                ms_hStrFolder = Path.Combine(Path.GetTempPath(), "sdfu-win32", System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
                Directory.CreateDirectory(ms_hStrFolder);
                new Thread(receive) { IsBackground = true, Name = "win32 stand-in" }.Start();
            }
            catch (Exception)
            {
                // Without the native part (e.g. on Windows) the real functions are used.
            }
        }

        /// <summary>Same id for the same name (case ignored) in every process, 0xC000..0xFFFE.</summary>
        internal static uint registerName(string f_hStrName)
        {
            uint unHash = 2166136261;
            foreach (char c in f_hStrName.ToUpperInvariant())
            {
                unHash = (unHash ^ c) * 16777619;
            }
            // Two different names can get the same id here, because the id is a hash of the name,
            // unlike Windows, which gives each distinct registered name its own id.
            return 0xC000 + (unHash % 0x3FFF);
        }

        private static uint register(IntPtr f_pName)
        {
            return registerName(Marshal.PtrToStringUni(f_pName));
        }

        private static int post(IntPtr f_hWnd, uint f_unMsg, IntPtr f_hWParam, IntPtr f_hLParam)
        {
            if (HWND_BROADCAST != f_hWnd.ToInt64())
            {
                return postToWindow(f_hWnd, f_unMsg, f_hWParam, f_hLParam) ? 1 : 0;
            }
            postToOwnWindows(f_unMsg, f_hWParam, f_hLParam);
            string strParent = Path.GetDirectoryName(ms_hStrFolder);
            foreach (string strDir in Directory.GetDirectories(strParent))
            {
                if (strDir == ms_hStrFolder)
                {
                    continue;
                }
                if (!Directory.Exists("/proc/" + Path.GetFileName(strDir)))
                {
                    try { Directory.Delete(strDir, true); } catch (IOException) { }
                    continue;
                }
                string strFile = Path.Combine(strDir, Guid.NewGuid().ToString("N"));
                File.WriteAllText(strFile + ".tmp", f_unMsg + " " + f_hWParam.ToInt64() + " " + f_hLParam.ToInt64());
                File.Move(strFile + ".tmp", strFile + ".msg");
            }
            return 1;
        }

        private static bool postToWindow(IntPtr f_hWnd, uint f_unMsg, IntPtr f_hWParam, IntPtr f_hLParam)
        {
            if (null == ms_hXplatPost)
            {
                Assembly hWinForms = typeof(Form).Assembly;
                ms_hMsgType = hWinForms.GetType("System.Windows.Forms.Msg");
                ms_hXplatPost = hWinForms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(IntPtr), ms_hMsgType, typeof(IntPtr), typeof(IntPtr) }, null);
            }
            return (bool)ms_hXplatPost.Invoke(null, new object[] { f_hWnd, Enum.ToObject(ms_hMsgType, f_unMsg), f_hWParam, f_hLParam });
        }

        private static void postToOwnWindows(uint f_unMsg, IntPtr f_hWParam, IntPtr f_hLParam)
        {
            List<IntPtr> lstHandles = new List<IntPtr>();
            try
            {
                foreach (Form hForm in Application.OpenForms)
                {
                    if (hForm.IsHandleCreated)
                    {
                        lstHandles.Add(hForm.Handle);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // The list changed while it was read; the forms read so far get the message.
            }
            foreach (IntPtr hWnd in lstHandles)
            {
                postToWindow(hWnd, f_unMsg, f_hWParam, f_hLParam);
            }
        }

        private static void receive()
        {
            while (true)
            {
                Thread.Sleep(100);
                try
                {
                    foreach (string strFile in Directory.GetFiles(ms_hStrFolder, "*.msg"))
                    {
                        string[] strParts = File.ReadAllText(strFile).Split(' ');
                        File.Delete(strFile);
                        postToOwnWindows(uint.Parse(strParts[0]), new IntPtr(long.Parse(strParts[1])), new IntPtr(long.Parse(strParts[2])));
                    }
                }
                catch (Exception)
                {
                    // A message that cannot be read or delivered is dropped, as Windows drops
                    // messages for windows that are gone.
                    Directory.CreateDirectory(ms_hStrFolder);
                }
            }
        }

        private static int show(IntPtr f_hWnd, int f_nCmd)
        {
            Control hControl = Control.FromHandle(f_hWnd);
            if (null == hControl)
            {
                return 0;
            }
            // Any nonzero command shows the window and zero hides it, so minimize or maximize
            // commands only show it here, and the change happens later on the window's thread;
            // Windows applies each command at once and returns whether the window was visible
            // before, while this stub returns 1 for every window it finds.
            hControl.BeginInvoke(new MethodInvoker(() => hControl.Visible = (0 != f_nCmd)));
            return 1;
        }
    }
}
