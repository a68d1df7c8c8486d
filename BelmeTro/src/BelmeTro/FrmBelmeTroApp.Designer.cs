using System.Windows.Forms;

namespace BelmeTro
{
    partial class FrmBelmeTroApp
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    releaseResources();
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBelmeTroApp));
            this.m_hMnuStrpSDFU = new System.Windows.Forms.MenuStrip();
            this.m_hMnuStrpItemOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemChkForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSimpleMode = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemTechnicalMode = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSepModeAndLaunchOpn = new System.Windows.Forms.ToolStripSeparator();
            this.m_hMnuStrpItemLaunchApp = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSepSettingsAndAbout = new System.Windows.Forms.ToolStripSeparator();
            this.m_hMnuStrpItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSepAboutAndHelp = new System.Windows.Forms.ToolStripSeparator();
            this.m_hMnuStrpItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSepHelpAndLanguage = new System.Windows.Forms.ToolStripSeparator();
            this.m_hMnuStrpItemLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemEnglish = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemGerman = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemDanish = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemDutch = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemFrench = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemItalian = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSpanish = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSwedish = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemSepLanguageAndExit = new System.Windows.Forms.ToolStripSeparator();
            this.m_hMnuStrpItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hMnuStrpItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hPanelTech = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_hBtnUpdateSelected = new System.Windows.Forms.Button();
            this.m_hPanelSimple = new System.Windows.Forms.Panel();
            this.m_hMnuStrpSDFU.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            // 
            // m_hMnuStrpSDFU
            // 
            this.m_hMnuStrpSDFU.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_hMnuStrpSDFU, "m_hMnuStrpSDFU");
            this.m_hMnuStrpSDFU.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_hMnuStrpItemOptions});
            this.m_hMnuStrpSDFU.Name = "m_hMnuStrpSDFU";
            this.m_hMnuStrpSDFU.ItemClicked += new ToolStripItemClickedEventHandler(m_hMnuStrpSDFU_ItemClicked);
            // 
            // m_hMnuStrpItemOptions
            // 
            this.m_hMnuStrpItemOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_hMnuStrpItemChkForUpdates,
            this.m_hMnuStrpItemSettings,
            this.m_hMnuStrpItemSepSettingsAndAbout,
            this.m_hMnuStrpItemAbout,
            this.m_hMnuStrpItemSepAboutAndHelp,
            this.m_hMnuStrpItemHelp,
            this.m_hMnuStrpItemSepHelpAndLanguage,
            this.m_hMnuStrpItemLanguage,
            this.m_hMnuStrpItemSepLanguageAndExit,
            this.m_hMnuStrpItemClose,
            this.m_hMnuStrpItemExit});
            this.m_hMnuStrpItemOptions.Name = "m_hMnuStrpItemOptions";
            resources.ApplyResources(this.m_hMnuStrpItemOptions, "m_hMnuStrpItemOptions");
            // 
            // m_hMnuStrpItemChkForUpdates
            // 
            resources.ApplyResources(this.m_hMnuStrpItemChkForUpdates, "m_hMnuStrpItemChkForUpdates");
            this.m_hMnuStrpItemChkForUpdates.Name = "m_hMnuStrpItemChkForUpdates";
            this.m_hMnuStrpItemChkForUpdates.Click += new System.EventHandler(this.m_hMnuStrpItemChkForUpdates_Click);
            // 
            // m_hMnuStrpItemSettings
            // 
            this.m_hMnuStrpItemSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_hMnuStrpItemSimpleMode,
            this.m_hMnuStrpItemTechnicalMode,
            this.m_hMnuStrpItemSepModeAndLaunchOpn,
            this.m_hMnuStrpItemLaunchApp});
            resources.ApplyResources(this.m_hMnuStrpItemSettings, "m_hMnuStrpItemSettings");
            this.m_hMnuStrpItemSettings.Name = "m_hMnuStrpItemSettings";
            // 
            // m_hMnuStrpItemSimpleMode
            // 
            this.m_hMnuStrpItemSimpleMode.Checked = true;
            this.m_hMnuStrpItemSimpleMode.CheckOnClick = true;
            this.m_hMnuStrpItemSimpleMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_hMnuStrpItemSimpleMode.Name = "m_hMnuStrpItemSimpleMode";
            resources.ApplyResources(this.m_hMnuStrpItemSimpleMode, "m_hMnuStrpItemSimpleMode");
            this.m_hMnuStrpItemSimpleMode.Click += new System.EventHandler(this.m_hMnuStrpItemSimpleMode_Click);
            // 
            // m_hMnuStrpItemTechnicalMode
            // 
            this.m_hMnuStrpItemTechnicalMode.CheckOnClick = true;
            this.m_hMnuStrpItemTechnicalMode.Name = "m_hMnuStrpItemTechnicalMode";
            resources.ApplyResources(this.m_hMnuStrpItemTechnicalMode, "m_hMnuStrpItemTechnicalMode");
            this.m_hMnuStrpItemTechnicalMode.Click += new System.EventHandler(this.m_hMnuStrpItemTechnicalMode_Click);
            // 
            // m_hMnuStrpItemSepModeAndLaunchOpn
            // 
            this.m_hMnuStrpItemSepModeAndLaunchOpn.Name = "m_hMnuStrpItemSepModeAndLaunchOpn";
            resources.ApplyResources(this.m_hMnuStrpItemSepModeAndLaunchOpn, "m_hMnuStrpItemSepModeAndLaunchOpn");
            // 
            // m_hMnuStrpItemLaunchApp
            // 
            this.m_hMnuStrpItemLaunchApp.CheckOnClick = true;
            this.m_hMnuStrpItemLaunchApp.Name = "m_hMnuStrpItemLaunchApp";
            resources.ApplyResources(this.m_hMnuStrpItemLaunchApp, "m_hMnuStrpItemLaunchApp");
            this.m_hMnuStrpItemLaunchApp.Click += new System.EventHandler(this.m_hMnuStrpItemLaunchApp_Click);
            // 
            // m_hMnuStrpItemSepSettingsAndAbout
            // 
            this.m_hMnuStrpItemSepSettingsAndAbout.Name = "m_hMnuStrpItemSepSettingsAndAbout";
            resources.ApplyResources(this.m_hMnuStrpItemSepSettingsAndAbout, "m_hMnuStrpItemSepSettingsAndAbout");
            // 
            // m_hMnuStrpItemAbout
            // 
            resources.ApplyResources(this.m_hMnuStrpItemAbout, "m_hMnuStrpItemAbout");
            this.m_hMnuStrpItemAbout.Name = "m_hMnuStrpItemAbout";
            this.m_hMnuStrpItemAbout.Click += new System.EventHandler(this.m_hMnuStrpItemAbout_Click);
            // 
            // m_hMnuStrpItemSepAboutAndHelp
            // 
            this.m_hMnuStrpItemSepAboutAndHelp.Name = "m_hMnuStrpItemSepAboutAndHelp";
            resources.ApplyResources(this.m_hMnuStrpItemSepAboutAndHelp, "m_hMnuStrpItemSepAboutAndHelp");
            // 
            // m_hMnuStrpItemHelp
            // 
            resources.ApplyResources(this.m_hMnuStrpItemHelp, "m_hMnuStrpItemHelp");
            this.m_hMnuStrpItemHelp.Name = "m_hMnuStrpItemHelp";
            this.m_hMnuStrpItemHelp.Click += new System.EventHandler(this.m_hMnuStrpItemHelp_Click);
            // 
            // m_hMnuStrpItemSepHelpAndLanguage
            // 
            this.m_hMnuStrpItemSepHelpAndLanguage.Name = "m_hMnuStrpItemSepHelpAndLanguage";
            resources.ApplyResources(this.m_hMnuStrpItemSepHelpAndLanguage, "m_hMnuStrpItemSepHelpAndLanguage");
            // 
            // m_hMnuStrpItemLanguage
            // 
            this.m_hMnuStrpItemLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_hMnuStrpItemEnglish,
            this.m_hMnuStrpItemGerman,
            this.m_hMnuStrpItemDanish,
            this.m_hMnuStrpItemDutch,
            this.m_hMnuStrpItemFrench,
            this.m_hMnuStrpItemItalian,
            this.m_hMnuStrpItemSpanish,
            this.m_hMnuStrpItemSwedish});
            resources.ApplyResources(this.m_hMnuStrpItemLanguage, "m_hMnuStrpItemLanguage");
            this.m_hMnuStrpItemLanguage.Name = "m_hMnuStrpItemLanguage";
            // 
            // m_hMnuStrpItemEnglish
            // 
            this.m_hMnuStrpItemEnglish.CheckOnClick = true;
            this.m_hMnuStrpItemEnglish.Name = "m_hMnuStrpItemEnglish";
            resources.ApplyResources(this.m_hMnuStrpItemEnglish, "m_hMnuStrpItemEnglish");
            this.m_hMnuStrpItemEnglish.Click += new System.EventHandler(this.m_hMnuStrpItemEnglish_Click);
            // 
            // m_hMnuStrpItemGerman
            // 
            this.m_hMnuStrpItemGerman.CheckOnClick = true;
            this.m_hMnuStrpItemGerman.Name = "m_hMnuStrpItemGerman";
            resources.ApplyResources(this.m_hMnuStrpItemGerman, "m_hMnuStrpItemGerman");
            this.m_hMnuStrpItemGerman.Click += new System.EventHandler(this.m_hMnuStrpItemGerman_Click);
            //
            // m_hMnuStrpItemDanish
            //
            this.m_hMnuStrpItemDanish.CheckOnClick = true;
            this.m_hMnuStrpItemDanish.Name = "m_hMnuStrpItemDanish";
            resources.ApplyResources(this.m_hMnuStrpItemDanish, "m_hMnuStrpItemDanish");
            this.m_hMnuStrpItemDanish.Click += new System.EventHandler(this.m_hMnuStrpItemDanish_Click);
            // 
            // m_hMnuStrpItemDutch
            // 
            this.m_hMnuStrpItemDutch.CheckOnClick = true;
            this.m_hMnuStrpItemDutch.Name = "m_hMnuStrpItemDutch";
            resources.ApplyResources(this.m_hMnuStrpItemDutch, "m_hMnuStrpItemDutch");
            this.m_hMnuStrpItemDutch.Click += new System.EventHandler(this.m_hMnuStrpItemDutch_Click);
            // 
            // m_hMnuStrpItemFrench
            // 
            this.m_hMnuStrpItemFrench.CheckOnClick = true;
            this.m_hMnuStrpItemFrench.Name = "m_hMnuStrpItemFrench";
            resources.ApplyResources(this.m_hMnuStrpItemFrench, "m_hMnuStrpItemFrench");
            this.m_hMnuStrpItemFrench.Click += new System.EventHandler(this.m_hMnuStrpItemFrench_Click);
            // 
            // m_hMnuStrpItemItalian
            // 
            this.m_hMnuStrpItemItalian.CheckOnClick = true;
            this.m_hMnuStrpItemItalian.Name = "m_hMnuStrpItemItalian";
            resources.ApplyResources(this.m_hMnuStrpItemItalian, "m_hMnuStrpItemItalian");
            this.m_hMnuStrpItemItalian.Click += new System.EventHandler(this.m_hMnuStrpItemItalian_Click);
            // 
            // m_hMnuStrpItemSpanish
            // 
            this.m_hMnuStrpItemSpanish.CheckOnClick = true;
            this.m_hMnuStrpItemSpanish.Name = "m_hMnuStrpItemSpanish";
            resources.ApplyResources(this.m_hMnuStrpItemSpanish, "m_hMnuStrpItemSpanish");
            this.m_hMnuStrpItemSpanish.Click += new System.EventHandler(this.m_hMnuStrpItemSpanish_Click);
            // 
            // m_hMnuStrpItemSwedish
            // 
            this.m_hMnuStrpItemSwedish.CheckOnClick = true;
            this.m_hMnuStrpItemSwedish.Name = "m_hMnuStrpItemSwedish";
            resources.ApplyResources(this.m_hMnuStrpItemSwedish, "m_hMnuStrpItemSwedish");
            this.m_hMnuStrpItemSwedish.Click += new System.EventHandler(this.m_hMnuStrpItemSwedish_Click);
            // 
            // m_hMnuStrpItemSepLanguageAndExit
            // 
            this.m_hMnuStrpItemSepLanguageAndExit.Name = "m_hMnuStrpItemSepLanguageAndExit";
            resources.ApplyResources(this.m_hMnuStrpItemSepLanguageAndExit, "m_hMnuStrpItemSepLanguageAndExit");
            // 
            // m_hMnuStrpItemClose
            // 
            resources.ApplyResources(this.m_hMnuStrpItemClose, "m_hMnuStrpItemClose");
            this.m_hMnuStrpItemClose.Name = "m_hMnuStrpItemClose";
            this.m_hMnuStrpItemClose.Click += new System.EventHandler(this.m_hMnuStrpItemClose_Click);
            // 
            // m_hMnuStrpItemExit
            // 
            resources.ApplyResources(this.m_hMnuStrpItemExit, "m_hMnuStrpItemExit");
            this.m_hMnuStrpItemExit.Name = "m_hMnuStrpItemExit";
            this.m_hMnuStrpItemExit.Click += new System.EventHandler(this.m_hMnuStrpItemExit_Click);
            //
            // m_hPanelTech
            //
            resources.ApplyResources(this.m_hPanelTech, "m_hPanelTech");
            this.m_hPanelTech.BackColor = System.Drawing.SystemColors.Control;
            this.m_hPanelTech.Name = "m_hPanelTech";
            this.m_hPanelTech.Paint += new PaintEventHandler(this.m_hPanelTech_Paint);
            //
            // panel1
            //
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.m_hBtnUpdateSelected);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // m_hBtnUpdateSelected
            //
            resources.ApplyResources(this.m_hBtnUpdateSelected, "m_hBtnUpdateSelected");
            this.m_hBtnUpdateSelected.Name = "m_hBtnUpdateSelected";
            this.m_hBtnUpdateSelected.UseVisualStyleBackColor = true;
            this.m_hBtnUpdateSelected.Click += new System.EventHandler(this.m_hbtnUpdateSelected_Click);
            //
            // m_hPanelSimple
            // 
            resources.ApplyResources(this.m_hPanelSimple, "m_hPanelSimple");
            this.m_hPanelSimple.BackColor = System.Drawing.SystemColors.Control;
            this.m_hPanelSimple.Name = "m_hPanelSimple";
            //
            // FrmBelmeTroApp
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.m_hMnuStrpSDFU);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_hPanelTech);
            this.Controls.Add(this.m_hPanelSimple);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmBelmeTroApp";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmBelmeTroApp_FormClosed);
            this.Load += new System.EventHandler(this.FrmBelmeTroApp_Load);
            this.Shown += new System.EventHandler(this.FrmBelmeTroApp_Shown);

            this.m_hMnuStrpSDFU.ResumeLayout(false);
            this.m_hMnuStrpSDFU.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private void m_hPanelTech_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion

      

        private void m_hMnuStrpSDFU_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }
    }
}
