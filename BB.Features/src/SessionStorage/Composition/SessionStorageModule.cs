/*
 * Registers encrypted session storage for one session type as a single shared instance. The module
 * name is passed as the storage's string argument, where it becomes the prefix of every storage
 * path.
 */
using BB.Features.Composition.Infra;
using Browser.Ng;
using Core.Settings;
using Ioc;

namespace BB.Features.SessionStorage.Composition
{
    public sealed class SessionStorageModule<TSession> : ICompositionModule
        where TSession : class, ISession
    {
        private readonly string _name;

        public SessionStorageModule(string name)
        {
            _name = name;
        }

        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISessionStorage<TSession>,
                    EncryptedSessionStorage<TSession>>()
                .WithParameter(new TypedParameter(typeof(string), _name))
                .SingleInstance();
        }
    }
}
