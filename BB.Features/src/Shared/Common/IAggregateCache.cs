/*
 * A cache of aggregate roots keyed by type, with get, set and remove for each type T.
 */
namespace BB.Features.Shared.Common
{
    internal interface IAggregateCache
    {
        T Get<T>() where T : class, IAggregateRoot;
        void Set<T>(T entity) where T : class, IAggregateRoot;
        void Remove<T>();
    }
}
