/*
 * Maps milestone state and milestone progress dtos into models. The progress model is what
 * IRetentionProgressViewFactory's animated view builder takes.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Dto;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models
{
    internal interface IRetentionMilestonesConverter
    {
        MilestonesStateModel ConvertMilestonesState(MilestonesStateDto milestonesStateDto);

        MilestonesProgressModel ConvertMilestonesProgress(MilestonesProgressDto milestonesProgressDto);
    }
}
