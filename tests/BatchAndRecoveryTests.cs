using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelmeTro;
using DeviceStandIn;
using Xunit;
using static Tests.MainProgram;

namespace Tests
{
    /// <summary>
    /// The main window's jobs around several headsets as a user clicks them: marked headsets
    /// updated in turn with the summary, Cancel / Cancel all and the retry dialog, a device left in
    /// DFU mode recovered, the update from the technical mode; and the rules they rest on.
    /// </summary>
    [Collection("main program")]
    public class BatchAndRecoveryTests
    {
        private const string DW = "DW Office";
        private const string SC660 = "SC 660 USB";
        private const string DFU = "Fenlanix device upgrade mode";
        private readonly MainProgram m_hProgram;

        public BatchAndRecoveryTests(MainProgram f_hProgram)
        {
            m_hProgram = f_hProgram;
        }

        private string name(string f_hStrPath)
        {
            Control hRow = m_hProgram.row(f_hStrPath);
            return (null == hRow) ? null : MainProgram.label(hRow, "m_hlblCompName");
        }

        private bool offered(string f_hStrNameOrPath)
        {
            Control hRow = m_hProgram.row(f_hStrNameOrPath);
            return (null != hRow) && field<CheckBox>(hRow, "m_hchkBox").Enabled;
        }

        // Ticks the row's check box as a user's click does (not awaited: it may show a message).
        private void mark(string f_hStrNameOrPath)
        {
            m_hProgram.MainForm.BeginInvoke((Action)(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(field<CheckBox>(m_hProgram.row(f_hStrNameOrPath), "m_hchkBox"), new object[] { EventArgs.Empty })));
        }

        private T openForm<T>() where T : Form
        {
            T hForm = null;
            Assert.True(m_hProgram.waitFor(() => null != (hForm = openForms().OfType<T>().FirstOrDefault(f => f.Visible)), 60), typeof(T).Name + " not shown");
            return hForm;
        }

        // The message box on screen: its text; answered with this result.
        private string answerMessage(DialogResult f_eAnswer)
        {
            Form hBox = m_hProgram.messageBox();
            string strText = m_hProgram.ui(() => string.Join("\n", hBox.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(hBox))));
            hBox.BeginInvoke((Action)(() => hBox.DialogResult = f_eAnswer));
            Assert.True(m_hProgram.waitFor(() => !hBox.Visible, 10), "message box not closed");
            return strText;
        }

        // Update selected, then OK on the list of the marked headsets, which it returns.
        private List<string> updateSelected()
        {
            click(m_hProgram.MainForm, "m_hBtnUpdateSelected");
            frmSelectedHSForUpgradeList hList = openForm<frmSelectedHSForUpgradeList>();
            List<string> hlstNames = m_hProgram.ui(() => new List<string>(field<List<string>>(hList, "m_hlstDevicesToUpgrade")));
            click(hList, "m_hbtnDevsUpgradeOK");
            return hlstNames;
        }

        // The summary after the last device: updated and failed headsets; closed with OK.
        private string[] summary()
        {
            frmUpdateStausOfHS hSummary = openForm<frmUpdateStausOfHS>();
            string[] astrResult = m_hProgram.ui(() => new[] { string.Join(";", field<List<string>>(hSummary, "m_hlstSuccessfulDevices")), string.Join(";", field<List<string>>(hSummary, "m_hlstFailedDevices")) });
            click(hSummary, "m_hbtnOK");
            Assert.True(m_hProgram.waitFor(() => !openForms().OfType<frmUpdateStausOfHS>().Any(), 30));
            Assert.True(m_hProgram.waitFor(() => !openForms().OfType<frmFWUpdateStatusWindow>().Any(), 30));
            return astrResult;
        }

