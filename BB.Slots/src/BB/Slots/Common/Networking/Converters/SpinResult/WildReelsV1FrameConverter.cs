//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class WildReelsV1FrameConverter
    {
        public static WildReelsSpinFrameModel ToModel(this WildReelsV1FrameDto dto)
        {
            // Uses the generic ToModel<WildReelsSpinFrameModel> rather than CreateFrameModel, then
            // adds wildCellGroups as given.
            var model = dto.ToModel<WildReelsSpinFrameModel>();
            model.WildCellGroups = dto.wildCellGroups;
            return model;
        }
    }
}
