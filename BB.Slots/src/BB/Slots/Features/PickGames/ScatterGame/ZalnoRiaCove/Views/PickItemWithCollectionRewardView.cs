/*
 * Pick item view that can show a collection reward. The constructor finds the item_placeholder
 * container inside the button. When winnings are set, a node built by the function supplied
 * through WithCollectionItemFactoryFunc is added there for the reward's item id, at the
 * placeholder's size. The win-type state is always the item event state, whatever the model holds.
 */
using System;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Views
{
    internal class PickItemWithCollectionRewardView : PickItemView
    {
        private const string StateArg = "icon";
        protected readonly ContainerNode CollectionItemContainer;
        private Func<int, Size, AbstractNode> _collectionNodeFactoryFunc;

        public PickItemWithCollectionRewardView(IPickButtonView button)
            : base(button)
        {
            CollectionItemContainer = button.Button.FindById<ContainerNode>("item_placeholder");
        }

        /// <summary>
        /// Must be called before winnings are set for a model with a collection reward, because
        /// SetWinnings invokes the function without a null check.
        /// </summary>
        public PickItemWithCollectionRewardView WithCollectionItemFactoryFunc(Func<int, Size, AbstractNode> func)
        {
            _collectionNodeFactoryFunc = func;
            return this;
        }

        protected override void SetWinType(PickItemModel model)
        {
            // Controls that lack this state are left as they are rather than being sent to a state
            // they do not have.
            var itemEventName = CommonEventNames.GetItemEventName(StateArg);
            foreach (var winTypeControl in WinTypeControls)
            {
                if (winTypeControl.HasState(itemEventName))
                {
                    winTypeControl.ToState(itemEventName);
                }
            }
        }

        protected override void SetWinnings(PickItemModel model)
        {
            base.SetWinnings(model);
            if (model.Rewards.TryGetValue(PickGameRewardType.Collection, out var reward))
            {
                // The built node takes the placeholder's bounds as they are at this moment.
                var collectionItem = _collectionNodeFactoryFunc.Invoke(reward.RawModel.ItemId, CollectionItemContainer.BoundingRect.Size());
                CollectionItemContainer.AddChild(collectionItem);
            }
        }
    }
}
