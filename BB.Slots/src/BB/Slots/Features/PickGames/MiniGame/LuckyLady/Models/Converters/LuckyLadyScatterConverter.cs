/*
 * Converts a raw scatter game frame into a pick game model with Lucky Lady rules on top of the
 * base conversion. Convert runs the base conversion and then attaches a mini game state that holds
 * the raw model's rewards. The FillPick and GetRoundResult overrides set each pick's extra-pick
 * delta and decide whether a tier pick wins or continues.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.Converters
{
    internal class LuckyLadyScatterConverter : ScatterToPickGameInternalConverter
    {
        public LuckyLadyScatterConverter(ScatterGameFrameModel rawModel, bool isRestored)
            : base(rawModel, isRestored)
        {
        }
        
        public override PickGameModel Convert()
        {
            var result = base.Convert();
            // The state's rewards feed the prize widgets at non-picking milestones.
            result.InitialState.MiniGameState = ConvertMiniGameState(RawModel);

            return result;
        }

        /// <summary>
        /// The cast throws InvalidCastException for any other state type, and a null state gives
        /// null Rewards.
        /// </summary>
        protected MiniGameState ConvertMiniGameState(ScatterGameFrameModel rawModel)
        {
            return new MiniGameState
            {
                Rewards = ((HybridStateModel) rawModel.ScatterState)?.Rewards
            };
        }

        protected override void FillPick(
            IReadOnlyList<PickItemModel> previousPicks, 
            PickItemModel pick,
            IReadOnlyList<PickItemModel> nextPicks)
        {
            // The base fill runs first, so the Reward delta set below is this method's final
            // value.
            base.FillPick(previousPicks, pick, nextPicks);

            if (pick.Action == PickAction.Reward)
            {
                // A Reward pick grants one extra pick.
                pick.AfterPickDelta.PicksDelta = 1;
            }             
        }

        protected override RoundResult GetRoundResult(IReadOnlyList<PickItemModel> previousPicks, PickItemModel pick,
            IReadOnlyList<PickItemModel> nextPicks)
        {
            switch (pick.Action)
            {
                // Only earlier picks are counted, and the test is exactly 2, so a fourth matching
                // pick returns Continue. Example: after Gold, Gold, Gold, the count is 3, so
                // Continue.
                case PickAction.AddCopper:
                case PickAction.AddBronze:
                case PickAction.AddSilver:
                case PickAction.AddGold:
                    // AddAll counts toward every tier; two earlier matches plus this one make
                    // three, which wins. Example: Gold, AddAll, then Gold wins.
                    return previousPicks.Count(p => p.Action == pick.Action || p.Action == PickAction.AddAll) == 2
                        ? RoundResult.Win
                        : RoundResult.Continue;
                
                // Example: after Silver and AddAll, a second AddAll counts Silver as 2 and wins.
                case PickAction.AddAll:
                    // AddAll wins if any tier already counts two, earlier AddAll picks counting
                    // toward every tier.
                    return new[] { PickAction.AddCopper, PickAction.AddBronze, PickAction.AddSilver, PickAction.AddGold }
                        .Any(t => previousPicks.Count(p => p.Action == t || p.Action == PickAction.AddAll) == 2)
                        ? RoundResult.Win
                        : RoundResult.Continue;
            }
            
            // Any other action, such as Reward, never wins the round here.
            return RoundResult.Continue;
        }
    }
}
