/*
 * Wires session storage with a move from plain to encrypted storage. A keyed plain storage and a
 * single encrypted storage both take the module's name, and a migrator copies sessions from one to
 * the other.
 */
using BB.Features.Composition.Infra;
using BB.Features.Storage.Migration;
using Browser.Ng;
using Ioc;

namespace BB.Features.SessionStorage.Composition
{
    public sealed class SessionStorageModule<TSession, TNonEncryptedSessionStorage> : ICompositionModule
        where TSession : class, ISession
        where TNonEncryptedSessionStorage : ISessionStorage<TSession>
    {
        /// <summary>
        /// Key that keeps the plain storage apart from the default registration, so the migrator
        /// can ask for it by key.
        /// </summary>
        private const string NonEncryptedKey = "NonEncryptedSessionStorage";

        private readonly string _name;

        public SessionStorageModule(string name)
        {
            _name = name;
        }

        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISessionStorage<TSession>, TNonEncryptedSessionStorage>().WithParameter(new TypedParameter(typeof(string), _name)).Keyed(NonEncryptedKey);
            // Registered without a key, so a plain resolve of the interface returns this encrypted
            // storage as a single instance.
            builder.Register<ISessionStorage<TSession>, EncryptedSessionStorage<TSession>>().WithParameter(new TypedParameter(typeof(string), _name)).SingleInstance();
            // The source directory is the game directory's subdirectory named after the module.
            builder.RegisterDelegate<IStorageMigrator>(c => new SessionStorageMigrator<TSession>(c.Resolve<BB.Assets.Directories>().Game.Subdirectory(_name),
                                                                                                 c.ResolveKeyed<ISessionStorage<TSession>>(NonEncryptedKey),
                                                                                                 c.Resolve<ISessionStorage<TSession>>()));
        }
    }
}
