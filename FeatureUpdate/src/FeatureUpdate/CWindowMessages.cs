/// <summary>
/// Registers a named window message; every program of the suite gets the same id for the same
/// name, so one program's broadcast reaches the others.
/// </summary>
internal static class CWindowMessages
{
    public static bool registerWindowsMessage(string f_hStrMessageName, ref int f_nMessageID)
    {
        f_nMessageID = (int)Module1.RegisterWindowMessageW(f_hStrMessageName);
        return 0 != f_nMessageID;
    }
}
