/*
 * Maps the milestone DTOs to their models. Field names are renamed on the way, for example
 * userMustUseRescueWheel becomes ProgressRescueMustBeUsed, and each reward is passed through the
 * injected reward converter.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models
{
    internal class RetentionMilestonesConverter : IRetentionMilestonesConverter
    {
        private readonly IRewardConverter _rewardConverter;

        public RetentionMilestonesConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }

        /// <summary>
        /// Does not check for null, unlike ConvertMilestonesProgress, so a null DTO throws a
        /// NullReferenceException.
        /// </summary>
        public MilestonesStateModel ConvertMilestonesState(MilestonesStateDto milestonesStateDto)
        {
            return new MilestonesStateModel(milestonesStateDto.currentStep, milestonesStateDto.rescueWheelsCount);
        }

        /// <summary>
        /// Returns null for a null DTO. RetentionProgressController reads a null progress model as
        /// no progress to animate and shows a static bar.
        /// </summary>
        public MilestonesProgressModel ConvertMilestonesProgress(MilestonesProgressDto milestonesProgressDto)
        {
            if (milestonesProgressDto == null)
            {
                return null;
            }

            // The rewards are converted one by one through SelectArraySafe into a new array of the
            // same order.
            return new MilestonesProgressModel(milestonesProgressDto.previousStep, milestonesProgressDto.currentStep, 
                milestonesProgressDto.userMustUseRescueWheel, milestonesProgressDto.userReceivedRescueWheel, 
                milestonesProgressDto.milestoneRewards.SelectArraySafe<RewardDto, RewardModel>(x => _rewardConverter.Convert(x)));
        }
    }
}
