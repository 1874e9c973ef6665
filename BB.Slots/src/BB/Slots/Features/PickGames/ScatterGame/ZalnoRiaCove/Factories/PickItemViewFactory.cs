/*
 * Chooses the view for each pick item. Items whose rewards include a collection reward get a view
 * that can place a built collection item node, and all others get a plain PickItemView. The
 * collection view receives a function that asks the shared builder for an outlined item on every
 * call.
 */
using System.Linq;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Builders;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Views;
using Monosyne;
using Monosyne.Scene.V3;
namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Factories
{
    internal class PickItemViewFactory : IPickItemViewFactory
    {
        protected readonly ICollectionItemBuilder _collectionItemBuilder;

        public PickItemViewFactory(ICollectionItemBuilder collectionItemBuilder)
        {
            _collectionItemBuilder = collectionItemBuilder;
        }

        public IPickItemView Create(IPickButtonView button, PickItemModel model)
        {
            if (model.Rewards.Any(r => r.Value.Type == PickGameRewardType.Collection))
            {
                return new PickItemWithCollectionRewardView(button)
                    .WithCollectionItemFactoryFunc(CollectionItemFactoryFunc)
                    .WithModel(model);
            }
            else
            {
                return new PickItemView(button).WithModel(model);
            }
        }

        /// <summary>
        /// WithOutline is called right before each Build because the builder clears its outline
        /// after one build. For example, item 7 at 120x120 gets a white outline of size 3.
        /// </summary>
        private AbstractNode CollectionItemFactoryFunc(int itemId, Size size)
        {
            return _collectionItemBuilder.WithOutline(Color.White, 3).Build(itemId, size);
        }
    }
}
