/*
 * Converts a server scatter frame into a one-round pick game model that allows a single pick. The
 * total bet is the frame's bet. It reads the first unclaimed stage and divides its first field's
 * reward by the bet to get the won multiplier, then finds that multiplier in the stage's Order.
 * Only the entry at that position is playable and carries the pick deltas. Every entry gets a
 * multiplier reward and a background state ranked among the distinct multipliers, and the playable
 * entry is sorted first.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;
using BB.Utils;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinParty.Models.Converters
{
    internal class PenguinPartyInternalConverter : ScatterToPickGameInternalConverter
    {
        public PenguinPartyInternalConverter(ScatterGameFrameModel rawModel, bool isRestored) : base (rawModel, isRestored)
        {
            
        }
        
        public override PickGameModel Convert()
        {
            // GetInitialState is called here and again for the round, so the game and the round
            // hold separate state objects with equal values.
            return new PickGameModel
            {
                InitialState = GetInitialState(RawModel, IsRestored),
                Rounds = new[]
                {
                    ConvertWheelRound(RawModel, IsRestored)
                },
                TotalBet = RawModel.ScatterState.Bet
            };
        }

        private PickGameRoundModel ConvertWheelRound(ScatterGameFrameModel model, bool isRestored)
        {
            // First() throws InvalidOperationException when there are no unclaimed stages.
            var unclaimedStage = model.ScatterState.UnclaimedStages.First();
            
            return new PickGameRoundModel
            {
                Index = 0,
                InitialState = GetInitialState(model, isRestored),
                ItemsCount = unclaimedStage.EntriesCount,
                PicksLeft = 1,
                Picks = ConvertPicks(unclaimedStage, model.ScatterState.Bet)
            };
        }

        private PickItemModel[] ConvertPicks(ScatterStageModel model, int initAmount)
        {
            // Order is read at every index below EntriesCount, so it needs at least that many
            // elements.
            var result = new PickItemModel[model.EntriesCount];
            // The floating-point product avoids integer division. The cast then truncates: 2,500 /
            // 500 gives 5, and 2,600 / 500 also gives 5. The bet must be non-zero.
            var multiplier = (int) (model.Fields[0][0].Rewards[0].Amount * 1F / initAmount);
            // If the multiplier occurs more than once in Order, only the position IndexOf returns
            // becomes playable.
            var playableIndex = model.Order.IndexOf(multiplier);
            var states = GetBgStates(model.Order);

            for (var i = 0; i < model.EntriesCount; i++)
            {
                // At most one item is playable. Every other item has no pick deltas.
                var isPlayable = i == playableIndex;
                var item = new PickItemModel
                {
                    Action = PickAction.Reward,
                    IsPlayable = isPlayable,
                    IsUncovered = false,
                    PickId = i,
                    RoundIndex = 0,
                    Rewards = ConvertRewards(model.Order[i]).ToDictionary(r => r.Type, r => r),
                    ExtraValues = new Dictionary<string, object>(1)
                };
                
                if (isPlayable)
                {
                    // Picking the item spends the one pick (PicksDelta −1 takes PicksLeft from 1
                    // to 0) and records a win. AfterPickDelta then moves the milestone to Picked.
                    item.OnPickDelta = new GameStateDelta
                    {
                        Milestone = PickMilestone.Picking,
                        PicksDelta = -1,
                        Result = RoundResult.Win,
                        RoundIndex = 0,
                        Pick = item
                    };

                    item.AfterPickDelta = new GameStateDelta
                    {
                        Milestone = PickMilestone.Picked,
                        PicksDelta = 0,
                        Result = RoundResult.Win,
                        RoundIndex = 0,
                        Pick = item
                    };
                }

                // The stored value is 2, 3 or 4, as computed by GetBgStates.
                item.ExtraValues.Add("BackgroundState", states[i]);
                result[i] = item;
            }
            
            // Only playable-first is enforced. Array.Sort is unstable, so the remaining items may
            // lose their order, but each PickId still holds its original position.
            System.Array.Sort(result, (i1, i2) =>
            {
                if (i1.IsPlayable && !i2.IsPlayable) return -1;
                if (!i1.IsPlayable && i2.IsPlayable) return 1;
                
                return 0;
            });
            
            return result;
        }

        /// <summary>
        /// Restored frames start at RestoredOrRoundFinished and new ones at StartedFirstRound. Both
        /// start with empty pick lists and one pick left.
        /// </summary>
        private static GameStateModel GetInitialState(ScatterGameFrameModel model, bool isRestored)
        {
            return new GameStateModel
            {
                InitAmount = model.ScatterState.Bet,
                AllPerformedPicks = new List<PickItemModel>(0),
                CurrentRoundPicks = new List<PickItemModel>(0),
                Milestone = isRestored ? PickMilestone.RestoredOrRoundFinished : PickMilestone.StartedFirstRound,
                PicksLeft = 1,
                Result = RoundResult.Continue,
                RoundIndex = 0
            };
        }
        
        /// <summary>
        /// The multiplier is carried as DisplayAmount, and the reward's own Multiplier is 1.
        /// </summary>
        private static IEnumerable<PickRewardModel> ConvertRewards(int multiplier)
        {
            yield return new PickRewardModel
            {
                Type = PickGameRewardType.Multiplier,
                DisplayAmount = multiplier,
                Multiplier = 1
            };
        }

        /// <summary>
        /// Ranks each value among the distinct multipliers, so duplicates share a state. The top
        /// two distinct values get 4, otherwise the bottom two get 2, and the rest get 3. For {1,
        /// 2, 3, 5, 10}: 10 and 5 get 4, 3 gets 3, and 2 and 1 get 2. For {1, 2, 3}: 3 and 2 get 4
        /// and 1 gets 2, because the top check runs first.
        /// </summary>
        private static int[] GetBgStates(int[] multipliers)
        {
            var result = new int[multipliers.Length];
            var unique = multipliers.Distinct().ToArray();
            
            for (var i = 0; i < multipliers.Length; i++)
            {
                var gtCount = unique.Count(m => m >= multipliers[i]);
                
                if (gtCount <= 2)
                    result[i] = 4;
                else
                if (unique.Count(m => m <= multipliers[i]) <= 2)
                    result[i] = 2;
                else
                    result[i] = 3;
            }
            
            return result;
        }
    }
}
