/*
 * Delegate type over five native signed-byte string pointers, returning a boolean marshaled as one
 * byte.
 */
using System.Runtime.InteropServices;
namespace SylaZo
{
[return: MarshalAs(UnmanagedType.U1)]

internal unsafe delegate bool isDriverInstalledDelegate(
  sbyte *f_pcProviderName,
  sbyte *f_pcDeviceDesc,
  sbyte *f_pcVID,
  sbyte *f_pcPID,
  sbyte *f_pcDriverVersion);
}
