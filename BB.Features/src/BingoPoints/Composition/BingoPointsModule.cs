/*
 * Wires the bingo points feature into the container. IBingoPointsService is a delegate
 * registration that picks the Zuul service or the no-op stub according to
 * IBingoPointsStatusProvider.ServiceAvailable; because it is per Authenticated scope, that choice
 * is made once per scope. The controller, views and popup are externally owned, so the container
 * does not dispose them.
 */
using BB.Features.BingoPoints.BingoPointsService;
using BB.Features.BingoPoints.BingoPointsService.Zuul;
using BB.Features.BingoPoints.Commands;
using BB.Features.BingoPoints.View;
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using BB.Features.Utils;
using Ioc;
using Monosyne;

namespace BB.Features.BingoPoints.Composition
{
    public class BingoPointsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // The countdown is keyed by the module name, and BingoPointsController resolves it by
            // that key below. It is built with the FramePulse-named pulse and shared within the
            // Authenticated scope.
            container.Register<ICountdown, Countdown>()
                .Keyed(nameof(BingoPointsModule))
                .InstancePerMatchingLifetimeScope("Authenticated")
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"));

            container.Register<IOpenBingoPointsCommand, OpenBingoPointsCommand>();
            container.Register<IMapPanelFeatureLauncher, BingoPointsMapPanelFeatureLauncher>();
            container.Register<BingoPointsRewardItemView>();
            container.Register<BingoPointsController>()
                .ExternallyOwned()
                .WithResolveNamedParameter(typeof(ICountdown), nameof(BingoPointsModule));
            container.Register<IBingoPointsView, BingoPointsView>()
                .ExternallyOwned();
            container.Register<IBingoPointsFeatureClosedPopup, BingoPointsFeatureClosedPopup>()
                .ExternallyOwned();

            //Settings
            container.Register<IBingoPointsSettings, BingoPointsSettings>();

            //Api
            container.Register<IBingoPointsStatusProvider, BingoPointsStatusProvider>();
            container.Register<BingoPointsServiceStub>();
            container.Register<ZuulBingoPointsService>();
            // Both implementations are registered as concrete types above so the delegate can
            // resolve either; only the selected one is resolved.
            container.RegisterDelegate<IBingoPointsService>(c =>
            {
                if (c.Resolve<IBingoPointsStatusProvider>()
                    .ServiceAvailable)
                    return c.Resolve<ZuulBingoPointsService>();
                return c.Resolve<BingoPointsServiceStub>();
            })
                .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IBingoPointsApi, ZuulBingoPointsApi>();
            container.Register<IZuulBingoPointsServiceSettings, ZuulBingoPointsServiceSettings>();


            container.Register<IBingoPointsPathResolver, BingoPointsPathResolver>();
            container.Register<IBingoPointsViewsFactory, BingoPointsViewsFactory>();
        }
    }
}
