/*
 * Credit changes: regular credits are given or taken as long amounts, while daily credits are
 * given as a whole RewardModel and have a producer whose Changed event carries a long.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.User.Inventory.Credits
{
    public interface ICreditsEventDispatcher
    {
        void Give(long amount);

        void Take(long amount);
    }

    public interface IDailyCreditsEventDispatcher
    {
        void Give(RewardModel reward);
    }

    public interface IDailyCreditsEventProducer
    {
        #region Public Events

        event System.Action<long> Changed;

        #endregion
    }
}
