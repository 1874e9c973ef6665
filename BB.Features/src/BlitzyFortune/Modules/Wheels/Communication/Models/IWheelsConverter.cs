/*
 * Turns wheel dtos into a WheelsModel, and spin and collect responses into result models. The two
 * Try methods return a bool that should be checked before the out model is used.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto;
using System.Collections.Generic;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal interface IWheelsConverter
    {
        WheelsModel ConvertWheelDtos(IReadOnlyList<WheelDto> wheels);

        bool TryConvertSpinResult(WheelSpinResponse response, out SpinResultModel model);

        bool TryConvertCollectResult(WheelCollectResponse response, out CollectResultModel model);
    }

}
