/*
 * Registers the power-up feature with the dependency container. This covers the module controller
 * and its factory, the round and cell-mod controllers, views, data converter, analytics and path
 * resolver.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PowerUps.CellModPowerUps;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomBasis.PowerUps.Common.Views;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Features.Composition.Infra;
using Ioc;
using BB.Bingo.RoomBasis.PowerUps.Common.Communication.Analytics;
using BB.Bingo.Room.Common.Layout;

namespace BB.Bingo.RoomBasis.PowerUps
{
    internal class PowerUpsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<PowerModuleController, IPowerUpsInfoProvider>>();
            builder.RegisterController<PowerModuleController>();

            // One info provider per "Bingo" lifetime scope serves both as the power-ups info
            // source and as a module collector, so both roles see the same instance.
            builder.Register<PowerUpsInfoProvider>()
                .As<IPowerUpsInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder.Register<IPowerUpsDataConverter, PowerUpsDataConverter>();
            // The round controller's IBingoRoomLayoutView parameter is resolved from the
            // registration named "BingoRoomLayout".
            builder.RegisterController<PowerUpRoundController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            
            builder.RegisterController<CellModPowerUpController>();

            builder.Register<IPowerUpControllerFactory, CellModPowerUpControllerFactory>();

            // These are externally owned, so the container leaves disposal of these instances to
            // the code that resolves them.
            builder.Register<IPowerUpCharger, PowerUpCharger>()
                .ExternallyOwned();
            builder.Register<IPowerUpIconSimpleView, PowerUpIconSimpleView>()
                .ExternallyOwned();
            // Like the info provider, this is shared per "Bingo" scope; PowerModuleController's
            // constructor reads the optional bundle ids from it.
            builder.Register<BingoPowerUpsPathResolver>()
                .As<IBingoPowerUpsPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IPowerUpBadgeView, PowerUpBadgeView>()
                .ExternallyOwned();

            builder.Register<IBingoPowerUpsViewsFactory, BingoPowerUpsViewsFactory>();
            builder.Register<IPowerUpsAnalytics, PowerUpsAnalytics>();
        }
    }
}
