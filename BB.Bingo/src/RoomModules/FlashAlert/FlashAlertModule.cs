/*
 * Registers the flash alert feature in two stages: Load registers a module bootstrapper typed on
 * IFlashAlertInfoProvider and the info provider itself, while the controller registrations are
 * kept in LoadAtBootstrap and handed to the bootstrapper wrapped in a ModuleSource.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.FlashAlert.Bingo;
using BB.Bingo.RoomModules.FlashAlert.Common;
using BB.Bingo.RoomModules.FlashAlert.Daub;
using BB.Features.Boosts;
using BB.Features.CityEvents;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.FlashAlert
{
    internal class FlashAlertModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IFlashAlertInfoProvider>>()
                .WithParameter(new TypedParameter(
                    typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));
            
            // One registration serves both IFlashAlertInfoProvider and IModuleCollector;
            // nameof(Bingo) evaluates to the string "Bingo", the tag of the lifetime scope the
            // instance is shared in.
            builder.Register<IFlashAlertInfoProvider, FlashAlertInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope(nameof(Bingo));
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<FlashAlertModuleController, IFlashAlertInfoProvider>>();
            builder.RegisterController<FlashAlertModuleController>();
            builder.RegisterController<FlashAlertBingoController>();
            builder.RegisterController<FlashAlertDaubController>();
        }
    }
}
