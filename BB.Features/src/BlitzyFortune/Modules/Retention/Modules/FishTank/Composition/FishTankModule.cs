/*
 * Registers the fish tank's resolver, converter, controller, view factory and views in the
 * container, then loads each nested fish tank submodule into the same builder.
 */
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.Composition.Infra;
using BB.Features.Utils;
using BB.Utils;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Composition
{
    internal class FishTankModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // One registration serves both interfaces, so the same resolver type answers for fish
            // tank paths and the bundle id.
            container.Register<FishTankPathResolver>()
                .As<IFishTankPathResolver>()
                .As<IBlitzyFortuneBundleIdProvider>();
            container.Register<IFishTankConverter, FishTankConverter>();
            container.RegisterController<FishTankController>();
            container.Register<IFishTankViewFactory, FishTankViewFactory>();
            // The views are marked ExternallyOwned, so the container does not dispose them;
            // FishTankController disposes the tank view itself.
            container.Register<IFishTankView, FishTankView>()
                .ExternallyOwned();
            container.Register<IMainFishView, MainFishView>()
                .ExternallyOwned();
            container.Register<IOrdinaryFishView, OrdinaryFishView>()
                .ExternallyOwned();

            // Submodules register into the same builder, so their types can depend on the
            // registrations above.
            new FishTankModules()
                .Modules
                .ForEach(m => m.Load(container));
        }
    }
}
