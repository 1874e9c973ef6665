/*
 * Registers the analytics services for the authenticated part of the app. Each registration is
 * scoped to the lifetime scope tagged "Authenticated". Campaign metrics gets a Firebase client
 * that has already been configured. A dynamic config flag chooses between the real and stub bingo
 * campaign metrics.
 */
using Ioc;
using BB.Features.Analytics.Campaign;
using BB.Features.Analytics.Firebase;
using BB.Features.Composition.Infra;
using BB.Features.Analytics.GameInstrumentation;
using CampaignMetrics;
using CampaignMetrics.Providers;
using DynamicConfig;
using EventStream;
using Telrania.Firebase.Analytics;

namespace BB.Features.Analytics.Composition
{
    public class AnalyticsAuthModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.Register<IGameInstrumentationFacade, GameInstrumentationFacade>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IFirebaseAnalyticsClientConfigurator, FirebaseAnalyticsClientConfigurator>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IAuthScopeInitializer, CampaignMetricsLogger>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IDeviceInfoProvider, DeviceInfoProvider>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IGameInfoProvider, GameInfoProvider>().InstancePerMatchingLifetimeScope("Authenticated");
            // The IFirebaseAnalyticsClient constructor argument comes from resolving the
            // configurator and calling Configure. This way CampaignMetrics receives a client with
            // collection enabled and the user id set.
            builder.Register<ICampaignMetrics, CampaignMetrics.CampaignMetrics>()
                .WithParameter(new Ioc.CustomParameter(
                    typeof(IFirebaseAnalyticsClient),
                    container => container.Resolve<IFirebaseAnalyticsClientConfigurator>().Configure()
                )).InstancePerMatchingLifetimeScope("Authenticated");
            // The bool read from dynamic config key "campaign_metrics:enabled" selects between
            // BingoCampaignMetrics and BingoCampaignMetricsStub when the service is resolved.
            builder.RegisterBasedOnCondition<IBingoCampaignMetrics, BingoCampaignMetrics, BingoCampaignMetricsStub>(
                c => c.Resolve<IDynamicConfig>().Get<bool>("campaign_metrics:enabled")).InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
