using System;

namespace Ioc
{
    public static class ContainerExtensions
    {
        /// <summary>
        /// The cast throws if the container returns an object of an incompatible type.
        /// </summary>
        public static TService Resolve<TService>(this IContainer container)
        {
            return (TService) container.Resolve(typeof(TService));
        }

        public static TService ResolveKeyed<TService>(this IContainer container, object key)
        {
            return (TService) container.ResolveKeyed(typeof(TService), key);
        }

        /// <summary>
        /// For a reference type a null result casts to null; for a value type the unboxing cast of
        /// null throws.
        /// </summary>
        public static TService TryResolve<TService>(this IContainer container)
        {
            return (TService) container.TryResolve(typeof(TService));
        }

        public static TService TryResolveKeyed<TService>(this IContainer container, object key)
        {
            return (TService) container.TryResolveKeyed(typeof(TService), key);
        }

        /// <summary>
        /// Opens a child container without a name of its own; it gets a unique one, so no
        /// named-scope registration matches it.
        /// </summary>
        public static IContainer OpenScope(this IContainer container, Action<ContainerBuilder> configurationAction)
        {
            return container.OpenScope(Guid.NewGuid().ToString("N"), configurationAction);
        }
    }
}
