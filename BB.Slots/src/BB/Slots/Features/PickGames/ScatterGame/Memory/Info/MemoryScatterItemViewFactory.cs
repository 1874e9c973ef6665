/*
 * Chooses and configures the item view for one memory pick. Fail picks get a fail view. Winning
 * picks get a view picked by reward type: coin views also receive a reward state that ranks their
 * amount against the other items of that type, fetched through the caller's query. Collection
 * views receive a function that builds collectible views. The chosen view is then bound to the
 * model.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items;
using Monosyne;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Info
{
    internal class MemoryScatterItemViewFactory
    {
        private readonly IRewardViewFactory _rewardViewFactory;

        public MemoryScatterItemViewFactory(IRewardViewFactory rewardViewFactory)
        {
            _rewardViewFactory = rewardViewFactory;
        }

        public IMemoryScatterItemView Create(MemoryPickItemModel model, IPickButtonView buttonView, Func<PickGameRewardType, System.Collections.Generic.IEnumerable<MemoryPickItemModel>> queryFunc)
        {
            IMemoryScatterItemView view;
            if (model.IsFail)
            {
                view = new MemoryScatterFailItemView(buttonView);
            }
            else
            {
                switch (model.RewardType)
                {
                    case PickGameRewardType.Coins:
                        var rewardState = GetCoinsState(model, queryFunc);
                        view = new MemoryScatterCoinsItemView(buttonView).WithRewardState(rewardState);
                        break;
                    case PickGameRewardType.Collection:
                        view = new MemoryScatterCollectionItemView(buttonView).WithCollectionCreateFunc(CollectionCreateFunc);
                        break;
                    default:
                        view = new MemoryScatterNumericItemView(buttonView);
                        break;
                }
            }
            
            // WithModel returns the general pick item view, hence the cast back to the memory item
            // view type.
            return (IMemoryScatterItemView) view.WithModel(model);
        }

        /// <summary>
        /// Ranks a coin item among the items the query returns for its type. It returns reward_1
        /// when no item is smaller, reward_3 when no item is larger, and reward_2 otherwise. With
        /// amounts 100, 250 and 500, the 100 gets reward_1, the 500 gets reward_3 and the 250 gets
        /// reward_2. The first check wins ties, so equal amounts everywhere, or an empty query,
        /// give reward_1.
        /// </summary>
        private static string GetCoinsState(MemoryPickItemModel model, Func<PickGameRewardType, System.Collections.Generic.IEnumerable<MemoryPickItemModel>> queryFunc)
        {
            var items = queryFunc.Invoke(model.RewardType).ToArray();
            if (items.All(c => c.RewardModel.DisplayAmount >= model.RewardModel.DisplayAmount))
            {
                return "reward_1";
            }
            if (items.All(c => c.RewardModel.DisplayAmount <= model.RewardModel.DisplayAmount))
            {
                return "reward_3";
            }
            return "reward_2";
        }

        /// <summary>
        /// Handed to collection item views so they can build a collectible view for an id and size
        /// when they need one.
        /// </summary>
        private IContentView CollectionCreateFunc(int id, Size size)
        {
            return _rewardViewFactory.Create(RewardType.Collection, new Options {Id = id, Size = size});
        }
    }
}
