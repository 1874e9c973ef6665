/*
 * Fills a summary banner with a reward. The constructor finds a state switcher, an icon
 * placeholder and an amount text in the scene tree by id, and both setters reuse these nodes. Each
 * setter picks a banner state and adds the reward view to the placeholder, scaled to fit inside
 * it. Only the simple variant writes an amount.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views
{
    internal class GoldenWheelSummaryBannerView : SummaryBannerViewBase, IGoldenWheelSummaryBannerView
    {
        private readonly IControlComponentHolder _rewardStates;
        private readonly ContainerNode _rewardIconPlaceholder;
        private readonly AbstractTextRendererNode _rewardAmount;

        public GoldenWheelSummaryBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The ids "reward_value_states", "reward_ph" and "tf_value" must match the banner's
            // scene layout.
            _rewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_value_states");
            _rewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_ph");
            _rewardAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_value");
        }

        public void SetSimpleReward(IContentView rewardView, string amount)
        {
            _rewardStates.ToState("simple");
            _rewardIconPlaceholder.AddWithScaling(rewardView, StretchMode.FitInside);
            _rewardAmount.SetText(amount);
        }

        public void SetStyleUiReward(IContentView rewardView)
        {
            _rewardStates.ToState("styled_ui");
            // No amount text is written here, so any text left by an earlier SetSimpleReward call
            // stays in the text node.
            _rewardIconPlaceholder.AddWithScaling(rewardView, StretchMode.FitInside);
        }
    }
}
