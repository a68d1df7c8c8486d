using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using BelmeTro;
using Xunit;
using Xunit.Abstractions;

// xunit's default order of collections depends on the folder the tests are built in: the order
// is fixed here, by name ("main program", which ends the program when its tests are over, then
// "stand-ins").
[assembly: TestCollectionOrderer("Tests.ByName", "Tests")]

namespace Tests
{
    /// <summary>
    /// The main updater window as its Main starts it (LorneDex.exe, -noSplash), on a UI thread of
    /// its own, with the stand-ins of StandIns; one per test run, since the core is a singleton.
    /// </summary>
    public class MainProgram : StandIns, IDisposable
    {
        public readonly CSDFUCore Core;
        public readonly Form MainForm;
        private readonly Thread m_hMainThread;

        public MainProgram()
        {
            MethodInfo hMain = Assembly.Load("LorneDex").GetType("LorneDex.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            m_hMainThread = new Thread(() => hMain.Invoke(null, new object[] { new[] { "-noSplash" } })) { IsBackground = true };
            m_hMainThread.SetApartmentState(ApartmentState.STA);
            m_hMainThread.Start();
            for (int nTry = 0; nTry < 600 && null == MainForm; nTry++)
            {
                Thread.Sleep(100);
                foreach (Form hForm in Application.OpenForms)
                {
                    if (hForm is FrmBelmeTroApp && hForm.IsHandleCreated && hForm.Visible)
                    {
                        MainForm = hForm;
                    }
                }
            }
            Assert.NotNull(MainForm);
            Core = CSDFUCore.getInstance(true, false, false, false);
        }

        /// <summary>
        /// Ends the main window's message loop, so that Main returns and disposes its forms before
        /// the test domain is unloaded (the finalizers of forms left to it can hang in X11).
        /// </summary>
        public new void Dispose()
        {
            MainForm.BeginInvoke(new MethodInvoker(() => Application.ExitThread()));
            m_hMainThread.Join(30000);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            base.Dispose();
        }

        /// <summary>Runs f_hFunc on the main window's thread.</summary>
        public T ui<T>(Func<T> f_hFunc)
        {
            return (T)MainForm.Invoke(f_hFunc);
        }

        /// <summary>
        /// The simple-mode rows shown in the main window: component name, current version, new
        /// version, each read from the row's labels.
        /// </summary>
        public string[][] rows()
        {
            return ui(() =>
            {
                System.Collections.Generic.List<string[]> lstRows = new System.Collections.Generic.List<string[]>();
                collectRows(MainForm, lstRows);
                return lstRows.ToArray();
            });
        }

        private static void collectRows(Control f_hParent, System.Collections.Generic.List<string[]> f_hlstRows)
        {
            foreach (Control hControl in f_hParent.Controls)
            {
                if (hControl is FrmLorneDexeComponents)
                {
                    f_hlstRows.Add(new[] { label(hControl, "m_hlblCompName") + label(hControl, "m_hlblCompNameContd"), label(hControl, "m_hlblCurrentVersion"), label(hControl, "m_hlblNewVersion") });
                }
                collectRows(hControl, f_hlstRows);
            }
        }

        public static T field<T>(object f_hObject, string f_hStrName)
        {
            return (T)f_hObject.GetType().GetField(f_hStrName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(f_hObject);
        }

        public static Control find(Control f_hParent, Func<Control, bool> f_hMatch)
        {
            foreach (Control hChild in f_hParent.Controls)
            {
                Control hFound = f_hMatch(hChild) ? hChild : find(hChild, f_hMatch);
                if (null != hFound)
                {
                    return hFound;
                }
            }
            return null;
        }

        /// <summary>The main window's row of the component named so or at this path (call on the UI thread).</summary>
        public Control row(string f_hStrNameOrPath)
        {
            return find(MainForm, c => c is FrmLorneDexeComponents && (label(c, "m_hlblCompName") == f_hStrNameOrPath || field<string>(c, "m_hStrComponentPath") == f_hStrNameOrPath));
        }

        /// <summary>
        /// Clicks the main window's menu item as the user would: the click runs in the UI thread's own
        /// context (the test thread's would flow into it and undo the language's culture that the click
        /// sets there).
        /// </summary>
        public void clickMenu(string f_hStrItem)
        {
            using (ExecutionContext.SuppressFlow())
            {
                ui(() => { field<ToolStripMenuItem>(MainForm, f_hStrItem).PerformClick(); return 0; });
            }
        }

        /// <summary>A button click of the user (also one that opens a modal dialog, so it is not awaited).</summary>
        public static void click(Control f_hForm, string f_hStrButton)
        {
            Button hButton = field<Button>(f_hForm, f_hStrButton);
            f_hForm.BeginInvoke((Action)(() => hButton.PerformClick()));
        }

        public static string label(Control f_hControl, string f_hStrField)
        {
            return ((Control)f_hControl.GetType().GetField(f_hStrField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(f_hControl)).Text;
        }

        /// <summary>The open forms (forms of other threads may come and go meanwhile).</summary>
        public static Form[] openForms()
        {
            while (true)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>The message box on screen.</summary>
        public Form messageBox()
        {
            Form hBox = null;
            Assert.True(waitFor(() => null != (hBox = openForms().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm")), 30), "no message box");
            return hBox;
        }

        /// <summary>Waits until no check for updates runs (a check asked for while one runs is dropped).</summary>
        public void waitForNoCheck()
        {
            FieldInfo hState = typeof(CSDFUCore).GetField("m_eAUState", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True(waitFor(() => SylaZo.AUState.IDLE.Equals(hState.GetValue(Core)), 60), "a check for updates does not end");
        }

        /// <summary>The program's local copy of the update server (LocalFirmwareServer in its data folder).</summary>
        public static string LocalCopy
        {
            get { return System.IO.Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "Fenlanix", "Fenlanix Updater", "LocalFirmwareServer"); }
        }

        /// <summary>Whether the check after the start has filled the local copy: each model's folder holds its firmware info.</summary>
        public static bool localCopyFilled()
        {
            string[] astrModels = System.IO.Directory.Exists(LocalCopy) ? System.IO.Directory.GetDirectories(LocalCopy).Where(d => !d.EndsWith("HeadSetup")).ToArray() : new string[0];
            return 0 < astrModels.Length && astrModels.All(d => System.IO.Directory.GetFiles(d, "*FWInfo.xml").Any());
        }

        /// <summary>Waits up to f_nSeconds for f_hCondition (checked on the UI thread).</summary>
        public bool waitFor(Func<bool> f_hCondition, int f_nSeconds)
        {
            for (int nTry = 0; nTry < f_nSeconds * 10; nTry++)
            {
                if (ui(f_hCondition))
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }
    }

    [CollectionDefinition("main program")]
    public class MainProgramCollection : ICollectionFixture<MainProgram>
    {
    }
}

namespace Tests
{
    public class ByName : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> f_hCollections)
        {
            return f_hCollections.OrderBy(c => c.DisplayName, System.StringComparer.OrdinalIgnoreCase);
        }
    }
}
