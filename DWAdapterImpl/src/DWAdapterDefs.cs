namespace DWAdapterDefs
{
    /// <summary>
    /// Messages the DW adapter's window receives. Arrival and removal carry the numbers the HID
    /// notification posts (0x8010, 0x8011: wParam the device handle, lParam VID and PID); the
    /// others the adapter posts to itself.
    /// </summary>
    public enum MessageType
    {
        MSG_DEVICE_ARRIVED = 0x8010,
        MSG_DEVICE_REMOVED = 0x8011,
        MSG_RX_REPORT = 0x8012,
        MSG_DEVICE_UPDATE_FEATURE,
        MSG_DEVICE_UPGRADE_STARTED,
        MSG_DEVICE_UPGRADE_PROGRESS,
        MSG_DEVICE_UPGRADE_TIMEOUT,
        MSG_DEVICE_UPGRADE_COMPLETE,
        MSG_FWU_COMPLETE,
        MSG_FWU_ERROR,
        MSG_FWU_TIMER_START,
        MSG_FWU_TIMER_CLEAR,
        MSG_FWU_COMPLETE_HS_UNDOCKED
    }

    /// <summary>Which parts of the DECT set one update writes.</summary>
    public enum FWUPart
    {
        FEATURE_UPDATE_FIRMWARE_PART_BASE_STATION,
        FEATURE_UPDATE_FIRMWARE_PART_HEADSET,
        FEATURE_UPDATE_FIRMWARE_BOTH_PARTS
    }
}
