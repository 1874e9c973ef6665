/*
 * Converts a progressive jackpot update message into a model that holds one
 * ProgressiveJackpotUpdateModel per jackpot DTO, in the same order. The private per-item ToModel
 * renames fields and narrows current and previousValue with explicit int casts.
 */
using System.Linq;
using BB.Slots.Common.Networking.Dto.Jackpots;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Jackpots;
using BB.Utils;

namespace BB.Slots.Common.Networking.Converters.Jackpots
{
    public static class ProgressiveJackpotUpdateConverter
    {
        public static ProgressiveJackpotsUpdateModel ToModel(this ProgressiveJackpotUpdateDataModel dataModel)
        {
            return new ProgressiveJackpotsUpdateModel
            {
                Jackpots = dataModel.jackpots.Select(j => j.ToModel()).ToArray(dataModel.jackpots.Length),
            };
        }

        private static ProgressiveJackpotUpdateModel ToModel(this ProgressiveJackpotUpdateDto dto)
        {
            return new ProgressiveJackpotUpdateModel
            {
                CurrentValue = (int)dto.current,
                JackpotId = dto.id,
                PreviousValue = (int)dto.previousValue,
                RewardTypeId = dto.rewardTypeId,
                TimeToNextUpdate = dto.timeToNextUpdate,
            };
        }
    }
}
