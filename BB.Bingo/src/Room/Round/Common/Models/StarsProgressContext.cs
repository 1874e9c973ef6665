/*
 * Tracks star progress granted by completing collection items during a round. SetRewards fixes the
 * cap as the number of StarsProgress rewards, and SetCollectionItems supplies the items. Both must
 * be called before TryAdvanceProgress. Each distinct item id counts at most once.
 */
namespace BB.Bingo.Room.Round.Common.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using Features.Models.Collections;
    using Features.Models.Rewards;
    using Features.Stars.Models;
    using Monosyne;

    public class StarsProgressContext
    {
        private readonly List<int> _processedCollectionItems;

        private int _totalProgress;
        private IReadOnlyList<RewardModel> _rewards;
        private IReadOnlyList<CollectionItem> _collectionItems;

        public StarsProgressContext(StarsProgressInfo info)
        {
            Info = info;
            _processedCollectionItems = new List<int>();
        }

        public StarsProgressInfo Info { get; }
        public IReadOnlyList<RewardModel> Rewards => _rewards;

        public void SetCollectionItems(IReadOnlyList<CollectionItem> collectionItems)
        {
            _collectionItems = collectionItems;
        }
        
        public void SetRewards(IReadOnlyList<RewardModel> rewards)
        {
            _rewards = rewards;
            // The cap equals the number of StarsProgress rewards; for example, two such rewards
            // allow two advances.
            _totalProgress = rewards.Count(r => r.Type == RewardType.StarsProgress);
        }

        public bool TryAdvanceProgress(int collectionItemId, out int progress)
        {
            progress = 0;
            
            if(!Info.IsAvailable)
            {
                return false;
            }
            
            // Advances only while below the cap, for a new id, and when that item is listed with
            // an Amount of 0.
            if(_processedCollectionItems.Count < _totalProgress
               && !_processedCollectionItems.Contains(collectionItemId)
               && _collectionItems.Any(c => c.Id == collectionItemId && c.Amount == 0))
            {
                _processedCollectionItems.Add(collectionItemId);
                // Progress is the running count after adding. With a cap of 2, the first two
                // qualifying ids give 1 and 2, and later ids give false.
                progress = _processedCollectionItems.Count;
            }

            return progress > 0;
        }
    }
}
