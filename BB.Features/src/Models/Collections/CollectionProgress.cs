/*
 * Collected and total counts; IsCompleted needs exact equality, so 0 of 0 counts as complete and a
 * collected count above the total does not.
 */
namespace BB.Features.Models.Collections
{
    public class CollectionProgress
    {
        public readonly int CollectedCount;
        public readonly int TotalCount;

        public CollectionProgress(int collectedCount, int totalCount)
        {
            this.CollectedCount = collectedCount;
            this.TotalCount = totalCount;
        }

        public bool IsCompleted => this.CollectedCount == this.TotalCount;
    }
}
