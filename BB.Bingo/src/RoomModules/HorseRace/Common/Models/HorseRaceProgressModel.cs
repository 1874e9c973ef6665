/*
 * Immutable horse race progress snapshot: end time, tier number, raw progress and balanced
 * progress.
 */
using System;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceProgressModel
    {
        public readonly DateTime TimeEnd;
        public readonly int Tier;
        public readonly int Progress;
        public readonly int BalancedProgress;

        public HorseRaceProgressModel(DateTime timeEnd, int tier, int progress, int balancedProgress)
        {
            TimeEnd = timeEnd;
            Tier = tier;
            Progress = progress;
            BalancedProgress = balancedProgress;
        }
    }
}
