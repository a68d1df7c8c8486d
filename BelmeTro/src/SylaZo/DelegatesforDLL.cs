/*
 * Declares two delegate signatures whose bool results marshal as one byte; one takes five sbyte
 * pointers.
 */
using System.Runtime.InteropServices;

namespace SylaZo
{
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe delegate bool isDriverInstalledDelegate(sbyte* f_pcProviderName, sbyte* f_pcDeviceDesc, sbyte* f_pcVID, sbyte* f_pcPID, sbyte* f_pcDriverVersion);

    [return: MarshalAs(UnmanagedType.U1)]
	internal delegate bool isMachine64BitDelegate();
}
