/*
 * Converter contract from daily-wheel DTOs to models: a collection of wheel DTOs becomes a
 * WheelsModel, and a spin response becomes a SpinResultModel.
 */
using System.Collections.Generic;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Dto;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models {
    internal interface IDailyWheelConverter {
        WheelsModel ConvertWheelDtos(IReadOnlyCollection<WheelDto> wheels);
        SpinResultModel ConvertSpinResults(DailyWheelSpinResponse response);
    }
}
