/*
 * Models a scatter pick game: ScatterStateDto holds bet, stage and uncovered-field state plus one
 * completion reward, and ScatterGameFrameDto wraps that state together with the frame's own reward
 * array. Both types implement IDataEnumerator<RewardDto>, each over its own rewards.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    /// <summary>
    /// Enumerates only completionReward, yielding nothing when it is null.
    /// </summary>
    public class ScatterStateDto : IDataEnumerator<RewardDto>
    {
        public int currentPickGameStage;
        public bool isCompleted;
        public int bet;
        public int lines;
        public int totalBet;
        public int cheatsEnabled;
        /// <summary>
        /// Stages pass through the same custom converter as in MiniGameStateDto.
        /// </summary>
        [JsonConverter(typeof(ScatterDataStagesDtoConverter))]
        public ScatterDataStageDto[] unclaimedPickGameItems;
        public int completionCount;
        public RewardDto completionReward;
        public int scatterPersistenceCount;
        public ScatterDataFieldDto[] uncoveredPickGameItems;
        /// <summary>
        /// A single int here, while MiniGameStateDto holds an int array under the same name.
        /// </summary>
        public int pickGameTypeId;
        public int bonusGameIndex;
        public Dictionary<string, int> counters;

        public IEnumerable<RewardDto> Enumerate()
        {
            if (completionReward == null)
                return Enumerable.Empty<RewardDto>();
            // Wraps the one reward in an array, so a non-null reward gives a sequence of length 1.
            return new[] {completionReward};
        }
    }

    /// <summary>
    /// Only the frame's own rewards are enumerated; scatterState's completion reward has to be read
    /// separately.
    /// </summary>
    public class ScatterGameFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public ScatterStateDto scatterState;
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
