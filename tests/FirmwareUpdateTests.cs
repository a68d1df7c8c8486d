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
    /// <summary>
    /// xunit gives every class of this collection the same MainProgram and runs the collection's
    /// tests one after another, so the singletons and the device file are never touched by two
    /// tests at once.
    /// </summary>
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
            /// <summary>
            /// Events are added under a lock on the list itself, since the adapter may raise them
            /// on another thread than the test's.
            /// </summary>
            public readonly List<FWUEvents> Events = new List<FWUEvents>();
            /// <summary>
            /// A ManualResetEvent stays set after the first end event, so any later wait returns at
            /// once.
            /// </summary>
            public readonly ManualResetEvent Ended = new ManualResetEvent(false);
            /// <summary>
            /// The listener the adapter had before; update writes it back into the adapter when the
            /// run is over.
            /// </summary>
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
                // These five events count as the end of a run; every other event, such as
                // progress, is only recorded.
                if (FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL == f_eEvent || FWUEvents.FIRMWARE_UPGRADE_FAILED == f_eEvent
                    || FWUEvents.FIRMWARE_VALIDATION_FAILED == f_eEvent || FWUEvents.FWU_TIMEDOUT == f_eEvent || FWUEvents.FWU_COMPLETED_UNDOCKED == f_eEvent)
                {
                    Ended.Set();
                }
                // Each event still reaches the core after it is recorded, so the program reacts as
                // it would without the recorder.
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

        /// <summary>
        /// Any kind other than the first three falls to the BTROM adapter.
        /// </summary>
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
            // The walk goes up through the base types because GetField with NonPublic does not
            // return private fields declared on a base class. Null is returned when no type in the
            // chain has the field.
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

        /// <summary>
        /// The new-version info of this model in the core's collection, once the core has read it
        /// from the server's version file (its row then shows the server's version, 2.x).
        /// </summary>
        private IFWUVersionInfo versionInfo(string f_hStrModel)
        {
            // Polls for up to 60 s for a row of this model whose new-version column starts with
            // "2". On timeout the message lists every row as name|current|new.
            Assert.True(m_hProgram.waitFor(() => m_hProgram.rows().Any(r => r[0] == f_hStrModel && r[2].StartsWith("2")), 60), "no new version of " + f_hStrModel + " in " + string.Join("; ", m_hProgram.rows().Select(r => string.Join("|", r))));
            CFWUCollection hCollection = (CFWUCollection)typeof(CSDFUCore).GetField("m_hFWUCollection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_hProgram.Core);
            return hCollection.getThisHSModelInfo(f_hStrModel);
        }

        private static string fileName(string f_hStrPath)
        {
            // Keeps the text after the last backslash or slash, e.g. "a\b/c.dfu" gives "c.dfu".
            // With neither, LastIndexOfAny returns -1 and the whole string is kept.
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
            IFWUVersionInfo hInfo = versionInfo(f_hStrModel);
            IDictionary<string, string> hlstDownloads = new Dictionary<string, string>();
            // Keys are what gets downloaded and values give the file name it is stored under.
            hInfo.getDownloadFileDetails(ref hlstDownloads, false, FWUDownloadPart.ALL);
            Assert.NotEmpty(hlstDownloads);
            // A new random folder on each call, so a second run of the same model never finds
            // files from the first.
            string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strFolder);
            foreach (KeyValuePair<string, string> hFile in hlstDownloads)
            {
                new WebClient().DownloadFile(hFile.Key, Path.Combine(strFolder, fileName(hFile.Value)));
                if (null != f_hSpoil)
                {
                    // The spoil action runs after each download, so every file of the set is
                    // affected, not just one.
                    f_hSpoil(Path.Combine(strFolder, fileName(hFile.Value)));
                }
            }
            // Re-roots each downloaded file into the test folder by file name, keeping the keys
            // the manager expects.
            Dictionary<string, string> hlstFiles = hInfo.getDownloadedFiles().ToDictionary(f => f.Key, f => Path.Combine(strFolder, fileName(f.Value)));
            // The adapter kind comes from the model's server config; it selects both the adapter
            // whose listener is replaced and the kind passed to start.
            FWUAdapter eAdapter = hManager.getConfigSettings(FWUConfigType.SERVER, f_hStrModel).m_eAdapter;
            object hAdapter = adapterOf(eAdapter);
            FieldInfo hField = listenerField(hAdapter);
            Recorder hRecorder = new Recorder((IFWUEventListener)hField.GetValue(hAdapter));
            // From here on every event of this adapter goes through the recorder first.
            hField.SetValue(hAdapter, hRecorder);
            try
            {
                // start is called on the main window's thread, as the program calls it. The end
                // event arrives later, so completion is awaited separately.
                m_hProgram.ui(() => hManager.start(eAdapter, hlstFiles, hDevice.Path));
                // Waits up to 60 s; the failure message lists the events seen so far.
                Assert.True(hRecorder.Ended.WaitOne(60000), f_hStrModel + ": no end event, only " + string.Join(", ", hRecorder.Events));
            }
            finally
            {
                // Restored in finally even when the wait fails, so the core keeps receiving events
                // in the tests that follow.
                hField.SetValue(hAdapter, hRecorder.Core);
            }
            return hRecorder.Events;
        }

        // The versions an update writes: DW headset/base, USB-CX headset, else the dongle.
        private static string version(CStandInDevice f_hDevice)
        {
            // Example: a DW device with headset 2.0.0 and base 2.0.0 gives "2.0.0/2.0.0", the form
            // updateSucceeds compares with "2.1.0/2.1.0".
            return f_hDevice.Adapter == "DW" ? f_hDevice.HeadsetVersion + "/" + f_hDevice.BaseVersion
                 : f_hDevice.Adapter == "BOSTON" ? f_hDevice.HeadsetVersion : f_hDevice.DongleVersion;
        }

        // One stand-in headset of each adapter kind is updated: progress, then success, then the
        // device holds the server's version. The device file is put back afterwards and the
        // version read again, so the main window shows it as before.
        private void updateSucceeds(string f_hStrModel, string f_hStrNewVersion)
        {
            // Loaded before the update so the finally block can write back the versions the update
            // changed.
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            CStandInDevice hDevice = hlstOriginal.First(d => d.Model == f_hStrModel);
            try
            {
                List<FWUEvents> hlstEvents = update(f_hStrModel, null);
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL, hlstEvents.Last());
                // Besides the final success, at least one earlier event must be a progress or
                // upgrading event.
                Assert.Contains(hlstEvents.Take(hlstEvents.Count - 1), e => FWUEvents.FWU_PROGRESS_MESSAGE == e || FWUEvents.FIRMWARE_UPGRADE_UPGRADING == e || FWUEvents.FWU_COMPLETED_PERCENTAGE_UPDATE == e);
                // The device file is reloaded because the update writes the new versions into it.
                Assert.Equal(f_hStrNewVersion, version(CDeviceFile.load().First(d => d.Model == f_hStrModel)));
            }
            finally
            {
                CDeviceFile.save(hlstOriginal);
                CFWUManager hManager = CFWUManager.getInstance(null);
                // initiateReadFWVersion takes adapter kinds as ints, one per path.
                int nAdapter = (int)hManager.getConfigSettings(FWUConfigType.SERVER, f_hStrModel).m_eAdapter;
                m_hProgram.ui(() => hManager.initiateReadFWVersion(new List<string> { hDevice.Path }, new List<int> { nAdapter }));
                // For DW only the headset part before "/" is compared, since the row's
                // current-version column shows one version.
                Assert.True(m_hProgram.waitFor(() => m_hProgram.rows().Any(r => r[0] == f_hStrModel && r[1] == version(hDevice).Split('/')[0]), 30));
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
            // The BTROM dongle's version is a single number, hence "2".
            updateSucceeds("BTD 800 USB", "2");
        }

        // A corrupt or a missing firmware file ends in the failure event and leaves the device as it was.
        [Fact]
        public void CorruptOrMissingFirmwareFileFails()
        {
            foreach (string strModel in new[] { "DW Office", "SC 660 USB", "MB Pro 2", "BTD 800 USB" })
            {
                string strBefore = version(CDeviceFile.load().First(d => d.Model == strModel));
                // Every downloaded file is overwritten with text, so no valid firmware is left.
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_FAILED, update(strModel, f => File.WriteAllText(f, "corrupt data")).Last());
                // Every downloaded file is deleted, so start gets paths that do not exist.
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_FAILED, update(strModel, f => File.Delete(f)).Last());
                // Neither failed run may change the versions held in the device file.
                Assert.Equal(strBefore, version(CDeviceFile.load().First(d => d.Model == strModel)));
            }
        }

        // The version info the core read from the server (new version 2.1.0, 2.1.0.0 for USB-CX, 2 for BTROM)
        // allows an update only from an older version, and never to a device in DFU mode.
        [Fact]
        public void UpdateIsPossibleOnlyFromAnOlderVersionOutsideDFUMode()
        {
            // Passed in place of the device path to stand for a device in DFU mode.
            string strDFUPath = "\\\\?\\hid#vid_1395&pid_ffff#6&1a2b3c4d&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}";
            foreach (string strModel in new[] { "DW Office", "SC 660 USB", "MB Pro 2", "BTD 800 USB" })
            {
                CStandInDevice hDevice = CDeviceFile.load().First(d => d.Model == strModel);
                IFWUVersionInfo hInfo = versionInfo(hDevice.Model);
                // DW and USB-CX versions are read from the headset entry, the others from the
                // dongle entry.
                string strPart = hDevice.Adapter == "DW" || hDevice.Adapter == "BOSTON" ? CFWUpdateStrings.FWU_HEADSETVERSION : CFWUpdateStrings.FWU_DONGLEVERSION;
                string strSuffix = hDevice.Adapter == "BOSTON" ? ".0" : "";
                System.Func<string, Dictionary<string, string>> current = v => new Dictionary<string, string> { { strPart, v + strSuffix } };
                // An older version at the real path is the only case allowed; the same or a newer
                // version, or the DFU path, is refused.
                Assert.True(hInfo.isUpdatePossible(current("1.0.0"), hDevice.Path), hDevice.Model);
                Assert.False(hInfo.isUpdatePossible(current("1.0.0"), strDFUPath), hDevice.Model);
                Assert.False(hInfo.isUpdatePossible(current("2.1.0"), hDevice.Path), hDevice.Model);
                Assert.False(hInfo.isUpdatePossible(current("3.0.0"), hDevice.Path), hDevice.Model);
            }
        }

        // An older firmware file is taken only while CFWUManager allows a downgrade (the Capricorn
        // adapter checks the file against the dongle's version); one of the same version never is.
        [Fact]
        public void OlderFirmwareFileOnlyWhenDowngradeIsAllowed()
        {
            CFWUManager hManager = CFWUManager.getInstance(null);
            CapricornAdapter.CCapricornAdapter hAdapter = CapricornAdapter.CCapricornAdapter.getInstance(null);
            // The dongle's current version, which the file's name and content are built from.
            string strVersion = CDeviceFile.load().First(d => d.Model == "MB Pro 2").DongleVersion;
            string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strFolder);
            // The adapter looks in FWU_DIRECTORY for files starting with the dongle prefix
            // "MBPro2".
            Dictionary<string, string> hlstElements = new Dictionary<string, string> { { CFWUpdateStrings.FWU_DIRECTORY, strFolder }, { CFWUpdateStrings.FWU_DONGLE_PREFIX, "MBPro2" } };
            // MB Pro 2 is the only Capricorn device, so it is the one the adapter read last.
            Assert.True(m_hProgram.waitFor(() => strVersion == hManager.getFWVersion(FWUAdapter.FWU_ADAPTER_CAPRICORN)?[CFWUpdateStrings.FWU_DONGLEVERSION], 30));
            try
            {
                // A file named with the dongle's own version gives
                // FWUERROR_CURRENT_FIRMWARE_VERSION whatever the downgrade setting.
                File.WriteAllText(Path.Combine(strFolder, "MBPro2_v" + strVersion + ".dfu"), "VERSION=" + strVersion);
                Assert.Equal(FWUUpdateErrors.FWUERROR_CURRENT_FIRMWARE_VERSION, hAdapter.isValidUpgradeFileAvailable(hlstElements));
                // Only the name changes to the older 0.0.1; the content still holds the original
                // VERSION line.
                File.Move(Path.Combine(strFolder, "MBPro2_v" + strVersion + ".dfu"), Path.Combine(strFolder, "MBPro2_v0.0.1.dfu"));
                hManager.setCanDowngrade(false);
                // With downgrades off, the older file is refused.
                Assert.Equal(FWUUpdateErrors.FWUERROR_DOWNGRADE_NOT_APPLICABLE, hAdapter.isValidUpgradeFileAvailable(hlstElements));
                hManager.setCanDowngrade(true);
                // With downgrades on, the same file is accepted.
                Assert.Equal(FWUUpdateErrors.FWUERROR_NONE, hAdapter.isValidUpgradeFileAvailable(hlstElements));
            }
            finally
            {
                // as the core set it at its start
                hManager.setCanDowngrade(CDataManager.getInstance().m_hPDSData.m_boAllowTechnicalDowngrade);
            }
        }
    }
}
