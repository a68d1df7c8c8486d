/*
 * Names the XML elements and attributes of the PDS settings file, the text values those elements
 * may hold, and the default text for each setting. Every value is a string, so flags, counts and
 * times are kept as text such as "Yes"/"No", "01"/"00" or "30". The default group is built from
 * the value group, so changing a VALUESTRING_ constant also changes any default that refers to it.
 * Static field initializers run in textual order, so each referenced constant stays declared above
 * the default that uses it. A smaller group at the end names the elements of the VSFInfo XML.
 */
namespace ZaldaLin
{
    static class CAppPDSDataStrings
    {
        #region All strings used in writing and reading XML PDS file

        /// <summary>
        /// Name of the root element of the PDS XML document.
        /// </summary>
        public static string XMLTAG_PELTEZA_ROOT_NODE = "PelteZaApp";

        public static string XMLTAG_START_UP_OPTION = "LaunchOption";

		public static string XMLTAG_HSU_RUN_MODE = "RunInBackground";

        public static string XMLTAG_LANGUAGE_USED = "Language";

        public static string XMLTAG_LAST_HEADSET = "LastHS";

		public static string XMLTAG_BT_HOST = "Host";

        public static string XMLTAG_PAIRED_HS_STRING = "PHS";

        public static string XMLTAG_AUDIO_MODE_STRING = "AudioMode";

        public static string XMLTAG_DEFAULT_HEADSET_TYPE = "DefaultHSType";

        public static string XMLTAG_BLUETOOTH_SUPPORTED = "BluetoothSupport";

        public static string XMLTAG_FIRMWARE_UPGRADE_SUPPORT = "FWUpgradeSupport";

		public static string XMLTAG_BLUETOOTH_PASSKEY = "BluetoothPasskey";	

		public static string XMLTAG_HS_RECONNECT_TIME = "HSReconnectTime";

		public static string XMLTAG_BT_STACK_INIT_TIME = "BTStackInitTime";

		public static string XMLTAG_NOTIFY_UPDATE_AVAILABLE = "NotifyUpdateAvailable";
		
		public static string XMLTAG_UPDATE_DOWNLOAD_TIMEOUT = "DownloadTimeout";

		public static string XMLTAG_UPDATE_DURATION = "UpdateFrequency";

		/// <summary>
		/// Element name for the paired-headset count; the list itself is PairedHeadsets below, and
		/// PHS above is a separate tag.
		/// </summary>
		public static string XMLTAG_PAIRED_HEADSET_COUNT = "PairedHeadsetCount";

		public static string XMLTAG_PAIRED_HEADSETS_LIST = "PairedHeadsets";

       	/// <summary>
       	/// These five child names match by name the CHeadsetInfo fields m_hStrHSName, m_hStrModel,
       	/// m_hpBDAddress (six bytes), m_bSCN and m_wPSM. "Name" is also the text of
       	/// VSFINFO_SF_NAME_SUB_NODE.
       	/// </summary>
       	public static string XMLTAG_HEADSET_NAME = "Name";

		public static string XMLTAG_HEADSET_MODEL = "Model";

		public static string XMLTAG_HEADSET_BDADDRESS = "BDAddress";

		public static string XMLTAG_HEADSET_SCN = "SCN";

		public static string XMLTAG_HEADSET_WPSM = "PSM";

        public static string XMLTAG_FW_UPDATE = "FWUpdate";

		public static string XMLTAG_PAUSE_MEDIA_WHEN_CALL_ACTIVE = "PauseMedia";

		public static string XMLTAG_SUPPORT_PRODUCT_CONFIG = "ProductConfigSupport";

        public static string XMLTAG_CALL_CONTROL_FOR_MSOC_ONLY = "CallControlForMSOCOnly";

        public static string XMLTAG_SHOW_CALL_CONTROL_FOR_MSOC_MESSAGE = "ShowMSOCCallCtrlMsg";

        public static string XMLTAG_ENABLE_AUTO_UPDATES = "EnableAutoUpdates";

