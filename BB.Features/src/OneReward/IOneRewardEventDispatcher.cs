/*
 * Declares one operation that adds a number of status points.
 */
namespace BB.Features.OneReward
{
    public interface IOneRewardEventDispatcher
    {
        void AddStatusPoints(long amount);
    }
}
