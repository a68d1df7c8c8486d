namespace NotiFu
{
  using System;
  using System.IO;
  using System.Xml;
  using System.Drawing;
  using System.Threading;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Globalization;
  using ConfigDefines = Notify_Application.ConfigDefines;
  using System.Windows.Forms;



  /**
  *  \class        frmFUAvailableDevicesList
  *  \file         frmFUAvailableDevicesList.cs.
  *  \brief        This class contains definitions for the pop-up frame available in notification app.
  **/

  public partial class frmFUAvailableDevicesList : System.Windows.Forms.Form
  {
    #region Data Members

    //! Label indicating message to user
    private System.Windows.Forms.Label m_hLabel;

    //! GroupBox which lists that devices need a FU
    private System.Windows.Forms.GroupBox m_hgrpBoxDevsToUpgrade;
    private System.Windows.Forms.ScrollableControl m_hscrollCtrlDevsToUpgrade;

    //! Button for continuing forced update
    private System.Windows.Forms.Button m_hbtnContinue;
    private System.Windows.Forms.Label m_hLabel2;
    private System.Windows.Forms.CheckBox m_hChkBox;
    private System.Windows.Forms.ComboBox m_hCmbBox_Reminder;
    private System.Windows.Forms.Button m_hbtnOk;
    private System.Windows.Forms.Label m_hTimelabel;
    private System.ComponentModel.Container components;
    private System.Windows.Forms.Timer m_hForcedUpgradePopUpTimeoutTimer; 

    //! Variable to hold remind number of days
    private string m_hStrDelayInterval1;

    //! Variable to hold remind number of days
    private string m_hStrDelayInterval2;

    //! Variable to hold remind number of days
    private string m_hStrDelayInterval3;

    //! Variable to hold remind number of days selected by user in combobox
    private int m_nSelectedDelayInterval;

    //! Variable to hold pop-up timeout value
    private int m_nForcedUpgradePopUpTimeout;

    //! Variable to hold maximum deny count
    private int m_nForcedUpgradeMaxDenyCount;

    //! Variable to hold tick count of the pop-up timeout timer
    private int m_nForcedUpgradePopUpTimeoutTimerTickCount;

    //! Variable to hold list of devices
    private System.Collections.Generic.List<string> m_hLstOfDevices = null;

    //! Variable to hold last access time of file
    private DateTime m_objLastAccessTimeInNofityApp;

    //! Variable to hold name of file contain lits of devices
    private string m_hStrFilePathOfListOfDevices;

    //! Variable to hold list of user control component device illustrations
    private System.Collections.Generic.List<frmFUavailableDeviceComponent> m_hlstDevCompList;

    //! Variable to hold list of deny intervals
    private System.Collections.Generic.List<string> m_hlstDenyIntervalsList;

    //! Value of the message to be sent to start forced upgrade process.
    private static string START_FORCEDUPGRADE_MESSAGE = "StartForcedUpgrade";

    //! Value of the message to be sent to reset forced upgrade pop-up timer.
    private static string RESET_FU_TIMER_MESSAGE = "resertFUPopTimer";

    //! Value of the message passing to BelmeTro to start FU.
    private int m_nStartFU;

    //! Value of the message sent to reset the FU pop-up timer.
    private int m_nResetFUTimer;

    //! boolean flag to identify when the check box need to visible
    private bool m_boShowRemindOption;
    private System.Windows.Forms.Label m_hWarningLabel;
    private string m_hStrCurrentLanguage;
    private string m_hStrRemainingTime;
    private System.Windows.Forms.Label m_hWarningLabel2;

    #endregion

    #region Class Operations

    /// <summary>
    /// base.Dispose runs from finally, so it still runs if disposing components throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                /**
                *   The actual code for cleaning started here.
                **/
                m_hLstOfDevices = null;
                m_hlstDenyIntervalsList = null;

                if(null != components)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose( disposing );
            }
        }
        else
        {
            base.Dispose( disposing );
        }
    }

    private void m_hbtnContinue_Click(object f_hObjSender, EventArgs f_hEvntArgs)
    {
      // 1. Reset Deny count and Elapsed time to 0
        writeToConfigFile(ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_ELAPSED_TIME, 0);

        // This writes the maximum, not zero, so updateDenyCountInFile will not raise the count any
        // further.
        writeToConfigFile(ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT, m_nForcedUpgradeMaxDenyCount);

      // 2. Launch FU Process
        startLANVIVOProcess();

      // 3. Close Popup
        Application.Exit();
    }

    /// <summary>
    /// The return value of updateDenyCountInFile is not checked. The selected interval is stored
    /// even when the deny limit is already reached.
    /// </summary>
    private void m_hbtnOk_Click(object f_hObjSender, EventArgs f_hEvntArgs)
    {
      // 1. Increase Deny Count
        updateDenyCountInFile();

      // 2. Store the Selected deny interval
        writeToConfigFile(ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_SELECTED_DENY_INTERVAL, m_nSelectedDelayInterval);

      // 3. Notify all top-level windows to reset the FU pop-up timer
      Module1.SendNotifyMessageW(0xffff, (uint)m_nResetFUTimer, 0, 0);

      // 4. Close Popup
        Close();
    }

    /// <summary>
    /// Postponing and updating are mutually exclusive. Checking the box enables the reminder list
    /// and OK, and disables Continue.
    /// </summary>
    private void m_hChkBox_Click(object f_hObjSender, EventArgs f_hEvtArgs)
    {
      bool boICheckBoxIsChecked = m_hChkBox.Checked;

      m_hCmbBox_Reminder.Enabled = boICheckBoxIsChecked;

      m_hbtnOk.Enabled = boICheckBoxIsChecked;

      m_hbtnContinue.Enabled = !boICheckBoxIsChecked;
    }

    private void m_hCmbBox_Reminder_SelectedIndexChanged(object f_hObjSender, EventArgs f_hEvtArgs)
    {
      try
      {
        int nSelectedIndex = m_hCmbBox_Reminder.SelectedIndex;

        // SelectedIndex is -1 when nothing is selected, and the stored interval is then kept.
        if (0 > nSelectedIndex)
        {
            return;
        }

        // m_hlstDenyIntervalsList must be in the same order as the combo box items. A non-numeric
        // entry or an index beyond the list is swallowed, and the previous interval stays.
        m_nSelectedDelayInterval = Convert.ToInt32(m_hlstDenyIntervalsList[nSelectedIndex]);

      }
      catch (Exception ex)
      {
        System.String message = ex.Message;
      }
    }

    //! Called when Notification app Position needs to be adjusted
    private void adjustNotificationToLowerRight()
    {
        // Picks the screen whose working area reaches farthest right. On a tie the earlier screen
        // wins.
        Screen screen = Screen.AllScreens[0];

        foreach (Screen s in Screen.AllScreens)
        {
          if (s.WorkingArea.Right > screen.WorkingArea.Right)
          {
              screen = s;
          }
        }

        // WorkingArea excludes the taskbar. For example, with Right 1920, Bottom 1040 and a
        // 400x300 form, the form goes to Left 1520, Top 740.
        this.Left = screen.WorkingArea.Right - this.Width;
        this.Top = screen.WorkingArea.Bottom - this.Height;
    }

    //! To write a tag value to xml config file
    private bool writeToConfigFile(string f_hStrElementKey, object f_hObjElementValue)
    {
        string strLANVIVOConfigFile, strTagValue;
        XmlDocument objXmlDoc = null;
        XmlNodeList objXmlNodeList = null;

        // The file name is appended directly, so the folder constants must end with a backslash.
        strLANVIVOConfigFile = string.Format("{0}{1}{2}{3}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigDefines.CConfigDataStrings.LANVIVO_UPDATE_INFO_COMMON_FOLDER, ConfigDefines.CConfigDataStrings.LANVIVO_APP_COMMON_DATA_FOLDER, "lanvivo_fu_options.xml");

        strTagValue = "";

        //! return if key empty or value is empty
        if (null == f_hStrElementKey || null == f_hObjElementValue)
        {
            return false;
        }

        f_hStrElementKey = f_hStrElementKey.Trim();
        if(0 >= f_hStrElementKey.Length)
        {
            return false;
        }

        try
        {
            // Read-only must be cleared before Save, or Save throws. The finally block sets it
            // again whether or not the write succeeded.
            changeFileAttribute(strLANVIVOConfigFile, false);

            objXmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            objXmlDoc.XmlResolver = null;
            objXmlDoc.Load(strLANVIVOConfigFile);
            // Only these three keys are converted. Any other key writes empty text. A value that
            // is not a boxed Int32 throws InvalidCastException, which the general handler turns
            // into false.
            if (0 == f_hStrElementKey.CompareTo(ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT))
            {
                /**
                *     Typecast it, since its an Integer, hence it will not be null pointer Exc.
                **/
                strTagValue = Convert.ToString((Int32)f_hObjElementValue);
            }
            else if (0 == f_hStrElementKey.CompareTo(ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_SELECTED_DENY_INTERVAL))
            {
                /**
                *     Typecast it, since its an Integer, hence it will not be null pointer Exc.
                **/
                strTagValue = Convert.ToString((Int32)f_hObjElementValue);
            }
            else if (0 == f_hStrElementKey.CompareTo(ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_ELAPSED_TIME))
            {
                /**
                *     Typecast it, since its an Integer, hence it will not be null pointer Exc.
                **/
                strTagValue = Convert.ToString((Int32)f_hObjElementValue);
            }

            objXmlNodeList = objXmlDoc.GetElementsByTagName(f_hStrElementKey);
            // If the element is absent, the indexer returns null. The NullReferenceException that
            // follows is caught by the general handler and yields false.
            objXmlNodeList[0].InnerText = strTagValue;

            objXmlDoc.Save(strLANVIVOConfigFile);
        }
        catch (XmlException ex)
        {
            System.Console.WriteLine(ex);
        }
        catch (InvalidOperationException ex)
        {
            System.Console.WriteLine(ex);
            return false;
        }
        catch (FileNotFoundException ex)
        {
            System.Console.WriteLine(ex);
        }
        catch (ArgumentException ex)
        {
            System.Console.WriteLine(ex);
        }
        catch (Exception ex)
        {
            System.Console.WriteLine(ex);
            return false;
        }
        finally
        {
            changeFileAttribute(strLANVIVOConfigFile, true);
        }
        return true;
    }

    //! Initializes and starts the pop-up timeout timer
    private void InitializeAndStartPopUpTimeoutTimer()
    {
      // Each tick is one second, so the tick count is elapsed seconds. A Forms timer raises Tick
      // on the UI thread, so the handler can touch controls.
      m_hForcedUpgradePopUpTimeoutTimer = new System.Windows.Forms.Timer();

      // Set Timer Interval as 1000 milli seconds.
      m_hForcedUpgradePopUpTimeoutTimer.Interval = 1000;
      
      // subscribe to the Timer Tick event
      m_hForcedUpgradePopUpTimeoutTimer.Tick += new EventHandler(this.ForcedUpgradePopUpTimeout_Tick);

      //Start the Timer
      m_hForcedUpgradePopUpTimeoutTimer.Start(); 

      // Enabling the Timer
      m_hForcedUpgradePopUpTimeoutTimer.Enabled = true;
    }

    //! This method will be called to start the forced upgrade in the updater!!!
    private void startLANVIVOProcess()
    {
      // A running updater gets the start message. Otherwise the updater is launched with
      // "-callFromNotifyApp".
      if (isProcessRunning("LorneDex"))
      {
          sendMessageToProcess("LorneDex", m_nStartFU);
      }
      else
      {
          System.Diagnostics.Process.Start(ConfigDefines.CConfigDataStrings.BELMETRO_APP_EXE_NAME, "-callFromNotifyApp");
      }
    }

    //! This method will be called to increase the deny count!!!
    private bool updateDenyCountInFile()
    {
        bool boIsCountUpdated = false;

        int nCurrentDeninedCount = Convert.ToInt32(readConfigFile(Notify_Application.ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT));

        // For example, with a maximum of 3, a count of 2 becomes 3 and elapsed time is reset. A
        // count of 3 writes nothing, not even the elapsed time.
        if (nCurrentDeninedCount < m_nForcedUpgradeMaxDenyCount)
        {
            nCurrentDeninedCount = nCurrentDeninedCount + 1;
            writeToConfigFile(Notify_Application.ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_DEVICE_DENY_COUNT, nCurrentDeninedCount);
            writeToConfigFile(Notify_Application.ConfigDefines.CConfigDataStrings.XMLTAG_FORCED_UPGRADE_ELAPSED_TIME, 0);

            boIsCountUpdated = true;
        }

        return boIsCountUpdated;
    }

    //! This method will be called to check if the file has been updated
    private bool isFileModified(string f_hStrFilePath)
    {
        bool boIsFileUpdated = false;

        try
        {
            // A missing file, or any exception, counts as not modified.
            if (File.Exists(f_hStrFilePath))
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(f_hStrFilePath);

                DateTime objLastWriteTime = fileInfo.LastWriteTime;

                // The stored time starts at DateTime.MinValue, so the first check of an existing
                // file returns true. Later checks return true only after a newer write.
                if (objLastWriteTime > m_objLastAccessTimeInNofityApp)
                {
                    m_objLastAccessTimeInNofityApp = objLastWriteTime;
                    boIsFileUpdated = true;
                }
            }
        }
        catch(Exception ex)
        {
            System.Console.WriteLine(ex);
        }
        return boIsFileUpdated;
    }

    //! This method will be called to check if LANVIVO is busy!!!
    private bool isLANVIVOBusy()
    {
        // Starts as busy, so a missing file, a missing node or a parse failure all count as busy.
        bool boIsLANVIVOBusy = true;

        try
        {
            XmlDocument objXmlDoc = new XmlDocument();
            objXmlDoc.XmlResolver = null;
            string strLANVIVOIntermediateConfigFile = string.Format("{0}{1}{2}{3}{4}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigDefines.CConfigDataStrings.LANVIVO_UPDATE_INFO_COMMON_FOLDER, ConfigDefines.CConfigDataStrings.LANVIVO_APP_COMMON_DATA_FOLDER, ConfigDefines.CConfigDataStrings.UPDATER_PDS_FOLDER_NAME, "\\" + "BelmeTro.dat");

            objXmlDoc.Load(strLANVIVOIntermediateConfigFile);
            XmlNodeList objXmlNodeList = objXmlDoc.SelectNodes("/PelteZaApp/IsLANVIVOBusy");
            string strIsLANVIVOBusy = objXmlNodeList[0].InnerText;
            // Only the text "false", in any letter case, means not busy.
            boIsLANVIVOBusy = (0 != string.Compare("false", strIsLANVIVOBusy, true));
            strIsLANVIVOBusy = null;
            objXmlDoc = null;
        }
        catch (Exception ex)
        {
            System.Console.WriteLine(ex);
        }

        return boIsLANVIVOBusy;

    }

    //! Check if there is already an active ForcedUpgrade Process Instance exists
    private static bool isProcessRunning(string f_hStrProcessName)
    {
        bool boIsProcessRunning = false;
        Process[] processes = Process.GetProcessesByName(f_hStrProcessName);

        // Returns true only for exactly one matching process. Zero or two or more give false.
        if (1 == processes.Length)
        {
            boIsProcessRunning = true;
        }

        return boIsProcessRunning;
    }

    //! This method will be called to broadcast the message to all top-level windows!!!
    private void sendMessageToProcess(string f_hStrProcessName, int f_nMessage)
    {
      // Send message!!!
      Module1.PostMessageW(0xffff, (uint)f_nMessage, 0, 0);
    }

    //! This function will be called to change attribute of given file
    private void changeFileAttribute(string f_hStrFileName, bool f_boIsReadOnlyFile)
    {
        if(  true == File.Exists(f_hStrFileName))
        {
            if(true == f_boIsReadOnlyFile)
            {
                // set file as read only!!!
                File.SetAttributes(f_hStrFileName, FileAttributes.ReadOnly);
            }
            else
            {
                // Remove read-only from attributes!!!
                if(0 != (File.GetAttributes(f_hStrFileName) & FileAttributes.ReadOnly))
                {
                    // Only the read-only bit is cleared here. Other attributes are kept.
                    File.SetAttributes(f_hStrFileName, File.GetAttributes(f_hStrFileName) & ~FileAttributes.ReadOnly);
                }
            }
        }
    }

    //! To read the literal value for the language of resx file loaded
    private string getFrmStringLiteral(string f_hStrLiteralId)
    {
        System.ComponentModel.ComponentResourceManager objResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(frmFUAvailableDevicesList));
        String strLiteralValue;

        // Throws if m_hStrCurrentLanguage is null or not a culture name the platform knows.
        CultureInfo objCultureInfo = new CultureInfo(m_hStrCurrentLanguage);

        // This changes the UI culture of the whole thread, and the change persists after this
        // method returns.
        Thread.CurrentThread.CurrentUICulture = objCultureInfo;

        strLiteralValue = objResourceManager.GetString(f_hStrLiteralId);
        // A missing resource gives an empty string, never null.
        if (null == strLiteralValue || 0 >= strLiteralValue.Length)
        {
            strLiteralValue = string.Empty;
        }

        return strLiteralValue;
    }

    //! To decide what all to be reloaded depeding on the language to be displayed
    private void makeSettingsForLanguage()
    {
        this.Text = getUITitleString(m_hStrCurrentLanguage);

        m_hLabel.Text = getFrmStringLiteral("m_hLabel.Text");

        m_hbtnContinue.Text = getFrmStringLiteral("m_hbtnContinue.Text");

        m_hLabel2.Text = getFrmStringLiteral("m_hLabel2.Text");

        m_hChkBox.Text = getFrmStringLiteral("m_hChkBox.Text");

        m_hTimelabel.Text = getFrmStringLiteral("m_hTimelabel.Text");

        m_hbtnOk.Text = getFrmStringLiteral("m_hbtnOk.Text");

        m_hWarningLabel.Text = getFrmStringLiteral("m_hWarningLabel.Text");

        // When no localized text exists, m_hWarningLabel2 keeps its designer text.
        if (!string.IsNullOrEmpty(getFrmStringLiteral("m_hWarningLabel2.Text")))
        {
            m_hWarningLabel2.Text = getFrmStringLiteral("m_hWarningLabel2.Text");
        }

        // This must follow the time label assignment so that it captures the localized text.
        m_hStrRemainingTime = this.m_hTimelabel.Text;
    }

    private string getUITitleString(string f_hStrLanguage)
    {
        string strTitle = string.Empty;
        
        // Comparisons ignore case. A non-empty language that matches none of these gives an empty
        // title.
        if(string.IsNullOrEmpty(f_hStrLanguage))
        {
          strTitle = "Fenlanix Updater Notification";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.DANISH_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Notifikation";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.DUTCH_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Kennisgeving";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.ENGLISH_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Notification";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.FRENCH_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Notification";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.GERMAN_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Mitteilung";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.ITALIAN_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Notifica";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.SPANISH_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Notificación";
        }
        else if(0 == string.Compare(f_hStrLanguage, ConfigDefines.CLanguages.SWEDISH_LANGUAGE, true))
        {
          strTitle = "Fenlanix Updater Underrättelse";
        }

        return strTitle;
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>

    private void InitializeComponent()
    {
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::NotiFu.frmFUAvailableDevicesList));
        this.m_hLabel = new System.Windows.Forms.Label();
        this.m_hgrpBoxDevsToUpgrade = new System.Windows.Forms.GroupBox();
        this.m_hscrollCtrlDevsToUpgrade = new System.Windows.Forms.ScrollableControl();
        this.m_hbtnContinue = new System.Windows.Forms.Button();
        this.m_hLabel2 = new System.Windows.Forms.Label();
        this.m_hChkBox = new System.Windows.Forms.CheckBox();
        this.m_hCmbBox_Reminder = new System.Windows.Forms.ComboBox();
        this.m_hbtnOk = new System.Windows.Forms.Button();
        this.m_hTimelabel = new System.Windows.Forms.Label();
        this.m_hWarningLabel = new System.Windows.Forms.Label();
        this.m_hWarningLabel2 = new System.Windows.Forms.Label();
        this.m_hgrpBoxDevsToUpgrade.SuspendLayout();
        this.SuspendLayout();
        // 
        // m_hLabel
        // 
        resources.ApplyResources(this.m_hLabel, "m_hLabel");
        this.m_hLabel.Name = "m_hLabel";
        // 
        // m_hgrpBoxDevsToUpgrade
        // 
        this.m_hgrpBoxDevsToUpgrade.Controls.Add(this.m_hscrollCtrlDevsToUpgrade);
        resources.ApplyResources(this.m_hgrpBoxDevsToUpgrade, "m_hgrpBoxDevsToUpgrade");
        this.m_hgrpBoxDevsToUpgrade.Name = "m_hgrpBoxDevsToUpgrade";
        this.m_hgrpBoxDevsToUpgrade.TabStop = false;
        // 
        // m_hscrollCtrlDevsToUpgrade
        // 
        resources.ApplyResources(this.m_hscrollCtrlDevsToUpgrade, "m_hscrollCtrlDevsToUpgrade");
        this.m_hscrollCtrlDevsToUpgrade.BackColor = global::System.Drawing.SystemColors.Control;
        this.m_hscrollCtrlDevsToUpgrade.Name = "m_hscrollCtrlDevsToUpgrade";
        // 
        // m_hbtnContinue
        // 
        resources.ApplyResources(this.m_hbtnContinue, "m_hbtnContinue");
        this.m_hbtnContinue.Name = "m_hbtnContinue";
        this.m_hbtnContinue.UseVisualStyleBackColor = true;
        this.m_hbtnContinue.Click += new System.EventHandler(this.m_hbtnContinue_Click);
        // 
        // m_hLabel2
        // 
        resources.ApplyResources(this.m_hLabel2, "m_hLabel2");
        this.m_hLabel2.Name = "m_hLabel2";
        // 
        // m_hChkBox
        // 
        resources.ApplyResources(this.m_hChkBox, "m_hChkBox");
        this.m_hChkBox.Name = "m_hChkBox";
        this.m_hChkBox.UseVisualStyleBackColor = true;
        this.m_hChkBox.Click += new System.EventHandler(this.m_hChkBox_Click);
        // 
        // m_hCmbBox_Reminder
        // 
        this.m_hCmbBox_Reminder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.m_hCmbBox_Reminder, "m_hCmbBox_Reminder");
        this.m_hCmbBox_Reminder.FormattingEnabled = true;
        this.m_hCmbBox_Reminder.Name = "m_hCmbBox_Reminder";
        this.m_hCmbBox_Reminder.SelectedIndexChanged += new System.EventHandler(this.m_hCmbBox_Reminder_SelectedIndexChanged);
        // 
        // m_hbtnOk
        // 
        resources.ApplyResources(this.m_hbtnOk, "m_hbtnOk");
        this.m_hbtnOk.Name = "m_hbtnOk";
        this.m_hbtnOk.UseVisualStyleBackColor = true;
        this.m_hbtnOk.Click += new System.EventHandler(this.m_hbtnOk_Click);
        // 
        // m_hTimelabel
        // 
        resources.ApplyResources(this.m_hTimelabel, "m_hTimelabel");
        this.m_hTimelabel.Name = "m_hTimelabel";
        // 
        // m_hWarningLabel
        // 
        resources.ApplyResources(this.m_hWarningLabel, "m_hWarningLabel");
        this.m_hWarningLabel.ForeColor = global::System.Drawing.Color.Red;
        this.m_hWarningLabel.Name = "m_hWarningLabel";
        // 
        // m_hWarningLabel2
        // 
        resources.ApplyResources(this.m_hWarningLabel2, "m_hWarningLabel2");
        this.m_hWarningLabel2.ForeColor = global::System.Drawing.Color.Red;
        this.m_hWarningLabel2.Name = "m_hWarningLabel2";
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.m_hWarningLabel2);
        this.Controls.Add(this.m_hWarningLabel);
        this.Controls.Add(this.m_hTimelabel);
        this.Controls.Add(this.m_hbtnOk);
        this.Controls.Add(this.m_hCmbBox_Reminder);
        this.Controls.Add(this.m_hChkBox);
        this.Controls.Add(this.m_hLabel2);
        this.Controls.Add(this.m_hbtnContinue);
        this.Controls.Add(this.m_hgrpBoxDevsToUpgrade);
        this.Controls.Add(this.m_hLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmFUAvailableDevicesList";
        this.ControlBox = false;
        this.Load += new System.EventHandler(this.frmFUAvailableDevicesList_Load);
        this.m_hgrpBoxDevsToUpgrade.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    private void frmFUAvailableDevicesList_Load(object sender, EventArgs e)
    {

    }
    #endregion
  }
}
