/*
 * Registers the matching module in the container: at load, a controller factory keyed by ModuleId;
 * at bootstrap, the controller, the views factory and both view types.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Matching.Controllers;
using BB.Features.Pvp.Duel.Modules.Matching.Factories;
using BB.Features.Pvp.Duel.Modules.Matching.Views;
using Ioc;

namespace BB.Features.Pvp.Duel.Modules.Matching
{
    internal class PvpMatchingModule
        : PvpModuleBase<PvpMatchingModuleController, PvpMatchingModuleCollector, IPvpMatchingModuleInfoProvider>
    {
        /// <summary>
        /// Must equal the id PvpMatchingModuleCollector puts in PvpModuleInfo, since both name the
        /// same module.
        /// </summary>
        public override string ModuleId => "PvpMatchingModule";

        protected override void LoadInternal(ContainerBuilder builder)
        {
            builder.Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpMatchingModuleController>>()
                .Keyed(ModuleId);
        }

        protected override void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            builder.RegisterController<PvpMatchingController>();
            
            builder.Register<IPvpMatchingViewsFactory, PvpMatchingViewsFactory>();

            // ExternallyOwned leaves disposing the resolved views to their owner instead of the
            // container.
            builder.Register<IPvpMatchingView, PvpMatchingView>().ExternallyOwned();
            builder.Register<IPvpMultiplierView, PvpMultiplierView>().ExternallyOwned();
        }
    }
}
