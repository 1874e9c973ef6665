/*
 * Aggregates retention state, configuration and optional updates, and derives whether progress was
 * lost or milestone rewards are waiting to be collected. Both checks need updates that carry
 * milestone progress, so each is false when the updates block or its milestone progress is absent.
 */
using JetBrains.Annotations;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    internal class RetentionModel
    {
        public readonly RetentionStateModel RetentionState;
        public readonly RetentionConfigurationModel RetentionConfiguration;
        public readonly RetentionUpdatesModel RetentionUpdates;

        public RetentionModel(
            [NotNull] RetentionStateModel retentionState,
            [NotNull] RetentionConfigurationModel retentionConfiguration,
            [CanBeNull] RetentionUpdatesModel retentionUpdates)
        {
            RetentionState = retentionState;
            RetentionConfiguration = retentionConfiguration;
            RetentionUpdates = retentionUpdates;
        }

        public bool HasRetentionUpdates => RetentionUpdates != null;
        
        /// <summary>
        /// The short-circuit order matters: RetentionUpdates is dereferenced only after
        /// HasRetentionUpdates confirms it is not null.
        /// </summary>
        public bool IsProgressLost => HasRetentionUpdates && RetentionUpdates.HasMilestonesProgress && RetentionUpdates.MilestonesProgress.ProgressLost;
        
        public bool NeedCollectMilestoneRewards => HasRetentionUpdates && RetentionUpdates.HasMilestonesProgress && RetentionUpdates.MilestonesProgress.HasMilestoneRewards;
    }
}
