/*
 * Reports server time from the local clock.
 */
using BB.Features.Utils.TimeServices.Server;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal class PvpTutorialTimeProvider : IServerTimeProvider
    {
        public System.DateTime Now => Time.Now;
    }
}
