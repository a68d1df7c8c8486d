namespace NotiFu
{
  /**
  *  \brief        The xml and registry reading of the notification app is the tray monitor's.
  **/
  public static partial class CCommonUtilities
  {
    public static string getValueForThisKey(string f_hStrXmlFile, string f_hStrKey)
    {
        return MonitorLANVIVO.CHSManager.getValueForThisKey(f_hStrXmlFile, f_hStrKey);
    }

    public static bool getValueFromRegistry(string f_hStrKeyPath, string f_hStrValueName, ref string f_hStrValue)
    {
        return MonitorLANVIVO.CHSManager.getValueFromRegistry(f_hStrKeyPath, f_hStrValueName, ref f_hStrValue);
    }
  }
}
