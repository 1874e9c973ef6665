/*
 * Converts an AnimatingReelsFrameDto into its model by copying the shared frame fields and then
 * the type and cell groups of the first animation.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class AnimatingReelsFrameConverter
    {
        public static AnimatingReelsFrameModel ToModel(this AnimatingReelsFrameDto dto)
        {
            var result = FrameConverterUtils.CreateFrameModel<AnimatingReelsFrameModel>(dto);
            // Only animations[0] is read, so a null or empty animations array throws here.
            result.AnimationType = dto.animations[0].type;
            result.CellGroups = dto.animations[0].cellGroups;

            return result;
        }
    }
}
