/*
 * Describes one level span on the map, from Start to End, with its tier, phase and milestones.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireLevelModel
    {
        public readonly int Start;
        public readonly int End;
        public readonly int TierId;
        public readonly CatchAndFireLevelPhase Phase;
        public readonly IReadOnlyList<CatchAndFireMilestoneModel> Milestones;
        public readonly int Length;
        public bool IsPathPhase => Phase == CatchAndFireLevelPhase.Path;

        public CatchAndFireLevelModel(int start, int end, int tierId, CatchAndFireLevelPhase phase, IReadOnlyList<CatchAndFireMilestoneModel> milestones)
        {
            Start = start;
            End = end;
            TierId = tierId;
            Phase = phase;
            Milestones = milestones;
            // Length is computed once here; for example, Start 10 and End 25 give 15.
            Length = End - Start;
        }
    }
}