        public static string XMLTAG_AUDIO_FRAME_SIZE = "AudioFrameSize";
		
		public static string XMLTAG_AUDIO_CHANNEL_COUNT = "ChannelCount";
		
		public static string XMLTAG_AUDIO_SAMPLE_RATE = "SampleRate";
		
		public static string XMLTAG_AUDIO_BITS_PER_SAMPLE = "BitsPerSample";

		public static string XMLTAG_AUDIO_DEVICE_1 =  "AudioDevice1";
			
		public static string XMLTAG_AUDIO_DEVICE_2 = "AudioDevice2";	
		
		public static string XMLTAG_SUPPORTED_HS_VID = "SupportedVID";

		public static string XMLTAG_HS_VID_SUB_NODE = "VID";

		/// <summary>
		/// This attribute and XML_ATTRIBUTE_AM_SUPPORTED_HS_NAME_COUNT are both the text "Count".
		/// Only the element the attribute sits on, SupportedVID or AMSupportedHS, tells the two
		/// apart.
		/// </summary>
		public static string XML_ATTRIBUTE_HS_VID_COUNT = "Count";

		public static string XMLTAG_FWU_MODE = "FWUMode";

		public static string XMLTAG_AUDIO_MODE_SUPPORTED_HS = "AMSupportedHS";

		public static string XML_ATTRIBUTE_AM_SUPPORTED_HS_NAME_COUNT = "Count";

		public static string XMLTAG_SUBNODE_AM_SUPPORTED_HS_NAME = "HeadsetModel";
        #endregion

        #region Value string of all XMLTAG_... strings

		public static string VALUESTRING_HS_NAME_DWO_DECT = "Fenlanix Dect";

		/// <summary>
		/// DWO_DECT_LYNC and DWO_DECT_LYNC2 hold two spellings of one name, with and without the
		/// word "for".
		/// </summary>
		public static string VALUESTRING_HS_NAME_DWO_DECT_LYNC = "Fenlanix Dect for Lync";

		public static string VALUESTRING_HS_NAME_DWO_DECT_LYNC2 = "Fenlanix Dect Lync";

		public static string VALUESTRING_HS_NAME_SD = "Fenlanix SD";

		public static string VALUESTRING_HS_NAME_D10 = "Fenlanix D 10";

		public static string VALUESTRING_HS_NAME_SD_LYNC = "Fenlanix SD for Lync";
			
		public static string VALUESTRING_HS_NAME_USB9 = "Fenlanix USB-DHSG";
			
		public static string VALUESTRING_AUDIOMODE_ON_STRING = "ON";

		public static string VALUESTRING_AUDIOMODE_OFF_STRING = "OFF";

		/// <summary>
		/// Default headset type values. DEFAULTSTRING_HEADSET_TYPE_STRING is "0", which matches
		/// neither "1" nor "2", so the default names neither headset type.
		/// </summary>
		public static string VALUESTRING_DEFAULT_HEADSET_BLUETOOTH = "1";

		public static string VALUESTRING_DEFAULT_HEADSET_USB = "2";

		/// <summary>
		/// Two-digit text, unlike the one-digit headset type values, so in a string comparison "1"
		/// does not equal "01".
		/// </summary>
		public static string VALUESTRING_BLUETOOTH_SUPPORT_ENABLED = "01";

		public static string VALUESTRING_BLUETOOTH_SUPPORT_DISABLED = "00";

		public static string VALUESTRING_BLUETOOTH_PASSKEY_STRING = "0000";

		public static string VALUESTRING_RUN_HSU_IN_BACKGROUND = "01";

		public static string VALUESTRING_DONT_RUN_HSU_IN_BACKGROUND = "00";

		// The different parts in which firmware update is divided
		public static string VALUESTRING_FIRMWARE_UPDATE_PART_01 = "01";

		public static string VALUESTRING_FIRMWARE_UPDATE_PART_02 = "02";

