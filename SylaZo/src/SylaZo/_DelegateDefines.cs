#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

namespace SylaZo
{
    /// <summary>
    /// The U1 return marshaling maps the native one-byte boolean to bool instead of the default
    /// four-byte Win32 BOOL.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    /// <summary>
    /// Delegate for the function isDriverInstalledDelegate
    /// </summary>
    /// <param name="f_pcProviderName">the driver manufacturer name,example: Microsoft Corporation, etc</param>
    /// <param name="f_pcDeviceDesc">the device descriptor, example: SDFU USB Device Driver</param>
    /// <param name="f_pcVID">Vendor ID</param>
    /// <param name="f_pcPID">Product ID</param>
    /// <param name="f_pcDriverVersion">currently installed/maintained driver version for the device</param>
    /// <returns>   returns false if either the device is not found or if the driver installed/maintained for the device 
    ///             is not the one which is also specified under the function param list
    ///             else returns true
    /// </returns>
    internal unsafe delegate bool isDriverInstalledDelegate(sbyte* f_pcProviderName, sbyte* f_pcDeviceDesc, sbyte* f_pcVID, sbyte* f_pcPID, sbyte* f_pcDriverVersion);

    /// <returns>returns True if the windows operating system installed is a 64 Bit OS, false if installed is a 32 Bit OS</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool isMachine64BitDelegate();

}

#pragma warning restore 1591
