/*
 * Creates a reels engine from its parameter object.
 */
namespace BB.Slots.Common.Reels
{
    public interface IReelsEngineFactory
    {
        ReelsEngine Create(ReelsEngineParams parameters);
    }
}
