/*
 * Registers the wheel-of-offers room module's services in the IoC container. These are the module
 * controller factory, which pairs the module controller with its info provider, plus the info
 * provider itself, the progress facade, the round-summary progress meter view and animator, the
 * summary view component factory and the lifecycle unit.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.WheelOfOffers.Common;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.WheelOfOffers
{
    internal class WheelOfOffersModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IModuleControllerFactory, ModuleControllerFactory<WheelOfOffersModuleController, WheelOfOffersInfoProvider>>();
            container.RegisterController<WheelOfOffersModuleController>();
            
            // The same info provider instance is exposed both as itself and as IModuleCollector,
            // and it is shared within the lifetime scope tagged "Bingo".
            container.Register<WheelOfOffersInfoProvider>().AsSelf().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            
            container.Register<WheelOfOffersProgressFacade>();

            container.RegisterContentView<IWheelProgressRoundSummaryComponent, ProgressMeterView>();
            container.Register<IWheelOfOffersProgressAnimator, WheelOfOffersProgressAnimator>();
            container.Register<IRoundSummaryViewComponentFactory, WheelProgressRoundSummaryViewComponentFactory>();

            // The IBingoRoomLayoutView constructor parameter is resolved by the name
            // "BingoRoomLayout" rather than by type alone.
            container.Register<IWheelOfOffersLifecycleUnit, WheelOfOffersLifecycleUnit>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
        }
    }
}
