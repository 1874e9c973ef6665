/*
 * Converts a scatter frame into a pick game model under penguin cocktail rules. A MultiCoins,
 * MultiJackpot or Reward pick wins the round when exactly two earlier picks share its action. Each
 * Reward pick gets an after-pick picks delta of 1.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Models.Converters
{
    internal class PenguinCocktailInternalConverter : ScatterToPickGameInternalConverter
    {
        public PenguinCocktailInternalConverter(ScatterGameFrameModel rawModel, bool isRestored)
            : base(rawModel, isRestored)
        {
        }

        protected override RoundResult GetRoundResult(
            IReadOnlyList<PickItemModel> previousPicks, PickItemModel pick, IReadOnlyList<PickItemModel> nextPicks)
        {
            switch (pick.Action)
            {
                // Only earlier picks with the same action are counted. For example, two earlier
                // MultiCoins picks plus this one win the round. A fourth pick of that action, or
                // any other action, continues.
                case PickAction.MultiCoins when previousPicks.Count(p => p.Action == pick.Action) == 2:
                case PickAction.MultiJackpot when previousPicks.Count(p => p.Action == pick.Action) == 2:
                case PickAction.Reward when previousPicks.Count(p => p.Action == pick.Action) == 2:
                    return RoundResult.Win;
                default:
                    return RoundResult.Continue;
            }
        }

        protected override void FillPick(IReadOnlyList<PickItemModel> previousPicks, PickItemModel pick, IReadOnlyList<PickItemModel> nextPicks)
        {
            base.FillPick(previousPicks, pick, nextPicks);

            if (pick.Action == PickAction.Reward)
            {
                // This runs after the base fill, so it overwrites any picks delta the base set.
                pick.AfterPickDelta.PicksDelta = 1;
            }
        }
    }
}
