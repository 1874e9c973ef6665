/*
 * Registers the HUD controller, the top, side, map-side, menu, left and map-friends panel
 * controllers, round-result processing, and the bingo and slots game controllers. It also wires
 * the chef feature, whose controller, externally owned splash view and preloader are registered
 * together. The game-result workflow manager and the map first-frame task, scoped to
 * "Authenticated", complete the list.
 */
using BB.App.Features;
using BB.App.Games;
using BB.App.Hud;
using BB.App.Map;
using BB.App.Panels.Left;
using BB.App.Panels.Side;
using BB.App.Panels.Side.Menu;
using BB.App.Panels.Top;
using BB.Environment;
using BB.Features.CityDisconnect;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Composition
{
    public class HudModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            // Only the HUD controller is given a core thread environment, the game thread; the
            // other controllers here carry no thread setting.
            container.RegisterController<HudController>()
                .WithCoreThreadEnvironment(Threads.Game);

            container.RegisterController<TopPanelController>();
            container.RegisterController<SidePanelController>();
            container.RegisterController<MapSidePanelController>();
            container.RegisterController<MenuPanelController>();
            container.RegisterController<LeftPanelController>();
            container.RegisterController<MapFriendsPanelController>();
            container.RegisterController<ProcessRoundResultController>();
            container.RegisterController<BingoGameController>();
            container.RegisterController<SlotsGameController>();

            container.RegisterController<ChefFeatureController>();
            container.Register<IChefSplashScreenView, ChefSplashScreenView>().ExternallyOwned();
            container.Register<IHudFeaturePreloader, ChefFeaturePreloader>();

            container.Register<IGameResultWorkflowManager, GameResultWorkflowManager>();

            container.Register<IMapFirstFrameTask, MapFirstFrameTask>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
