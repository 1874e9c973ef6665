/*
 * Builds a PickGameModel from a scatter frame. Already uncovered fields become the performed
 * picks. Unclaimed stages, sorted by OrderId, become rounds. Each round's picks are then replayed
 * in order through FillPick, which attaches OnPickDelta and AfterPickDelta to every playable pick.
 * All state lives in fields of a single converter instance: PicksCount, CurrentRoundIndex,
 * InitialState and the pick lists. Convert must therefore run once per instance, and the order of
 * its steps matters. ConvertPick reads CurrentRoundIndex at the moment it runs.
 */
using BB.Features.Models.Rewards;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System;

namespace BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters
{
    class ScatterToPickGameModelConverter : IPickGameModelConverter<ScatterGameFrameModel>
    {
        /// <summary>
        /// Always uses the default action converter, because a new internal converter is made on
        /// every call and WithActionConverter is never called here.
        /// </summary>
        public PickGameModel Convert(ScatterGameFrameModel rawModel, bool isRestored)
            => new ScatterToPickGameInternalConverter(rawModel, isRestored).Convert();
    }

    class ScatterToPickGameInternalConverter : ScatterToPickGameInternalConverter<ScatterGameFrameModel>
    {
        public ScatterToPickGameInternalConverter(ScatterGameFrameModel rawModel, bool isRestored)
            : base(rawModel, isRestored)
        {
        }
    }

    class ScatterToPickGameInternalConverter<TModel> where TModel : ScatterGameFrameModel
    {
        protected readonly TModel RawModel;
        protected readonly bool IsRestored;

        /// <summary>
        /// ConvertPick reads this field, so any replacement has to be set before Convert runs.
        /// </summary>
        protected IPickGameActionConverter ActionConverter = new DefaultScatterActionConverter();
        protected int PicksCount;
        protected int StartingRoundIndex;
        protected int CurrentRoundIndex;
        protected int LastRoundIndex;

        protected GameStateModel InitialState;
        protected List<PickItemModel> AllPerformedPicks;
        protected List<PickItemModel> CurrentRoundPicks;

        public ScatterToPickGameInternalConverter(TModel rawModel, bool isRestored)
        {
            RawModel = rawModel;
            IsRestored = isRestored;
        }

        public virtual PickGameModel Convert()
        {
            // The uncovered items are converted while the index is still -1, so every already
            // performed pick carries RoundIndex -1.
            CurrentRoundIndex = -1;
            AllPerformedPicks = new List<PickItemModel>(
                RawModel.ScatterState.UncoveredItems.Select(ConvertPick));

            var milestone = IsRestored ? PickMilestone.Picking : PickMilestone.Start;
            // Convert needs at least one unclaimed stage, because stages[0] throws on an empty
            // array.
            var stages = RawModel.ScatterState.UnclaimedStages.OrderBy(s => s.OrderId).ToArray();
            var startingStage = stages[0];

            // OrderId counts from 1 and round indexes count from 0. For stages with OrderIds 3, 4
            // and 5, StartingRoundIndex is 2 and LastRoundIndex is 3 + 2 - 1 = 4. This assumes the
            // OrderIds are consecutive.
            StartingRoundIndex = startingStage.OrderId - 1;
            CurrentRoundIndex = StartingRoundIndex;
            LastRoundIndex = stages.Length + StartingRoundIndex - 1;
            PicksCount = startingStage.PicksCount;
            CurrentRoundPicks = new List<PickItemModel>();

            // A pick counts as pending in the starting round when its PickId matches the id of the
            // first entry of any field in that stage.
            var pendingPicks = AllPerformedPicks
                .Where(p => startingStage.Fields.Any(f => f[0].FieldId == p.PickId))
                .ToArray();
            var pickedPicks = new List<PickItemModel>();
            var remainingPicks = new List<PickItemModel>(AllPerformedPicks.Except(pendingPicks));

            foreach (var pick in pendingPicks)
            {
                pickedPicks.Add(pick);
                remainingPicks.Add(pick);
                // The pending picks get an AfterPickDelta that sets the round's pick budget, but
                // no OnPickDelta. They count as part of the starting round's current picks.
                pick.AfterPickDelta = new GameStateDelta
                {
                    Milestone = milestone,
                    PicksDelta = PicksCount,
                    RoundIndex = CurrentRoundIndex,
                    Result = RoundResult.Continue,
                    Pick = pick
                };
                pick.RoundIndex = StartingRoundIndex;
            }

            CurrentRoundPicks.AddRange(pendingPicks);

            InitialState = new GameStateModel
            {
                Milestone = milestone,
                PicksLeft = PicksCount,
                RoundIndex = CurrentRoundIndex,
                Result = RoundResult.Continue,
                AllPerformedPicks = AllPerformedPicks.ToList(),
                CurrentRoundPicks = pendingPicks.ToList()
            };

            // The object initializer reads the InitialState field before ConvertRounds runs. The
            // model therefore keeps the starting state, even though later rounds replace the
            // field.
            return new PickGameModel
            {
                TotalBet = RawModel.ScatterState.TotalBet,
                CompletionReward = ConvertCompletionReward(RawModel.ScatterState.CompletionReward),
                InitialState = InitialState,
                Rounds = ConvertRounds(stages)
            };
        }

