using System;
using System.Runtime.InteropServices;
using System.Xml;
using Notify_Application.ConfigDefines;

namespace NotiFu
{
	public partial class frmNotification
	{
		/// <summary>
		/// Value of this tag in the forced upgrade options file that writeToConfigFile writes; null
		/// when it is missing.
		/// </summary>
		private string readConfigFile(string f_hStrElementKey)
		{
			string text = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + CConfigDataStrings.SDFU_UPDATE_INFO_COMMON_FOLDER + CConfigDataStrings.SDFU_APP_COMMON_DATA_FOLDER + "sdfu_fu_options.xml";
			return CCommonUtilities.getValueForThisKey(text, f_hStrElementKey);
		}

		/// <summary>
		/// Lists the models of the devices the updater wrote to fu_required_models.xml; false when
		/// the file cannot be read (the list is then empty).
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool displayListOfDevicesToBeUpgraded()
		{
			this.m_hLstOfDevices.Clear();
			this.m_hlstSelectedHeadsetList.Items.Clear();
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(this.m_hStrFilePathOfListOfDevices);
				foreach (XmlNode xmlNode in xmlDocument.GetElementsByTagName("Model"))
				{
					this.m_hLstOfDevices.Add(xmlNode.InnerText);
					this.m_hlstSelectedHeadsetList.Items.Add(xmlNode.InnerText);
				}
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool registerWindowsMessage(string f_hStrName, ref int f_nId)
		{
			return CWindowMessages.registerWindowsMessage(f_hStrName, ref f_nId);
		}
	}
}
