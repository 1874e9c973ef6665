/*
 * Carries two values out of controller initialization: preliminary authentication data and an
 * early static data update task, which LoadStaticDataCommand.ExecuteAsync can reuse in place of
 * starting its own update.
 */
namespace BB.App.Load
{
    using System.Threading.Tasks;
    using BB.App.Login;

    internal class InitializeControllerResult
    {
        public readonly PreliminaryAuthenticationData PreliminaryAuthentication;
        public readonly Task EarlyStaticDataUpdate;

        public InitializeControllerResult(PreliminaryAuthenticationData preliminaryAuthentication,
                                          Task                          earlyStaticDataUpdate)
        {
            this.PreliminaryAuthentication = preliminaryAuthentication;
            this.EarlyStaticDataUpdate = earlyStaticDataUpdate;
        }
    }
}
