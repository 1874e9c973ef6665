/*
 * Converts the horse-race server DTO into info and game models. Tiers are keyed by tier number,
 * and each milestone gets an equal-width balanced position derived from the tier size. Raw
 * progress is remapped onto that equal-width scale, so milestones sit evenly spaced whatever their
 * server positions. Missing old tiers, old progress, completed milestones and reward lists fall
 * back to the current tiers, to null, or to empty arrays.
 */
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using System.Linq;
using Monosyne;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    internal class HorseRaceDataConverter : IHorseRaceDataConverter
    {
        public HorseRaceInfoModel ToInfoModel(HorseRaceDto dto)
        {
            return new HorseRaceInfoModel(dto.skinName);
        }

        public HorseRaceGameModel ToGameModel(HorseRaceDto dto)
        {
            var currentTiers = ToTiers(dto.tiersCurrent);
            // Without old tiers, the old set is the current set, so later lookups never see a null
            // dictionary.
            var oldTiers = dto.tiersOld != null ? ToTiers(dto.tiersOld) : currentTiers;

            // Current progress is balanced against the current tiers only when old progress exists
            // and its tier is higher than the current one. Otherwise the old tiers are used, and
            // these equal the current ones when tiersOld is null.
            var currentProgress = ToTierProgress(dto.progressCurrent, dto.progressOld != null && dto.progressOld.tier > dto.progressCurrent.tier ? currentTiers : oldTiers);
            var oldProgress = dto.progressOld != null ? ToTierProgress(dto.progressOld, oldTiers) : null;

            var completedMilestones = dto.completedMilestones != null ? ToCompletedMilestones(dto.completedMilestones) : Monosyne.Utils.EmptyArray<HorseRaceCompletedMilestoneModel>.Instance;
            return new HorseRaceGameModel(currentProgress, oldProgress, currentTiers, oldTiers, completedMilestones, dto.minigameMoves);
        }

        private static HorseRaceProgressModel ToTierProgress(HorseRaceProgressDto dto, IReadOnlyDictionary<int, HorseRaceTierModel> tiersDictionary)
        {
            // Throws KeyNotFoundException if the progress tier is not in the dictionary.
            var balancedPosition = CalculateBalancedPosition(dto.progress, tiersDictionary[dto.tier]);

            return new HorseRaceProgressModel(dto.timeEnd.ToDateTime(), dto.tier, dto.progress, balancedPosition);
        }

        private static IReadOnlyDictionary<int, HorseRaceTierModel> ToTiers(HorseRaceTierDto[] tierDtos)
        {
            // ToDictionary throws ArgumentException when two tiers share a number.
            return tierDtos
                   .Select(x => ToTier(x))
                   .ToDictionary(x => x.Number, x => x);
        }

        private static HorseRaceTierModel ToTier(HorseRaceTierDto tierDto)
        {
            // Integer division: size 100 over 3 milestones gives 33 and drops the remainder. A
            // tier with no milestones divides by zero.
            var milestoneBalancedSize = tierDto.size / tierDto.milestones.Length;

            return new HorseRaceTierModel(tierDto.number, tierDto.size, tierDto.time, ToMilestones(tierDto.milestones, milestoneBalancedSize), milestoneBalancedSize);
        }

        private static IReadOnlyList<HorseRaceMilestoneModel> ToMilestones(HorseRaceMilestoneDto[] milestoneDtos, int milestoneBalancedSize)
        {
            // Each milestone's balanced position is number × balanced size; for example, milestone
            // 2 at size 33 sits at 66.
            return milestoneDtos.Select(x => new HorseRaceMilestoneModel(x.number, x.position, x.number * milestoneBalancedSize, ToMilestoneType(x.type), x.puddle, ToRewards(x.rewards1), ToRewards(x.rewards2))).ToList();
        }

        private static IReadOnlyList<HorseRaceCompletedMilestoneModel> ToCompletedMilestones(HorseRaceCompletedMilestoneDto[] milestoneDtos)
        {
            return milestoneDtos.Select(x => new HorseRaceCompletedMilestoneModel(x.tier, x.milestone, x.place, ToMilestoneType(x.type), ToRewards(x.rewards))).ToList();
        }

        private static IReadOnlyList<RewardModel> ToRewards(BB.Features.Communication.Rewards.Dto.RewardDto[] rewards)
        {
            // A null reward array becomes the shared empty array.
            return rewards?.Select(x => RewardDataConverter.ToModel(x)).ToArray(rewards.Length) ?? Monosyne.Utils.EmptyArray<RewardModel>.Instance;
        }

        private static HorseRaceMilestoneType ToMilestoneType(int type)
        {
            // Unknown codes map to Undefined rather than throwing.
            switch (type)
            {
                case 1:
                    return HorseRaceMilestoneType.Small;
                case 2:
                    return HorseRaceMilestoneType.Medium;
                case 3:
                    return HorseRaceMilestoneType.Big;
                case 4:
                    return HorseRaceMilestoneType.Finish;
                default:
                    return HorseRaceMilestoneType.Undefined;
            }
        }

        /// <summary>
        /// Remaps raw progress onto equal segments. Each milestone passed adds one balanced size,
        /// and the remainder within the current segment is then scaled linearly. Example: with
        /// positions 10 and 40 and balanced size 50, progress 25 passes the first milestone (25
        /// &gt; 10) for 50, then adds (25 − 10) × 50 / 30 = 25, giving 75. Needs ascending
        /// positions, progress no greater than the last position, and a nonzero segment width.
        /// </summary>
        private static int CalculateBalancedPosition(int progress, HorseRaceTierModel raceTierModel)
        {
            var currentMilestoneIndex = 0;
            var balancedPosition = 0;
            var balancedMilestoneSize = raceTierModel.MilestoneBalancedSize;
            var prevPosition = 0;

            while (progress > raceTierModel.Milestones[currentMilestoneIndex].Position)
            {
                prevPosition = raceTierModel.Milestones[currentMilestoneIndex].Position;
                balancedPosition += balancedMilestoneSize;

                currentMilestoneIndex++;
            }

            var distanceTotalSize = raceTierModel.Milestones[currentMilestoneIndex].Position - prevPosition;
            var currentChunk = progress - prevPosition;

            // Multiplying before dividing keeps the integer result from truncating to zero inside
            // the segment.
            balancedPosition += (currentChunk * balancedMilestoneSize) / distanceTotalSize;

            return balancedPosition;
        }
    }
}
