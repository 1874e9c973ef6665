/*
 * Reduces a raw pick to what the memory game compares: whether it is a win and, for wins, the
 * first reward's type and model. Fails get no reward model, so Equals and ToString check the fail
 * flag before touching it.
 */
using System;
using System.Linq;
using BB.Slots.Features.PickGames.Common.Models;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Models
{
    internal class MemoryPickItemModel
    {
        public readonly bool IsWin;
        public readonly bool IsFail;

        public readonly PickGameRewardType RewardType;

        public readonly PickRewardModel RewardModel;

        public readonly PickItemModel RawModel;

        public MemoryPickItemModel(PickItemModel model)
        {
            RawModel = model;

            // A pick counts as a win only when it has rewards and its action is Reward; every
            // other pick is a fail.
            IsWin = model.Action == PickAction.Reward && model.Rewards.Count > 0;
            IsFail = !IsWin;

            if (IsWin)
            {
                // Only the first entry of the rewards is used, and any further rewards are
                // ignored.
                var reward = model.Rewards.First();
                RewardType = reward.Key;
                RewardModel = reward.Value;
            }
        }

        /// <summary>
        /// All fails equal each other whatever their raw data. Wins are equal when type, display
        /// amount and id all match, and a win never equals a fail. The other model must not be
        /// null.
        /// </summary>
        public bool Equals(MemoryPickItemModel other)
        {
            if (IsFail && other.IsFail)
            {
                return true;
            }

            return
                IsWin == other.IsWin &&
                RewardType == other.RewardType &&
                RewardModel.DisplayAmount == other.RewardModel.DisplayAmount &&
                RewardModel.Id == other.RewardModel.Id;
        }

        public override string ToString()
        {
            if (IsFail)
            {
                return "Fail";
            }

            return $"{RewardType}, amount = {RewardModel.DisplayAmount}, id = {RewardModel.Id}";
        }
    }
}
