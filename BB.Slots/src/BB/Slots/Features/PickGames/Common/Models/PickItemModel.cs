using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Slots.Features.PickGames.Common.Models
{
    internal class PickItemModel
    {
        public int PickId;              // Id defines the user pick.
        public int RoundIndex;          // Round this result belongs to.
        public bool IsPlayable;         // Is item has action type.
        public bool IsUncovered;
        public bool IsLast;
        public PickAction Action;       // Action of the pick.
        /// <summary>
        /// Applied before the pick action, while AfterPickDelta is applied after it; either may be
        /// null.
        /// </summary>
        public GameStateDelta OnPickDelta;      // Rewards and game state updates before pick action is applied.
        public GameStateDelta AfterPickDelta;    // Rewards and game state updates after pick action applied.
        public Dictionary<PickGameRewardType, PickRewardModel> Rewards;   // Pick rewards.

        public Dictionary<string, object> ExtraValues; // Other reward values that aren't standard.
    }

    static class PickItemModelExtension
    {
        /// <summary>
        /// Returns first reward id, that can be used to show some data in pick game ui.
        /// It can be multiplier, coins amount or simple reward wheel index.
        /// Use this for fast demonstration for different tournaments' pages.
        /// </summary>
        internal static int GetFirstRewardId(this PickItemModel pickItemModel)
        {
            if (!pickItemModel.Rewards.IsNullOrEmpty())
            {
                return (int)pickItemModel.Rewards.First().Key;
            }

            return 0;
        }
    }
}
