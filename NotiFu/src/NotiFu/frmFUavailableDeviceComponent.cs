/*
 * A user control that shows one device row. The row has a 35 by 35 stretched picture box at the
 * left, a name label beside it, and a one-pixel gray panel at y 38 that acts as a divider. Layout
 * is fixed in InitializeComponent, and Dispose clears both string fields before disposing the
 * components container.
 */
namespace NotiFu
{
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;

  /**
  *  \class        frmFUavailableDeviceComponent
  *  \file         frmFUavailableDeviceComponent.cs.
  *  \brief        This class represents frmFUavailableDeviceComponent control.
  **/
  
  public class frmFUavailableDeviceComponent : System.Windows.Forms.UserControl
  {
    #region Data Members

    //! Variable to hold device name
    public string m_hStrHeadsetName;

    //! Device image
    private string m_hStrHeadsetImage;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;
    private System.Windows.Forms.Label m_hlblHSName;
    private System.Windows.Forms.PictureBox m_hpicBoxHeadset;
    private System.Windows.Forms.Panel panel1;

    #endregion

    #region Class Operations

    protected override void Dispose(bool disposing)
    {
        // Managed members are released only when disposing is true; the other path just calls the
        // base.
        if (disposing)
        {
            try
            {
                /**
                 *  The actual code for cleaning started here.
                 **/
                if (null != m_hStrHeadsetImage)
                {
                    m_hStrHeadsetImage = null;
                }

                if (null != m_hStrHeadsetName)
                {
                    m_hStrHeadsetName = null;
                }

                if( components != null )
                    components.Dispose();
            }
            finally
            {
                // Placed in finally so base disposal still runs if disposing the components
                // container throws.
                base.Dispose( disposing );
            }
        }
        else
        {
            base.Dispose( disposing );
        }
    }

    #endregion

    #region Component Designer generated code

    #endregion
    private void InitializeComponent()
    {
      this.m_hlblHSName = new System.Windows.Forms.Label();
      this.m_hpicBoxHeadset = new System.Windows.Forms.PictureBox();
      this.panel1 = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadset)).BeginInit();
      this.SuspendLayout();
      // 
      // m_hlblHSName
      // 
      this.m_hlblHSName.AutoSize = true;
      this.m_hlblHSName.Location = new System.Drawing.Point(67, 12);
      this.m_hlblHSName.Name = "m_hlblHSName";
      this.m_hlblHSName.Size = new System.Drawing.Size(91, 16);
      this.m_hlblHSName.TabIndex = 0;
      this.m_hlblHSName.Text = "ComponentName";
      // 
      // m_hpicBoxHeadset
      // 
      this.m_hpicBoxHeadset.Location = new System.Drawing.Point(5, 1);
      this.m_hpicBoxHeadset.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.m_hpicBoxHeadset.Name = "m_hpicBoxHeadset";
      this.m_hpicBoxHeadset.Size = new System.Drawing.Size(35, 35);
      this.m_hpicBoxHeadset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.m_hpicBoxHeadset.TabIndex = 1;
      this.m_hpicBoxHeadset.TabStop = false;
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.GrayText;
      this.panel1.Location = new System.Drawing.Point(0, 38);
      this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(262, 1);
      this.panel1.TabIndex = 2;
      // 
      // frmFUavailableDeviceComponent
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.m_hpicBoxHeadset);
      this.Controls.Add(this.m_hlblHSName);
      this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.Name = "frmFUavailableDeviceComponent";
      this.Size = new System.Drawing.Size(260, 40);
      ((System.ComponentModel.ISupportInitialize)(this.m_hpicBoxHeadset)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