		public static string VALUESTRING_NOTIFY_UPDATE_AVAILABLE_STRING = "Yes";

		public static string VALUESTRING_DONT_NOTIFY_UPDATE_AVAILABLE_STRING = "No";	

		public static string VALUESTRING_ENABLE_AUTO_UPDATES = "Yes";

		public static string VALUESTRING_DONT_ENABLE_AUTO_UPDATES = "No";
			
		public static string VALUESTRING_ALLOW_FWUPGRADE_SUPPORT = "Yes";
				
		public static string VALUESTRING_DONT_ALLOW_FWUPGRADE_SUPPORT = "No";

		public static string VALUESTRING_PAUSE_MEDIA_WHEN_CALL_ACTIVE = "Yes";

		public static string VALUESTRING_DONT_PAUSE_MEDIA_WHEN_CALL_ACTIVE = "No";

		public static string VALUESTRING_SUPPORT_PRODUCT_CONFIG = "Yes";

		public static string VALUESTRING_DONT_SUPPORT_PRODUCT_CONFIG = "No";

        public static string VALUESTRING_CALL_CONTROL_FOR_MSOC_ONLY_ENABLED = "Yes";

        public static string VALUESTRING_CALL_CONTROL_FOR_MSOC_ONLY_DISABLED = "No";

        /// <summary>
        /// A third value beside "Yes" and "No", named as not decided. The default at
        /// DEFAULTSTRING_SHOW_MSOC_CALL_CONTROL_MESSAGE is still "No", not this value.
        /// </summary>
        public static string VALUESTRING_SHOW_MESSAGE_NOT_DECIDED = "NA";
        
        public static string VALUESTRING_SHOW_CALL_CONTROL_FOR_MSOC_MESSAGE = "Yes";

        public static string VALUESTRING_DONT_SHOW_CALL_CONTROL_FOR_MSOC_MESSAGE = "No";
			
		public static string VALUESTRING_AUDIO_CHANNEL_COUNT_MONOAURAL = "1";
			
		public static string VALUESTRING_AUDIO_CHANNEL_COUNT_STEREO = "2";
			
		/// <summary>
		/// Sample rates as decimal text in hertz. The defaults below pick 8000 Hz, one channel and
		/// 8 bits per sample, which is 8000 × 1 × 8 = 64000 bits per second of raw audio.
		/// </summary>
		public static string VALUESTRING_AUDIO_SAMPLE_RATE_8000Hz = "8000";
			
		public static string VALUESTRING_AUDIO_SAMPLE_RATE_11025Hz  = "11025";

		public static string VALUESTRING_AUDIO_SAMPLE_RATE_22050Hz  = "22050";
			
		public static string VALUESTRING_AUDIO_SAMPLE_RATE_44100Hz = "44100";
			
		public static string VALUESTRING_AUDIO_8_BITS_PER_SAMPLE = "8";
			
		public static string VALUESTRING_AUDIO_16_BITS_PER_SAMPLE = "16";
		
		/// <summary>
		/// Vendor IDs are kept as hexadecimal text with the "0x" prefix, not as numbers, so reading
		/// them as numbers has to deal with that prefix.
		/// </summary>
		public static string VALUESTRING_PELTEZA_HS_VID = "0x1395";

		public static string VALUESTRING_PELTEZA_BELMEREX_HS_VID = "0x1A17";
			
        /// <summary>
        /// FWUMode values; DEFAULTSTRING_FWU_MODE picks "Simple".
        /// </summary>
        public static string VALUETAG_FWU_MODE_TECHUSER = "Tech";

        public static string VALUETAG_FWU_MODE_SIMPLEUSER = "Simple";

		#endregion
		
		#region Default strings

		public static string DEFAULTSTRING_LANGUAGE = SylaZo.CLanguages.ENGLISH_LANGUAGE;

		public static string DEFAULTSTRING_BLUETOOTH_SUPPORT = VALUESTRING_BLUETOOTH_SUPPORT_DISABLED;

