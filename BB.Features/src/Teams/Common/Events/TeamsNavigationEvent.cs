/*
 * A synchronous IEvent carrying a TeamNavigationModel. Close is a single shared instance wrapping
 * TeamNavigationModel.Close, so raising it allocates nothing new.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;

namespace BB.Features.Teams.Common.Events
{
    public class TeamsNavigationEvent : IEvent
    {
        public static readonly TeamsNavigationEvent Close = new TeamsNavigationEvent(TeamNavigationModel.Close);
        public readonly TeamNavigationModel Navigation;

        public TeamsNavigationEvent(TeamNavigationModel navigation)
        {
            Navigation = navigation;
        }
    }
}
