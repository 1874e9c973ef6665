/*
 * Collection item with an id and a state. The state starts as Available and is set to Won,
 * CollectingStarted or Collected by plain setters with no ordering checks.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueCollectionItem
    {
        public readonly int Id;

        public FtueCollectionItem(int itemId)
        {
            Id = itemId;
            State = FtueCollectionItemState.Available;
        }

        public FtueCollectionItemState State { get; private set; }

        public void Win()
        {
            State = FtueCollectionItemState.Won;
        }

        public void StartCollecting()
        {
            State = FtueCollectionItemState.CollectingStarted;
        }

        public void Collect()
        {
            State = FtueCollectionItemState.Collected;
        }
    }
}
