/*
 * Tests of the forced upgrade pop-up that create frmNotification on the main program's UI thread
 * and call its private handlers directly. Each test first writes the options and required-models
 * files, then opens a form whose timeout timer is stopped. Ticks are driven by setting the tick
 * counter through reflection and calling the tick handler. ExitGuard notes whether the pop-up's
 * program asked to exit, and option reads values back from the options file. The constructor waits
 * for the updater to be idle. Dispose calls killStarted, disposes every opened form on the UI
 * thread, and then calls restore.
 */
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
    /// The forced upgrade pop-up (NotiFu) driven in this process through its own form on the main
    /// program's UI thread; its one-second timer is stopped and its ticks are called one by one.
    /// </summary>
    [Collection("main program")]
    public class NotiFuTests : IDisposable
    {
        /// <summary>
        /// Every form a test opens is kept here, so Dispose can dispose it even when an assertion
        /// fails midway.
        /// </summary>
        private readonly List<Form> m_lstForms = new List<Form>();

        public NotiFuTests(MainProgram f_hProgram)
        {
            TrayAndPopUp.use(f_hProgram);
            TrayAndPopUp.waitUntilUpdaterIdle();
        }

        public void Dispose()
        {
            TrayAndPopUp.killStarted();
            // The forms are disposed on the UI thread that created them.
            TrayAndPopUp.ui(() => { m_lstForms.ForEach(f => f.Dispose()); return 0; });
            TrayAndPopUp.restore();
        }

        /// <summary>
        /// The pop-up as its program starts it; shown only when asked (a shown window is disabled
        /// while the main program of the tests shows a modal dialog, and then does not close).
        /// </summary>
        private frmNotification open(bool f_boShow = false)
        {
            // The form is created on the UI thread so that its handle and timer belong to that
            // thread; the timer is stopped at once so no real tick interferes.
            frmNotification hPopUp = TrayAndPopUp.ui(() =>
            {
                frmNotification hNew = new frmNotification();
                ((Timer)TrayAndPopUp.field(hNew, "m_hForcedUpgradePopUpTimeoutTimer")).Stop();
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
            return (Control)TrayAndPopUp.field(f_hPopUp, f_hStrName);
        }

        /// <summary>
        /// The timer's next tick after f_nTicks ticks (every third one reads whether the updater,
        /// here the main program of the tests, is busy).
        /// </summary>
        private static void tick(frmNotification f_hPopUp, int f_nTicks)
        {
            // Setting the counter first makes the handler behave as after that many ticks. For
            // example, tick(p, 58) runs the 59th tick without waiting 59 seconds.
            TrayAndPopUp.ui(() => { f_hPopUp.GetType().GetField("m_nForcedUpgradePopUpTimeoutTimerTickCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(f_hPopUp, f_nTicks); return 0; });
            TrayAndPopUp.call(f_hPopUp, "ForcedUpgradePopUpTimeout_Tick", null, EventArgs.Empty);
        }

        private static string option(string f_hStrTag)
        {
            // Reads the tag's current value from the options file the pop-up writes to.
            return CHSManager.getValueForThisKey(TrayAndPopUp.OptionsFile, f_hStrTag);
        }

        [Fact]
        public void StartListsTheDevicesOrClosesWhenThereAreNone()
        {
            TrayAndPopUp.writeOptions(0, 5, "MB Pro 2", "false");
            TrayAndPopUp.writeRequiredModels("MB Pro 2", "SC 660 USB");
            frmNotification hPopUp = open();
            // The list box holds the required models in the order they were written.
            Assert.Equal(new object[] { "MB Pro 2", "SC 660 USB" }, TrayAndPopUp.ui(() => new List<object>(((ListBox)control(hPopUp, "m_hlstSelectedHeadsetList")).Items.Cast<object>())));

            TrayAndPopUp.deleteRequiredModels();
            using (ExitGuard hExit = new ExitGuard())
            {
                // With no required models the constructor itself closes the form, so open()
                // returns a form that is already disposed.
                Assert.True(open().IsDisposed, "the pop-up without devices did not close");
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }
        }

        [Fact]
        public void ContinueStartsTheMainWindowOrMessagesTheRunningOne()
        {
            TrayAndPopUp.writeOptions(1, 5, "MB Pro 2", "false");
            TrayAndPopUp.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                TrayAndPopUp.call(hPopUp, "m_hbtnContinue_Click", null, EventArgs.Empty);
                // waitForStarted returns the command line of the started process; Continue must
                // start it with -callFromNotifyApp.
                Assert.Contains("LorneDex.exe -callFromNotifyApp", TrayAndPopUp.waitForStarted("LorneDex.exe", 10));
                // After Continue, the options file must hold ElapsedTime 0 and DenyCount 3.
                Assert.Equal(new[] { "0", "3" }, new[] { option("ElapsedTime"), option("DenyCount") });
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }

            // The receiver is shown so that it exists as a top-level window that can get the
            // broadcast message.
            MessageReceiver hReceiver = TrayAndPopUp.ui(() => { MessageReceiver hNew = new MessageReceiver(); hNew.Show(); return hNew; });
            m_lstForms.Add(hReceiver);
            // With the updater already running, Continue is expected to send it a message rather
            // than start a second instance.
            Process hUpdater = TrayAndPopUp.startNamed("LorneDex");
            try
            {
                using (new ExitGuard())
                {
                    frmNotification hPopUp = open();
                    TrayAndPopUp.call(hPopUp, "m_hbtnContinue_Click", null, EventArgs.Empty);
                }
                int nStartFU = 0;
                // Registering the same name gives the same message number that the pop-up sends.
                CWindowMessages.registerWindowsMessage("StartForcedUpgrade", ref nStartFU);
                Assert.True(TrayAndPopUp.waitFor(() => hReceiver.Received(nStartFU), 10), "the running main window got no StartForcedUpgrade");
                // Null means no new updater process was started within 1 s.
                Assert.Null(TrayAndPopUp.waitForStarted("LorneDex.exe", 1));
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
            TrayAndPopUp.writeOptions(2, 5, "MB Pro 2", "false");
            TrayAndPopUp.writeRequiredModels("MB Pro 2");
            frmNotification hPopUp = open();
            // Setting Checked and SelectedIndex in code raises no Click event, so the click
            // handlers are called explicitly after each value is set, all in one UI call.
            TrayAndPopUp.ui(() =>
            {
                ((CheckBox)control(hPopUp, "m_hChkBox")).Checked = true;
                TrayAndPopUp.call(hPopUp, "m_hChkBox_Click", null, EventArgs.Empty);
                ((ComboBox)control(hPopUp, "m_hCmbBox_Reminder")).SelectedIndex = 2;
                TrayAndPopUp.call(hPopUp, "m_hbtnOk_Click", null, EventArgs.Empty);
                return 0;
            });
            Assert.True(hPopUp.IsDisposed, "OK did not close the pop-up");
            // Choosing index 2 of the reminder box must store 30 as SelectedDenyInterval.
            Assert.Equal(new[] { "3", "30", "0" }, new[] { option("DenyCount"), option("SelectedDenyInterval"), option("ElapsedTime") });

            // The form is shown because Visible reads false for every control of a form that is
            // not shown.
            hPopUp = open(true);
            // At the maximum deny count only Continue stays visible; OK and the check box are
            // hidden.
            Assert.Equal(new[] { false, false, true }, TrayAndPopUp.ui(() => new[] { control(hPopUp, "m_hbtnOk").Visible, control(hPopUp, "m_hChkBox").Visible, control(hPopUp, "m_hbtnContinue").Visible }));
        }

        // Every third tick the list is read again when the updater has changed it; an empty list
        // closes the pop-up.
        [Fact]
        public void TickRereadsTheListAndClosesWhenItIsEmpty()
        {
            TrayAndPopUp.writeOptions(0, 5, "MB Pro 2", "false");
            TrayAndPopUp.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                ListBox hList = (ListBox)control(hPopUp, "m_hlstSelectedHeadsetList");
                // Written after the pop-up read it (the file times may be whole seconds).
                TrayAndPopUp.writeRequiredModels("MB Pro 2", "BTD 800 USB");
                File.SetLastWriteTime(TrayAndPopUp.RequiredModelsFile, DateTime.Now.AddSeconds(2));
                // A counter of 1 makes this the 2nd tick, which is not a third one, so the list
                // still has one item.
                tick(hPopUp, 1);
                Assert.Equal(1, TrayAndPopUp.ui(() => hList.Items.Count));
                // A rereading tick also reads the busy state, and a busy updater would postpone
                // the pop-up and exit, so the test waits for idle first.
                TrayAndPopUp.waitUntilUpdaterIdle();
                // A counter of 2 makes this the 3rd tick, which rereads the file and finds two
                // models.
                tick(hPopUp, 2);
                Assert.Equal(2, TrayAndPopUp.ui(() => hList.Items.Count));
                Assert.False(hExit.Requested);

                TrayAndPopUp.writeRequiredModels();
                File.SetLastWriteTime(TrayAndPopUp.RequiredModelsFile, DateTime.Now.AddSeconds(2));
                TrayAndPopUp.waitUntilUpdaterIdle();
                // A counter of 5 makes this the 6th tick, which rereads the now empty list and
                // closes the pop-up.
                tick(hPopUp, 5);
                Assert.True(hPopUp.IsDisposed, "the empty list did not close the pop-up");
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }
        }

        // While the updater is busy the pop-up counts as postponed by the first interval and exits.
        [Fact]
        public void TickWhileTheUpdaterIsBusyPostponesByTheFirstInterval()
        {
            TrayAndPopUp.writeOptions(0, 5, "MB Pro 2", "false");
            TrayAndPopUp.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                TrayAndPopUp.waitUntilUpdaterIdle();
                tick(hPopUp, 2);
                Assert.False(hExit.Requested, "the pop-up exited while the updater was not busy");
                // The busy flag is set only around this tick, and finally clears it so later tests
                // are not seen as busy.
                TrayAndPopUp.setPDS("IsSDFUBusy", "true");
                try
                {
                    tick(hPopUp, 2);
                }
                finally
                {
                    TrayAndPopUp.setPDS("IsSDFUBusy", "false");
                }
                Assert.True(hExit.Requested, "the pop-up did not exit while the updater was busy");
                // Postponing while busy must store DenyCount 1 and the first interval, 5.
                Assert.Equal(new[] { "1", "5" }, new[] { option("DenyCount"), option("SelectedDenyInterval") });
            }
        }

        [Fact]
        public void TimeUpStartsTheUpdate()
        {
            TrayAndPopUp.writeOptions(0, 1, "MB Pro 2", "false");
            TrayAndPopUp.writeRequiredModels("MB Pro 2");
            using (ExitGuard hExit = new ExitGuard())
            {
                frmNotification hPopUp = open();
                // A counter of 58 runs the 59th tick, which starts nothing; a counter of 59 below
                // runs the 60th, which starts the updater.
                tick(hPopUp, 58);
                Assert.Null(TrayAndPopUp.waitForStarted("LorneDex.exe", 1));
                TrayAndPopUp.waitUntilUpdaterIdle();
                tick(hPopUp, 59);
                Assert.Contains("LorneDex.exe -callFromNotifyApp", TrayAndPopUp.waitForStarted("LorneDex.exe", 10));
                Assert.True(hExit.Requested, "the pop-up's program did not exit");
            }
        }

        /// <summary>A top-level window that notes the messages it gets.</summary>
        private sealed class MessageReceiver : Form
        {
            /// <summary>
            /// The list is locked because WndProc adds to it while Received reads it.
            /// </summary>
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
                    // Every message number is recorded, ordinary window messages included, before
                    // the message is passed on to the base handler.
                    m_lstMessages.Add(f_mMsg.Msg);
                }
                base.WndProc(ref f_mMsg);
            }
        }
    }
}
