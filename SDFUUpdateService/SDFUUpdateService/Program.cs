using System.ServiceProcess;

namespace SDFUUpdateService
{
    static class Program
    {
        /// <summary>
        /// The update service; run by mono-service (see README).
        /// </summary>
        static void Main()
        {
            CSDFUUpdateService hService = new CSDFUUpdateService();

            // the stand-in service control manager carries the updater's commands to the service
            ScmStandIn.CServiceControlManager.serve(hService);
            ServiceBase.Run(hService);
        }
    }
}
