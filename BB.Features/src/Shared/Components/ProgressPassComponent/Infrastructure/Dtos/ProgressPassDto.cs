/*
 * Field-only containers for progress pass data: the auto-open flag, the active round's progress,
 * and each round's number with its reward DTOs.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Dtos
{
    internal class ProgressPassDto
    {
        public bool autoOpen;
        public ProgressPassProgressDto progress;
        public ProgressPassRoundDto[] rounds;
    }

    internal class ProgressPassProgressDto
    {
        public int activeLevelAttempt;
        public int activeRoundNumber;
        public int activeRoundValue;
        public int activeRoundGoal;
        /// <summary>
        /// Nullable, matching the optional tier number in ProgressPassProgress.
        /// </summary>
        public int? activeTierNumber;
    }

    internal class ProgressPassRoundDto
    {
        public int roundNumber;
        public RewardDto[] rewardViews;
    }
}
