/*
 * Converts a BlitzyTreasureFrameDto into its model, copying the shared frame fields and mapping
 * the run flag onto IsActive.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class BlitzyTreasureFrameConverter
    {
        public static BlitzyTreasureFrameModel ToModel(this BlitzyTreasureFrameDto dto)
        {
            var result = FrameConverterUtils.CreateFrameModel<BlitzyTreasureFrameModel>(dto);
            result.IsActive = dto.run;

            return result;
        }
    }
}
