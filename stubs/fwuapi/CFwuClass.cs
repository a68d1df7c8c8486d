// Stand-in for the vendor's FwuApi COM server (FwuApi.exe), the DECT firmware updater the DW
// adapter (DWAdapterImpl) drives. It works on the device file (stubs/devices): Open binds a device path,
// GetVersion reads the version of the base station (0) or headset (1), SetFile takes the firmware
// file for a part, and Upgrade writes the files, base first, on a thread of its own, reporting
// DCHECK/DWRITE/DVERIFY progress and a final status per part through its two events. Releasing
// it (Dispose) stops a running upgrade: the part being written keeps its version.
using System;
using System.Threading;
using DeviceStandIn;

namespace FwuApi
{
    public enum DeviceProgressType
    {
        DCHECK, DWRITE, DVERIFY
    }

    public enum DeviceStatusType
    {
        DCS_UPTODATE, DCS_NO_FILES_FOUND, DCS_NO_FILES_MATCHING, DCS_UPDATE_PENDING, DCS_UPDATE_IN_PROGRESS,
        DCS_NO_DEVICE, DCS_NO_RESPONSE, DCS_UNKNOWN, DCS_NO_CAPABILITY, DCS_BLOCKED, DCS_MAX
    }

    public delegate void UpgradeProgressEventHandler(uint Device, DeviceProgressType Progress, uint Percentage);

    public delegate void UpgradeStatusEventHandler(uint Device, DeviceStatusType Status);

    public class CFwuClass : IDisposable
    {
        private static readonly string[] PARTS = { "Base", "Headset" };
        private string m_hStrPath;
        private readonly string[] m_hVersions = new string[2];
        private volatile bool m_boDisposed;

        public event UpgradeProgressEventHandler UpgradeProgress;
        public event UpgradeStatusEventHandler UpgradeStatus;

        // 0 when a device is at the path, 1 when none is.
        public int Open(string Path)
        {
            m_hStrPath = Path;
            m_hVersions[0] = null;
            m_hVersions[1] = null;
            return (null != CDeviceFile.find(Path)) ? 0 : 1;
        }

        // Version of the part, empty when the part is absent or its headset not paired.
        public string GetVersion(uint Device)
        {
            CStandInDevice l_hDev = CDeviceFile.find(m_hStrPath);
            if ((null == l_hDev) || ((1 == Device) && !l_hDev.Paired))
            {
                return "";
            }
            return (0 == Device) ? l_hDev.BaseVersion : l_hDev.HeadsetVersion;
        }

        // 0 when the file is a firmware image, 1 when it is missing or corrupt.
        public int SetFile(uint Device, string File)
        {
            m_hVersions[Device] = CFirmwareImage.readVersion(File);
            return (null != m_hVersions[Device]) ? 0 : 1;
        }

        public void Upgrade()
        {
            // the device and files chosen now: an Open for a version read meanwhile changes neither
            string l_hStrPath = m_hStrPath;
            string[] l_hVersions = (string[])m_hVersions.Clone();
            Thread l_hThread = new Thread(() => upgradeParts(l_hStrPath, l_hVersions));
            l_hThread.IsBackground = true;
            l_hThread.Start();
        }

        private void upgradeParts(string f_hStrPath, string[] f_hVersions)
        {
            for (uint l_nDevice = 0; l_nDevice < 2; l_nDevice++)
            {
                CStandInDevice l_hDev = CDeviceFile.find(f_hStrPath);
                if (null == f_hVersions[l_nDevice])
                {
                    raiseStatus(l_nDevice, DeviceStatusType.DCS_NO_FILES_FOUND);
                    continue;
                }
                if ((1 == l_nDevice) && (null != l_hDev) && !l_hDev.Paired)
                {
                    raiseStatus(l_nDevice, DeviceStatusType.DCS_BLOCKED);
                    continue;
                }
                raiseStatus(l_nDevice, DeviceStatusType.DCS_UPDATE_IN_PROGRESS);
                uint l_nPart = l_nDevice;
                bool l_boDone = CFirmwareImage.flash(f_hStrPath, PARTS[l_nDevice], f_hVersions[l_nDevice],
                    (l_nPhase, l_nPercent) => raiseProgress(l_nPart, (DeviceProgressType)l_nPhase, l_nPercent), () => m_boDisposed);
                raiseStatus(l_nDevice, l_boDone ? DeviceStatusType.DCS_UPTODATE : DeviceStatusType.DCS_NO_DEVICE);
            }
        }

        private void raiseProgress(uint f_nDevice, DeviceProgressType f_eProgress, uint f_nPercent)
        {
            UpgradeProgressEventHandler l_hHandler = UpgradeProgress;
            if (null != l_hHandler)
            {
                l_hHandler(f_nDevice, f_eProgress, f_nPercent);
            }
        }

        private void raiseStatus(uint f_nDevice, DeviceStatusType f_eStatus)
        {
            UpgradeStatusEventHandler l_hHandler = UpgradeStatus;
            if (null != l_hHandler)
            {
                l_hHandler(f_nDevice, f_eStatus);
            }
        }

        public void Dispose()
        {
            m_boDisposed = true;
            UpgradeProgress = null;
            UpgradeStatus = null;
        }
    }
}
