using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelmeTro;
using DeviceStandIn;
using NorreTro;
using RenneNex;
using SylaZo;
using Xunit;
using static Tests.MainProgram;

namespace Tests
{
    /// <summary>
    /// The main window's jobs as a user clicks them: headsets plugged in and out, check for
    /// updates, the update of one headset from its row, its release notes.
    /// </summary>
    [Collection("main program")]
    public class CheckAndUpdateTests
    {
        private const string DW = "DW Office";
        private const string SC660 = "SC 660 USB";
        private const string MBPRO2 = "MB Pro 2";
        private readonly MainProgram m_hProgram;

        public CheckAndUpdateTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
        }

        private string[] rowOf(string f_hStrName)
        {
            return m_hProgram.rows().FirstOrDefault(r => r[0] == f_hStrName);
        }

        private bool offered(string f_hStrName)
        {
            Control hRow = m_hProgram.row(f_hStrName);
            return (null != hRow) && field<Button>(hRow, "m_hbtnUpdate").Enabled && field<CheckBox>(hRow, "m_hchkBox").Enabled;
        }

        private T openForm<T>() where T : Form
        {
            T hForm = null;
            m_hProgram.waitFor(() => null != (hForm = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)), 30);
            return hForm;
        }

        // A file of the stand-in server (served from a copy for the tests' port).
        private static string served(string f_hStrFile)
        {
            return Path.Combine(Path.GetTempPath(), "sdfu-server-" + StandIns.Port, f_hStrFile);
        }

        // The device file with the headset of this model at another version.
        private static List<CStandInDevice> withVersion(string f_hStrModel, string f_hStrVersion)
        {
            List<CStandInDevice> hlstDevices = CDeviceFile.load();
            CStandInDevice hDevice = hlstDevices.First(d => d.Model == f_hStrModel);
            hDevice.HeadsetVersion = f_hStrVersion;
            hDevice.BaseVersion = ("DW" == hDevice.Adapter) ? f_hStrVersion : hDevice.BaseVersion;
            return hlstDevices;
        }

        // Unplugs the headset of this model and plugs it in again as the device file had it.
        private void replug(List<CStandInDevice> f_hlstDevices, string f_hStrModel, string f_hStrShownVersion)
        {
            CDeviceFile.save(f_hlstDevices.Where(d => d.Model != f_hStrModel).ToList());
            Assert.True(m_hProgram.waitFor(() => null == rowOf(f_hStrModel), 30), f_hStrModel + " still listed");
            CDeviceFile.save(f_hlstDevices);
            Assert.True(m_hProgram.waitFor(() => f_hStrShownVersion == rowOf(f_hStrModel)?[1], 40), f_hStrModel + " not listed with " + f_hStrShownVersion);
        }

        // Job 2: an unplugged headset leaves the list; plugged in (here after an update made
        // elsewhere) it comes back with the version read from it.
        [Fact]
        public void UnpluggedHeadsetLeavesTheListAndPluggedInComesBackWithItsVersion()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            Assert.True(m_hProgram.waitFor(() => "2.0.0" == rowOf(DW)?[1], 60));
            try
            {
                replug(withVersion(DW, "2.1.0"), DW, "2.1.0");
            }
            finally
            {
                replug(hlstOriginal, DW, "2.0.0");
            }
        }

        // The current version in the row of the headset at this path (call on the UI thread).
        private string versionAt(string f_hStrPath)
        {
            Control hRow = m_hProgram.row(f_hStrPath);
            return (null == hRow) ? null : label(hRow, "m_hlblCurrentVersion");
        }

        // Two headsets of one model: each row shows the versions read from its own headset, also
        // after the other one is unplugged.
        [Fact]
        public void TwoHeadsetsOfOneModelEachShowTheirOwnVersion()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            List<CStandInDevice> hlstTwo = withVersion(DW, "1.9.0");
            string strFirst = hlstOriginal.First(d => d.Model == DW).Path;
            string strSecond = strFirst.Replace("1a2b3c4d", "9a9b9c9d");
            hlstTwo.First(d => d.Model == DW).Path = strSecond;
            hlstTwo.Add(hlstOriginal.First(d => d.Model == DW));
            try
            {
                CDeviceFile.save(hlstTwo);
                Assert.True(m_hProgram.waitFor(() => "1.9.0" == versionAt(strSecond) && "2.0.0" == versionAt(strFirst), 40));
                CDeviceFile.save(hlstOriginal);
                Assert.True(m_hProgram.waitFor(() => null == versionAt(strSecond) && "2.0.0" == versionAt(strFirst), 30));
            }
            finally
            {
                CDeviceFile.save(hlstOriginal);
                Assert.True(m_hProgram.waitFor(() => null == versionAt(strSecond), 30));
            }
        }

        // The adapters report versions on threads of their own, several at once for one headset
        // (as for devices in DFU mode, which share one model): the program goes on and the
        // headset keeps the versions read from it.
        [Fact]
        public void VersionsReportedFromSeveralThreadsAtOnceAreKept()
        {
            Assert.True(m_hProgram.waitFor(() => "2.0.0" == rowOf(DW)?[1] && "2.0.0" == rowOf(MBPRO2)?[1], 60));
            CHeadsetInfo hHeadset = m_hProgram.ui(() => field<List<CHeadsetInfo>>(m_hProgram.Core, "m_hlstHSList").First(h => MBPRO2 == h.m_hStrModel));
            Dictionary<string, string> hVersions = new Dictionary<string, string>(hHeadset.getCurrentVersion());
            Exception hFault = null;
            Barrier hAtOnce = new Barrier(8);
            List<Thread> hlstThreads = Enumerable.Range(0, 8).Select(n => new Thread(() =>
            {
                try
                {
                    for (int nRead = 0; nRead < 50; nRead++)
                    {
                        hAtOnce.SignalAndWait();
                        m_hProgram.Core.headsetFWVersionRead(FWUAdapter.CAPRICORN, hHeadset.m_hStrUSBHSPath, hVersions);
                    }
                }
                catch (Exception e)
                {
                    hFault = e;
                }
            }) { IsBackground = true }).ToList();
            hlstThreads.ForEach(t => t.Start());
            Assert.True(hlstThreads.All(t => t.Join(60000)));
            Assert.Null(hFault);
            Assert.Equal(hVersions, hHeadset.getCurrentVersion());
            Assert.Equal("2.0.0", rowOf(MBPRO2)[1]);
        }

        // The rule the offers rest on: a headset already on the server's version gets no Update
        // button, cannot be marked and is not among the headsets with updates.
        [Fact]
        public void HeadsetAlreadyOnTheNewestVersionIsNotOffered()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            Assert.True(m_hProgram.waitFor(() => offered(SC660) && "2.1.0.0" == rowOf(SC660)[2], 60));
            try
            {
                replug(withVersion(SC660, "2.1.0.0"), SC660, "2.1.0.0");
                Assert.False(m_hProgram.ui(() => offered(SC660)));
                Assert.DoesNotContain(SC660, m_hProgram.Core.getListOfUpdateAvailableHeadsets());
                Assert.Contains(DW, m_hProgram.Core.getListOfUpdateAvailableHeadsets());
            }
            finally
            {
                replug(hlstOriginal, SC660, "2.0.0.0");
            }
            Assert.True(m_hProgram.ui(() => offered(SC660)));
        }

        // Options / Check for updates, once no check runs (one asked for meanwhile is dropped); the wait box shows.
        private void checkForUpdates()
        {
            m_hProgram.waitForNoCheck();
            ToolStripMenuItem hCheck = field<ToolStripMenuItem>(m_hProgram.MainForm, "m_hMnuStrpItemChkForUpdates");
            m_hProgram.MainForm.BeginInvoke((Action)(() => hCheck.PerformClick()));
            Assert.NotNull(openForm<frmWaitForHSUMessage>());
        }

        // Job 3 with the server gone after a good check: the check reads the program's local copy of
        // the server (its index and the model folders that check filled) and the rows show the
        // versions read from it; with no copy either, its failed download ends it at once with the
        // unable-to-check (or no network) message.
        [Fact]
        public void CheckForUpdatesWithTheServerGoneReadsTheLocalCopy()
        {
            string strInfo = Path.Combine(LocalCopy, "SC660USB", "SC660USBFWInfo.xml");
            string strIndex = Path.Combine(LocalCopy, "HeadSetup", "HeadSetupVersionInfo.xml");
            Assert.True(m_hProgram.waitFor(() => "2.1.0.0" == rowOf(SC660)?[2] && File.Exists(strInfo) && localCopyFilled(), 60));
            string strText = File.ReadAllText(strInfo);
            using (StandIns.serverStopped())
            {
                try
                {
                    File.WriteAllText(strInfo, strText.Replace("<HeadsetVersion>2.1.0.0<", "<HeadsetVersion>2.2.0.0<"));
                    checkForUpdates();
                    Assert.True(m_hProgram.waitFor(() => "2.2.0.0" == rowOf(SC660)?[2] && "2.1.0" == rowOf(DW)?[2] && !Application.OpenForms.OfType<frmWaitForHSUMessage>().Any(), 60), "the local copy was not read");

                    File.Move(strIndex, strIndex + ".moved");
                    checkForUpdates();
                    Form hBox = m_hProgram.messageBox();
                    Assert.False(m_hProgram.ui(() => Application.OpenForms.OfType<frmWaitForHSUMessage>().Any()));
                    hBox.BeginInvoke((Action)(() => hBox.Close()));
                }
                finally
                {
                    File.WriteAllText(strInfo, strText);
                    if (File.Exists(strIndex + ".moved"))
                    {
                        File.Move(strIndex + ".moved", strIndex);
                    }
                }
            }
            // a good check again, as the later tests expect
            m_hProgram.MainForm.BeginInvoke((Action)m_hProgram.Core.getUIManager().manuallyCheckForUpdates);
            Assert.True(m_hProgram.waitFor(() => "2.1.0.0" == rowOf(SC660)?[2], 60));
        }

        // Job 3: Check for updates (menu) shows the wait box, then the rows carry the version the
        // server now offers; the CheckForUpdates message of another program does the same.
        [Fact]
        public void CheckForUpdatesMarksTheRowsWithTheServersNewVersion()
        {
            string strInfo = served("SC660USB/SC660USBFWInfo.xml");
            string strText = File.ReadAllText(strInfo);
            Assert.True(m_hProgram.waitFor(() => "2.1.0.0" == rowOf(SC660)?[2], 60));
            try
            {
                File.WriteAllText(strInfo, strText.Replace("<HeadsetVersion>2.1.0.0<", "<HeadsetVersion>2.2.0.0<"));
                checkForUpdates();
                Assert.True(m_hProgram.waitFor(() => "2.2.0.0" == rowOf(SC660)[2] && !Application.OpenForms.OfType<frmWaitForHSUMessage>().Any(), 60));

                File.WriteAllText(strInfo, strText);
                int nCheckForUpdates = 0;
                CWindowMessages.registerWindowsMessage("CheckForUpdates", ref nCheckForUpdates);
                Module1.PostMessageW(m_hProgram.ui(() => m_hProgram.MainForm.Handle), (uint)nCheckForUpdates, 0, 0);
                Assert.True(m_hProgram.waitFor(() => "2.1.0.0" == rowOf(SC660)[2], 60));
            }
            finally
            {
                File.WriteAllText(strInfo, strText);
            }
        }

        // A dongle whose firmware info on the server also names a mono part is offered by its own
        // (dongle) version, whatever the mono part's version.
        [Fact]
        public void DongleWithAMonoPartIsOfferedByItsDongleVersion()
        {
            string strInfo = served("MBPro2/MBPro2FWInfo.xml");
            string strText = File.ReadAllText(strInfo);
            try
            {
                File.WriteAllText(strInfo, strText.Replace("<DongleVersion>2.1.0</DongleVersion>", "<DongleVersion>2.2.0</DongleVersion><ModiDongleVersion>1.0.0</ModiDongleVersion>"));
                checkForUpdates();
                Assert.True(m_hProgram.waitFor(() => (rowOf(MBPRO2)?[2] ?? "").StartsWith("2.2") && !Application.OpenForms.OfType<frmWaitForHSUMessage>().Any(), 60));
                Assert.True(m_hProgram.ui(() => offered(MBPRO2)));
            }
            finally
            {
                File.WriteAllText(strInfo, strText);
            }
            checkForUpdates();
            Assert.True(m_hProgram.waitFor(() => (rowOf(MBPRO2)?[2] ?? "").StartsWith("2.1"), 60));
        }

        // Clicks Update on the row, waits for the end in the progress window and closes it with
        // OK; gives the event the window ended with.
        private FWUEvents updateFromRow(string f_hStrNameOrPath)
        {
            Assert.True(m_hProgram.waitFor(() => offered(f_hStrNameOrPath), 60));
            click(m_hProgram.ui(() => m_hProgram.row(f_hStrNameOrPath)), "m_hbtnUpdate");
            return endOfUpdate();
        }

        private FWUEvents endOfUpdate()
        {
            frmFWUpdateStatusWindow hStatus = openForm<frmFWUpdateStatusWindow>();
            Assert.NotNull(hStatus);
            Assert.True(m_hProgram.waitFor(() => field<Button>(hStatus, "m_hbtnOk").Enabled, 60));
            FWUEvents eEnd = m_hProgram.ui(() => field<FWUEvents>(hStatus, "m_eCurrentFWUEvent"));
            Assert.Equal(100, m_hProgram.ui(() => field<ProgressBar>(hStatus, "m_hprogBarFWUStatus").Value));
            Assert.Equal(string.Format(CFWUUILabelTextTranslator.getLabelText(FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL == eEnd ? "SDFU_STATUS_UPGRADE_SUCCESSFUL_STR" : "SDFU_STATUS_UPGRADE_FAILED_STR", "en"), 1, 1),
                         m_hProgram.ui(() => MainProgram.label(hStatus, "m_hlblUpdateStatusText")));
            click(hStatus, "m_hbtnOk");
            Assert.True(m_hProgram.waitFor(() => !Application.OpenForms.OfType<frmFWUpdateStatusWindow>().Any(), 30));
            return eEnd;
        }

        // Job 4: Update on a headset's row downloads its firmware, the adapter writes it while the
        // progress window shows it, and the row then shows the new version (no longer offered).
        [Fact]
        public void UpdateFromTheRowEndsWithTheNewVersionInTheRowAndTheHeadset()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            try
            {
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL, updateFromRow(DW));
                Assert.True(m_hProgram.waitFor(() => "2.1.0" == rowOf(DW)[1] && !offered(DW), 40));
                CStandInDevice hDevice = CDeviceFile.load().First(d => d.Model == DW);
                Assert.Equal("2.1.0/2.1.0", hDevice.HeadsetVersion + "/" + hDevice.BaseVersion);
            }
            finally
            {
                replug(hlstOriginal, DW, "2.0.0");
            }
        }

        // A firmware file that fails the headset's check ends in the failure shown in the progress
        // window; the headset and its row keep their version and stay offered.
        [Fact]
        public void UpdateWithACorruptFirmwareFileShowsTheFailure()
        {
            string strFirmware = served("DWOffice/DWOHS_v2.1.0.fwu");
            byte[] abyFirmware = File.ReadAllBytes(strFirmware);
            try
            {
                File.WriteAllText(strFirmware, "corrupt data");
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_FAILED, updateFromRow(DW));
                Assert.True(m_hProgram.waitFor(() => "2.0.0" == rowOf(DW)[1] && offered(DW), 30));
                Assert.Equal("2.0.0", CDeviceFile.load().First(d => d.Model == DW).HeadsetVersion);
            }
            finally
            {
                File.WriteAllBytes(strFirmware, abyFirmware);
            }
        }

        // A firmware file missing on the server ends the update of its headset in a failure; with
        // the file back, the next update of that headset succeeds.
        [Fact]
        public void UpdateWithAFirmwareFileMissingFailsAndTheNextUpdateSucceeds()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            string strFirmware = served("DWOffice/DWOHS_v2.1.0.fwu");
            try
            {
                File.Move(strFirmware, strFirmware + ".moved");
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_FAILED, updateFromRow(DW));
                File.Move(strFirmware + ".moved", strFirmware);
                // an Update is dropped while the UI manager still holds the finished window
                Assert.True(m_hProgram.waitFor(() => null == field<frmFWUpdateStatusWindow>(m_hProgram.Core.getUIManager(), "m_hUpdateStatusWindow"), 30));
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL, updateFromRow(DW));
            }
            finally
            {
                if (File.Exists(strFirmware + ".moved"))
                {
                    File.Move(strFirmware + ".moved", strFirmware);
                }
                replug(hlstOriginal, DW, "2.0.0");
            }
        }

        // Job 4 for a Bluetooth headset paired with a dongle of the device file: listed as its own
        // row, updated through the pairing instructions (Back on the second form returns to the
        // first, OK starts the update) to the server's version; unpaired, it leaves the list.
        [Fact]
        public void BluetoothHeadsetIsUpdatedThroughThePairingInstructions()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            CStandInDevice hDongle = hlstOriginal.First(d => "" != d.HeadsetName);
            string strPath = CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX + hDongle.Path.ToLower();
            try
            {
                Assert.True(m_hProgram.waitFor(() => offered(strPath) && "2.0.0" == rowOf(hDongle.HeadsetName)?[1], 60));
                click(m_hProgram.ui(() => m_hProgram.row(strPath)), "m_hbtnUpdate");
                click(openForm<frmCapricornInstructions>(), "m_hbtnNext");
                click(openForm<frmCapricornInstructions2>(), "m_hbtnBack");
                click(openForm<frmCapricornInstructions>(), "m_hbtnNext");
                click(openForm<frmCapricornInstructions2>(), "m_hbtnOk");
                Assert.Equal(FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL, endOfUpdate());
                Assert.Equal("2.1.0", CDeviceFile.find(hDongle.Path).HeadsetVersion);
                // then the user is asked to reconnect the headset
                Form hReconnect = m_hProgram.messageBox();
                hReconnect.BeginInvoke((Action)(() => hReconnect.Close()));
                Assert.True(m_hProgram.waitFor(() => !hReconnect.Visible && "2.1.0" == rowOf(hDongle.HeadsetName)?[1] && !offered(strPath), 30));

                List<CStandInDevice> hlstUnpaired = CDeviceFile.load();
                hlstUnpaired.First(d => d.Path == hDongle.Path).Paired = false;
                CDeviceFile.save(hlstUnpaired);
                Assert.True(m_hProgram.waitFor(() => null == rowOf(hDongle.HeadsetName) && null != rowOf(hDongle.Name), 30));
            }
            finally
            {
                CDeviceFile.save(hlstOriginal);
                Assert.True(m_hProgram.waitFor(() => offered(strPath), 30));
            }
        }

        // Job 1: on a first start (the tests' data folder is empty) a headset's row asks the server
        // for its model's picture and shows it once it has arrived in the images folder.
        [Fact]
        public void HeadsetRowsShowTheirModelsPictureFromTheServer()
        {
            foreach (string strModel in new[] { DW, SC660, "BTD 800 USB" })
            {
                Assert.True(m_hProgram.waitFor(() => null != m_hProgram.row(strModel) && null != field<PictureBox>(m_hProgram.row(strModel), "m_hpicBoxHeadset").Image, 60), strModel);
                Assert.True(File.Exists(CCommonUtilities.getImagesDownloadDir() + strModel + ".png"), strModel);
            }
        }

        // Job 8: the release-notes link of a row shows the notes downloaded from the server.
        [Fact]
        public void ReleaseNotesLinkShowsTheDownloadedNotes()
        {
            Assert.True(m_hProgram.waitFor(() => null != m_hProgram.row(SC660), 60));
            m_hProgram.MainForm.BeginInvoke((Action)(() =>
            {
                Control hRow = m_hProgram.row(SC660);
                hRow.GetType().GetMethod("m_hlinkLblReleaseNote_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(hRow, new object[] { null, null });
            }));
            frmDisplayReleaseNote hNotes = openForm<frmDisplayReleaseNote>();
            Assert.NotNull(hNotes);
            Assert.Equal(File.ReadAllText(served("SC660USB/SC660USBReleaseNote.txt")).Trim(), m_hProgram.ui(() => field<RichTextBox>(hNotes, "m_hrichTextBoxFileContents").Text.Trim()));
            click(hNotes, "m_hbtnClose");
            Assert.True(m_hProgram.waitFor(() => !Application.OpenForms.OfType<frmDisplayReleaseNote>().Any(f => f.Visible), 10));
        }
    }
}
