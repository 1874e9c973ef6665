//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class WildReelsV2FrameConverter
    {
        public static WildReelsFrameModel ToModel(this WildReelsV2FrameDto dto)
        {
            // Unlike the V1 converter, starts from FrameConverterUtils.CreateFrameModel alone and
            // produces a WildReelsFrameModel; wildCellGroups is then assigned without conversion.
            var model = FrameConverterUtils.CreateFrameModel<WildReelsFrameModel>(dto);
            model.WildCellGroups = dto.wildCellGroups;
            return model;
        }
    }
}
