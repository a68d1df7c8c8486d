/*
 * Shows an always-on-top prompt that lists devices needing a forced upgrade and counts down until
 * the upgrade starts by itself. The constructor reads delay choices and limits from configuration,
 * loads the device list, places the window at the lower right of the rightmost screen and starts a
 * one-second timer. Continue starts the upgrade at once; ticking the checkbox, picking a delay and
 * pressing OK postpones it and raises the stored deny count. Every third tick the timer checks a
 * busy flag and the device list file's write time, and when the countdown runs out it starts the
 * upgrade and exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Notify_Application.ConfigDefines;

namespace NotiFu
{
	public partial class frmNotification : Form
	{
		/// <summary>
		/// Same text as the literal given to registerWindowsMessage in the constructor.
		/// </summary>
		private const string START_FORCEDUPGRADE_MESSAGE = "StartForcedUpgrade";

		/// <summary>
		/// Delay choices read from configuration as text; combo box indexes 0, 1 and 2 map to these
		/// three, each parsed with Convert.ToInt32 when chosen.
		/// </summary>
		private string m_hStrDelayInterval1;

		private string m_hStrDelayInterval2;

		private string m_hStrDelayInterval3;

		/// <summary>
		/// Delay written to the options file on postpone; starts as the first interval.
		/// </summary>
		private int m_nSelectedDelayInterval;

		private Timer m_hForcedUpgradePopUpTimeoutTimer;

		/// <summary>
		/// Countdown length in minutes; the tick handler compares the tick count against this value
		/// times 60.
		/// </summary>
		private int m_nForcedUpgradePopUpTimeout;

		/// <summary>
		/// At or above this stored deny count the postpone controls are hidden; Continue writes
		/// this value as the deny count.
		/// </summary>
		private int m_nForcedUpgradeMaxDenyCount;

		/// <summary>
		/// Seconds since the countdown began or was last reset, one tick per second.
		/// </summary>
		private int m_nForcedUpgradePopUpTimeoutTimerTickCount;

		private List<string> m_hLstOfDevices;

		/// <summary>
		/// Baseline for isFileModified; moved forward each time the device list is reloaded.
		/// </summary>
		private DateTime m_objLastAccessTimeInNofityApp;

		private string m_hStrFilePathOfListOfDevices;

		/// <summary>
		/// Message id filled in by registerWindowsMessage and posted by startSDFUProcess.
		/// </summary>
		private int m_nStartFU;

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool PostMessageW(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		public frmNotification()
		{
			// Stays false if any step throws, so the finally block disposes the form before the
			// exception leaves the constructor.
			bool boInitSucceeded = false;
			try
			{
				this.m_hStrDelayInterval1 = string.Empty;
				this.m_hStrDelayInterval2 = string.Empty;
				this.m_hStrDelayInterval3 = string.Empty;
				this.m_nSelectedDelayInterval = 0;
				this.m_nForcedUpgradePopUpTimeoutTimerTickCount = 0;
				this.m_hLstOfDevices = null;
				this.m_hLstOfDevices = new List<string>();
				// Must run before setForcedUpgradeDelayTimeIntervals, which fills the combo box
				// created here.
				this.InitializeComponent();
				this.setForcedUpgradeDelayTimeIntervals();
				this.m_hStrFilePathOfListOfDevices = string.Concat(new string[]
				{
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
					CConfigDataStrings.SDFU_UPDATE_INFO_COMMON_FOLDER,
					CConfigDataStrings.SDFU_APP_COMMON_DATA_FOLDER,
					"fu_required_models.xml"
				});
				this.displayListOfDevicesToBeUpgraded();
				// Taken after loading, so isFileModified reports only writes made later.
				this.m_objLastAccessTimeInNofityApp = DateTime.Now;
				if (0 == this.m_hLstOfDevices.Count)
				{
					this.Close();
					Application.Exit();
				}
				this.adjustNotificationToLowerRight();
				this.InitializeAndStartPopUpTimeoutTimer();
				this.registerWindowsMessage("StartForcedUpgrade", ref this.m_nStartFU);
				string f_hStrName = this.readConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_POPUP_WAIT_TIME);
				// Convert.ToInt32 gives 0 for null and throws on non-numeric text, which ends
				// construction through the finally block.
				this.m_nForcedUpgradePopUpTimeout = Convert.ToInt32(f_hStrName);
				string f_hStrName2 = this.readConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_MAX_DENY_COUNT);
				this.m_nForcedUpgradeMaxDenyCount = Convert.ToInt32(f_hStrName2);
				string f_hStrName3 = this.readConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT);
				int num = Convert.ToInt32(f_hStrName3);
				// Once the stored deny count reaches the maximum, for example 3 of 3, postponing
				// is no longer offered: the postpone controls are hidden and Continue moves to a
				// fixed position.
				if (num >= this.m_nForcedUpgradeMaxDenyCount)
				{
					this.m_hbtnOk.Visible = false;
					this.m_hChkBox.Visible = false;
					this.m_hCmbBox_Reminder.Visible = false;
					this.m_hLabel2.Visible = false;
					Point location = new Point(100, 156);
					this.m_hbtnContinue.Location = location;
				}
				base.BringToFront();
				boInitSucceeded = true;
			}
			finally
			{
				if (!boInitSucceeded)
				{
					base.Dispose(true);
				}
			}
		}

		private void disposeManagedResources()
		{
			// List<string> does not implement IDisposable, so the cast yields null and only the
			// reference is cleared.
			List<string> hLstOfDevices = this.m_hLstOfDevices;
			if (hLstOfDevices != null)
			{
				IDisposable disposable = hLstOfDevices as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				this.m_hLstOfDevices = null;
			}
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}

		private void m_hbtnContinue_Click(object f_hObjSender, EventArgs f_hEvntArgs)
		{
			// Setting the deny count to the maximum means a later prompt built by the constructor
			// hides the postpone controls.
			this.writeToConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_ELAPSED_TIME, 0);
			this.writeToConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT, this.m_nForcedUpgradeMaxDenyCount);
			this.startSDFUProcess();
			Application.Exit();
		}

		private void m_hbtnOk_Click(object f_hObjSender, EventArgs f_hEvntArgs)
		{
			// Raises the deny count only while below the maximum, then stores the chosen delay in
			// minutes.
			this.updateDenyCountInFile();
			this.writeToConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_SELECTED_DENY_INTERVAL, this.m_nSelectedDelayInterval);
			this.Close();
		}

		private void m_hChkBox_Click(object f_hObjSender, EventArgs f_hEvtArgs)
		{
			// Checked switches to postpone mode with the delay choice and OK enabled and Continue
			// disabled; unchecking reverses this.
			bool boChecked = this.m_hChkBox.Checked;
			this.m_hCmbBox_Reminder.Enabled = boChecked;
			this.m_hbtnOk.Enabled = boChecked;
			this.m_hbtnContinue.Enabled = !boChecked;
		}

		private void m_hCmbBox_Reminder_SelectedIndexChanged(object f_hObjSender, EventArgs f_hEvtArgs)
		{
			try
			{
				int selectedIndex = this.m_hCmbBox_Reminder.SelectedIndex;
				// SelectedIndex is -1 when nothing is selected, so that case is skipped; a
				// non-numeric interval throws and the catch keeps the previous value.
				if (0 <= selectedIndex)
				{
					int num = selectedIndex;
					switch (num)
					{
					case 0:
						this.m_nSelectedDelayInterval = Convert.ToInt32(this.m_hStrDelayInterval1);
						break;
					case 1:
						this.m_nSelectedDelayInterval = Convert.ToInt32(this.m_hStrDelayInterval2);
						break;
					case 2:
						this.m_nSelectedDelayInterval = Convert.ToInt32(this.m_hStrDelayInterval3);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				string message = ex.Message;
			}
		}

		private void ForcedUpgradePopUpTimeout_Tick(object f_hObjSender, EventArgs f_hEvntArgs)
		{
			bool boTrue = true;
			int num = this.m_nForcedUpgradePopUpTimeoutTimerTickCount + 1;
			this.m_nForcedUpgradePopUpTimeoutTimerTickCount = num;
			// Example: with a 5 minute timeout, after the 10th tick the label reads "Remaining
			// Time: 290 s".
			string text = string.Format("{0}{1} {2}", "Remaining Time: ", Convert.ToString(this.m_nForcedUpgradePopUpTimeout * 60 - num), "s");
			this.m_hTimelabel.Text = text;
			// The busy and file checks run only on ticks 3, 6, 9 and so on.
			if (this.m_nForcedUpgradePopUpTimeoutTimerTickCount % 3 == 0)
			{
				// A busy flag, or an unreadable one since isSDFUBusy defaults to true, counts as a
				// postponement with the first delay interval and the application exits.
				if (this.isSDFUBusy())
				{
					this.updateDenyCountInFile();
					this.writeToConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_SELECTED_DENY_INTERVAL, Convert.ToInt32(this.m_hStrDelayInterval1));
					this.Close();
					Application.Exit();
				}
				else if (boTrue == this.isFileModified(this.m_hStrFilePathOfListOfDevices))
				{
					this.m_objLastAccessTimeInNofityApp = DateTime.Now;
					// The countdown restarts only if the reload succeeds and the deny count could
					// still be raised, so at the maximum further file changes no longer reset it.
					if (boTrue == this.displayListOfDevicesToBeUpgraded() && boTrue == this.updateDenyCountInFile())
					{
						this.m_nForcedUpgradePopUpTimeoutTimerTickCount = 0;
					}
					// An emptied list ends the prompt; returning skips the timeout check below.
					if (0 == this.m_hLstOfDevices.Count)
					{
						this.Close();
						Application.Exit();
						return;
					}
				}
			}
			// With a timeout of 0 the limit is 0, so the first tick already starts the upgrade.
			if (this.m_nForcedUpgradePopUpTimeoutTimerTickCount >= this.m_nForcedUpgradePopUpTimeout * 60)
			{
				this.m_hForcedUpgradePopUpTimeoutTimer.Enabled = false;
				this.m_hForcedUpgradePopUpTimeoutTimer.Stop();
				this.startSDFUProcess();
				Application.Exit();
			}
		}

		private void adjustNotificationToLowerRight()
		{
			// Starts from the first screen and keeps the earlier one on ties; the working area
			// excludes the taskbar, so the form sits just above or beside it.
			Screen rightmostScreen = Screen.AllScreens[0];
			Screen[] allScreens = Screen.AllScreens;
			for (int i = 0; i < allScreens.Length; i++)
			{
				Screen screen = allScreens[i];
				if (screen.WorkingArea.Right > rightmostScreen.WorkingArea.Right)
				{
					rightmostScreen = screen;
				}
			}
			base.Left = rightmostScreen.WorkingArea.Right - base.Width;
			base.Top = rightmostScreen.WorkingArea.Bottom - base.Height;
		}

		/// <summary>
		/// Sets the inner text of the first element with the given tag in the options file, making
		/// the file writable first and read-only again in finally. The three known keys expect a
		/// boxed int, and a failed cast ends in the general catch; any other key sets the element
		/// to an empty string. Returns false for null or blank keys, InvalidOperationException and
		/// unlisted exceptions, and true after a save or after XmlException, FileNotFoundException
		/// or ArgumentException.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool writeToConfigFile(string f_hStrElementKey, object f_hObjElementValue)
		{
			string text = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + CConfigDataStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CConfigDataStrings.SDFU_APP_COMMON_DATA_FOLDER + "sdfu_fu_options.xml";
			XmlDocument xmlDocument = null;
			string elementValue = "";
			if (null != f_hStrElementKey && null != f_hObjElementValue)
			{
				f_hStrElementKey = f_hStrElementKey.Trim();
				if (0 >= f_hStrElementKey.Length)
				{
					return false;
				}
				try
				{
					this.changeFileAttribute(text, false);
					xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(text);
					if (0 == f_hStrElementKey.CompareTo(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT))
					{
						elementValue = Convert.ToString((int)f_hObjElementValue);
					}
					else if (0 == f_hStrElementKey.CompareTo(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_SELECTED_DENY_INTERVAL))
					{
						elementValue = Convert.ToString((int)f_hObjElementValue);
					}
					else if (0 == f_hStrElementKey.CompareTo(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_ELAPSED_TIME))
					{
						elementValue = Convert.ToString((int)f_hObjElementValue);
					}
					XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName(f_hStrElementKey);
					// With no element of this tag the indexer returns null, and the resulting
					// NullReferenceException reaches the general catch, giving false.
					elementsByTagName[0].InnerText = elementValue;
					xmlDocument.Save(text);
				}
				catch (XmlException ex)
				{
					Console.WriteLine(ex);
				}
				catch (InvalidOperationException ex2)
				{
					Console.WriteLine(ex2);
					return false;
				}
				catch (FileNotFoundException ex3)
				{
					Console.WriteLine(ex3);
				}
				catch (ArgumentException ex4)
				{
					Console.WriteLine(ex4);
				}
				catch (Exception ex5)
				{
					Console.WriteLine(ex5);
					return false;
				}
				finally
				{
					this.changeFileAttribute(text, true);
				}
				return true;
			}
			return false;
		}

		private void InitializeAndStartPopUpTimeoutTimer()
		{
			this.m_hForcedUpgradePopUpTimeoutTimer = new Timer();
			// A Windows Forms timer raises Tick on the UI thread every 1000 ms, so the tick count
			// doubles as elapsed seconds.
			this.m_hForcedUpgradePopUpTimeoutTimer.Interval = 1000;
			this.m_hForcedUpgradePopUpTimeoutTimer.Tick += new EventHandler(this.ForcedUpgradePopUpTimeout_Tick);
			this.m_hForcedUpgradePopUpTimeoutTimer.Start();
			this.m_hForcedUpgradePopUpTimeoutTimer.Enabled = true;
		}

		/// <summary>
		/// Shows each interval as "&lt;value&gt; minutes"; setting SelectedIndex from -1 to 0
		/// raises the change handler, and the assignment after it stores the same first interval.
		/// </summary>
		private void setForcedUpgradeDelayTimeIntervals()
		{
			this.m_hStrDelayInterval1 = this.readConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DELAY_TIME_INTERVAL_1);
			this.m_hStrDelayInterval2 = this.readConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DELAY_TIME_INTERVAL_2);
			this.m_hStrDelayInterval3 = this.readConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DELAY_TIME_INTERVAL_3);
			string text = this.m_hStrDelayInterval1 + " " + "minutes";
			string text2 = this.m_hStrDelayInterval2 + " " + "minutes";
			string text3 = this.m_hStrDelayInterval3 + " " + "minutes";
			this.m_hCmbBox_Reminder.Items.Add(text);
			this.m_hCmbBox_Reminder.Items.Add(text2);
			this.m_hCmbBox_Reminder.Items.Add(text3);
			this.m_hCmbBox_Reminder.SelectedIndex = 0;
			this.m_nSelectedDelayInterval = Convert.ToInt32(this.m_hStrDelayInterval1);
		}

		private void startSDFUProcess()
		{
			new Process();
			// If exactly one process with this name runs, the registered message is posted instead
			// of launching; otherwise the configured program starts with -callFromNotifyApp.
			if (frmNotification.isProcessRunning("LorneDex"))
			{
				this.sendMessageToProcess("LorneDex", this.m_nStartFU);
				return;
			}
			CProgramLink.start(CConfigDataStrings.BELMETRO_APP_EXE_NAME, "-callFromNotifyApp");
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool updateDenyCountInFile()
		{
			// Example: a stored count of 1 with a maximum of 3 becomes 2 with elapsed time reset
			// to 0 and returns true; at 3 nothing is written and false is returned.
			bool result = false;
			int num = Convert.ToInt32(this.readConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT));
			if (num < this.m_nForcedUpgradeMaxDenyCount)
			{
				num++;
				this.writeToConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT, num);
				this.writeToConfigFile(CConfigDataStrings.XMLTAG_FORCED_UPGRADE_ELAPSED_TIME, 0);
				result = true;
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool isFileModified(string f_hStrFilePath)
		{
			// True only when the file exists and was written after the baseline; a missing file or
			// any exception gives false.
			bool result = false;
			try
			{
				if (File.Exists(f_hStrFilePath))
				{
					FileInfo fileInfo = new FileInfo(f_hStrFilePath);
					DateTime lastWriteTime = fileInfo.LastWriteTime;
					result = lastWriteTime > this.m_objLastAccessTimeInNofityApp;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool isSDFUBusy()
		{
			XmlDocument xmlDocument = null;
			// Only the text "false", in any letter case, counts as not busy; any load, path or
			// missing-node error leaves this default of true.
			bool result = true;
			try
			{
				xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				string filename = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + CConfigDataStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CConfigDataStrings.SDFU_APP_COMMON_DATA_FOLDER + CConfigDataStrings.UPDATER_PDS_FOLDER_NAME + "\\" + "BelmeTro.dat";
				xmlDocument.Load(filename);
				XmlNodeList xmlNodeList = xmlDocument.SelectNodes("/PelteZaApp/IsSDFUBusy");
				string innerText = xmlNodeList[0].InnerText;
				result = 0 != string.Compare("false", innerText, true);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private static bool isProcessRunning(string f_hStrProcessName)
		{
			// Zero or several processes with that name both count as not running.
			return Process.GetProcessesByName(f_hStrProcessName).Length == 1;
		}

		private void sendMessageToProcess(string f_hStrProcessName, int f_nMessage)
		{
			// PostMessageW queues the message with both parameters zero and returns without
			// waiting for it to be handled.
			frmNotification.PostMessageW(new IntPtr(65535), (uint)f_nMessage, IntPtr.Zero, IntPtr.Zero);
		}

		private void changeFileAttribute(string f_hStrFileName, [MarshalAs(UnmanagedType.U1)] bool f_boIsReadOnlyFile)
		{
			if (File.Exists(f_hStrFileName))
			{
				// Making the file read-only replaces all attributes with ReadOnly alone, while
				// making it writable clears only that bit and keeps the others.
				if (f_boIsReadOnlyFile)
				{
					File.SetAttributes(f_hStrFileName, FileAttributes.ReadOnly);
					return;
				}
				if ((File.GetAttributes(f_hStrFileName) & FileAttributes.ReadOnly) != 0)
				{
					File.SetAttributes(f_hStrFileName, File.GetAttributes(f_hStrFileName) & ~FileAttributes.ReadOnly);
				}
			}
		}
	}
}