        protected virtual PickGameRoundModel[] ConvertRounds(ScatterStageModel[] stages)
        {
            var result = new List<PickGameRoundModel>();
            bool isFinished = false;

            for (int i = 0; i < stages.Length; i++)
            {
                var stage = stages[i];
                // Once a round ends in Win or Lose, each later stage is still turned into a round,
                // but with fillPicks false, so its picks get no deltas.
                var round = ConvertRound(stage.OrderId - 1, !isFinished, stage);
                if (!isFinished)
                {
                    // After a NextRound result the loop keeps going, and the following stage is
                    // filled as well.
                    var roundResult = round.LastPlayablePick.AfterPickDelta.Result;
                    isFinished = roundResult == RoundResult.Lose || roundResult == RoundResult.Win;
                }

                result.Add(round);
            }

            return result.ToArray();
        }

        protected virtual PickGameRoundModel ConvertRound(int index, bool fillPicks, ScatterStageModel stage)
        {
            // For the starting stage the index equals CurrentRoundIndex, so the state built in
            // Convert, with its pending picks, is kept. Any later stage resets the pick budget and
            // starts from an empty round state.
            if (CurrentRoundIndex != index)
            {
                PicksCount = stage.PicksCount;

                CurrentRoundPicks.Clear();
                InitialState = new GameStateModel
                {
                    RoundIndex = index,
                    Milestone = PickMilestone.Start,
                    Result = RoundResult.Continue,
                    PicksLeft = stage.PicksCount,
                    CurrentRoundPicks = CurrentRoundPicks.ToList(),
                    AllPerformedPicks = AllPerformedPicks.ToList()
                };
            }

            // CurrentRoundIndex has to be set before GetPicks, because ConvertPick stamps each new
            // pick with this index.
            CurrentRoundIndex = index;

            var picks = GetPicks(stage);
            var remainigPicks = new List<PickItemModel>();

            // RandomFieldKeys are indexes into the stage's fields and give the order in which the
            // picks are played. A key outside the range throws. Without keys, the fields are
            // played in their own order.
            if (stage.RandomFieldKeys != null)
            {
                foreach (int key in stage.RandomFieldKeys)
                {
                    remainigPicks.Add(picks[key]);
                }
            }
            else
            {
                remainigPicks.AddRange(picks);
            }

            if (fillPicks)
            {
                // Only the starting round begins with picks already made, namely the restored
                // pending ones.
                var pickedPicks = new List<PickItemModel>(index == StartingRoundIndex
                    ? CurrentRoundPicks.ToList()
                    : new List<PickItemModel>(0));

                var nextPicks = new List<PickItemModel>(remainigPicks);

                // Each pick sees the picks played before it and the ones still to come. The loop
                // stops at the first result other than Continue, so picks after a Win, Lose,
                // NextRound or Undefined stay unfilled.
                for (int k = 0; k < remainigPicks.Count; k++)
                {
                    var pick = remainigPicks[k];
                    nextPicks.Remove(pick);

                    FillPick(pickedPicks, pick, nextPicks);
                    pickedPicks.Add(pick);

                    if (pick.AfterPickDelta.Result != RoundResult.Continue)
                        break;
                }
            }

            // ItemsCount adds the picks already in the round's initial state. For example, 2
            // restored picks plus 7 remaining gives 9. Later rounds add 0, because their state
            // copy is taken after the clear.
            var picksCount = index == CurrentRoundIndex 
                ? remainigPicks.Count + InitialState.CurrentRoundPicks.Count 
                : remainigPicks.Count;

            return new PickGameRoundModel
            {
                InitialState = InitialState,
                Index = CurrentRoundIndex,
                PicksLeft = stage.PicksCount,
                ItemsCount = picksCount,
                Picks = remainigPicks.ToArray()
            };
        }

        protected virtual PickItemModel[] GetPicks(ScatterStageModel stage) =>
            stage.Fields.Select(f => ConvertPick(f.First())).ToArray();

