/*
 * Describes one board tile: its action type, index, parameter and optional previous parameter, all
 * fixed at construction. It also holds a reward that can be replaced later.
 */
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models
{
    public class DiceTileModel
    {
        public readonly DiceActionType ActionType;
        public readonly int TileIndex;
        public readonly int ParamValue;
        public readonly int? OldParamValue;
        public RewardModel Reward { get; set; }
        /// <summary>
        /// True whenever a reward is set, so setting Reward to null makes the tile count as having
        /// no reward.
        /// </summary>
        public bool ContainsReward => Reward != null;
        public DiceTileModel(DiceActionType actionType, int tileIndex, int paramValue, int? oldParamValue, RewardModel reward)
        {
            ActionType = actionType;
            TileIndex = tileIndex;
            ParamValue = paramValue;
            OldParamValue = oldParamValue;
            Reward = reward;
        }
    }
}
