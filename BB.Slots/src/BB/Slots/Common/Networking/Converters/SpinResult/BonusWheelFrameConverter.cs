/*
 * Converts a bonus-wheel frame into a BonusWheelFrameModel with its rewards, mini-game common data
 * and wheels. Each wheel entry is keyed, and the key becomes that wheel's Id.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using Core.Utils;
using System.Linq;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class BonusWheelFrameConverter
    {
        /// <summary>
        /// The declared return type is FrameModel, so a caller needs a cast to reach the
        /// wheel-specific properties.
        /// </summary>
        public static FrameModel ToModel(this BonusWheelFrameDto dto)
        {
            var result = FrameConverterUtils.CreateFrameModel<BonusWheelFrameModel>(dto);

            result.Rewards = dto.rewards.IsNullOrEmpty()
                ? Array<RewardModel>.Empty
                : dto.rewards.Select(r => r.ToModel()).ToArray();

            result.CommonData = MiniGameCommonDataConverter.ToModel(dto.commonData);

            result.Wheels = dto.wheels.IsNullOrEmpty()
                ? Array<BonusWheelModel>.Empty
                : dto.wheels.Select(w => w.Value.ToModel(w.Key)).ToArray();

            return result;
        }

        /// <summary>
        /// Requires items to be non-null; each item goes through MiniGameItemConverter.
        /// </summary>
        private static BonusWheelModel ToModel(this BonusWheelDto dto, int id)
        {
            return new BonusWheelModel()
            {
                Id = id,
                WinItem = dto.winItem,
                Items = dto.items.Select(i => MiniGameItemConverter.ToModel(i)).ToArray()
            };
        }
    }
}
