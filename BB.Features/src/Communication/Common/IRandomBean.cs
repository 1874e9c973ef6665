/*
 * Exposes two read-only unsigned ints, Seed and Rand.
 */
namespace BB.Features.Communication.Common
{
    public interface IRandomBean
    {
        uint Seed { get; }
        uint Rand { get; }
    }
}
