/*
 * Builds a dialog that lists the names returned by CCommonUtilities.getListOfCapricornDevices, one
 * frmDeviceComponent row per name, stacked down a scrolling area inside a group box. Each row is
 * handed this form as its listener and calls deselectOtherDevices when its radio button is
 * clicked; that call unchecks the other rows and enables OK. On OK the checked row's name is
 * stored and can be read later through getSelectedDeviceName. The rows are disposed through
 * releaseList after OK, when the form closes and when it is disposed. A non-null language reloads
 * the visible texts from resources for that culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

namespace BelmeTro{
	public class frmCapricornDevList : Form, ICapricornDevEventListener{

		private Label m_hlblSelectDevice;
		private ScrollableControl m_hscrollCtrlCapDevs;
		private Button m_hbtOK;
		private Button m_hbtnCancel;

		private List<frmDeviceComponent> m_hlstDevicesList;
		private string m_hStrSelectedDevice;

		private GroupBox m_hgrpBoxCapDevs;
		private string m_hStrCurrentLanguage;
		private IContainer components;
		#region constructors and destructors...

		/// <summary>
		/// Constructor
		/// </summary>
		public frmCapricornDevList(string f_hStrLanguage)
		{
			// Running vertical offset; after the first row it holds the total height of all rows
			// placed so far.
			int l_iAddDeviceHeight;
			frmDeviceComponent l_hFrmDevComp;
			string l_hStrDevCompName;
			bool l_bInitSucceeded = false;

			try
			{
				// This call is required by the Windows Forms Designer.
				InitializeComponent();
				m_hStrCurrentLanguage = f_hStrLanguage;
				// With a null language the texts set by InitializeComponent stay as they are.
				if (null != m_hStrCurrentLanguage)
				{
					makeSettingsForLanguage();
				}

				List<string> l_hStrList = null;

				l_hStrList = new List<string>();

				// The helper fills the list passed by reference; each entry becomes one row, and
				// duplicates become duplicate rows.
				CCommonUtilities.getListOfCapricornDevices(ref l_hStrList);

				m_hlstDevicesList = new List<frmDeviceComponent>();
				m_hlstDevicesList.Clear();

				foreach (string l_hStrItem in l_hStrList)
				{
					l_hStrDevCompName = l_hStrItem;

					l_hFrmDevComp = new frmDeviceComponent(this, l_hStrDevCompName);

					this.m_hscrollCtrlCapDevs.Controls.Add(l_hFrmDevComp);
					m_hlstDevicesList.Add(l_hFrmDevComp);
				}
				// All rows start at the same Top, so each row after the first is moved down by the
				// summed heights of the rows above it: with rows 60 high, the second row moves
				// down 60 and the third 120.
				l_iAddDeviceHeight = 0;
				// An empty device list leaves the height at zero.
				if (m_hlstDevicesList.Count > 0)
				{
					l_iAddDeviceHeight = m_hlstDevicesList[0].Height;
				}
				foreach (frmDeviceComponent l_hFrmDevComp_Temp in m_hlstDevicesList)
				{
					if (l_hFrmDevComp_Temp == m_hlstDevicesList[0])
					{
						continue;
					}
					l_hFrmDevComp_Temp.Top = l_hFrmDevComp_Temp.Top + l_iAddDeviceHeight;
					l_iAddDeviceHeight = l_iAddDeviceHeight + l_hFrmDevComp_Temp.Height;

				}
				l_bInitSucceeded = true;
			}
			finally
			{
				// If any step threw, the partly built form is disposed here and the exception
				// still reaches the caller.
				if (false  == l_bInitSucceeded)
				{
					base.Dispose(true);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Only an explicit dispose releases the rows and components; finalization goes
			// straight to the base class.
			if (disposing)
			{
				try
				{
					DisposeAllocations();
				}
				finally
				{
					// Always call base class method to ensure correct disposal
					base.Dispose(true);
				}
			}
			else
			{
				// Always call base class method to ensure correct disposal
				base.Dispose(false);
			}
		}

		private void DisposeAllocations()
		{
			releaseList();
			if (null  != components)
			{
				components.Dispose();
			}
		}

		#endregion constructors and destructors...

		#region event handlers...

		private void m_hbtnCancel_Click(object f_hObjSender, EventArgs f_hEvntArgs)
		{
			Close();
		}

		private void m_hbtOK_Click(object f_hObjSender, EventArgs f_hEvntArgs)
		{
			bool l_fCHEKED = true;
			frmDeviceComponent l_hDevComp = null;

			// The first checked row wins; if none is checked, the stored name keeps its earlier
			// value, which is null on a fresh form.
			foreach (frmDeviceComponent i_hDevComp in m_hlstDevicesList)
			{
				if (i_hDevComp.m_hrdbtnCapricornDevice.Checked == l_fCHEKED)
				{
					m_hStrSelectedDevice = i_hDevComp.m_hStrHeadsetName;
					break;
				}
			}

			// Empties the list, so when Form_Closed calls this handler a second time it finds no
			// rows and the stored name is kept.
			releaseList();
		}

		private void Form_Closed(object f_hObjSender, FormClosedEventArgs f_hEvntArgs)
		{
			// Mono closes the dialog as soon as OK (DialogResult.OK) is clicked, before the OK
			// handler runs: the checked row is taken here, before the rows are released.
			if (DialogResult.OK == DialogResult)
			{
				m_hbtOK_Click(f_hObjSender, f_hEvntArgs);
			}
			releaseList();
		}

		#endregion event handlers...

		#region public member functions...

		///<summary>
		/// return selected device name
		///</summary>
		public string getSelectedDeviceName()
		{
			// Returns null when OK never found a checked row.
			string l_hSelcDevice = System.String.Empty;

			l_hSelcDevice =  m_hStrSelectedDevice ;

			return l_hSelcDevice;
		}

		private string getFrmStringLiteral(string f_hStrLiteralId)
		{
			string l_hRetStr;
			ComponentResourceManager l_hResString = null;
			CultureInfo l_hCultRes = null;

			l_hRetStr = null;
			l_hResString = new ComponentResourceManager(typeof(frmCapricornDevList));

			// new CultureInfo throws for a name it does not recognise, and setting
			// CurrentUICulture changes the UI culture of the whole calling thread, not just this
			// lookup.
			l_hCultRes = new CultureInfo(m_hStrCurrentLanguage);
			Thread.CurrentThread.CurrentUICulture = l_hCultRes;

			l_hRetStr = l_hResString.GetString(f_hStrLiteralId);
			// A missing or empty resource falls back to the key itself, so the control shows the
			// key text.
			if (null == l_hRetStr || 0 >= l_hRetStr.Length)
			{
				l_hRetStr = f_hStrLiteralId;
			}
			return l_hRetStr;
		}

		private void makeSettingsForLanguage()
		{
			this.m_hlblSelectDevice.Text = getFrmStringLiteral("m_hlblSelectDevice.Text");
			this.m_hgrpBoxCapDevs.Text = getFrmStringLiteral("m_hgrpBoxCapDevs.Text");
			this.m_hbtOK.Text = getFrmStringLiteral("m_hbtOK.Text");
			this.m_hbtnCancel.Text = getFrmStringLiteral("m_hbtnCancel.Text");
		}

		public virtual void deselectOtherDevices(string f_hStrDevName)
		{
			bool l_fCHEKED = true;//status of selected device
			frmDeviceComponent l_hDevComp = null;

			// A null name returns early and leaves the OK button as it was.
			if (f_hStrDevName == null)
			{
				return;
			}

			foreach (frmDeviceComponent i_hDevComp in m_hlstDevicesList)
			{
				if (i_hDevComp.m_hrdbtnCapricornDevice.Checked == l_fCHEKED)
				{
					// Rows whose name equals the clicked one stay checked, so two rows sharing a
					// name can both remain checked.
					if (i_hDevComp.m_hStrHeadsetName == f_hStrDevName)
					{
						continue;
					}
					i_hDevComp.m_hrdbtnCapricornDevice.Checked = false;
				}
			}
			m_hbtOK.Enabled = true;
		}
		///<summary>
		/// release allocated memeory for frmDeviceComponent list
		///</summary>
		public void releaseList()
		{
			// A second call finds an empty list and does nothing.
			if (null  != m_hlstDevicesList )
			{
				foreach (frmDeviceComponent i_hDevComp in this.m_hlstDevicesList)
				{
					if ( null  != i_hDevComp  )
					{
						i_hDevComp.Dispose();
					}
				}
				this.m_hlstDevicesList.Clear();
			}
		}
		#endregion public member functions...

		#region UI designer code...

		/// <summary>
		/// This function is used by the Form Designer to initialize all the GUI's.
		/// </summary>
		public void InitializeComponent()
		{
			ComponentResourceManager resources = null;

			resources = new ComponentResourceManager(typeof(frmCapricornDevList));
			m_hlblSelectDevice = new Label();
			m_hscrollCtrlCapDevs = new ScrollableControl();
			m_hbtOK = new Button();
			m_hbtnCancel = new Button();
			m_hgrpBoxCapDevs = new GroupBox();
			m_hgrpBoxCapDevs.SuspendLayout();
			SuspendLayout();
			// 
			// m_hlblSelectDevice
			// 
			resources.ApplyResources(m_hlblSelectDevice, "m_hlblSelectDevice");
			m_hlblSelectDevice.Name = "m_hlblSelectDevice";
			// 
			// m_hscrollCtrlCapDevs
			// 
			resources.ApplyResources(m_hscrollCtrlCapDevs, "m_hscrollCtrlCapDevs");
			m_hscrollCtrlCapDevs.BackColor = System.Drawing.SystemColors.Control;
			m_hscrollCtrlCapDevs.Name = "m_hscrollCtrlCapDevs";
			// 
			// m_hbtOK
			// 
			m_hbtOK.DialogResult = DialogResult.OK;
			resources.ApplyResources(m_hbtOK, "m_hbtOK");
			m_hbtOK.Name = "m_hbtOK";
			m_hbtOK.UseVisualStyleBackColor = true;
			m_hbtOK.Click += new EventHandler(m_hbtOK_Click);
			// 
			// m_hbtnCancel
			// 
			m_hbtnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(m_hbtnCancel, "m_hbtnCancel");
			m_hbtnCancel.Name = "m_hbtnCancel";
			m_hbtnCancel.UseVisualStyleBackColor = true;
			m_hbtnCancel.Click += new EventHandler(m_hbtnCancel_Click);
			// 
			// m_hgrpBoxCapDevs
			// 
			m_hgrpBoxCapDevs.Controls.Add(m_hscrollCtrlCapDevs);
			resources.ApplyResources(m_hgrpBoxCapDevs, "m_hgrpBoxCapDevs");
			m_hgrpBoxCapDevs.Name = "m_hgrpBoxCapDevs";
			m_hgrpBoxCapDevs.TabStop = false;
			// 
			// frmCapricornDevList
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(m_hgrpBoxCapDevs);
			Controls.Add(m_hbtnCancel);
			Controls.Add(m_hbtOK);
			Controls.Add(m_hlblSelectDevice);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmCapricornDevList";
			ShowIcon = false;
			ShowInTaskbar = false;
			FormClosed += new FormClosedEventHandler(Form_Closed);
			m_hgrpBoxCapDevs.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion UI Designer code...
	}
}
