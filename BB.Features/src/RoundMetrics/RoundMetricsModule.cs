/*
 * Registers the round metrics types. The repository is a single instance so the code that records
 * summary times and the controller share the same state. The communication service and a decorated
 * IMessagingService, resolved from its keyed registration, live per lifetime scope; the settings
 * and converter use the default registration.
 */
using BB.Features.Composition.Infra;
using BB.Features.RoundMetrics.Common;
using BB.Features.RoundMetrics.Infrastructure;
using Ioc;
using BB.Features.RoundMetrics.Communication;
using BB.Messaging;

namespace BB.Features.RoundMetrics
{
    public class RoundMetricsModule: ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<RoundMetricsController>();
            builder.Register<IRoundMetricsRepository, RoundMetricsRepository>().SingleInstance();
            builder.Register<IRoundMetricsFeatureSettings, RoundMetricsFeatureSettings>();
            builder.Register<IRoundMetricsDataConverter, RoundMetricsDataConverter>();;
            builder.Register<IRoundMetricsCommunicationService, RoundMetricsCommunicationService>().InstancePerLifetimeScope();
            builder.RegisterForDecorating<IMessagingService>(c => c.ResolveKeyed<IMessagingService>("IMessagingService")).InstancePerLifetimeScope();
        }
    }
}
