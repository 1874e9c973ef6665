/*
 * Builds a single-round pick-game model from a bonus wheel frame. Only the first wheel is used,
 * and each of its items becomes one pick. The item at WinItem is the only playable one and gets
 * the state deltas for being picked. Picks are sorted so the playable one comes first, and the
 * starting amount and total bet both come from the first Coins counter in the frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Models.Converters
{
    internal class BonusWheelToPickGameModelConverter : IPickGameModelConverter<BonusWheelFrameModel>
    {
        public PickGameModel Convert(BonusWheelFrameModel rawModel, bool isRestored)
        {
            // InitAmount and TotalBet both read the first Coins counter, and First throws
            // InvalidOperationException if there is none. The state allows one pick and starts as
            // Restored when restoring, otherwise as Started.
            return new PickGameModel
            {
                InitialState = new GameStateModel
                {
                    InitAmount = rawModel.CommonData.Counters.First(c => c.Type == MiniGameAction.Coins).Data.Value,
                    AllPerformedPicks = new List<PickItemModel>(0),
                    CurrentRoundPicks = new List<PickItemModel>(0),
                    Milestone = isRestored ? PickMilestone.Restored : PickMilestone.Started,
                    PicksLeft = 1,
                    Result = RoundResult.Continue,
                    RoundIndex = 0
                },
                Rounds = new[]
                {
                    ConvertWheelRound(rawModel, isRestored)
                },
                TotalBet = rawModel.CommonData.Counters.First(c => c.Type == MiniGameAction.Coins).Data.Value
            };
        }

        private PickGameRoundModel ConvertWheelRound(BonusWheelFrameModel model, bool isRestored)
        {
            // Only the first wheel is read; any further wheels are ignored.
            var wheel = model.Wheels.First();
            return new PickGameRoundModel
            {
                Index = 0,
                InitialState = new GameStateModel
                {
                    InitAmount = model.CommonData.Counters.First(c => c.Type == MiniGameAction.Coins).Data.Value,
                    AllPerformedPicks = new List<PickItemModel>(0),
                    CurrentRoundPicks = new List<PickItemModel>(0),
                    Milestone = isRestored ? PickMilestone.Restored : PickMilestone.Started,
                    PicksLeft = 1,
                    Result = RoundResult.Continue,
                    RoundIndex = 0
                },
                ItemsCount = wheel.Items.Length,
                PicksLeft = 1,
                Picks = ConvertPicks(wheel)
            };
        }

        private PickItemModel[] ConvertPicks(BonusWheelModel model)
        {
            var picks = new List<PickItemModel>();
            for(var i = 0; i < model.Items.Length; ++i)
            {
                // If WinItem matches no index, no pick is playable.
                var isPlayable = i == model.WinItem;
                var item = model.Items[i];
                // ConvertRewards yields null when there is no multiplier, and those nulls are
                // filtered out, so such a pick has an empty Rewards dictionary. ExtraValues is
                // sized for the single optional entry added below.
                var pick = new PickItemModel
                {
                    Action = ConvertAction(item),
                    IsPlayable = isPlayable,
                    IsUncovered = false,
                    PickId = i,
                    RoundIndex = 0,
                    Rewards = ConvertRewards(item).Where(r => r != null).ToDictionary(r => r.Type, r => r),
                    ExtraValues = new Dictionary<string, object>(1)
                };
                if(item.HasData)
                {
                    // BackgroundState is added only for items that have data.
                    pick.ExtraValues.Add("BackgroundState", item.Data.BgState);
                }
                if(isPlayable)
                {
                    // Picking the winner uses up the one pick (1 left becomes 0) and marks the
                    // round as won. The after-pick delta moves to Picked without changing the
                    // count.
                    pick.OnPickDelta = new GameStateDelta
                    {
                        Milestone = PickMilestone.Picking,
                        PicksDelta = -1,
                        Result = RoundResult.Win,
                        RoundIndex = 0,
                        Pick = pick
                    };

                    pick.AfterPickDelta = new GameStateDelta
                    {
                        Milestone = PickMilestone.Picked,
                        PicksDelta = 0,
                        Result = RoundResult.Win,
                        RoundIndex = 0,
                        Pick = pick
                    };
                }
                picks.Add(pick);
            }
            // Tracing the comparator: playable before non-playable gives -1, the reverse gives 1,
            // and equal playability gives 0, so the winner moves to index 0. List.Sort is
            // unstable, so non-playable picks may be reordered, but each keeps its PickId.
            picks.Sort((i1, i2) => !i1.IsPlayable || i2.IsPlayable ? i1.IsPlayable || !i2.IsPlayable ? 0 : 1 : -1);
            return picks.ToArray();
        }

        private IEnumerable<PickRewardModel> ConvertRewards(MiniGameItemModel item)
        {
            yield return ConvertMultiplierReward(item);
        }

        private PickRewardModel ConvertMultiplierReward(MiniGameItemModel item)
        {
            // Missing data, or a multiplier of zero or less, yields no reward.
            if(item.Data == null || item.Data.Multiplier <= 0)
            {
                return null;
            }
            return new PickRewardModel
            {
                Type = PickGameRewardType.Multiplier,
                DisplayAmount = (int)item.Data.Multiplier,
                Multiplier = 1
            };
        }

        private PickAction ConvertAction(MiniGameItemModel item)
        {
            // Each listed item type maps to one pick action; any other type becomes Undefined.
            switch(item.Type)
            {
                case MiniGameAction.Coins: return PickAction.Reward;
                case MiniGameAction.Cross: return PickAction.Lose;
                case MiniGameAction.FreeSpins: return PickAction.AddBronze;
                case MiniGameAction.Multiplier: return PickAction.Multiplier;
                case MiniGameAction.StartBonusSpins: return PickAction.StartSpins;
                default: return PickAction.Undefined;
            }
        }
    }
}
