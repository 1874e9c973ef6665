/*
 * Yields at most one ItemsWonsState, and only when the round has collection rewards for items the
 * city has not yet collected. Those rewards are marked as new. A feed post is also built for them,
 * using brag info when any reward carries it. Create is an iterator, so this lookup and the IsNew
 * marking run only when its result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Feed.Model;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.ItemsWonsState
{
    class ItemsWonsStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly System.Func<ItemsWonsState.Parameters, ItemsWonsState> _createItemsWonsStateFunc;

        public ItemsWonsStateFactory(
            System.Func<ItemsWonsState.Parameters, ItemsWonsState> createItemsWonsStateFunc
        )
        {
            _createItemsWonsStateFunc = createItemsWonsStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            var collections = FindNewCollectionItemsRewards(context);
            if (collections.Count <= 0)
            {
                yield break;
            }

            var feedpostModel = CreateFeedpostModel(collections);
            var statePrams = new ItemsWonsState.Parameters(collections, feedpostModel);
            yield return _createItemsWonsStateFunc(statePrams);
        }

        private static FeedpostModel CreateFeedpostModel(IReadOnlyCollection<RewardModel> collections)
        {
            var bragReward = collections.FirstOrDefault(r => r.Options?.Brag != null);
            if (bragReward != null)
            {
                return Feedpost.FromBragInfo(bragReward.Options.Brag);
            }

            // The list is non-empty here because Create stops on a zero count, so First() has an
            // element. For example, ids [5] give a single collection post and ids [5, 7] give a
            // list post.
            var collectdsId = collections.Select(c => c.ItemId).ToArray();
            return collectdsId.Length > 1 ? Feedpost.CollectionList(collectdsId) : Feedpost.Collection(collectdsId.First());
        }

        private static IReadOnlyCollection<RewardModel> FindNewCollectionItemsRewards(RoundSummaryContext context)
        {
            // This query is deferred, so it is evaluated again for each reward checked in the Any
            // call below.
            var uncollectedItems = context.CityInfo.CollectionItems.GetAllItems()
                .Where(i => i.IsCollected == false);
            var collections =
                context.GetUniqueRewards(RewardType.Collection, r => uncollectedItems.Any(c => c.Id == r.ItemId));
            // This changes the options on the reward objects themselves, so other readers of those
            // rewards also see them as new.
            collections.ForEach(i => i.Options.IsNew = true);

            return collections;
        }
    }
}
