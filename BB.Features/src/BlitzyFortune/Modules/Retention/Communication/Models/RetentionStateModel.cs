/*
 * Pairs the milestone state with the fish tank state that RetentionConverter builds from the
 * server state DTO; both references are stored as passed, with no null checks.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    internal class RetentionStateModel
    {
        public readonly MilestonesStateModel   MilestonesState;
        public readonly FishTankStateModel FishTankState;

        public RetentionStateModel(MilestonesStateModel milestonesState, FishTankStateModel fishTankState)
        {
            MilestonesState = milestonesState;
            FishTankState = fishTankState;
        }
    }
}
