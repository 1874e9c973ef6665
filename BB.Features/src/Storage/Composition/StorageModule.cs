/*
 * Registers the storage services with the container. It wires the encrypted settings chain: the
 * "Secure" subdirectory of the keyed "Settings" directory, a file-per-key store keyed
 * SecureSettings, DefaultSecureStorage on top of it, then encrypted string storage and a single
 * SettingsStorage.
 */
using BB.Features.Composition.Infra;
using Core.Settings;
using Core.Storage;
using BB.SettingsStorage;
using BB.Storage;
using Ioc;
using SecureStorage;

namespace BB.Features.Storage.Composition
{
    public class StorageModule : ICompositionModule
    {
        public const string SecureSettingsKey = "SecureSettings";

        public void Load(Ioc.ContainerBuilder builder)
        {
            // Each lifetime scope tagged "Authenticated" gets its own UserStorage. A new scope
            // starts with an empty store.
            builder.Register<IUserStorage, UserStorage>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IEncryptedStringStorage, EncryptedStringStorage>();
            builder.RegisterDelegate<IDirectory>(c => c.ResolveKeyed<IDirectory>("Settings").Subdirectory("Secure"))
                .Keyed(SecureSettingsKey);
            // The store resolves the keyed "Secure" directory. It is registered under the same
            // key, and DefaultSecureStorage resolves it by that key.
            builder.Register<IKeyValueStorage, FilePerKeyValueStorage>()
                .WithParameter(new ResolvedParameter(typeof(IDirectory), SecureSettingsKey)).Keyed(SecureSettingsKey);
            builder.Register<ISecureStorage, DefaultSecureStorage>()
                .WithResolveNamedParameter(typeof(IKeyValueStorage), SecureSettingsKey);
            builder.Register<ISettingsStorage, SettingsStorage>().SingleInstance();
        }
    }
}
