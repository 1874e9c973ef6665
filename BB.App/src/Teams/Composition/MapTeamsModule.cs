/*
 * Registers the map teams badge controller and binds the badge view interface to its
 * implementation as externally owned.
 */
using BB.App.Teams.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Teams.Composition
{
    internal class MapTeamsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<MapTeamsBadgeController>();
            builder.Register<IMapTeamsBadgeView, MapTeamsBadgeView>().ExternallyOwned();
        }
    }
}
