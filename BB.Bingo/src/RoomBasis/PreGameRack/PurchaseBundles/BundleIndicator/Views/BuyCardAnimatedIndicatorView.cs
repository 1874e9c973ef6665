/*
 * A badge variant that shows, for a given mode, the current and old item amounts in a
 * mode-specific node and switches that node to a normal or promo state. Each Set call fills the
 * texts first and then lets the base class set visibility from the item's availability.
 */
using BB.Bingo.Room.Modules.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views
{
    internal class BuyCardAnimatedIndicatorView : BuyCardIndicatorBadgeViewBase, IBuyCardAnimatedIndicatorView
    {
        private const string TextNodeId = "reward_txt";

        public BuyCardAnimatedIndicatorView(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager)
        {
        }

        public override void SetItem(RoundItemsModel model, int modeIndex)
        {
            ApplyItemModel("normal", model, modeIndex);
            base.SetItem(model, modeIndex);
        }

        public override void SetPromoItem(RoundItemsModel model, int modeIndex)
        {
            ApplyItemModel("cross", model, modeIndex);
            base.SetPromoItem(model, modeIndex);
        }

        /// <summary>
        /// Null and zero both give an empty text, so a zero amount shows blank; 5 gives "5".
        /// </summary>
        private static string GetText(int? amount)
        {
            if (!amount.HasValue || amount.Value == 0)
            {
                return string.Empty;
            }

            return amount.Value.ToString();
        }

        private void ApplyItemModel(string promoState, RoundItemsModel model, int modeIndex)
        {
            // Nodes are looked up on each call by mode index, so mode 2 uses values_2, and both
            // amount texts use the same reward_txt id inside separate holders.
            var modeItem = Content.FindById<ControlNode>($"values_{modeIndex}");
            modeItem.ToState(promoState);
            modeItem.FindById<ContainerNode>("dices_amount_text_holder").FindById<AbstractTextRendererNode>(TextNodeId).SetText(GetText(model.ItemsAmountCurrent));
            modeItem.FindById<ContainerNode>("dices_amount_old_text_holder").FindById<AbstractTextRendererNode>(TextNodeId).SetText(GetText(model.ItemsAmountOld));
        }
    }
}
