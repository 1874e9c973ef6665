/*
 * Holds one pick-game reward: its id, type, display amount, multiplier and underlying reward
 * model.
 */
using BB.Features.Models.Rewards;

namespace BB.Slots.Features.PickGames.Common.Models
{
    /// <summary>
    /// A model for reward.
    /// </summary>
    internal class PickRewardModel
    {
        public int Id;
        public PickGameRewardType Type;
        public int DisplayAmount;
        public int Multiplier;

        public RewardModel RawModel;

        public PickRewardModel Clone()
        {
            // MemberwiseClone is shallow, so the copy shares the same RawModel instance.
            return (PickRewardModel)this.MemberwiseClone();
        }
    }
}
