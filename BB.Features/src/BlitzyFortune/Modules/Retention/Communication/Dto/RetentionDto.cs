/*
 * Retention payload: state, configuration and updates, plus the fact type they share. Reward
 * enumeration runs RetentionDto to RetentionUpdatesDto to MilestonesProgressDto, and a null at
 * either of the first two steps gives an empty sequence. Only milestones progress contributes
 * rewards. Fish tank progress, state and configuration are carried but never enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Dto
{
    internal class RetentionDto: IDataEnumerator<RewardDto>
    {
        public RetentionStateDto retentionState;
        public RetentionConfigurationDto retentionConfiguration;
        public RetentionUpdatesDto retentionUpdates;

        /// <summary>
        /// With retentionUpdates null, ?? replaces the missing sequence with an empty one, so
        /// callers never get null.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => retentionUpdates?.Enumerate() ?? Enumerable.Empty<RewardDto>();
    }

    internal class RetentionStateDto
    {
        public MilestonesStateDto milestonesState;
        public FishTankStateDto fishTankState;
    }

    internal class RetentionConfigurationDto
    {
        public int[] milestones;
        public string configName;
        public bool rescueWheelEnabled;
    }

    internal class RetentionUpdatesDto: IDataEnumerator<RewardDto>
    {
        public MilestonesProgressDto milestonesProgress;
        public FishTankProgressDto fishTankProgress;
        public FactDto dailyFact;
        public bool halfProgressEncouragement;
        public bool showTutorial;
        
        /// <summary>
        /// fishTankProgress is not included, so fish tank rewards do not appear in this
        /// enumeration.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => milestonesProgress?.Enumerate() ?? Enumerable.Empty<RewardDto>();
    }

    /// <summary>
    /// Fact text with server instrumentation data kept as untyped values.
    /// </summary>
    internal class FactDto
    {
        public string text;
        public Dictionary<string, object> serverInstrumentationData;
    }
}
