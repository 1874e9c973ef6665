/*
 * An AsyncEvent carrying a TeamNavigationModel, stored once in the constructor and read-only
 * afterwards.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;

namespace BB.Features.Teams.Common.Events
{
    public class TeamsNavigationAsyncEvent : AsyncEvent
    {
        public readonly TeamNavigationModel Navigation;

        public TeamsNavigationAsyncEvent(TeamNavigationModel navigation)
        {
            Navigation = navigation;
        }
    }
}
