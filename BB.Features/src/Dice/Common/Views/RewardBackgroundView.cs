/*
 * Shows a reward inside a background view: the constructor finds the "reward_ph" node once, and
 * SetReward places each given reward view there, scaled to fit.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Cult;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Behavior.DisplayModeChanged;

namespace BB.Features.Dice.Common.Views
{
    internal class RewardBackgroundView : UiControl, IRewardBackgroundView
    {
        private readonly ContainerNode _rewardPlaceholder;

        public RewardBackgroundView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Looked up with FindById rather than FindByIdAndVerify, so SetReward relies on the
            // layout having a "reward_ph" node.
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");

        }

        /// <summary>
        /// Each call adds another view; earlier rewards are not removed here.
        /// </summary>
        public void SetReward(IContentView rewardView)
        {
            // FitBoth scales the reward view to fit the placeholder in both dimensions.
            _rewardPlaceholder.AddWithScaling(rewardView, StretchMode.FitBoth);
        }

        
    }
}
