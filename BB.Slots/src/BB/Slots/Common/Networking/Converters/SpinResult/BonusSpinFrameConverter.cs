/*
 * Converts a BonusSpinFrameDto into a BonusSpinFrameModel. The generic ToModel<T> extension on the
 * DTO produces the base model, and the bonus-spin count, type, winnings and multiplier are then
 * copied onto it unchanged.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class BonusSpinFrameConverter
    {
        public static BonusSpinFrameModel ToModel(this BonusSpinFrameDto dto)
        {
            var result = dto.ToModel<BonusSpinFrameModel>();
            result.BonusSpinCount = dto.bonusSpinCount;
            result.BonusSpinType = dto.bonusSpinType;
            result.BonusSpinWinnings = dto.bonusSpinWinnings;
            result.BonusSpinMultiplier = dto.bonusSpinMultiplier;

            return result;
        }
    }
}
