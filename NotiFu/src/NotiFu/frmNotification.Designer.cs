using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace NotiFu
{
	partial class frmNotification
	{
		System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button m_hbtnContinue;
		private System.Windows.Forms.Label m_hLabel;
		private System.Windows.Forms.ListBox m_hlstSelectedHeadsetList;
		private System.Windows.Forms.CheckBox m_hChkBox;
		private System.Windows.Forms.ComboBox m_hCmbBox_Reminder;
		private System.Windows.Forms.Button m_hbtnOk;
		private System.Windows.Forms.Label m_hLabel2;
		private System.Windows.Forms.Label m_hTimelabel;
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.disposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmNotification));
			this.m_hbtnContinue = new Button();
			this.m_hLabel = new Label();
			this.m_hlstSelectedHeadsetList = new ListBox();
			this.m_hChkBox = new CheckBox();
			this.m_hCmbBox_Reminder = new ComboBox();
			this.m_hbtnOk = new Button();
			this.m_hLabel2 = new Label();
			this.m_hTimelabel = new Label();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.m_hbtnContinue, "m_hbtnContinue");
			this.m_hbtnContinue.Name = "m_hbtnContinue";
			this.m_hbtnContinue.UseVisualStyleBackColor = true;
			this.m_hbtnContinue.Click += new EventHandler(this.m_hbtnContinue_Click);
			componentResourceManager.ApplyResources(this.m_hLabel, "m_hLabel");
			this.m_hLabel.Name = "m_hLabel";
			this.m_hlstSelectedHeadsetList.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.m_hlstSelectedHeadsetList, "m_hlstSelectedHeadsetList");
			this.m_hlstSelectedHeadsetList.Name = "m_hlstSelectedHeadsetList";
			componentResourceManager.ApplyResources(this.m_hChkBox, "m_hChkBox");
			this.m_hChkBox.Name = "m_hChkBox";
			this.m_hChkBox.UseVisualStyleBackColor = true;
			this.m_hChkBox.Click += new EventHandler(this.m_hChkBox_Click);
			this.m_hCmbBox_Reminder.DropDownStyle = ComboBoxStyle.DropDownList;
			componentResourceManager.ApplyResources(this.m_hCmbBox_Reminder, "m_hCmbBox_Reminder");
			this.m_hCmbBox_Reminder.FormattingEnabled = true;
			this.m_hCmbBox_Reminder.Name = "m_hCmbBox_Reminder";
			this.m_hCmbBox_Reminder.SelectedIndexChanged += new EventHandler(this.m_hCmbBox_Reminder_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.m_hbtnOk, "m_hbtnOk");
			this.m_hbtnOk.Name = "m_hbtnOk";
			this.m_hbtnOk.UseVisualStyleBackColor = true;
			this.m_hbtnOk.Click += new EventHandler(this.m_hbtnOk_Click);
			componentResourceManager.ApplyResources(this.m_hLabel2, "m_hLabel2");
			this.m_hLabel2.Name = "m_hLabel2";
			componentResourceManager.ApplyResources(this.m_hTimelabel, "m_hTimelabel");
			this.m_hTimelabel.Name = "m_hTimelabel";
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			Color controlColor = SystemColors.Control;
			base.BackColor = controlColor;
			base.ControlBox = false;
			base.Controls.Add(this.m_hTimelabel);
			base.Controls.Add(this.m_hLabel2);
			base.Controls.Add(this.m_hbtnOk);
			base.Controls.Add(this.m_hCmbBox_Reminder);
			base.Controls.Add(this.m_hChkBox);
			base.Controls.Add(this.m_hlstSelectedHeadsetList);
			base.Controls.Add(this.m_hLabel);
			base.Controls.Add(this.m_hbtnContinue);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmNotification";
			base.ShowInTaskbar = false;
			base.TopMost = true;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
