/*
 * Returns the same default tab configuration for every requests-center tab key, whichever tab is
 * asked for.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.Teams.RequestsCenter.Tabs
{
    public class TeamRequestsTabConfigurationsProvider : ITabConfigurationsProvider<TeamRequestsCenterTabs>
    {
        public TabConfiguration Get(TeamRequestsCenterTabs centerTabKey)
        {
            return TabConfiguration.Default;
        }
    }
}
