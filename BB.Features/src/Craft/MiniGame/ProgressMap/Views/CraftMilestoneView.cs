/*
 * Binds one round of the craft progress map to its milestone view. The constructor finds the
 * completion-state holder, the round-number text node, the tooltip-state holder and the rewards
 * container. Setup then switches those nodes to match a CraftMapRoundModel.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Craft.Common.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.MiniGame.ProgressMap.Views
{
    internal class CraftMilestoneView : UiControl, ICraftMilestoneView
    {
        public IRewardsComponent RewardsComponent { get; }

        private readonly IControlComponentHolder _completionStates;
        private readonly AbstractTextRendererNode _roundNumberTextRendererNode;
        private readonly IControlComponentHolder _milestoneTooltipStates;

        public CraftMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _completionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progression_element");
            _roundNumberTextRendererNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("round_number_tf");
            _milestoneTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_tooltip");

			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_cont");
        }

        public void Setup(CraftMapRoundModel roundModel)
        {
            // Only Active and Completed change the completion holder. Any other state leaves it in
            // whatever state it already had.
            switch (roundModel.State)
            {
                case CraftRoundState.Active:
                    _completionStates.ToState("actual");
                    break;
                case CraftRoundState.Completed:
                    _completionStates.ToState("complete");
                    break;
            }

            // The text is the plain decimal round number, for example "3".
            _roundNumberTextRendererNode?.SetText(roundModel.RoundNumber.ToString());

            // The "final" tooltip state is set only on the last round, for example round 5 when
            // MaxRoundNumber is 5. Earlier rounds leave the tooltip state untouched.
            if (roundModel.RoundNumber == roundModel.MaxRoundNumber)
            {
                _milestoneTooltipStates.ToState("final");
            }
        }
    }
}
