// Stand-in for the device side of the CX audio SDK (CxAudioSDK.dll's ICxAudioHidDev: finding,
// opening, reading and patching a USB-CX headset); the patch-file check is cxaudio.c. It works on
// the device file (stubs/devices), on its devices with Adapter="BOSTON": a patch download reports
// the bytes written, one S37 data record at a time, through the callback, then writes the version
// named in the patch's S0 header ("VERSION=<version>") as the headset version. Closing the device
// during a download stops it: the headset keeps its version.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using DeviceStandIn;

namespace USBCXDefines
{
    public static unsafe class CxAudioHidDev
    {
        // The devices opened and not closed yet.
        private static readonly HashSet<IntPtr> ms_hSetOfOpen = new HashSet<IntPtr>();

        // Finds the first USB-CX headset connected.
        public static _CXDEV_STATUS CxHidEnumerate(_HID_DEV_INFO* f_pInfo)
        {
            CStandInDevice l_hDev = CDeviceFile.load().FirstOrDefault(d => d.Adapter == "BOSTON");
            if (null == l_hDev)
            {
                return _CXDEV_STATUS.CX_STATUS_NO_DEVICE;
            }
            f_pInfo->VendorID = Convert.ToUInt16(l_hDev.Vid, 16);
            f_pInfo->ProductID = Convert.ToUInt16(l_hDev.Pid, 16);
            copy(l_hDev.Path, f_pInfo->DevicePath, 260);
            copy(l_hDev.Name, f_pInfo->ProductName, 128);
            return _CXDEV_STATUS.CX_STATUS_OK;
        }

        public static ICxAudioHidDev* CxHidOpen(_HID_DEV_INFO* f_pInfo)
        {
            ICxAudioHidDev* l_pDev = (ICxAudioHidDev*)Marshal.AllocHGlobal(sizeof(ICxAudioHidDev));
            copy(new string(f_pInfo->DevicePath), l_pDev->DevicePath, 260);
            lock (ms_hSetOfOpen)
            {
                ms_hSetOfOpen.Add((IntPtr)l_pDev);
            }
            return l_pDev;
        }

        public static void CxHidClose(ICxAudioHidDev* f_pDev)
        {
            lock (ms_hSetOfOpen)
            {
                ms_hSetOfOpen.Remove((IntPtr)f_pDev);
            }
            Marshal.FreeHGlobal((IntPtr)f_pDev);
        }

        public static _CXDEV_STATUS CxHidGetFirmwareVersion(ICxAudioHidDev* f_pDev, out string f_hStrVersion)
        {
            CStandInDevice l_hDev = CDeviceFile.find(new string(f_pDev->DevicePath));
            f_hStrVersion = (null != l_hDev) ? l_hDev.HeadsetVersion : null;
            return (null != l_hDev) ? _CXDEV_STATUS.CX_STATUS_OK : _CXDEV_STATUS.CX_STATUS_NO_DEVICE;
        }

        // Writes the checked patch into the headset, calling back after each record; the patch
        // takes a few seconds.
        public static _CXDEV_STATUS CxMemoryPatchDownload(ICxAudioHidDev* f_pDev, __S37_FILE* f_pS37File,
                                                          patchCallbackDelegate f_hCallback, void* f_pWindow)
        {
            string l_hStrPath = new string(f_pDev->DevicePath);
            string l_hStrVersion = CFirmwareImage.parseVersion(new string((sbyte*)f_pS37File->Header));
            if ((null == l_hStrVersion) || (0 == f_pS37File->Records))
            {
                return _CXDEV_STATUS.CX_STATUS_INVALID_FILE;
            }
            for (uint l_nRecord = 1; l_nRecord <= f_pS37File->Records; l_nRecord++)
            {
                Thread.Sleep(CFirmwareImage.FLASH_TIME_MS / (int)f_pS37File->Records);
                lock (ms_hSetOfOpen)
                {
                    if ((null == CDeviceFile.find(l_hStrPath)) || !ms_hSetOfOpen.Contains((IntPtr)f_pDev))
                    {
                        return _CXDEV_STATUS.CX_STATUS_NO_DEVICE;
                    }
                }
                f_hCallback(f_pWindow, (uint)((ulong)f_pS37File->Bytes * l_nRecord / f_pS37File->Records), null);
            }
            return CDeviceFile.setVersion(l_hStrPath, "Headset", l_hStrVersion) ? _CXDEV_STATUS.CX_STATUS_OK : _CXDEV_STATUS.CX_STATUS_NO_DEVICE;
        }

        private static void copy(string f_hStrText, char* f_pBuffer, int f_nSize)
        {
            int l_nLength = Math.Min(f_hStrText.Length, f_nSize - 1);
            for (int l_nIndex = 0; l_nIndex < l_nLength; l_nIndex++)
            {
                f_pBuffer[l_nIndex] = f_hStrText[l_nIndex];
            }
            f_pBuffer[l_nLength] = '\0';
        }
    }
}
