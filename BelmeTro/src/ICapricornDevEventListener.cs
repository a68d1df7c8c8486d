/// <summary>
/// Interface for getting the events from the deselectOtherDevices.
/// </summary>
public interface ICapricornDevEventListener
{
    /// <summary>
    /// Method to indicate that the headset chosen for firmware updation is not up-to-date with the software and for it to be shut down
    /// </summary>
    /// <param name="f_hStrDevName">Name of the headset not up-to-date with the software</param>
    void deselectOtherDevices(string f_hStrDevName);
}
