/*
 * Contract for a disposable container that resolves by type or by type and key, counts
 * registrations, and opens named child scopes, optionally configured through a builder callback.
 */
using System;

namespace Ioc
{
    public interface IContainer :IDisposable
    {
        string Tag { get; }

        ContainerBuilder CreateBuilder();

        IContainer OpenScope(string name);

        IContainer OpenScope(string name, Action<ContainerBuilder> configurationAction);

        int RegistrationsCount();

        object Resolve(Type type);

        object ResolveKeyed(Type type, object key);

        object TryResolve(Type type);

        object TryResolveKeyed(Type type, object key);
    }
}
