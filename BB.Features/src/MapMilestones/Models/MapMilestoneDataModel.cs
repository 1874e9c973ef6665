/*
 * Converts a milestone transfer object into the mutable MapMilestoneData model. Objectives are
 * keyed by objective id. The milestone type and state are mapped from strings, and progress,
 * threshold and reward type are copied across.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.MapMilestones.Models
{
    public class MapMilestoneData
    {
        /// <summary>
        /// Keyed by objective id, so lookups by id do not need to scan the objectives.
        /// </summary>
        public Dictionary<int, MapMilestoneObjectiveModel> Objectives;
        public MapMilestoneState State;
        public MapMilestoneObjectiveType ObjectiveType;
        public long CurrentProgress;
        public MapMilestonePrizeType PrizeType;
        public int ThresholdOfProgress;

        /// <summary>
        /// Starts with an empty dictionary, so an instance built without the converter never has
        /// null Objectives.
        /// </summary>
        public MapMilestoneData()
        {
            Objectives = new Dictionary<int, MapMilestoneObjectiveModel>();
        }
    }

    public static class MapMilestoneDataDtoExtensions
    {
        private const string StateUnlocked = "unlocked";
        private const string StateCompleted = "completed";
        private const string StateLocked = "locked";

        /// <summary>
        /// ToDictionary throws if two objectives share an objective_id. The milestone type reuses
        /// the tier parser, and reward_type is cast straight to the enum, so numbers with no
        /// matching member pass through unchanged.
        /// </summary>
        public static MapMilestoneData ToModel(this MapMilestoneDataDto @this)
            => new MapMilestoneData
            {
                Objectives = @this.objectives.ToDictionary(m => m.objective_id, m => m.ToModel()),
                ObjectiveType = @this.type.ToObjectiveType(),
                CurrentProgress = @this.current_progress,
                State = ToState(@this.state),
                ThresholdOfProgress = @this.threshold,
                PrizeType = (MapMilestonePrizeType) @this.reward_type
            };

        /// <summary>
        /// Matches exact lowercase strings. Any other value, including null or a different case,
        /// becomes Undefined instead of failing.
        /// </summary>
        private static MapMilestoneState ToState(string state)
        {
            switch (state)
            {
                case StateUnlocked: return MapMilestoneState.Unlocked;
                case StateCompleted: return MapMilestoneState.Completed;
                case StateLocked: return MapMilestoneState.Locked;
                default: return MapMilestoneState.Undefined;
            }
        }
    }
}
