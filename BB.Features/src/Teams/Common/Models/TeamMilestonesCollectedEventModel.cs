/*
 * Immutable event that names a cycle id and the milestone indexes collected in it; the index array
 * is stored as passed.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamMilestonesCollectedEventModel
    {
        public readonly long CycleId;
        public readonly int[] Indexes;
        
        public TeamMilestonesCollectedEventModel(long cycleId, int[] indexes)
        {
            CycleId = cycleId;
            Indexes = indexes;
        }
    }
}
