namespace NotiFu
{
  using System;
  using System.Windows.Forms;
  using ConfigDefines = Notify_Application.ConfigDefines;

  public partial class frmFUAvailableDevicesList
  {
    //! To read a tag value from the xml config file that writeToConfigFile writes
    private string readConfigFile(string f_hStrElementKey)
    {
        string strLANVIVOConfigFile = string.Format("{0}{1}{2}{3}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigDefines.CConfigDataStrings.LANVIVO_UPDATE_INFO_COMMON_FOLDER, ConfigDefines.CConfigDataStrings.LANVIVO_APP_COMMON_DATA_FOLDER, "lanvivo_fu_options.xml");

        return CCommonUtilities.getValueForThisKey(strLANVIVOConfigFile, f_hStrElementKey);
    }

    //! Called every second: shows the remaining time; every third tick a busy updater postpones
    //! the pop-up; when the time is up the forced upgrade starts
    private void ForcedUpgradePopUpTimeout_Tick(object f_hObjSender, EventArgs f_hEvntArgs)
    {
        m_nForcedUpgradePopUpTimeoutTimerTickCount++;

        m_hTimelabel.Text = string.Format("{0} {1} s", m_hStrRemainingTime, m_nForcedUpgradePopUpTimeout * 60 - m_nForcedUpgradePopUpTimeoutTimerTickCount);

        if (0 == m_nForcedUpgradePopUpTimeoutTimerTickCount % 3 && isLANVIVOBusy())
        {
            updateDenyCountInFile();
            Close();
            return;
        }

        if (m_nForcedUpgradePopUpTimeoutTimerTickCount >= m_nForcedUpgradePopUpTimeout * 60)
        {
            m_hForcedUpgradePopUpTimeoutTimer.Stop();
            startLANVIVOProcess();
            Application.Exit();
        }
    }
  }
}
