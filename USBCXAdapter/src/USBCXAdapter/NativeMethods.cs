/*
 * P/Invoke entry points for the Win32 sleep and message posting, the C runtime's bounded
 * wide-string copy and the audio SDK's patch-file check. Two process-wide pointers are shared
 * across the adapter's threads: the adapter window that receives its posted messages, and the
 * patch status block that callbackAction reads.
 */
using System;
using System.Runtime.InteropServices;
using USBCXDefines;

namespace USBCXAdapter
{
    internal static unsafe class NativeMethods
    {
        private const string CX_AUDIO_SDK_LIBRARY = "CxAudioSDK.dll";

        // Window that receives the adapter's own messages
        internal static IntPtr ms_hAdapterWindow;

        // Status block of the running patch download
        internal static IntPtr ms_pPatchStatus;

        [DllImport("kernel32.dll")]
        internal static extern void Sleep(uint dwMilliseconds);

        [DllImport("user32.dll")]
        internal static extern int PostMessageW(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int wcscpy_s(char* strDestination, uint numberOfElements, char* strSource);

        [DllImport(CX_AUDIO_SDK_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        internal static extern _CXDEV_STATUS CxMemoryPatchCheckFile(char* szPatchFile, __S37_FILE* pS37File);
    }
}
