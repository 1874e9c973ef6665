/*
 * Wraps one tooltip reward row by finding a linear layout group, a reward placeholder and a value
 * text node in its tree. The layout group's layout element is exposed so a parent layout can
 * arrange the row. A reward is shown either alone, with the placeholder widened to fit it, or
 * scaled in next to a description.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Layouts;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    internal class HorseRaceTierTooltipRewardView : UiControl, IHorseRaceTierTooltipRewardView
    {
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _rewardText;
        
        private readonly LinearLayoutGroupNode _layoutNode;
        public ILayoutElement LayoutElementInterface => _layoutNode.LayoutElementInterface;
        
        public HorseRaceTierTooltipRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _layoutNode = rootNode.FindById<LinearLayoutGroupNode>("layout_node");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");
            _rewardText = rootNode.FindById<AbstractTextRendererNode>("value");
        }

        /// <summary>
        /// Leaves the value text unchanged.
        /// </summary>
        public void SetReward(IContentView rewardView)
        {
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(rewardView);
        }

        /// <summary>
        /// Unlike SetReward, this does not widen the placeholder.
        /// </summary>
        public void SetRewardWithDescription(IContentView rewardView, string rewardDescription)
        {
            _rewardPlaceholder.AddWithScaling(rewardView);
            _rewardText.SetText(rewardDescription);
        }
    }
}
