/*
 * Models scatter pick stages: each stage holds a jagged grid of fields, and each field records its
 * action, uncovered state and rewards. Fields expose their rewards through
 * IDataEnumerator<RewardDto>, which returns an empty sequence for null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ScatterDataFieldDto : IDataEnumerator<RewardDto>
    {
        public int actionId;
        /// <summary>
        /// uncovered is an int, not a bool.
        /// </summary>
        public int uncovered;
        public int stageFieldId;
        public RewardDto[] rewards;
        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }

    public class ScatterDataStageDto
    {
        public int currentStageId;
        public int entriesCount;
        public int numberOfPicks;
        public int stageOrderId;
        public int weight;
        /// <summary>
        /// The grid is jagged, so the inner arrays may differ in length.
        /// </summary>
        public ScatterDataFieldDto[][] fields;
        public bool completed;
        public int[] randFieldKeys;
        public int[] order;
    }
}
