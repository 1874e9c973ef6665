/*
 * Holds the wheel data for a jackpot-wheel win: the jackpot amount, the stop position, an optional
 * bigger-prize mode id, and the wedges. Each wedge carries its position, a jackpot flag and a
 * reward.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.BigWin.Common.Models
{
    internal class JackpotWheelModel
    {
        public readonly int JackpotAmount;
        public readonly int StopPosition;
        /// <summary>
        /// Nullable, so a null value means no bigger-prize mode id was given.
        /// </summary>
        public readonly int? BiggerPrizeModeId;
        
        /// <summary>
        /// List order does not matter to BigWinViewsFactory, which places each wedge by its
        /// Position.
        /// </summary>
        public readonly IReadOnlyList<WheelWedgeModel> Wedges;
        
        public JackpotWheelModel(int jackpotAmount, int stopPosition, int? biggerPrizeModeId, IReadOnlyList<WheelWedgeModel> wedges)
        {
            JackpotAmount = jackpotAmount;
            StopPosition = stopPosition;
            BiggerPrizeModeId = biggerPrizeModeId;
            Wedges = wedges;
        }
    }
    
    public class WheelWedgeModel
    {
        /// <summary>
        /// Used by BigWinViewsFactory as an index into the wheel view's wedges.
        /// </summary>
        public readonly int Position;
        public readonly bool IsJackpot;
        /// <summary>
        /// Used for the amount and icon only when IsJackpot is false.
        /// </summary>
        public readonly RewardModel Reward;

        public WheelWedgeModel(int position, bool isJackpot, RewardModel reward)
        {
            Position = position;
            IsJackpot = isJackpot;
            Reward = reward;
        }
    }
}