        /// <summary>
        /// FillPick records the pick as performed and updates the pick budget. It then stores a
        /// pair of deltas: OnPickDelta when the pick is made, and AfterPickDelta once it has been
        /// resolved.
        /// </summary>
        protected virtual void FillPick(IReadOnlyList<PickItemModel> previousPicks, PickItemModel pick, IReadOnlyList<PickItemModel> nextPicks)
        {
            AllPerformedPicks.Add(pick);
            CurrentRoundPicks.Add(pick);
            // A pick costs one from the budget. For the actions listed below the cost is refunded,
            // so the budget stays the same and AfterPickDelta reports +1.
            PicksCount--;

            var picksDelta = 0;
            switch (pick.Action)
            {
                case PickAction.AddBronze:
                case PickAction.AddSilver:
                case PickAction.AddGold:
                case PickAction.Multiplier:
                case PickAction.PickAgain:
                    PicksCount++;
                    picksDelta ++;
                    break;
            }

            // The result is worked out after the budget changes. With 2 picks left, a Reward drops
            // the budget to 1 and gives Continue. The next Reward drops it to 0 and gives Win.
            var roundResult = GetRoundResult(previousPicks, pick, nextPicks);

            pick.IsPlayable = true;
            pick.OnPickDelta = new GameStateDelta
            {
                Milestone = PickMilestone.Picking,
                PicksDelta = -1,
                RoundIndex = CurrentRoundIndex,
                Result = roundResult,
                Pick = pick
            };
            pick.AfterPickDelta = new GameStateDelta
            {
                Milestone = PickMilestone.Picked,
                PicksDelta = picksDelta,
                RoundIndex = CurrentRoundIndex,
                Result = roundResult
            };
        }

        /// <summary>
        /// Only coin rewards pass into the dictionary, which is keyed by reward type. ToDictionary
        /// would throw if two rewards shared a type, but the base ConvertRewards yields at most
        /// one.
        /// </summary>
        protected virtual PickItemModel ConvertPick(ScatterFieldModel field)
            => new PickItemModel
            {
                PickId = field.FieldId,
                RoundIndex = CurrentRoundIndex,
                IsUncovered = field.IsUncovered,
                Action = ActionConverter.Convert(field.Action),
                Rewards = ConvertRewards(field)
                    .Where(r => r != null)
                    .ToDictionary(r => r.Type, r => r),
                ExtraValues = new Dictionary<string, object>(0),
            };

        /// <summary>
        /// All coin rewards of a field merge into one reward. A field with no coin rewards yields
        /// nothing, which leaves an empty Rewards dictionary.
        /// </summary>
        protected virtual IEnumerable<PickRewardModel> ConvertRewards(ScatterFieldModel field)
        {
            var coinRewards = field.Rewards
                .Where(r => r.Type == RewardType.Coins)
                .ToArray();

            if (coinRewards.Any())
            {
                int amount = (int) coinRewards.Sum(s => s.Amount);
                int originalAmount = coinRewards.Sum(s => s.Options?.OriginalAmount ?? 0);

                // When no original amount is given, the original amount equals the amount, which
                // makes the multiplier 1.
                if (originalAmount <= 0)
                    originalAmount = amount;

                yield return new PickRewardModel
                {
                    Type = PickGameRewardType.Coins,
                    DisplayAmount = amount,
                    Multiplier = originalAmount != 0 && amount != 0 ? amount / originalAmount : 1
                };
            }
        }

        protected virtual PickRewardModel ConvertCompletionReward(RewardModel model)
        {
            if (model == null)
                return null;

            return new PickRewardModel
            {
                Id = model.ItemId,
                Type = (PickGameRewardType) Enum.Parse(typeof(PickGameRewardType), model.Type.ToString()),
                DisplayAmount = (int) model.Amount,
                Multiplier = 1
            };
        }

        /// <summary>
        /// The base version decides the result only from the pick's action, the remaining budget
        /// and the pick's round index. The neighbouring picks are passed on as well.
        /// </summary>
        protected virtual RoundResult GetRoundResult(IReadOnlyList<PickItemModel> previousPicks, PickItemModel pick, IReadOnlyList<PickItemModel> nextPicks)
        {
            switch (pick.Action)
            {
                case PickAction.Reward:
                    return PicksCount <= 0 ? RoundResult.Win : RoundResult.Continue;
                case PickAction.Advance:
                    // pick.RoundIndex is the round that was current when the pick was converted.
                    // An Advance in the last unclaimed stage therefore ends the game as a Win.
                    return pick.RoundIndex != LastRoundIndex ? RoundResult.NextRound : RoundResult.Win;
                case PickAction.PickAgain:
                    return RoundResult.Continue;
                case PickAction.Multiplier:
                    return RoundResult.Continue;
                case PickAction.Lose:
                    return RoundResult.Lose;
                // Any action not listed above gives Undefined, which also stops the fill loop in
                // ConvertRound.
                default:
                    return RoundResult.Undefined;
            }
        }

        /// <summary>
        /// The converter is returned again, so this call can be chained before Convert.
        /// </summary>
        public ScatterToPickGameInternalConverter<TModel> WithActionConverter(IPickGameActionConverter actionConverter)
        {
            ActionConverter = actionConverter;
            return this;
        }
    }
}
