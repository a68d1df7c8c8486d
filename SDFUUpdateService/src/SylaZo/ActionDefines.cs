/*
 * Declares delegate types whose bool results are marshaled as one byte; one takes five pointers to
 * signed-byte character data, the other takes no arguments.
 */
namespace SylaZo
{
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe delegate bool isDriverInstalledDelegate(sbyte* f_pcProviderName, sbyte* f_pcDeviceDesc, sbyte* f_pcVID, sbyte* f_pcPID, sbyte* f_pcDriverVersion);

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal delegate bool isMachine64BitDelegate();
}
