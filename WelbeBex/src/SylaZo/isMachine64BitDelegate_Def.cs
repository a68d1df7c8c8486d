/*
 * Parameterless delegate whose boolean result is marshaled as a single byte.
 */
using System.Runtime.InteropServices;
namespace SylaZo
{
[return : MarshalAs(UnmanagedType.U1)]
internal delegate bool isMachine64BitDelegate();
}
