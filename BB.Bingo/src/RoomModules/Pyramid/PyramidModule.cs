/*
 * Two registration stages for the Pyramid feature. Load registers a module bootstrapper that
 * carries LoadAtBootstrap as its composition module, and registers the info provider, which is
 * also exposed as a module collector. Everything else is registered only when that bootstrapper
 * runs LoadAtBootstrap: the path resolver, the views and components, and the controllers. The
 * device layout, read at that point, decides whether the mobile or the desktop feature bar
 * controller is used. That same type is closed into both the module controller and its factory.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Pyramid;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.Pyramid.FeatureBar;
using BB.Bingo.RoomModules.Pyramid.MiniGame;
using BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using BB.Bingo.RoomModules.Pyramid.RoundSummary;
using BB.Bingo.RoomModules.Pyramid.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Pyramid
{
    /// <summary>
    /// Registers the Pyramid feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class PyramidModule : ICompositionModule
    {
        /// <summary>
        /// Read only in LoadAtBootstrap, to choose between the mobile and desktop controller
        /// registrations.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public PyramidModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is passed as a ModuleSource, so its registrations are deferred until
            // the bootstrapper for IPyramidInfoProvider runs rather than happening here.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPyramidInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // One info provider per "Bingo" lifetime scope, shared by every resolution of
            // IPyramidInfoProvider and IModuleCollector inside that scope.
            builder.Register<IPyramidInfoProvider, PyramidInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // A single resolver instance per "Bingo" scope serves both as the pyramid path
            // resolver and as the mod sound path resolver, so both see the same bundle paths.
            builder.Register<PyramidPathResolver>().As<IPyramidPathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IPyramidViewsFactory, PyramidViewsFactory>();
            builder.Register<IRoundMiniGameFactory, PyramidMiniGameFactory>();
            builder.Register<IPyramidSelectorAnimationStrategy, PyramidSelectorAnimationStrategy>();
            builder.Register<IPyramidSelectorAnimator, PyramidSelectorAnimator>();
            builder.Register<IPyramidButtonWithTimerComponent, PyramidButtonWithTimerComponent>();
            builder.Register<IPyramidCharacterComponent, PyramidCharacterComponent>();
            builder.Register<IPyramidInfoPanelComponent, PyramidInfoPanelComponent>();
            builder.Register<IPyramidJackpotIncrementComponent, PyramidJackpotIncrementComponent>();
            builder.Register<IPyramidJackpotWinComponent, PyramidJackpotWinComponent>();
            // The view registrations are marked ExternallyOwned, unlike the components around
            // them.
            builder.Register<IPyramidMiniGameView, PyramidMiniGameView>().ExternallyOwned();
            builder.Register<IPyramidTileComponent, PyramidTileComponent>();
            builder.Register<IPyramidAnimator, PyramidAnimator>();
            // Registered as its concrete type only, so consumers must depend on PyramidWinState
            // itself.
            builder.Register<PyramidWinState>();
            builder.Register<IPyramidSummaryProgressView, PyramidSummaryProgressView>().ExternallyOwned();
            builder.Register<IPyramidSummaryWinView, PyramidSummaryWinView>().ExternallyOwned();
            builder.Register<IPyramidFeatureBarView, PyramidFeatureBarView>().ExternallyOwned();

            // Mobile and desktop layouts each get their own controllers and views.
            if (_deviceInfo.IsMobileLayout())
            {
                // The factory's controller type must be the same PyramidModuleController closed
                // over the mobile bar that is registered just below; changing one without the
                // other leaves the factory asking for an unregistered type.
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<PyramidModuleController<PyramidFeatureBarControllerMobile>, IPyramidInfoProvider>>();
                builder.RegisterController<PyramidModuleController<PyramidFeatureBarControllerMobile>>();
                // The layout view is resolved by the name "BingoRoomLayout", not by type alone.
                builder.RegisterController<PyramidFeatureBarControllerMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            }
            else
            {
                // Desktop counterpart of the mobile branch; the same pairing of factory type and
                // registered controller applies.
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<PyramidModuleController<PyramidFeatureBarControllerNotMobile>, IPyramidInfoProvider>>();
                builder.RegisterController<PyramidModuleController<PyramidFeatureBarControllerNotMobile>>();
                builder.RegisterController<PyramidFeatureBarControllerNotMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            }
        }
    }
}
