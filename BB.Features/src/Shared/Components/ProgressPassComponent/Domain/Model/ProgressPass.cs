/*
 * Holds the progress pass aggregate: an ordered milestone array, the current progress and an
 * auto-open flag, with read-only views derived from them. The derived properties match
 * Progress.RoundNumber against milestone Number, and they need a non-empty Milestones array.
 * CompleteActiveRound and ActivateNextRound do not change any milestone State. They only queue
 * transition kinds on milestones, which RoundsWithStateTransitions then collects.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.Shared.Common;
using BB.Utils;

namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Model
{
    internal class ProgressPass : IAggregateRoot
    {
        public ProgressPass(ProgressPassMilestone[] milestones, ProgressPassProgress progress, bool autoOpen)
        {
            UpdateData(milestones, progress, autoOpen);
        }

        public ProgressPassMilestone[] Milestones { get; private set; }
        public ProgressPassProgress Progress { get; private set; }
        public bool AutoOpen { get; private set; }

        /// <summary>
        /// Taken from the last array element, so the array order decides which milestone counts as
        /// last.
        /// </summary>
        public int LastNumber => Milestones.Last().Number;

        public bool IsLastMilestone => Progress.RoundNumber == LastNumber;

        /// <summary>
        /// First throws if no milestone has a Number equal to Progress.RoundNumber.
        /// </summary>
        public IReadOnlyList<RewardModel> CurrentRoundRewards => Milestones.First(r => r.Number == Progress.RoundNumber).RewardViews;

        public IReadOnlyList<RewardModel> LastRoundRewards => Milestones.Last().RewardViews;

        public ProgressPassMilestone[] RoundsWithStateTransitions => Milestones.Where(r => !r.StateTransitions.IsNullOrEmpty()).ToArray();

        public void UpdateData(
            ProgressPassMilestone[] milestones,
            ProgressPassProgress progressPass,
            bool autoOpen)
        {
            Milestones = milestones;
            Progress = progressPass;
            AutoOpen = autoOpen;
        }

        public void UpdateData(ProgressPass progressPass)
        {
            Milestones = progressPass.Milestones;
            Progress = progressPass.Progress;
            AutoOpen = progressPass.AutoOpen;
        }

        public void CompleteActiveRound()
        {
            // First throws if no milestone is in the Active state.
            Milestones.First(r => r.State == ProgressPassMilestoneState.Active)
                .AddTransition(ProgressPassMilestoneTransitionKind.ToCompleted);
        }

        public void ActivateNextRound()
        {
            // Example: with states Completed, Active, Inactive, the first two elements are skipped
            // and the third gets ToActive. If the active milestone is last, or none is active,
            // FirstOrDefault yields null and nothing is queued.
            Milestones.SkipWhile(r => r.State != ProgressPassMilestoneState.Active).Skip(1).FirstOrDefault()
                ?.AddTransition(ProgressPassMilestoneTransitionKind.ToActive);
        }
    }
}