        /// <summary>
        /// Boolean text "true", unlike the Yes/No and 01/00 forms used by the other flags.
        /// </summary>
        public static string DEFAULTSTRING_STARTUP_OPTION = "true";

        public static string DEFAULTSTRING_AUDIOMODE_SETTING = VALUESTRING_AUDIOMODE_OFF_STRING;

        public static string DEFAULTSTRING_HEADSET_TYPE_STRING = "0";

        public static string DEFAULTSTRING_HS_RECONNECT_TIME_STRING = "30";

		public static string DEFAULTSTRING_BT_STACK_INIT_TIME_STRING = "10";

		public static string DEFAULTSTRING_HSU_RUNMODE_STRING = VALUESTRING_DONT_RUN_HSU_IN_BACKGROUND;

		public static string DEFAULTSTRING_NOTIFY_UPDATE_AVAILABLE_STRING = VALUESTRING_NOTIFY_UPDATE_AVAILABLE_STRING;
		
		public static string DEFAULTSTRING_UPDATE_DOWNLOAD_TIMEOUT = "15";

        public static string DEFAULTSTRING_FWUPGRADE_SUPPORT = VALUESTRING_ALLOW_FWUPGRADE_SUPPORT;		
		
		public static string DEFAULTSTRING_PAUSE_MEDIA_WHEN_CALL_ACTIVE = VALUESTRING_PAUSE_MEDIA_WHEN_CALL_ACTIVE;

		public static string DEFAULTSTRING_SUPPORT_PRODUCT_CONFIG = VALUESTRING_SUPPORT_PRODUCT_CONFIG;

        /// <summary>
        /// Holds VALUESTRING_CALL_CONTROL_FOR_MSOC_ONLY_DISABLED, "No", although the field name
        /// ends in ENABLED, so this setting starts off.
        /// </summary>
        public static string DEFAULTSTRING_CALL_CONTROL_FOR_MSOC_ONLY_ENABLED = VALUESTRING_CALL_CONTROL_FOR_MSOC_ONLY_DISABLED;

        public static string DEFAULTSTRING_SHOW_MSOC_CALL_CONTROL_MESSAGE = VALUESTRING_DONT_SHOW_CALL_CONTROL_FOR_MSOC_MESSAGE;
		
		public static string DEFAULTSTRING_AUDIO_CHANNEL_COUNT = VALUESTRING_AUDIO_CHANNEL_COUNT_MONOAURAL;
		
		public static string DEFAULTSTRING_AUDIO_SAMPLE_RATE = VALUESTRING_AUDIO_SAMPLE_RATE_8000Hz;
			
		public static string DEFAULTSTRING_AUDIO_BITS_PER_SAMPLE = VALUESTRING_AUDIO_8_BITS_PER_SAMPLE;
	
		public static string DEFAULTSTRING_AUDIO_FRAME_SIZE = "20";
		
		public static string DEFAULTSTRING_FWU_MODE = VALUETAG_FWU_MODE_SIMPLEUSER;

		#endregion

		/// <summary>
		/// File name of the PDS store; it ends in .dat although it is read and written with the XML
		/// tags above.
		/// </summary>
		public static string PDSFILENAME = "Pelteza.dat";

		public static string EMPTY_STRING = "";

		/// <summary>
		/// VSFInfo names: the root element, VSFInfo nodes carrying an SFID attribute, and IconPath,
		/// LastCallTo and Name sub-nodes.
		/// </summary>
		public static string VSFINFO_ELEMENT_TAG = "PelteZaSFSDK";

		public static string VSFINFO_SF_NODE = "VSFInfo";

		public static string VSFINFO_SFID_ATTRIBUTE = "SFID";

		public static string VSFINFO_SF_ICON_PATH_SUB_NODE = "IconPath";

		public static string VSFINFO_SF_CALLER_NAME_NODE = "LastCallTo";

		public static string VSFINFO_SF_NAME_SUB_NODE = "Name";
	}
}
