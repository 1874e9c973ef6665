/*
 * Creates the service for a key. The Try form reports success as a bool instead of returning the
 * service directly.
 */
namespace BB.Features.Payments.Common.GenericFactory
{
    public interface IFactory<in TKey, TService>
        where TService : ISupportable<TKey>
    {
        bool TryCreate(TKey key, out TService service);

        TService Create(TKey key);
    }
}
