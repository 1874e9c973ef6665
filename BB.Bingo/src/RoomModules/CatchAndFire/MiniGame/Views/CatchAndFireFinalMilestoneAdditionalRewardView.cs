/*
 * View for an additional reward on the final milestone. GetShowAction only builds an action that
 * switches the reward states to "show" and waits; the caller decides when to run it. SetRewardView
 * puts a reward view into the placeholder node, scaling it and widening the container horizontally
 * to fit.
 */
using Monosyne.Actions;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;


namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal class CatchAndFireFinalMilestoneAdditionalRewardView : UiControl, ICatchAndFireFinalMilestoneAdditionalRewardView
    {
        private readonly IControlComponentHolder _rewardStates;
        private readonly ContainerNode _rewardPlaceholder;

        public CatchAndFireFinalMilestoneAdditionalRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardStates = rootNode.FindById<IControlComponentHolder>("final_milestone_additional_reward");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");
        }

        public AbstractAction GetShowAction()
        {
            return _rewardStates.ChangeStateAndWait("show");
        }

        public void SetRewardView(IContentView view)
        {
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
        }
    }
}
