/*
 * Registers the history rack module in the container in two stages. Load registers the shared
 * services and a bootstrapper that receives LoadAtBootstrap as its composition module.
 * LoadAtBootstrap then registers the animator and, outside the mobile layout, the controller
 * factory, the controllers and the balls rack view.
 */
using Ioc;
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.HistoryRack.Common;
using BB.Bingo.RoomModules.HistoryRack.Common.Communication.Api;
using BB.Bingo.RoomModules.HistoryRack.Common.Communication.Services;
using BB.Bingo.RoomModules.HistoryRack.Balls;
using BB.Device;
using BB.Features.Composition.Infra;

namespace BB.Bingo.RoomModules.HistoryRack
{
    internal class HistoryRackModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public HistoryRackModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IHistoryRackInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // One provider instance per Bingo lifetime scope serves both interfaces. The InfoModel
            // stored while it acts as a collector is therefore the one seen through
            // IHistoryRackInfoProvider in that scope.
            builder.Register<HistoryRackInfoProvider>()
                .As<IHistoryRackInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IHistoryRackDataConverter, HistoryRackDataConverter>();
            builder.Register<IHistoryRackApi, HistoryRackApi>();
            builder.Register<IHistoryRackCommunicationService, HistoryRackCommunicationService>();
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The animator is registered on every layout, and its layout view is resolved by the
            // name BingoRoomLayout.
            builder.Register<IHistoryRackAnimator, HistoryRackAnimator>()
                   .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // On the mobile layout the method stops here, so there this module registers no
            // controller factory, no controllers and no balls rack view.
            if (_deviceInfo.IsMobileLayout())
            {
                return;
            }

            builder.Register<IModuleControllerFactory, ModuleControllerFactory<HistoryRackModuleController, IHistoryRackInfoProvider>>();
            
            builder.RegisterController<HistoryRackModuleController>();
            builder.RegisterContentView<IBallsRackView, BallsRackView>();
            builder.RegisterController<BallsRackController>()
                   .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
        }     
    }
}
