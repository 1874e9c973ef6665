/*
 * Bundle indicator badge that also shows item amounts on top of the base badge behaviour. A normal
 * item shows only the current amount. A promo item switches the values holder to its cross state
 * and shows the old amount alongside the current one.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views
{
    internal class BuyCardIndicatorView : BuyCardIndicatorBadgeViewBase, IBuyCardIndicatorView
    {
        private readonly ContainerNode _itemsAmountTextHolder;
        private readonly AbstractTextRendererNode _oldItemsAmountTextNode;
        private readonly IControlComponentHolder _valuesComponentHolder;

        public BuyCardIndicatorView(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            // Nodes are found by id once in the constructor and reused by both text setters.
            _itemsAmountTextHolder = content.FindById<ContainerNode>("dices_amount_text_holder");
            var oldAmountRootNode = content.FindById<ContainerNode>("dices_amount_old_text_holder");
            _oldItemsAmountTextNode = oldAmountRootNode.FindById<AbstractTextRendererNode>("reward_txt");
            _valuesComponentHolder = content.FindById<IControlComponentHolder>("values");
        }

        public override void SetItem(RoundItemsModel model, int modeIndex)
        {
            // The base class updates the badge itself; this override only adds the amount text.
            base.SetItem(model, modeIndex);
            SetItemText(model);
        }

        public override void SetPromoItem(RoundItemsModel model, int modeIndex)
        {
            base.SetPromoItem(model, modeIndex);
            SetPromoItemText(model);
        }

        private void SetItemText(RoundItemsModel model)
        {
            _valuesComponentHolder.ToState("normal");
            _itemsAmountTextHolder.ChangeText(model.ItemsAmountCurrent.ToString());
        }

        private void SetPromoItemText(RoundItemsModel model)
        {
            _valuesComponentHolder.ToState("cross");
            // The old amount text is written only here, and SetItemText leaves its last value in
            // place.
            _oldItemsAmountTextNode.SetText(model.ItemsAmountOld.ToString());
            _itemsAmountTextHolder.ChangeText(model.ItemsAmountCurrent.ToString());
        }
    }
}
