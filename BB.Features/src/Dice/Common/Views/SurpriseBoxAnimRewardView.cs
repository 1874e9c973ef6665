/*
 * Flying reward view that adds three things to the fly and hide actions of FlyAnimRewardView: a
 * rewards component, a credits amount text and a separate "land_credits" landing state.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class SurpriseBoxAnimRewardView : FlyAnimRewardView, ISurpriseBoxAnimRewardView
    {
        private readonly AbstractTextRendererNode _rewardAmountText;
        public IRewardsComponent RewardsComponent { get; }

        public SurpriseBoxAnimRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_ph_cont");
            _rewardAmountText = rootNode.FindById<AbstractTextRendererNode>("reward_text_credits");
        }

        /// <summary>
        /// The amount is displayed exactly as passed, with no formatting.
        /// </summary>
        public void SetRewardAmount(string amount)
        {
            _rewardAmountText.SetText(amount);
        }
        
        /// <summary>
        /// Landing for credit rewards; the item landing comes from the inherited GetLandAction.
        /// </summary>
        public AbstractAction GetCreditsLandAction()
        {
            return RootNodeStates.ChangeStateAndWait("land_credits");
        }
    }
}
