/*
 * Registers crash-reporting settings and a keyed chain that persists them. A
 * SimpleObjectSerializer feeds a DirectFilePerKeyValueStorage on the "Settings" directory, which
 * backs an ApplicationSetttingsProvider, which StoredCrashReportingSettings receives as its
 * PropertyProvider. Every link shares one key, so each resolves the next without clashing with
 * other registrations of the same interfaces. A root-scope initializer is registered last.
 */
using BB.Features.Composition.Infra;
using BB.Features.Settings;
using BB.Crashes;
using Core.Settings;
using Core.Storage;
using Ioc;
using XLog;

namespace BB.Features.Crashes.Composition
{
    internal sealed class CrashesModule : ICompositionModule
    {
        /// <summary>
        /// Names every link of the storage chain; changing it in only one place breaks the named
        /// resolutions below.
        /// </summary>
        private const string StoredCrashReportingSettingsKey = "StoredCrashReportingSettingsKey";

        #region ICompositionModule

        public void Load(ContainerBuilder container)
        {
            container.Register<ICrashReportingSettings, CrashReportingSettings>();


            container
                .Register<IObjectSerializer, SimpleObjectSerializer>()
                    .Keyed(StoredCrashReportingSettingsKey);

            container
                .Register<IKeyValueStorage, DirectFilePerKeyValueStorage>()
                    .Keyed(StoredCrashReportingSettingsKey)
                .WithResolveNamedParameter(typeof(IDirectory), "Settings")
                .WithResolveNamedParameter(typeof(IObjectSerializer), StoredCrashReportingSettingsKey);

            container
                .Register<PropertyProvider, ApplicationSetttingsProvider>()
                    .Keyed(StoredCrashReportingSettingsKey)
                .WithResolveNamedParameter(typeof(IKeyValueStorage), StoredCrashReportingSettingsKey);


            container
                .Register<IStoredCrashReportingSettings, StoredCrashReportingSettings>()
                .WithResolveNamedParameter(typeof(PropertyProvider), StoredCrashReportingSettingsKey);


            container.Register<IRootScopeInitializer, StoredCrashReportingSettingsInitializer>();
        }

        #endregion
    }
}
