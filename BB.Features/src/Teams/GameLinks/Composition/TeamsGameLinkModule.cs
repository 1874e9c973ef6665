/*
 * Registers the teams converter and navigator with the container once for each of the five teams
 * game links, keyed by the link name, so a lookup by any of those names resolves to these two
 * types.
 */
using BB.Utils;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.Teams.GameLinks.Models;
using Ioc;

namespace BB.Features.Teams.GameLinks.Composition
{
    class TeamsGameLinkModule : ICompositionModule
    {
        private readonly string[] _teamsGameLinks = { "team_home_or_create", "find_team", "invite_friends", "team_invitations", "team_requests"};

        public void Load(ContainerBuilder builder)
        {
            _teamsGameLinks.ForEach(link =>
            {
                builder.Register<IGameLinkConverter, TeamsGameLinkConverter>().Keyed(link);
                builder.Register<IGameLinkNavigator, TeamsGameLinkNavigator>().Keyed(link);
            });
        }
    }
}
