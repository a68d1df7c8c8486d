namespace PelteZaHSDefines
{
    /// <summary>What the headset stack tells its IHSEventListener.</summary>
    public enum HSEvents
    {
        HS_DEVICE_ARRIVED,
        HS_DEVICE_REMOVED
    }
}

namespace HSAdapterInterface
{
    public enum HSType
    {
        NoHeadsetConnected = 0,
        UsbHeadset,
        BluetoothHeadset
    }
}
