/*
 * Reward item that flies out and is collected, with separate fly and collect states on the
 * "item_fly" node for item rewards and for credits. The credits text takes an already formatted
 * string, and the rewards component wraps the "rewards_states" node.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class SideMissionFlyRewardView : UiControl, ISideMissionFlyRewardView
    {
        private readonly IControlComponentHolder _flyRewardViewStates;
        private readonly AbstractTextRendererNode _creditsAmountText;

        public SideMissionFlyRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _flyRewardViewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_fly");
            _creditsAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_text_credits");
            RewardComponents = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardComponents { get; }

        /// <summary>
        /// Sets the text exactly as given with no formatting, so callers pass the final display
        /// string.
        /// </summary>
        public void SetCreditsAmount(string amount)
        {
            _creditsAmountText.SetText(amount);
        }

        /// <summary>
        /// Items and credits use distinct states: "fly" and "collect" for items, "fly_credits" and
        /// "collect_credits" for credits.
        /// </summary>
        public AbstractIntervalAction GetFlyAction()
        {
            return _flyRewardViewStates.ChangeStateAndWait("fly");
        }

        public AbstractIntervalAction GetCollectAction()
        {
            return _flyRewardViewStates.ChangeStateAndWait("collect");
        }

        public AbstractIntervalAction GetCreditsFlyAction()
        {
            return _flyRewardViewStates.ChangeStateAndWait("fly_credits");
        }

        public AbstractIntervalAction GetCollectCreditsAction()
        {
            return _flyRewardViewStates.ChangeStateAndWait("collect_credits");
        }
    }
}
