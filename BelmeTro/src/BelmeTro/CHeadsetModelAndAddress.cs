namespace BelmeTro
{
    /// <summary>
    /// Structure to pass Headset Model and corresponding Usb Address.
    /// </summary>
    public class CHeadsetModelAndAddress
    {
        /// <summary>
        /// String member to store Headset model Number.
        /// </summary>
        public string m_hStrModel;

        /// <summary>
        /// String member to store Headset USB Address.
        /// </summary>
        public string m_hStrUsbAddress;
    }
}
