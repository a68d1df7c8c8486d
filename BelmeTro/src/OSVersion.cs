/// <summary>Windows versions that CUIDisplayUtilities.getCurrentOSVersion tells apart.</summary>
public enum OSVersion
{
    VERSION_INVALID,
    VERSION_XP,
    VERSION_XP64,
    VERSION_VISTA,
    VERSION_WIN7
}
