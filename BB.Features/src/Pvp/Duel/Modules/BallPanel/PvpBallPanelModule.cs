/*
 * Registers the ball panel's services with the container. LoadInternal adds the keyed controller
 * factory and the ball caller. LoadAtBootstrapInternal adds the view holder, the config processor,
 * the controller, the views factory and both view types.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.BallPanel.Controllers;
using BB.Features.Pvp.Duel.Modules.BallPanel.Views;
using Ioc;

namespace BB.Features.Pvp.Duel.Modules.BallPanel {
    internal class PvpBallPanelModule : PvpModuleBase<PvpBallPanelModuleController, PvpBallPanelModuleCollector,IPvpBallPanelModuleInfoProvider> {
        public override string ModuleId { get; } = "PvpBallPanelModule";

        protected override void LoadInternal(ContainerBuilder builder) {
            builder.Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpBallPanelModuleController>>()
                .Keyed(ModuleId);
            
            // One registration serves both interfaces, so code asking for either IPvpBallCaller or
            // IPvpBallsQueueStatusProvider gets the same scoped instance.
            builder.Register<PvpBallCaller>()
                .As<IPvpBallCaller>()
                .As<IPvpBallsQueueStatusProvider>()
                .InstancePerLifetimeScope();
        }

        protected override void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider) {
            builder.Register<IPvpDuelViewHolder<IPvpBallPanelView>,
                PvpDuelViewHolder<IPvpBallPanelView>>().InstancePerLifetimeScope();
            builder.Register<IPvpModuleConfigProcessor, PvpBallPanelModuleConfigProcessor>();
            builder.RegisterController<PvpBallPanelController>();
            builder.Register<IPvpBallPanelViewsFactory, PvpBallPanelViewsFactory>();
            // Both view types are registered ExternallyOwned, unlike the lifetime-scoped view
            // holder that the panel view registers itself with.
            builder.Register<IPvpBallPanelView, PvpBallPanelView>().ExternallyOwned();
            builder.Register<IPvpBallView, PvpBallView>().ExternallyOwned();
        }
    }
}
