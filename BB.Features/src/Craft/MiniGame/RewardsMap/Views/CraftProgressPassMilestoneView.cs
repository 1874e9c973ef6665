/*
 * Extends the shared progress-pass milestone view with a discount badge for craft rewards. Setup
 * runs the base milestone setup, then looks for a MarketPromo reward and shows its percentage on
 * the "discount" plate, or keeps the plate hidden. Clicking "btn_badge" shows a tooltip built over
 * the "discount_tooltip" node, which serves as both its container and its state holder.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Shared.Components.ProgressPassComponent.UI.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.RewardsMap.Views
{
    internal class CraftProgressPassMilestoneView : ProgressPassMilestoneView, ICraftProgressPassMilestoneView
    {
        private readonly IControlComponentHolder _discountPlateStates;
        private readonly AbstractTextRendererNode _discountAmountTextNode;

        public CraftProgressPassMilestoneView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) 
            : base(rootNode, contentManager)
        {
            _discountPlateStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("discount");
            _discountAmountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_discount");
            var tooltip = new TooltipComponent(
                inputManager,
                rootNode.FindByIdAndVerify<ContainerNode>("discount_tooltip"),
                rootNode.FindByIdAndVerify<IControlComponentHolder>("discount_tooltip"),
                null,
                null,
                null,
                true,
                "on",
                "hide",
                false
            );
            // The tooltip is referenced only by this handler, so the subscription keeps it alive
            // for as long as the button holds the handler.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_badge").Clicked += tooltip.Show;
        }

        public override void Setup(ProgressPassMilestone milestoneModel)
        {
            base.Setup(milestoneModel);
            SetDiscountIfAny(milestoneModel.FirstOrDefaultRewardOfType(RewardType.MarketPromo));
        }

        private void SetDiscountIfAny(RewardModel promoReward)
        {
            // Hiding first means a reused view never keeps a previous milestone's discount when
            // the new milestone has no promo reward.
            _discountPlateStates.ToState("hide");
            if (promoReward == null)
            {
                return;
            }

            _discountAmountTextNode.SetText(promoReward.Options.Market.Percentage.ToCommaSeparatedString());
            _discountPlateStates.ToState("show");
        }
    }
}
