/// <summary>
/// Interface for getting the events to display the update components.
/// </summary>
public interface IFWUModeEventListener
{
    /// <summary>
    /// Asks the screens to show the components that can be updated.
    /// </summary>
    void displayUpdateComponents();

}//End of Interface : IFWUModeEventListener
