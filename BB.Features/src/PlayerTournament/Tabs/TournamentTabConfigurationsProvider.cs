/*
 * Supplies the configuration for tournament tabs, returning the caching configuration for every
 * tab key.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.PlayerTournament.Tabs
{
    internal class TournamentTabConfigurationsProvider : ITabConfigurationsProvider<TournamentTab>
    {
        public TabConfiguration Get(TournamentTab tabKey)
        {
            return TabConfiguration.Caching;
        }
    }
}
