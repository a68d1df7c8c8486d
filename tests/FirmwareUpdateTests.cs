using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using BelmeTro;
using DeviceStandIn;
using FWUInterface;
using FWUModule;
using NorreTro;
using WelbeBex;
using Xunit;

namespace Tests
{
    [Collection("main program")]
    public class FirmwareUpdateTests
    {
        private readonly MainProgram m_hProgram;

        public FirmwareUpdateTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
        }

        /// <summary>
        /// Put in place of the core as an adapter's listener while a test runs: notes the firmware
        /// update events and passes every call on to the core.
        /// </summary>
        private sealed class Recorder : IFWUEventListener
        {
            public readonly List<FWUEvents> Events = new List<FWUEvents>();
            public readonly ManualResetEvent Ended = new ManualResetEvent(false);
            public readonly IFWUEventListener Core;

            public Recorder(IFWUEventListener f_hCore)
            {
                Core = f_hCore;
            }

            public void handleFWUEvents(FWUAdapter f_eAdapter, FWUEvents f_eEvent, int f_nStep, uint f_unPercent)
            {
                lock (Events)
                {
                    Events.Add(f_eEvent);
                }
                if (FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL == f_eEvent || FWUEvents.FIRMWARE_UPGRADE_FAILED == f_eEvent
                    || FWUEvents.FIRMWARE_VALIDATION_FAILED == f_eEvent || FWUEvents.FWU_TIMEDOUT == f_eEvent || FWUEvents.FWU_COMPLETED_UNDOCKED == f_eEvent)
                {
                    Ended.Set();
                }
                Core.handleFWUEvents(f_eAdapter, f_eEvent, f_nStep, f_unPercent);
            }

            public void headsetFWVersionRead(FWUAdapter a, string p, Dictionary<string, string> v) { Core.headsetFWVersionRead(a, p, v); }
            public void manageRunningProgBarInFWUDisp(bool b) { Core.manageRunningProgBarInFWUDisp(b); }
            public void downloadFilesForFWU(DownloadFileType t, IDictionary<string, string> f) { Core.downloadFilesForFWU(t, f); }
            public void downloadConfigForThisHSModel(string m, string u) { Core.downloadConfigForThisHSModel(m, u); }
            public void addThisBluetoothHeadsetInList(FWUAdapter a, string n, string p, Dictionary<string, string> v) { Core.addThisBluetoothHeadsetInList(a, n, p, v); }
            public void removeThisBluetoothHeadsetFromList(string p) { Core.removeThisBluetoothHeadsetFromList(p); }
            public void informNoChangeInBTConnectedDevices() { Core.informNoChangeInBTConnectedDevices(); }
            public void setImmediateDevicePathOfUSBConnecteHeadset(string p) { Core.setImmediateDevicePathOfUSBConnecteHeadset(p); }
            public bool isDevicePresentAtThisPath(string p) { return Core.isDevicePresentAtThisPath(p); }
            public void downloadConfigForThisHeadset(string m, string u, bool b) { Core.downloadConfigForThisHeadset(m, u, b); }
            public int readVersionAfterThisDuration(FWUAdapter a) { return Core.readVersionAfterThisDuration(a); }
            public void setCanDowngrade(bool b) { Core.setCanDowngrade(b); }
            public int showDeviceGoneInToDFUodeMessage() { return Core.showDeviceGoneInToDFUodeMessage(); }
            public void setUndockedStatusOfDWOHeadset(bool b) { Core.setUndockedStatusOfDWOHeadset(b); }
        }

        private static object adapterOf(FWUAdapter f_eAdapter)
        {
            switch (f_eAdapter)
            {
                case FWUAdapter.FWU_ADAPTER_DRAGON: return DWAdapterImpl.CDWAdapterImpl.getInstance(null);
                case FWUAdapter.FWU_ADAPTER_BOSTON: return USBCXAdapter.CUSBCXAdapter.getInstance(null);
                case FWUAdapter.FWU_ADAPTER_CAPRICORN: return CapricornAdapter.CCapricornAdapter.getInstance(null);
                default: return BTROMAdapter.CBTROMAdapter.getInstance(null);
            }
        }

        private static FieldInfo listenerField(object f_hAdapter)
        {
            for (System.Type hType = f_hAdapter.GetType(); null != hType; hType = hType.BaseType)
            {
                FieldInfo hField = hType.GetField("m_hListener", BindingFlags.Instance | BindingFlags.NonPublic);
                if (null != hField)
                {
                    return hField;
                }
            }
            return null;
        }

