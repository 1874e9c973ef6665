/*
 * Converts an ExpandingWildFrameDto into its model by copying the shared frame fields and the reel
 * indexes, with a null reels array replaced by an empty one.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class ExpandingWildFrameConverter
    {
        public static ExpandingWildFrameModel ToModel(this ExpandingWildFrameDto dto)
        {
            var result = FrameConverterUtils.CreateFrameModel<ExpandingWildFrameModel>(dto);
            result.WildReels = dto.reels ?? Array<int>.Empty;

            return result;
        }
    }
}
