/*
 * Turns a big-wheel frame DTO into a BigWinWheelsFrameModel in two levels. ToModel fills the
 * shared frame fields and the top-level rewards, multipliers and purchase feature.
 * ConvertBigWinWheels builds the wheel game. ConvertBigWinWheelField converts each cell of a
 * wheel's jagged field grid.
 */
using BB.Features.LootInformation.Dtos;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core.Utils;
using System.Linq;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class BigWinWheelsFrameConverter
    {
        public static BigWinWheelsFrameModel ToModel(this BigWheelFrameDto dto)
        {
            var result = FrameConverterUtils.CreateFrameModel<BigWinWheelsFrameModel>(dto);
            // Null rewards become an empty array instead of null.
            result.Rewards = dto.rewards != null ? dto.rewards.Select(r => r.ToModel()).ToArray() : Array<RewardModel>.Empty;
            result.CoinsMultiplier = dto.coinsMultiplier;
            result.CoinsMultiplierForPurchase = dto.coinsMultiplierForPurchase;
            result.BigWinGame = ConvertBigWinWheels(dto.bigWinWheels);
            // Only the first entry of features is kept; a null or empty features array gives null.
            result.PurchaseFeature = dto.features?.FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Returns null when the DTO has no wheel block. Otherwise an int completed flag counts as
        /// true when it is nonzero, null wheels give an empty array, null fields give a grid with
        /// zero rows, and a missing loot_info leaves LootInfo null.
        /// </summary>
        private static BigWinWheelsModel ConvertBigWinWheels(BigWheelDto dto)
        {
            if (dto == null)
                return null;

            return new BigWinWheelsModel()
            {
                CanPurchase = dto.canPurchase,
                CanRespin = dto.respin,
                IsGenerated = dto.generated,
                ActiveWheelIndexes = dto.activeWheelIndexes,
                Wheels = dto.wheels != null ? dto.wheels.Select(w => new BigWinWheelModel()
                {
                    IsCompleted = w.completed != 0,
                    PicksCount = w.numberOfPicks,
                    EntriesCount = w.entriesCount,
                    CurrentStageId = w.currentStageId,
                    RandomFieldKeys = w.randFieldKeys,
                    StageOrderId = w.stageOrderId,
                    Weight = w.weight,
                    Fields = w.fields != null ? w.fields.Select(f => f.Select(i => ConvertBigWinWheelField(i)).ToArray()).ToArray() : new BigWinWheelFieldModel[0][],
                }).ToArray() : Array<BigWinWheelModel>.Empty,
                LootInfo = dto.loot_info?.ToModel()
            };
        }

        /// <summary>
        /// Any nonzero uncovered value counts as uncovered. Each reward keeps its position, and the
        /// same reward DTO is also converted into the RewardModel paired with that position.
        /// </summary>
        private static BigWinWheelFieldModel ConvertBigWinWheelField(WheelFieldDto dto)
        {
            return new BigWinWheelFieldModel()
            {
                ActionId = dto.actionId,
                IsUncovered = dto.uncovered != 0,
                StageFieldId = dto.stageFieldId,
                Rewards = dto.rewards != null ? dto.rewards.Select(r => new BigWinWheelRewardModel()
                {
                    Position = r.position,
                    Reward = r.ToModel()
                }).ToArray() : Array<BigWinWheelRewardModel>.Empty,
            };
        }
    }
}
