// Stand-in for the native module of the mixed (C++/CLI) assembly (Module1.cs, left out of the build): its called members, over stubs/.
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Replacement for the members of the compiler-made native module (Module1.cs, left out of the
/// build) that the other files call: the Windows message functions, the C runtime calls and the
/// HID state the DW adapter keeps.
/// </summary>
internal class Module1
{
    protected Module1()
    {
    }

    // HID I/O context, count of open devices and handle of the device being upgraded.
    internal static int pz;
    internal static int oy;
    internal static int DeviceHandle = -1;
    internal static unsafe sbyte* pchDevicePathSelectedForUpgrade;
    internal static bool m_boIsDualSPSupportedFirmware;

    [DllImport("user32.dll", EntryPoint = "PostMessageW")]
    private static extern int postMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "SendNotifyMessageW")]
    private static extern int sendNotifyMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    internal static extern uint RegisterWindowMessageW(string lpString);

    [DllImport("kernel32.dll")]
    internal static extern void Sleep(uint dwMilliseconds);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void free(void* _Memory);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int atoi(sbyte* _String);

    // Allocates a block of the given size (the C runtime's malloc).
    [DllImport("msvcrt.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* aeb(ulong _Size);

    internal static unsafe int PostMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return postMessage((IntPtr)hWnd, Msg, (UIntPtr)wParam, (IntPtr)lParam);
    }

    internal static int PostMessageW(IntPtr hWnd, uint Msg, uint wParam, int lParam)
    {
        return postMessage(hWnd, Msg, (UIntPtr)wParam, (IntPtr)lParam);
    }

    internal static int PostMessageW(int hWnd, uint Msg, uint wParam, int lParam)
    {
        return postMessage((IntPtr)hWnd, Msg, (UIntPtr)wParam, (IntPtr)lParam);
    }

    internal static int SendNotifyMessageW(int hWnd, uint Msg, uint wParam, int lParam)
    {
        return sendNotifyMessage((IntPtr)hWnd, Msg, (UIntPtr)wParam, (IntPtr)lParam);
    }

    // Ends the HID I/O of the given context; the context is only a number here.
    internal static void HidIoTerminate(int HidIoContext)
    {
        pz = 0;
    }

    // Ends the HID arrival/removal notifications.
    internal static void HidNotifyTerminate()
    {
        oy = 0;
    }

    internal static string bzw(string f_hStrKey, string f_hStrLanguage)
    {
        return BelmeTro.CStringTable.getString(f_hStrKey, f_hStrLanguage);
    }
}

namespace DWAdapterImpl
{
    /// <summary>The DW adapter names the same module inside its own namespace.</summary>
    internal class Module1 : global::Module1
    {
    }
}
