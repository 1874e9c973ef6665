/*
 * Turns a mini-game frame into the single-round pick-game model used by the shared pick-game code.
 * Convert stores the raw model and turns every done item into a performed pick; these seed both
 * the game's and the round's initial state, and the remaining items become the round's picks. Each
 * pick gets a one-entry reward dictionary and two state deltas: one for the pick itself, and one
 * applied after it that carries extra picks when the item grants them. Subclasses can change
 * reward conversion and the action mapping.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters
{
    internal class MiniToPickGameModelConverter : IPickGameModelConverter<MiniGameFrameModel>
    {
        /// <summary>
        /// Maps the raw item type number to a pick action, and can be replaced through
        /// WithActionConverter.
        /// </summary>
        protected IPickGameActionConverter ActionConverter = new DefaultMiniGameActionConverter();
        
        /// <summary>
        /// ConvertPick lowers this by one for each unplayed item and raises it by the item's extra
        /// picks; for example, an extra-pick item granting 2 nets +1.
        /// </summary>
        protected int PicksCount;
        
        /// <summary>
        /// Holds the frame from the latest Convert call; a later call replaces it along with
        /// PerformedPicks.
        /// </summary>
        protected MiniGameFrameModel RawModel;
        protected List<PickItemModel> PerformedPicks;

        public PickGameModel Convert(MiniGameFrameModel rawModel, bool isRestored)
        {
            RawModel = rawModel;
            var scatterState = rawModel.ScatterState;
            
            // PerformedPicks must be filled before ConvertRound runs, because ConvertRound copies
            // it into the round's initial state.
            PerformedPicks = scatterState.Items.Where(i=>i.IsDone).Select(m => ConvertPick(m, true)).ToList();
            
            var model = new PickGameModel();
            
            // The ToList copies give each pick list its own list, so changing one changes neither
            // PerformedPicks nor the round's state.
            model.InitialState = new GameStateModel
            {
                AllPerformedPicks = PerformedPicks.ToList(),
                CurrentRoundPicks = PerformedPicks.ToList(),
                Milestone = isRestored ? PickMilestone.InitialResults : PickMilestone.Init,
                PicksLeft = scatterState.CommonData.Picks,
                Result = RoundResult.Continue,
                RoundIndex = 0,
                MiniGameState = ConvertMiniGameState(scatterState)
            };
            
            model.Rounds = new[]
            {
                ConvertRound(scatterState, isRestored)
            };
            
            model.TotalBet = scatterState.CommonData.TotalBet;

            return model;
        }

        private PickGameRoundModel ConvertRound(MiniGameStateModel model, bool isRestored)
        {
            // Only items not yet done become picks, kept in array order.
            var picks = model.Items.Where(m => !m.IsDone).Select(m => ConvertPick(m, false)).ToArray();

            // Marks picks playable up to and including the first one flagged IsLast, and picks
            // after it stay not playable. With five picks where the third is last, picks one to
            // three become playable.
            foreach (var pick in picks)
            {
                pick.IsPlayable = true;

                if (pick.IsLast)
                {
                    break;
                }
            }

            var gameRound = new PickGameRoundModel
            {
                Index = 0,
                InitialState = new GameStateModel
                {
                    AllPerformedPicks = PerformedPicks.ToList(),
                    CurrentRoundPicks = PerformedPicks.ToList(),
                    Milestone = isRestored ? PickMilestone.InitialResults : PickMilestone.Init,
                    PicksLeft = model.CommonData.Picks,
                    Result = RoundResult.Continue,
                    RoundIndex = 0,
                    MiniGameState = ConvertMiniGameState(model)
                },
                ItemsCount = model.Items.Length,
                PicksLeft = model.CommonData.Picks,
                Picks = picks
            };
            return gameRound;
        }

        protected MiniGameState ConvertMiniGameState(MiniGameStateModel scatterState) => new MiniGameState
        {
            StartCoins = scatterState.CommonData.StartCoins,
            Rewards = scatterState.HybridState.Rewards
        };

        private PickItemModel ConvertPick(MiniGameItemModel item, bool isRestore)
        {
            var reward = ConvertReward(item);

            var pick = new PickItemModel
            {
                Action = ActionConverter.Convert((int)item.Type),
                IsUncovered = item.IsDone,
                IsLast = item.IsLastItem,
                Rewards = new Dictionary<PickGameRewardType, PickRewardModel>
                {
                    {reward.Type, reward}
                }
            };

            // The last item ends the round in both deltas, and any other item continues it.
            var result = item.IsLastItem ? RoundResult.CompleteRound : RoundResult.Continue;
            
            // Only unplayed picks adjust PicksCount; restored ones leave it unchanged.
            if (!isRestore)
            {
                PicksCount--;
            }
            pick.OnPickDelta = new GameStateDelta
            {
                Milestone = PickMilestone.Picking,
                PicksDelta = -1,
                Pick = pick,
                Result = result
            };

            // Only ExtraPick items add picks after being picked; for example, ExtraPicks of 3
            // gives PicksDelta -1 on the pick and +3 after it.
            var picksDeltaForPickDelta =
                    item.Type == MiniGameAction.ExtraPick ? item.Data.ExtraPicks : 0;
            if(!isRestore)
            {
                PicksCount += picksDeltaForPickDelta;
            }
            
            pick.AfterPickDelta = new GameStateDelta
            {
                Milestone = PickMilestone.Picked,
                PicksDelta = picksDeltaForPickDelta,
                Result = result
            };
            
            return pick;
        }

        protected virtual PickRewardModel ConvertReward(MiniGameItemModel item)
        {
            // Any other item type falls back to a reward with multiplier 1 and the default type
            // and amount.
            switch (item.Type)
            {
                case MiniGameAction.BetMultiplier:
                    return ConvertMultiplierReward(item);
                case MiniGameAction.Credit:
                    return ConvertCreditReward(item);
                case MiniGameAction.CollectionItem:
                    return ConvertCollectionReward(item);
                case MiniGameAction.ExtraPick:
                    return ConvertExtraPicksReward(item);
                case MiniGameAction.MultiplierStreak:
                    return ConvertMultiplierStreak(item);
                default:
                    return new PickRewardModel {Multiplier = 1};
            }
        }

        /// <summary>
        /// The multiplier value is cast to int for display, while the model multiplier stays 1.
        /// </summary>
        protected virtual PickRewardModel ConvertMultiplierReward(MiniGameItemModel item) => new PickRewardModel
        {
            Type = PickGameRewardType.Multiplier,
            DisplayAmount = (int) item.Data.Multiplier,
            Multiplier = 1
        };

        protected PickRewardModel ConvertCreditReward(MiniGameItemModel item) => new PickRewardModel
        {
            Type = PickGameRewardType.Credit,
            DisplayAmount = item.Data.Amount
        };

        protected virtual PickRewardModel ConvertCollectionReward(MiniGameItemModel item) => new PickRewardModel
        {
            Type = PickGameRewardType.Collection,
            Id = item.Data.CollectionId
        };

        protected virtual PickRewardModel ConvertExtraPicksReward(MiniGameItemModel item) => new PickRewardModel
        {
            Type = PickGameRewardType.ExtraPick,
            DisplayAmount = item.Data.ExtraPicks
        };

        protected PickRewardModel ConvertMultiplierStreak(MiniGameItemModel item) => new PickRewardModel
        {
            Type = PickGameRewardType.MultiplierStreak,
            DisplayAmount = (int) item.Data.Multiplier,
            Multiplier = 1
        };

        /// <summary>
        /// Returns the same converter, so the call can be chained.
        /// </summary>
        public MiniToPickGameModelConverter WithActionConverter(IPickGameActionConverter converter)
        {
            ActionConverter = converter;
            return this;
        }
    }
}
