/*
 * Holds the enterprise install configuration folder name, with a trailing backslash, and the XML
 * root node name.
 */
namespace ZalveLin
{
    public static class CEnterpriseInstallnStrings
    {
        public static string APPLICATION_CONFIGURATION_FOLDER_NAME = "EnterpriseInstall\\";
        public static string APPLICATION_CONFIGURATION_ROOT_NODE = "PeltezaEnterpriseInstall";
    }
}
