using System.Windows.Forms;
using RalteRia;

namespace FeatureUpdate
{
	public class FUEventListener : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public FUEventListener()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Designer components are released only when disposing is true, but the base form is
		/// disposed in every case.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "FUEventListener";
			this.Padding = new System.Windows.Forms.Padding(0);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion
	}
}
