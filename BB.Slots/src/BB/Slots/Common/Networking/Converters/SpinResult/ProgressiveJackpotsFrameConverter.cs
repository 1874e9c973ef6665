//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class ProgressiveJackpotsFrameConverter
    {
        public static FrameModel ToModel(this ProgressiveJackpotsFrameDto dto)
        {
            // Uses the generic ToModel overload with ProgressiveJackpotsFrameModel as the target
            // and adds no fields of its own; the declared return type is the base FrameModel.
            return dto.ToModel<ProgressiveJackpotsFrameModel>();
        }
    }
}
