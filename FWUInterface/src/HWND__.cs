/// <summary>
/// The native window handle type that fields are declared with (HWND__*); it is only ever a
/// pointer to the form's Handle.
/// </summary>
public struct HWND__
{
    public int unused;
}
