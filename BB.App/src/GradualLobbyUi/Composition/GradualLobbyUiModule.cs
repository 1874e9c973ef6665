/*
 * Registers the gradual lobby UI pieces: the shared settings and event bus, the coordinating
 * controller, and one conditionally added wrapper per lobby component. Each wrapper gets its
 * LobbyComponentsOrder through a typed constructor parameter, and that order picks both its
 * settings entry and which add events it answers.
 */
using BB.App.Panels.Side;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedSystem.AlertSpot;
using Ioc;

namespace BB.App.GradualLobbyUi.Composition
{
    internal class GradualLobbyUiModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Settings and bus are shared per matching lifetime scope tagged Authenticated, so the
            // coordinating controller and every wrapper in that scope talk over one bus instance.
            builder.Register<IGradualLobbyUiSettings, GradualLobbyUiSettings>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IGradualLobbyUiEventBus, GradualLobbyUiEventBus>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .WithCoreThreadEnvironment(Environment.Threads.Game);

            builder.RegisterController<GradualLobbyUiController>();
            
            // The dock wrapper is the parameterized variant, so FeaturedDockControllerParameters
            // is handed to FeaturedDocksController when it is created.
            builder.RegisterController<ConditionallyAddedParameterizedController<FeaturedDocksController, FeaturedDockControllerParameters>>()
                .WithParameter(new TypedParameter(typeof(LobbyComponentsOrder), LobbyComponentsOrder.FeaturedDock))
                .WithCoreThreadEnvironment(Environment.Threads.Loading);
         
            builder.RegisterController<ConditionallyAddedController<AlertSpotController>>()
                .WithParameter(new TypedParameter(typeof(LobbyComponentsOrder), LobbyComponentsOrder.AlertSpot))
                .WithCoreThreadEnvironment(Environment.Threads.Loading);
            
            builder.RegisterController<ConditionallyAddedController<MapFriendsPanelController>>()
                .WithParameter(new TypedParameter(typeof(LobbyComponentsOrder), LobbyComponentsOrder.FriendsPanel))
                .WithCoreThreadEnvironment(Environment.Threads.Loading);
        }
    }
}
