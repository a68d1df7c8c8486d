/*
 * Lets installer tools register the service: RunInstaller marks this class for them, and
 * InitializeComponent adds installers for a LocalSystem account with automatic start.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace SDFUUpdateService
{
    /// <summary>
    /// default installer
    /// </summary>
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        //! constructor
        public ProjectInstaller()
        {
            try
            {
                InitializeComponent();
            }
            catch
            {
                Dispose();
                throw;
            }
        }
    }
}
