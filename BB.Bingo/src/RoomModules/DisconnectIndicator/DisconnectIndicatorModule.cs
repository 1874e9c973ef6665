/*
 * Wires the disconnect indicator into the container. This covers its content view, the controller
 * factory for its module controller, and the info provider that collects its on/off flag.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DisconnectIndicator.Common;
using BB.Bingo.RoomModules.DisconnectIndicator.Indicator.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DisconnectIndicator
{
    public class DisconnectIndicatorModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterContentView<IDisconnectIndicatorView, DisconnectIndicatorView>();
            
            builder.Register<IModuleControllerFactory,
                    ModuleControllerFactory<DisconnectIndicatorModuleController, DisconnectIndicatorInfoProvider>>();

            builder.RegisterController<DisconnectIndicatorModuleController>()
                .WithResolveNamedParameter<IBingoRoomLayoutView>("BingoRoomLayout");

            // Registered AsSelf as well as collector because the controller factory above is
            // parameterised on the concrete provider type, not on an interface.
            builder.Register<DisconnectIndicatorInfoProvider>()
                .As<IModuleCollector>().AsSelf()
                .InstancePerMatchingLifetimeScope("Bingo");
        }
    }
}
