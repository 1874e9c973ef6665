/*
 * Builds a NudgeFrameModel from a NudgeFrameDto: FrameConverterUtils fills the shared frame
 * fields, then the nudges array is assigned as received.
 */
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters
{
    public class NudgeFrameConverter
    {
        public static NudgeFrameModel ToModel(NudgeFrameDto dto)
        {
            var res = FrameConverterUtils.CreateFrameModel<NudgeFrameModel>(dto);
            res.Nudges = dto.nudges;

            return res;
        }
    }
}
