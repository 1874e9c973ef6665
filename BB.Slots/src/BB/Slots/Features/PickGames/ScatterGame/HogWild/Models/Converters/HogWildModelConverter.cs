/*
 * Converts a raw scatter frame into a pick-game model by reusing the common scatter converter,
 * changing only how a round result is decided. The public converter creates a new internal
 * converter on each call, so no state carries over between conversions.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.HogWild.Models.Converters
{
    internal class HogWildModelConverter : IPickGameModelConverter<ScatterGameFrameModel>
    {
        public PickGameModel Convert(ScatterGameFrameModel rawModel, bool isRestored)
        {
            return new HogWildModelInternalConverter(rawModel, isRestored).Convert();
        }
    }
    
    internal class HogWildModelInternalConverter : Common.Models.Converters.ScatterToPickGameInternalConverter
    {
        public HogWildModelInternalConverter(ScatterGameFrameModel rawModel, bool isRestored)
            : base(rawModel, isRestored)
        {
        }

        protected override RoundResult GetRoundResult(
            IReadOnlyList<PickItemModel> previousPicks,
            PickItemModel pick,
            IReadOnlyList<PickItemModel> nextPicks)
        {
            // If every pick after this one is a reward, the round is a Win and the base rule is
            // skipped. All returns true for an empty list, so a pick with nothing after it is also
            // a Win.
            if (nextPicks.All(p => p.Action == PickAction.Reward))
            {
                return RoundResult.Win;
            }
            return base.GetRoundResult(previousPicks, pick, nextPicks);
        }
    }
}
