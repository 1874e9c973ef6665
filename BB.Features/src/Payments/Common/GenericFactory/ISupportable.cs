/*
 * Gives a service the key it supports, which is the constraint IFactory places on the services it
 * creates.
 */
namespace BB.Features.Payments.Common.GenericFactory
{
    public interface ISupportable<out TKey>
    {
        TKey SupportedKey { get; }
    }
}
