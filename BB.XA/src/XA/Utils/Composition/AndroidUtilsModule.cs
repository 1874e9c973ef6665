/*
 * Registers Android implementations of the sub-OS name provider, secure storage and Firebase
 * Analytics client in the container. It also adds a root scope initializer for secure settings
 * migration. The initializer is built by a delegate, so its dependencies are resolved only when
 * the container creates it.
 */
using BB.Features.Composition.Infra;
using BB.Features.Storage;
using BB.Features.Utils;
using Core.Settings;
using Ioc;
using Telrania.Firebase.Analytics;
using Telrania.Firebase.Analytics.Android;
using SecureStorage;
using SecureStorage.Android;

namespace BB.XA.Utils.Composition
{
    internal sealed class AndroidUtilsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISubOsNameProvider, AndroidSubOsNameProvider>();
            builder.Register<ISecureStorage, SharedPreferencesSecureStorage>();
            builder.RegisterDelegate<IRootScopeInitializer>(CreateMigrationInitializer);
            builder.Register<IFirebaseAnalyticsClient, FirebaseAnalyticsClient>();
        }

        private static SecureStorageMigrationInitializer CreateMigrationInitializer(IContainer container)
        {
            // The keyed "SecureSettings" store backs both the old DefaultSecureStorage wrapper and
            // the migration. The new storage is the SharedPreferencesSecureStorage registered in
            // Load.
            IKeyValueStorage secureSettingsStorage = container.ResolveKeyed<IKeyValueStorage>("SecureSettings");
            var oldSecureStorage = new DefaultSecureStorage(secureSettingsStorage);
            ISecureStorage newSecureStorage = container.Resolve<ISecureStorage>();
            return new SecureStorageMigrationInitializer(secureSettingsStorage, oldSecureStorage, newSecureStorage);
        }
    }
}
