/*
 * Converts scatter frame data into a pick-game model the same way as the shared scatter converter,
 * except that any pick whose action is Reward ends its round as a loss.
 */
using System;
using System.Collections.Generic;

using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.Shogun.Models.Converters
{
    internal class ShogunInternalConverter : ScatterToPickGameInternalConverter
    {
        public ShogunInternalConverter(ScatterGameFrameModel rawModel, bool isRestored) : base(rawModel, isRestored)
        {
        }
        
        protected override RoundResult GetRoundResult(IReadOnlyList<PickItemModel> previousPicks, PickItemModel pick, IReadOnlyList<PickItemModel> nextPicks)
        {
            if (pick.Action == PickAction.Reward)
            {
                return RoundResult.Lose;
            }
            // Every other action keeps the base converter's decision.
            return base.GetRoundResult(previousPicks, pick, nextPicks);
        }
    }
}