        // The device file as given, the named headsets unplugged and plugged in again so that the
        // program reads their versions anew (and offers their update).
        private void replug(List<CStandInDevice> f_hlstDevices, params string[] f_astrNames)
        {
            CDeviceFile.save(f_hlstDevices.Where(d => !f_astrNames.Contains(d.Name)).ToList());
            Assert.True(m_hProgram.waitFor(() => f_astrNames.All(n => null == m_hProgram.row(n)), 30), "still listed");
            CDeviceFile.save(f_hlstDevices);
            Assert.True(m_hProgram.waitFor(() => f_astrNames.All(n => offered(n)), 60), "not offered again");
        }

        // The main window alone on screen, with the server's versions known (a headset offered).
        private void idle()
        {
            Assert.True(m_hProgram.waitFor(() => openForms().All(f => f is FrmBelmeTroApp || f is FrmSimpleModeFWU || f is FrmTechnicalModeFWU)
                && null != find(m_hProgram.MainForm, c => c is FrmLorneDexeComponents && field<CheckBox>(c, "m_hchkBox").Enabled), 60), "main window not idle");
        }

        private static CStandInDevice device(string f_hStrName)
        {
            return CDeviceFile.load().First(d => d.Name == f_hStrName);
        }

        // Job 5: marked headsets, Update selected lists them, each is updated in turn, and the
        // summary names them as updated.
        [Fact]
        public void MarkedHeadsetsAreUpdatedInTurnAndSummarised()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            replug(hlstOriginal, DW, SC660);
            try
            {
                mark(DW);
                mark(SC660);
                Assert.True(m_hProgram.waitFor(() => field<Button>(m_hProgram.MainForm, "m_hBtnUpdateSelected").Enabled, 10));
                Assert.Equal(new[] { DW, SC660 }, updateSelected());
                Assert.Equal(new[] { DW + ";" + SC660, "" }, summary());
                Assert.Equal("2.1.0/2.1.0", device(DW).HeadsetVersion + "/" + device(DW).BaseVersion);
                Assert.Equal("2.1.0.0", device(SC660).HeadsetVersion);
                Assert.True(m_hProgram.waitFor(() => !field<Button>(m_hProgram.MainForm, "m_hBtnUpdateSelected").Enabled, 10), "Update selected stays enabled");
            }
            finally
            {
                replug(hlstOriginal, DW, SC660);
            }
        }

        // The check of a start by the launch-at-start-up entry (no DW headset) finding updates:
        // the list of the headsets that have them, whose OK goes on to update them in turn.
        [Fact]
        public void StartUpCheckListsTheHeadsetsWithUpdatesAndOkUpdatesThem()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            idle();
            CDeviceFile.save(hlstOriginal.Where(d => SC660 == d.Name).ToList());
            try
            {
                Assert.True(m_hProgram.waitFor(() => null == m_hProgram.row(DW) && offered(SC660), 60));
                // what that check calls once it has read the server's versions
                m_hProgram.MainForm.BeginInvoke((Action)m_hProgram.Core.showListOFUpdatesAvailableHeadsets);
                frmSelectedHeadsetList hList = openForm<frmSelectedHeadsetList>();
                Assert.Equal(new object[] { SC660 }, m_hProgram.ui(() => field<ListBox>(hList, "m_hlstSelectedHeadsetList").Items.Cast<object>().ToArray()));
                click(hList, "m_hbtnOK");
                Assert.Equal(new[] { SC660, "" }, summary());
                Assert.Equal("2.1.0.0", device(SC660).HeadsetVersion);
            }
            finally
            {
                replug(hlstOriginal, SC660);
            }
        }

        // DW and SC 660 USB marked and updated (the device file restored after): f_hOnFlash acts on
        // the progress window once the first is flashed, f_hCheck checks the summary (updated,
        // failed headsets) and the device file.
        private void batch(Action<frmFWUpdateStatusWindow> f_hOnFlash, Action<string[]> f_hCheck)
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            replug(hlstOriginal, DW, SC660);
            try
            {
                mark(DW);
                mark(SC660);
                updateSelected();
                frmFWUpdateStatusWindow hStatus = openForm<frmFWUpdateStatusWindow>();
                // once the update of the first headset runs
                Assert.True(m_hProgram.waitFor(() => 0 < field<ProgressBar>(hStatus, "m_hprogBarFWUStatus").Value && NorreTro.FWUEvents.FIRMWARE_DOWNLOAD_SUCCESSFUL != field<NorreTro.FWUEvents>(hStatus, "m_eCurrentFWUEvent"), 30));
                f_hOnFlash(hStatus);
                f_hCheck(summary());
            }
            finally
            {
                replug(hlstOriginal, DW, SC660);
            }
        }

        // Job 6: Cancel all in the progress window asks first; then the headset being updated and
        // the ones still waiting end as not updated.
        [Fact]
        public void CancelAllEndsTheBatchWithEveryHeadsetNotUpdated()
        {
            batch(hStatus =>
            {
                Assert.True(m_hProgram.ui(() => field<Button>(hStatus, "m_hbtnCancelAll").Visible));
                click(hStatus, "m_hbtnCancelAll");
                Assert.Contains("cancel", answerMessage(DialogResult.Yes));
            }, astrSummary =>
            {
                Assert.Equal(new[] { "", DW + ";" + SC660 }, astrSummary);
                Assert.Equal("2.0.0.0", device(SC660).HeadsetVersion);
            });
        }

        // Job 6: Cancel while the first headset is flashed, answered Yes, stops its flash: it ends
        // as not updated with its firmware unchanged, and the next headset is updated.
        [Fact]
        public void CancelDuringTheFlashStopsItAndTheBatchGoesOn()
        {
            batch(hStatus =>
            {
                click(hStatus, "m_hbtnCancel");
                answerMessage(DialogResult.Yes);
            }, astrSummary =>
            {
                Assert.Equal(new[] { SC660, DW }, astrSummary);
                Assert.Equal("2.0.0/2.0.0", device(DW).HeadsetVersion + "/" + device(DW).BaseVersion);
            });
        }

        // The update ends while Cancel's question is open: its window still ends once the question
        // is answered, and the next headset is updated.
        [Fact]
        public void UpdateEndingWhileCancelAsksEndsItsWindow()
        {
            batch(hStatus =>
            {
                click(hStatus, "m_hbtnCancel");
                Assert.True(m_hProgram.waitFor(() => NorreTro.FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL == field<NorreTro.FWUEvents>(hStatus, "m_eCurrentFWUEvent"), 60));
                answerMessage(DialogResult.Yes);
            }, astrSummary => Assert.Equal(new[] { DW + ";" + SC660, "" }, astrSummary));
        }

        // The rule Cancel rests on: a cancelled update ends the headset in the failed list; while
        // its firmware is still being fetched the retry dialog asks, and No cancels.
        [Fact]
        public void CancelledUpdateEndsTheHeadsetInTheFailedList()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            replug(hlstOriginal, SC660);
            try
            {
                mark(SC660);
                updateSelected();
                click(openForm<frmFWUpdateStatusWindow>(), "m_hbtnCancel");
                click(openForm<frmRetryCancelledOngoingUpgrade>(), "m_hbuttonNo");
                Assert.Equal(new[] { "", SC660 }, summary());
                Assert.Equal("2.0.0.0", device(SC660).HeadsetVersion);
                Assert.True(m_hProgram.waitFor(() => offered(SC660), 30));
            }
            finally
            {
                replug(hlstOriginal, SC660);
            }
        }

        // The rule marking rests on: only one DECT (DW) device is updated at a time; a second one
        // ticked is refused with the message.
        [Fact]
        public void OnlyOneDectDeviceCanBeMarked()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            CStandInDevice hSecond = device(DW);
            hSecond.Path = hSecond.Path.Replace("1a2b3c4d", "1a2b3c4e");
            replug(hlstOriginal, DW);
            CDeviceFile.save(hlstOriginal.Concat(new[] { hSecond }).ToList());
            try
            {
                Assert.True(m_hProgram.waitFor(() => offered(hSecond.Path), 60), "second not offered");
                mark(hlstOriginal.First(d => d.Name == DW).Path);
                Assert.True(m_hProgram.waitFor(() => 1 == m_hProgram.Core.getNoOfMarkedDevices(), 10), "first not marked");
                mark(hSecond.Path);
                Assert.Contains("Only one DECT device", answerMessage(DialogResult.OK));
                Assert.Equal(1, m_hProgram.Core.getNoOfMarkedDevices());
                Assert.False(m_hProgram.ui(() => field<CheckBox>(m_hProgram.row(hSecond.Path), "m_hchkBox").Checked));
            }
            finally
            {
                if (0 < m_hProgram.Core.getNoOfMarkedDevices())
                {
                    mark(hlstOriginal.First(d => d.Name == DW).Path);
                }
                CDeviceFile.save(hlstOriginal);
                Assert.True(m_hProgram.waitFor(() => null == m_hProgram.row(hSecond.Path) && 0 == m_hProgram.Core.getNoOfMarkedDevices(), 30), "not restored " + m_hProgram.Core.getNoOfMarkedDevices());
            }
        }

        // Job 7: a device left in DFU mode: the recovery message, the pick of its model, the
        // update with that model's firmware; it then starts as that model again.
        [Fact]
        public void DeviceLeftInDFUModeIsRecoveredAsThePickedModel()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            idle();
            CStandInDevice hDfu = new CStandInDevice { Path = @"\\?\hid#vid_1395&pid_ffff#6&7a8b9c0d&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}", Vid = "0x1395", Pid = "0xFFFF", Model = "MB Pro 2", Name = "MB Pro 2", Adapter = "CAPRICORN", DongleVersion = "1.0.0", DfuMode = true };
            CDeviceFile.save(hlstOriginal.Concat(new[] { hDfu }).ToList());
            try
            {
                Assert.True(m_hProgram.waitFor(() => DFU == name(hDfu.Path), 60));
                // the downloads its arrival starts (its firmware mirrored locally) are over
                System.Threading.Thread.Sleep(3000);
                idle();
                // as at the start of the program with such a device connected
                m_hProgram.MainForm.BeginInvoke((Action)(() => m_hProgram.Core.getUIManager().showDFUDeviceRecoverMessage()));
                click(openForm<frmRecoverDFUDevice>(), "m_hYesButton");
                frmCapricornDevList hModels = openForm<frmCapricornDevList>();
                frmDeviceComponent hModel = m_hProgram.ui(() => field<List<frmDeviceComponent>>(hModels, "m_hlstDevicesList").Single(m => "MB Pro 2" == m.m_hStrHeadsetName));
                m_hProgram.ui(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(hModel.m_hrdbtnCapricornDevice, new object[] { EventArgs.Empty }));
                click(hModels, "m_hbtOK");
                Assert.Equal(new[] { DFU, "" }, summary());
                Assert.Equal("2.1.0", CDeviceFile.find(hDfu.Path).DongleVersion);
                Assert.True(m_hProgram.waitFor(() => "MB Pro 2" == name(hDfu.Path), 30));
            }
            finally
            {
                CDeviceFile.save(hlstOriginal);
                Assert.True(m_hProgram.waitFor(() => null == m_hProgram.row(hDfu.Path), 30));
            }
        }

        // Job 9: technical mode with one headset connected shows its model and versions; the
        // firmware folder given and Start update run the update, and the new versions show. Back
        // in the simple mode, the list of Update selected is in the chosen language (German),
        // though the technical update's status window was English.
        [Fact]
        public void TechnicalModeUpdatesFromTheGivenFirmwareFolder()
        {
            List<CStandInDevice> hlstOriginal = CDeviceFile.load();
            FrmTechnicalModeFWU hTech = m_hProgram.ui(() => openForms().OfType<FrmTechnicalModeFWU>().Single());
            m_hProgram.clickMenu("m_hMnuStrpItemGerman");
            CDeviceFile.save(new List<CStandInDevice>());
            Assert.True(m_hProgram.waitFor(() => null == m_hProgram.row(DW), 30));
            CDeviceFile.save(hlstOriginal.Where(d => d.Name == DW).ToList());
            Assert.True(m_hProgram.waitFor(() => offered(DW), 60));
            try
            {
                m_hProgram.ui(() => m_hProgram.MainForm.GetType().GetMethod("m_hMnuStrpItemTechnicalMode_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_hProgram.MainForm, new object[] { null, null }));
                Assert.True(m_hProgram.waitFor(() => hTech.Visible && DW == MainProgram.label(hTech, "m_hlblConnectedHSModel") && "2.0.0" == MainProgram.label(hTech, "m_hlblHeadsetVer") && "2.0.0" == MainProgram.label(hTech, "m_hlblBaseStationVer"), 30));
                m_hProgram.ui(() => field<TextBox>(hTech, "m_htxtBoxFWDirectory").Text = Path.Combine(StandIns.Root, "stubs", "server", "DWOffice"));
                click(hTech, "m_hbtnStartUpgrade");
                frmFWUpdateStatusWindow hStatus = openForm<frmFWUpdateStatusWindow>();
                Assert.True(m_hProgram.waitFor(() => field<Button>(hStatus, "m_hbtnOk").Enabled, 60));
                Assert.Equal(NorreTro.FWUEvents.FIRMWARE_UPGRADE_SUCCESSFUL, m_hProgram.ui(() => field<NorreTro.FWUEvents>(hStatus, "m_eCurrentFWUEvent")));
                click(hStatus, "m_hbtnOk");
                Assert.True(m_hProgram.waitFor(() => !openForms().OfType<frmFWUpdateStatusWindow>().Any(), 30));
                Assert.Equal("2.1.0/2.1.0", device(DW).HeadsetVersion + "/" + device(DW).BaseVersion);
                Assert.True(m_hProgram.waitFor(() => "2.1.0" == MainProgram.label(hTech, "m_hlblHeadsetVer") && "2.1.0" == MainProgram.label(hTech, "m_hlblBaseStationVer"), 30));
                m_hProgram.ui(() => m_hProgram.MainForm.GetType().GetMethod("m_hMnuStrpItemSimpleMode_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_hProgram.MainForm, new object[] { null, null }));
                replug(hlstOriginal, DW);
                mark(DW);
                Assert.True(m_hProgram.waitFor(() => field<Button>(m_hProgram.MainForm, "m_hBtnUpdateSelected").Enabled, 10));
                click(m_hProgram.MainForm, "m_hBtnUpdateSelected");
                frmSelectedHSForUpgradeList hList = openForm<frmSelectedHSForUpgradeList>();
                string strListText = m_hProgram.ui(() => field<Label>(hList, "m_hlblSelectedDevs").Text);
                click(hList, "m_hbtnDevsUpgradeCancel");
                Assert.True(m_hProgram.waitFor(() => !openForms().OfType<frmSelectedHSForUpgradeList>().Any(), 30));
                mark(DW);
                Assert.True(m_hProgram.waitFor(() => !field<Button>(m_hProgram.MainForm, "m_hBtnUpdateSelected").Enabled, 10));
                Assert.Equal("Die folgenden Headsets werden aktualisiert:", strListText);
            }
            finally
            {
                m_hProgram.clickMenu("m_hMnuStrpItemEnglish");
                m_hProgram.ui(() => m_hProgram.MainForm.GetType().GetMethod("m_hMnuStrpItemSimpleMode_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_hProgram.MainForm, new object[] { null, null }));
                replug(hlstOriginal, DW);
                Assert.True(m_hProgram.waitFor(() => hlstOriginal.Where(d => d.Vid == "0x1395").All(d => null != m_hProgram.row(d.Name)), 60));
            }
        }
    }
}