        private static string fileName(string f_hStrPath)
        {
            return f_hStrPath.Substring(f_hStrPath.LastIndexOfAny(new[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// Updates the device of this model through CFWUManager (the one the core made) with the
        /// firmware files its version info names, fetched from the server into a folder of the
        /// test's own and passed to f_hSpoil (which may corrupt or delete each); returns the
        /// events the adapter sent.
        /// </summary>
        private List<FWUEvents> update(string f_hStrModel, System.Action<string> f_hSpoil)
        {
            CStandInDevice hDevice = CDeviceFile.load().First(d => d.Model == f_hStrModel);
            CFWUManager hManager = CFWUManager.getInstance(null);
            // The core fills its collection from the server's version files after its start.
            Assert.True(m_hProgram.waitFor(() => null != CFWUCollection.getInstance(null).getThisHSModelInfo(f_hStrModel), 60));
            IFWUVersionInfo hInfo = CFWUCollection.getInstance(null).getThisHSModelInfo(f_hStrModel);
            IDictionary<string, string> hlstDownloads = new Dictionary<string, string>();
            hInfo.getDownloadFileDetails(ref hlstDownloads, false, FWUDownloadPart.ALL);
            Assert.NotEmpty(hlstDownloads);
            string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strFolder);
            foreach (KeyValuePair<string, string> hFile in hlstDownloads)
            {
                new WebClient().DownloadFile(hFile.Key, Path.Combine(strFolder, fileName(hFile.Value)));
                if (null != f_hSpoil)
                {
                    f_hSpoil(Path.Combine(strFolder, fileName(hFile.Value)));
                }
            }
            Dictionary<string, string> hlstFiles = hInfo.getDownloadedFiles().ToDictionary(f => f.Key, f => Path.Combine(strFolder, fileName(f.Value)));
            FWUAdapter eAdapter = hManager.getConfigSettings(FWUConfigType.SERVER, f_hStrModel).m_eAdapter;
            object hAdapter = adapterOf(eAdapter);
            FieldInfo hField = listenerField(hAdapter);
            Recorder hRecorder = new Recorder((IFWUEventListener)hField.GetValue(hAdapter));
            hField.SetValue(hAdapter, hRecorder);
            try
            {
                m_hProgram.ui(() => hManager.start(eAdapter, hlstFiles, hDevice.Path));
                Assert.True(hRecorder.Ended.WaitOne(60000), f_hStrModel + ": no end event, only " + string.Join(", ", hRecorder.Events));
            }
            finally
            {
                hField.SetValue(hAdapter, hRecorder.Core);
            }
            return hRecorder.Events;
        }

        private static string version(CStandInDevice f_hDevice)
        {
            return f_hDevice.Adapter == "DW" ? f_hDevice.HeadsetVersion + "/" + f_hDevice.BaseVersion
                 : f_hDevice.Adapter == "BOSTON" ? f_hDevice.HeadsetVersion : f_hDevice.DongleVersion;
        }

        // One stand-in headset of each adapter kind is updated: progress, then success, then the
        // device holds the server's version. The device file is put back afterwards.
        private void updateSucceeds(string f_hStrModel, string f_hStrNewVersion)
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            try
            {
                List<FWUEvents> hlstEvents = update(f_hStrModel, null);
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL, hlstEvents.Last());
                Assert.Contains(hlstEvents.Take(hlstEvents.Count - 1), e => FWUEvents.FWU_PROGRESS_MESSAGE == e || FWUEvents.FIRMWARE_UPGRADE_UPGRADING == e || FWUEvents.FWU_COMPLETED_PERCENTAGE_UPDATE == e);
                Assert.Equal(f_hStrNewVersion, version(CDeviceFile.load().First(d => d.Model == f_hStrModel)));
            }
            finally
            {
                CDeviceFile.save(hlstOriginal);
            }
        }

        [Fact]
        public void DWHeadsetAndBaseAreUpdated()
        {
            updateSucceeds("DW Office", "2.1.0/2.1.0");
        }

        [Fact]
        public void USBCXHeadsetIsUpdated()
        {
            updateSucceeds("SC 660 USB", "2.1.0.0");
        }

        [Fact]
        public void CapricornDongleIsUpdated()
        {
            updateSucceeds("MB Pro 2", "2.1.0");
        }

        [Fact]
        public void BTROMDongleIsUpdated()
        {
            updateSucceeds("BTD 800 USB", "2.1.0");
        }

        // A corrupt or a missing firmware file ends in the failure event and leaves the device as it was.
        [Fact]
        public void CorruptOrMissingFirmwareFileFails()
        {
            foreach (string strModel in new[] { "DW Office", "SC 660 USB", "MB Pro 2", "BTD 800 USB" })
            {
                string strBefore = version(CDeviceFile.load().First(d => d.Model == strModel));
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_FAILED, update(strModel, f => File.WriteAllText(f, "corrupt data")).Last());
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_FAILED, update(strModel, f => File.Delete(f)).Last());
                Assert.Equal(strBefore, version(CDeviceFile.load().First(d => d.Model == strModel)));
            }
        }
    }
}
