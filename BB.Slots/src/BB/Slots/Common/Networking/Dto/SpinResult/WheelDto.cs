/*
 * Models wheels as stages of fields, where each field holds rewards; WheelRewardDto extends
 * RewardDto with a position.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class WheelRewardDto : RewardDto
    {
        public int position;
    }
    
    public class WheelFieldDto
    {
        public int actionId;
        public int uncovered;
        public int stageFieldId;
        public WheelRewardDto[] rewards;
    }

    public class WheelDto
    {
        public int currentStageId;
        public int entriesCount;
        public int numberOfPicks;
        public int stageOrderId;
        public int weight;
        /// <summary>
        /// completed is an int here, unlike the bool on ScatterDataStageDto, whose other stage
        /// fields match these.
        /// </summary>
        public int completed;
        /// <summary>
        /// The field grid is jagged, so the inner arrays may differ in length.
        /// </summary>
        public WheelFieldDto[][] fields;
        public int[] randFieldKeys;
    }
}
