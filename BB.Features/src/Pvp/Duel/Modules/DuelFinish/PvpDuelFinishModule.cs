/*
 * Wires the duel finish module into the container. The module controller factory is registered
 * keyed by ModuleId. The views factory, the show-popup command and the popup view are registered
 * at bootstrap.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Controllers;
using BB.Features.Pvp.Core;
using Ioc;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Commands;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Factories;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Views;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish
{
    internal class PvpDuelFinishModule : PvpModuleBase<PvpDuelFinishModuleController, PvpDuelFinishModuleCollector, IPvpDuelFinishModuleInfoProvider>
    {
        /// <summary>
        /// Matches the id that PvpDuelFinishModuleCollector passes to PvpModuleInfo.
        /// </summary>
        public override string ModuleId => "PvpDuelFinishModule";

        protected override void LoadInternal(ContainerBuilder builder)
        {
            // Keyed by ModuleId, so resolving this controller factory takes the module's id as the
            // key.
            builder
                .Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpDuelFinishModuleController>>()
                .Keyed(ModuleId);
        }

        protected override void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            builder
                .Register<IPvpDuelFinishViewsFactory, PvpDuelFinishViewsFactory>();

            builder
                .Register<IPvpShowDuelFinishPopupCommand, PvpShowDuelFinishPopupCommand>();
            
            builder.Register<IPvpDuelFinishPopupView, PvpDuelFinishPopupView>().ExternallyOwned();
        }
    }
}
