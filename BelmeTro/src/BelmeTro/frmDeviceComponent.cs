/*
 * Shows one device as a row: a radio button, the device name and, when the image path returned by
 * CCommonUtilities.getPathOfHSModelImage points to an existing file, a picture of the device. A
 * click on the radio button reports the row's name to the listener given at construction, which
 * handles the exclusive selection. Disposing the row frees the loaded image together with the
 * picture box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace BelmeTro{
	public class frmDeviceComponent : UserControl{
		private PictureBox m_hpicBoxHeadset;
		private Label m_hlblHeadsetName;
		private Panel m_hpnlDevCompBorder;
		public string m_hStrHeadsetName;
		public RadioButton m_hrdbtnCapricornDevice;
		private object m_hEventListener;
		private string m_hStrHeadsetImage;
		private System.ComponentModel.Container components;

		public frmDeviceComponent(object f_hListener,
				string f_hstrHeadsetName)
		{
			bool l_bInitSucceeded = false;
			try
			{
				InitializeComponent();
				m_hEventListener = f_hListener;
				m_hlblHeadsetName.Text = f_hstrHeadsetName;
				m_hStrHeadsetName = f_hstrHeadsetName;

				bool l_bSucc = CCommonUtilities.getPathOfHSModelImage(f_hstrHeadsetName,
										ref m_hStrHeadsetImage);
				// A missing image file is not an error: the row is kept, just without a picture.
				if (false  == System.IO.File.Exists(m_hStrHeadsetImage))
				{
					l_bInitSucceeded = true;
					return;
				}
				// Image.FromFile throws for an unreadable image, and the finally block then
				// disposes the half-built control.
				m_hpicBoxHeadset.Image = System.Drawing.Image.FromFile(m_hStrHeadsetImage);
				l_bInitSucceeded = true;
			}
			finally
			{
				if (false  == l_bInitSucceeded)
				{
					base.Dispose(true);
				}
			}
		}

		//release heap memory...
		private void DisposeAllocations()
		{
			if ((null  != m_hpicBoxHeadset))
			{
				// The image is disposed on its own because Image.FromFile keeps the file locked
				// until the image is disposed.
				if(m_hpicBoxHeadset.Image != null)
				{
					m_hpicBoxHeadset.Image.Dispose();
					m_hpicBoxHeadset.Image = null ;
				}
				m_hpicBoxHeadset.Dispose();
				m_hpicBoxHeadset = null;
			}
			if (null  != components)
			{
				components.Dispose();
			}
		}

		private void m_hrdbtnCapricornDevice_Click(object f_hSender, EventArgs f_hEvtArgs)
		{
			ICapricornDevEventListener l_hCapDevLis = null;

			// The listener given to the constructor has to implement ICapricornDevEventListener
			// for this call to reach it.
			l_hCapDevLis = m_hEventListener as ICapricornDevEventListener;
			l_hCapDevLis.deselectOtherDevices(this.m_hStrHeadsetName);
		}

		private void InitializeComponent()
		{
			this.m_hrdbtnCapricornDevice = new System.Windows.Forms.RadioButton();
			this.m_hpicBoxHeadset = new System.Windows.Forms.PictureBox();
			this.m_hlblHeadsetName = new System.Windows.Forms.Label();
			this.m_hpnlDevCompBorder = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadset)).BeginInit();
			this.SuspendLayout();
			// 
			// m_hrdbtnCapricornDevice
			// 
			this.m_hrdbtnCapricornDevice.AutoSize = true;
			this.m_hrdbtnCapricornDevice.Location = new System.Drawing.Point(4, 22);
			this.m_hrdbtnCapricornDevice.Name = "m_hrdbtnCapricornDevice";
			this.m_hrdbtnCapricornDevice.Size = new System.Drawing.Size(14, 13);
			this.m_hrdbtnCapricornDevice.TabIndex = 0;
			this.m_hrdbtnCapricornDevice.TabStop = true;
			this.m_hrdbtnCapricornDevice.UseVisualStyleBackColor = true;
			this.m_hrdbtnCapricornDevice.Click += new System.EventHandler(this.m_hrdbtnCapricornDevice_Click);
			// 
			// m_hpicBoxHeadset
			// 
			this.m_hpicBoxHeadset.Location = new System.Drawing.Point(29, 5);
			this.m_hpicBoxHeadset.Name = "m_hpicBoxHeadset";
			this.m_hpicBoxHeadset.Size = new System.Drawing.Size(50, 50);
			this.m_hpicBoxHeadset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.m_hpicBoxHeadset.TabIndex = 1;
			this.m_hpicBoxHeadset.TabStop = false;
			// 
			// m_hlblHeadsetName
			// 
			this.m_hlblHeadsetName.AutoSize = true;
			this.m_hlblHeadsetName.Location = new System.Drawing.Point(91, 18);
			this.m_hlblHeadsetName.Name = "m_hlblHeadsetName";
			this.m_hlblHeadsetName.Size = new System.Drawing.Size(91, 16);
			this.m_hlblHeadsetName.TabIndex = 2;
			this.m_hlblHeadsetName.Text = "ComponentName";
			// 
			// m_hpnlDevCompBorder
			// 
			this.m_hpnlDevCompBorder.BackColor = System.Drawing.SystemColors.GrayText;
			this.m_hpnlDevCompBorder.Location = new System.Drawing.Point(0, 58);
			this.m_hpnlDevCompBorder.Name = "m_hpnlDevCompBorder";
			this.m_hpnlDevCompBorder.Size = new System.Drawing.Size(279, 3);
			this.m_hpnlDevCompBorder.TabIndex = 3;
			// 
			// frmDeviceComponent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_hpnlDevCompBorder);
			this.Controls.Add(this.m_hlblHeadsetName);
			this.Controls.Add(this.m_hpicBoxHeadset);
			this.Controls.Add(this.m_hrdbtnCapricornDevice);
			this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "frmDeviceComponent";
			this.Size = new System.Drawing.Size(260, 60);
			((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadset)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeAllocations();
				}
				finally
				{
					// Always call base class method to ensure correct disposal
					base.Dispose(disposing);
				}
			}
			else
			{
				// Always call base class method to ensure correct disposal
				base.Dispose(disposing);
			}
		}
	}
}
