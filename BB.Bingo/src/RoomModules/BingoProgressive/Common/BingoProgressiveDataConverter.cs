/*
 * Maps the server's progressive-bingo DTO to room models: ToInfoModel builds both milestone lists,
 * the bingo costs and the current and jackpot milestones, and ToRoundModel copies the round's
 * progress counters. Milestones pass through GetMilestones, which converts each one with
 * ToMilestoneModel and then sets its completion flag and position.
 */
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Rewards.Converters;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal class BingoProgressiveDataConverter : IBingoProgressiveDataConverter
    {
        public BingoProgressiveInfoModel ToInfoModel(BingoProgressiveDto dto)
        {
            int currentProgress = dto.progress.value;
            // A milestone counts as completed once progress reaches its end position: at progress
            // 10, a milestone ending at 10 is completed and one ending at 11 is not.
            var currentMilestones = GetMilestones(dto.milestones, m => currentProgress >= m.EndProgressPosition);
            var previousMilestones = GetMilestones(dto.prevMilestones, _ => true);
            var bingoCosts = dto.bingoCosts.Select(ToBingoCostModel).ToArray(dto.bingoCosts.Length);
            // First throws if no milestone is intermediate, so the list must hold one whose range
            // covers the current progress; if several match, the earliest in list order wins.
            var currentMilestone = currentMilestones.First(m => IsIntermediate(m, currentProgress));
            // Null when no milestone has the Jackpot win type.
            var jackpotMilestone = currentMilestones.FirstOrDefault(m => m.WinType == MilestoneWinType.Jackpot);

            return new BingoProgressiveInfoModel(
                dto.skinName,
                dto.showBcsWidget,
                currentMilestone,
                jackpotMilestone,
                currentMilestones,
                previousMilestones,
                bingoCosts,
                dto.isMilestonesUpdated);

            bool IsIntermediate(BingoProgressiveMilestoneModel m, int cp)
            {
                return IsAchieved(m, cp) && !IsCompleted(m, cp);
            }

            bool IsCompleted(BingoProgressiveMilestoneModel m, int cp)
            {
                return cp >= m.EndProgressPosition;
            }

            bool IsAchieved(BingoProgressiveMilestoneModel m, int cp)
            {
                // The start bound is loosened by one: a milestone starting at 1 and ending at 10
                // is already intermediate at progress 0, since 0 >= 1 - 1 and 0 < 10.
                return cp >= m.StartProgressPosition - 1;
            }
        }

        public BingoProgressiveRoundModel ToRoundModel(BingoProgressiveDto dto)
        {
            return new BingoProgressiveRoundModel(new ProgressModel(
                dto.progress.totalFromRound,
                dto.progress.realTotalFromRound,
                dto.progress.beforeValue,
                dto.progress.bingoCount,
                dto.progress.value,
                dto.progress.max));
        }

        private static BingoProgressiveMilestoneModel ToMilestoneModel(MilestoneDto dto)
        {
            var current = RewardsDtosToModel(dto.rewards.current);
            var old = RewardsDtosToModel(dto.rewards.old);
            // Only the first additional reward is kept; a null list gives null and an empty one
            // gives FirstOrDefault's default.
            var additionalRewards = RewardsDtosToModel(dto.additionalRewards);
            return new BingoProgressiveMilestoneModel(
                dto.startProgress,
                dto.endProgress,
                dto.type,
                dto.winType,
                current,
                old,
                additionalRewards?.FirstOrDefault());
        }

        private static BingoCostModel ToBingoCostModel(BingoCostDto dto)
        {
            return new BingoCostModel(dto.modeId, dto.cost);
        }

        private static IReadOnlyList<RewardModel> RewardsDtosToModel(IReadOnlyCollection<RewardDto> rewards)
        {
            // A null input gives null, not an empty list.
            return rewards?.Select(r => r.ToModel()).ToArray(rewards.Count);
        }

        private static IReadOnlyList<BingoProgressiveMilestoneModel> GetMilestones(
            IReadOnlyCollection<MilestoneDto> milestones,
            System.Func<BingoProgressiveMilestoneModel, bool> isCompletedPredicate)
        {
            var mm = milestones?.Select(ToMilestoneModel).ToArray(milestones.Count);
            // Skipped for a null input; otherwise stores the predicate's result and i as Index, so
            // Index follows the DTO order.
            mm?.ForEach((m, i) =>
            {
                m.IsCompleted = isCompletedPredicate.Invoke(m);
                m.Index = i;
            });

            return mm;
        }
    }
}
