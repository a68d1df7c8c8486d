using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MonitorLANVIVO;
using NotiFu;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The forced upgrade pop-up (011) driven in this process through its own form on the main
    /// program's UI thread; its one-second timer is stopped and its ticks are called one by one.
    /// </summary>
    [Collection("main program")]
    public class NotiFuTests : IDisposable
    {
        private readonly List<Form> m_lstForms = new List<Form>();

        public NotiFuTests(MainProgram f_hProgram)
        {
            ForcedUpgradeFiles.ui(f_hProgram, () => 0);
            ForcedUpgradeFiles.keep();
            ForcedUpgradeFiles.waitUntilUpdaterIdle();
        }

        public void Dispose()
        {
            ForcedUpgradeFiles.killStarted();
            ForcedUpgradeFiles.ui(() => { m_lstForms.ForEach(f => f.Dispose()); return 0; });
            ForcedUpgradeFiles.restore();
        }

        /// <summary>
        /// The pop-up as its program starts it; shown only when asked (a shown window is disabled
        /// while the main program of the tests shows a modal dialog, and then does not close).
        /// </summary>
        private frmNotification open(bool f_boShow = false)
        {
            frmNotification hPopUp = ForcedUpgradeFiles.ui(() =>
            {
                frmNotification hNew = new frmNotification();
                ((Timer)ForcedUpgradeFiles.field(hNew, "m_hForcedUpgradePopUpTimeoutTimer")).Stop();
                if (f_boShow)
                {
                    hNew.Show();
                }
                return hNew;
            });
            m_lstForms.Add(hPopUp);
            return hPopUp;
        }

        private static Control control(frmNotification f_hPopUp, string f_hStrName)
        {
            return (Control)ForcedUpgradeFiles.field(f_hPopUp, f_hStrName);
        }

        /// <summary>
        /// The timer's next tick after f_nTicks ticks (every third one reads whether the updater,
        /// here the main program of the tests, is busy).
        /// </summary>
        private static void tick(frmNotification f_hPopUp, int f_nTicks)
        {
            ForcedUpgradeFiles.ui(() => { f_hPopUp.GetType().GetField("m_nForcedUpgradePopUpTimeoutTimerTickCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(f_hPopUp, f_nTicks); return 0; });
            ForcedUpgradeFiles.call(f_hPopUp, "ForcedUpgradePopUpTimeout_Tick", null, EventArgs.Empty);
        }

        private static string option(string f_hStrTag)
        {
            return CHSManager.getValueForThisKey(ForcedUpgradeFiles.OptionsFile, f_hStrTag);
        }

        [Fact]
        public void StartListsTheDevicesOrClosesWhenThereAreNone()
        {
            ForcedUpgradeFiles.writeOptions(0, 5, "MB Pro 2", "false");
            ForcedUpgradeFiles.writeRequiredModels("MB Pro 2", "SC 660 USB");
            frmNotification hPopUp = open();
            Assert.Equal(new object[] { "MB Pro 2", "SC 660 USB" }, ForcedUpgradeFiles.ui(() => new List<object>(((ListBox)control(hPopUp, "m_hlstSelectedHeadsetList")).Items.Cast<object>())));

            ForcedUpgradeFiles.deleteRequiredModels();
            using (ExitGuard hExit = new ExitGuard())
            {
                Assert.True(open().IsDisposed, "the pop-up without devices did not close");
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }
        }

        [Fact]
        public void ContinueStartsTheMainWindowOrMessagesTheRunningOne()
        {
            ForcedUpgradeFiles.writeOptions(1, 5, "MB Pro 2", "false");
            ForcedUpgradeFiles.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                ForcedUpgradeFiles.call(hPopUp, "m_hbtnContinue_Click", null, EventArgs.Empty);
                Assert.Contains("LorneDex.exe -callFromNotifyApp", ForcedUpgradeFiles.waitForStarted("LorneDex.exe", 10));
                Assert.Equal(new[] { "0", "3" }, new[] { option("ElapsedTime"), option("DenyCount") });
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }

            MessageReceiver hReceiver = ForcedUpgradeFiles.ui(() => { MessageReceiver hNew = new MessageReceiver(); hNew.Show(); return hNew; });
            m_lstForms.Add(hReceiver);
            Process hUpdater = ForcedUpgradeFiles.startNamed("LorneDex");
            try
            {
                using (new ExitGuard())
                {
                    frmNotification hPopUp = open();
                    ForcedUpgradeFiles.call(hPopUp, "m_hbtnContinue_Click", null, EventArgs.Empty);
                }
                int nStartFU = 0;
                CWindowMessages.registerWindowsMessage("StartForcedUpgrade", ref nStartFU);
                Assert.True(ForcedUpgradeFiles.waitFor(() => hReceiver.Received(nStartFU), 10), "the running main window got no StartForcedUpgrade");
                Assert.Null(ForcedUpgradeFiles.waitForStarted("LorneDex.exe", 1));
            }
            finally
            {
                hUpdater.Kill();
            }
        }

        // OK postpones by the chosen interval and counts the denial; at the maximum deny count the
        // pop-up no longer offers to postpone.
        [Fact]
        public void OkPostponesByTheChosenIntervalAndCountsTheDenialUpToTheMaximum()
        {
            ForcedUpgradeFiles.writeOptions(2, 5, "MB Pro 2", "false");
            ForcedUpgradeFiles.writeRequiredModels("MB Pro 2");
            frmNotification hPopUp = open();
            ForcedUpgradeFiles.ui(() =>
            {
                ((CheckBox)control(hPopUp, "m_hChkBox")).Checked = true;
                ForcedUpgradeFiles.call(hPopUp, "m_hChkBox_Click", null, EventArgs.Empty);
                ((ComboBox)control(hPopUp, "m_hCmbBox_Reminder")).SelectedIndex = 2;
                ForcedUpgradeFiles.call(hPopUp, "m_hbtnOk_Click", null, EventArgs.Empty);
                return 0;
            });
            Assert.True(hPopUp.IsDisposed, "OK did not close the pop-up");
            Assert.Equal(new[] { "3", "30", "0" }, new[] { option("DenyCount"), option("SelectedDenyInterval"), option("ElapsedTime") });

            hPopUp = open(true);
            Assert.Equal(new[] { false, false, true }, ForcedUpgradeFiles.ui(() => new[] { control(hPopUp, "m_hbtnOk").Visible, control(hPopUp, "m_hChkBox").Visible, control(hPopUp, "m_hbtnContinue").Visible }));
        }

        // Every third tick the list is read again when the updater has changed it; an empty list
        // closes the pop-up.
        [Fact]
        public void TickRereadsTheListAndClosesWhenItIsEmpty()
        {
            ForcedUpgradeFiles.writeOptions(0, 5, "MB Pro 2", "false");
            ForcedUpgradeFiles.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                ListBox hList = (ListBox)control(hPopUp, "m_hlstSelectedHeadsetList");
                // Written after the pop-up read it (the file times may be whole seconds).
                ForcedUpgradeFiles.writeRequiredModels("MB Pro 2", "BTD 800 USB");
                File.SetLastWriteTime(ForcedUpgradeFiles.RequiredModelsFile, DateTime.Now.AddSeconds(2));
                tick(hPopUp, 1);
                Assert.Equal(1, ForcedUpgradeFiles.ui(() => hList.Items.Count));
                ForcedUpgradeFiles.waitUntilUpdaterIdle();
                tick(hPopUp, 2);
                Assert.Equal(2, ForcedUpgradeFiles.ui(() => hList.Items.Count));
                Assert.False(hExit.Requested);

                ForcedUpgradeFiles.writeRequiredModels();
                File.SetLastWriteTime(ForcedUpgradeFiles.RequiredModelsFile, DateTime.Now.AddSeconds(2));
                ForcedUpgradeFiles.waitUntilUpdaterIdle();
                tick(hPopUp, 5);
                Assert.True(hPopUp.IsDisposed, "the empty list did not close the pop-up");
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }
        }

        // While the updater is busy the pop-up counts as postponed by the first interval and exits.
        [Fact]
        public void TickWhileTheUpdaterIsBusyPostponesByTheFirstInterval()
        {
            ForcedUpgradeFiles.writeOptions(0, 5, "MB Pro 2", "false");
            ForcedUpgradeFiles.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                ForcedUpgradeFiles.waitUntilUpdaterIdle();
                tick(hPopUp, 2);
                Assert.False(hExit.Requested, "the pop-up exited while the updater was not busy");
                ForcedUpgradeFiles.setPDS("IsSDFUBusy", "true");
                try
                {
                    tick(hPopUp, 2);
                }
                finally
                {
                    ForcedUpgradeFiles.setPDS("IsSDFUBusy", "false");
                }
                Assert.True(hExit.Requested, "the pop-up did not exit while the updater was busy");
                Assert.Equal(new[] { "1", "5" }, new[] { option("DenyCount"), option("SelectedDenyInterval") });
            }
        }

        [Fact]
        public void TimeUpStartsTheUpdate()
        {
            ForcedUpgradeFiles.writeOptions(0, 1, "MB Pro 2", "false");
            ForcedUpgradeFiles.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                tick(hPopUp, 58);
                Assert.Null(ForcedUpgradeFiles.waitForStarted("LorneDex.exe", 1));
                ForcedUpgradeFiles.waitUntilUpdaterIdle();
                tick(hPopUp, 59);
                Assert.Contains("LorneDex.exe -callFromNotifyApp", ForcedUpgradeFiles.waitForStarted("LorneDex.exe", 10));
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }
        }

        /// <summary>A top-level window that notes the messages it gets.</summary>
        private sealed class MessageReceiver : Form
        {
            private readonly List<int> m_lstMessages = new List<int>();

            public bool Received(int f_nMessage)
            {
                lock (m_lstMessages)
                {
                    return m_lstMessages.Contains(f_nMessage);
                }
            }

            protected override void WndProc(ref Message f_mMsg)
            {
                lock (m_lstMessages)
                {
                    m_lstMessages.Add(f_mMsg.Msg);
                }
                base.WndProc(ref f_mMsg);
            }
        }
    }
}
