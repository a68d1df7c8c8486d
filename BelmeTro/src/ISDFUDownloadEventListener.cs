/// <summary>
/// Interface for handling SDFU file download events from the UI to the control logic.
/// </summary>
public interface ISDFUDownloadEventListener
{
    /// <summary>
    /// Event to get the file size for SDFU.
    /// </summary>
    void getDownloadFileSize();

    /// <summary>
    /// Event to download SDFU.
    /// </summary>
    void startDownload();

    /// <summary>
    /// To stop SDFU download process if in case user wishes to.
    /// </summary>
    void stopSDFUAppUpdateDownload();
}//End of Interface : ISDFUDownloadEventListener
