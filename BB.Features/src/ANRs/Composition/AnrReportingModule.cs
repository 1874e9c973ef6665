/*
 * Registers the ANR reporting settings, a stored copy of them, the shared event aggregator, and
 * the post-map-load command with its controller. The stored settings sit on a keyed chain: a
 * serializer, then a key-value storage in the directory named "Settings", then a property provider
 * on that storage.
 */
using BB.Features.ANRs.Settings;
using BB.Features.Composition.Infra;
using BB.Features.Map;
using BB.Features.Settings;
using Core.Settings;
using Core.Storage;
using Ioc;

namespace BB.Features.ANRs.Composition
{
    internal class AnrReportingModule : ICompositionModule
    {
        /// <summary>
        /// Every keyed registration and named parameter in the chain uses this one value, so each
        /// link resolves the instance registered just above it.
        /// </summary>
        private const string StoredAnrReportingSettingsKey = "StoredAnrReportingSettingsKey";
        
        public void Load(ContainerBuilder container)
        {
            container.Register<IAnrReportingSettings, AnrReportingSettings>();
            container.Register<IObjectSerializer, SimpleObjectSerializer>().Keyed(StoredAnrReportingSettingsKey);
            
            container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
                .Keyed(StoredAnrReportingSettingsKey)
                .WithResolveNamedParameter(typeof(IDirectory), "Settings")
                .WithResolveNamedParameter(typeof(IObjectSerializer), StoredAnrReportingSettingsKey);
            
            container.Register<PropertyProvider, ApplicationSetttingsProvider>().Keyed(StoredAnrReportingSettingsKey)
                .WithResolveNamedParameter(typeof(IKeyValueStorage), StoredAnrReportingSettingsKey);
            
            container.Register<IStoredAnrReportingSettings, StoredAnrReportingSettings>()
                .WithResolveNamedParameter(typeof(PropertyProvider), StoredAnrReportingSettingsKey);

            // The initializer copies the dynamic-config values into the stored settings when the
            // root scope is set up.
            container.Register<IRootScopeInitializer, StoredAnrReportingSettingsInitializer>();
            
            // Registering the static instance makes injected users and static users see the same
            // event source.
            container.RegisterInstance(AnrReportingEventAggregator.SharedInstance);
            
            container.Register<IPostMapLoadCommand, AnrReportingLogsSender>();
            container.RegisterController<AnrLogsReportingController>();
        }
    }
}
