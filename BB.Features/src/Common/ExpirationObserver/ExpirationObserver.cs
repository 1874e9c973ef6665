/*
 * Expirable items carry an ExpirationTime. The observer takes items through Add, raises Expired
 * with an item and is disposable.
 */
using System;
using BB.Utils;

namespace BB.Features.Common.ExpirationObserver
{
    public interface IExpirable
    {
        DateTime ExpirationTime { get; }
    }

    public interface IExpirationObserver<T> : IDisposable where T : IExpirable
    {
        void Add(T item);
        event Action<T> Expired;
    }
}
