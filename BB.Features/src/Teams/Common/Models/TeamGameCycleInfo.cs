/*
 * Immutable snapshot of a team game cycle: shared and personal goal targets, shared progress, end
 * time in milliseconds and cycle id.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamGameCycleInfo
    {
        public readonly int SharedGoalTarget;
        public readonly int SharedGoalProgress;
        public readonly int PersonalGoalTarget;
        public readonly long CycleEndTimeMs;
        public readonly long CycleId;

        public TeamGameCycleInfo(int sharedGoalTarget, int sharedGoalProgress, int personalGoalTarget, long cycleEndTimeMs, long cycleId)
        {
            SharedGoalTarget = sharedGoalTarget;
            SharedGoalProgress = sharedGoalProgress;
            PersonalGoalTarget = personalGoalTarget;
            CycleEndTimeMs = cycleEndTimeMs;
            CycleId = cycleId;
        }

        /// <summary>
        /// Counts as reached only when the target is positive. For example, progress 5 with target
        /// 5 gives true, while progress 0 with target 0 gives false.
        /// </summary>
        public bool IsSharedGoalReached => SharedGoalProgress >= SharedGoalTarget && SharedGoalTarget > 0;
    }
}
