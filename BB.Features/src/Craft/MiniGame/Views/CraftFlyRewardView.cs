/*
 * Wraps the reward that flies across the craft mini game screen. Position reads and writes the
 * content's transform directly. The show and hide methods return state-change actions on the
 * "reward" holder, and the caller runs them.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.MiniGame.Views
{
    internal class CraftFlyRewardView : UiControl, ICraftFlyRewardView
    {
        public IRewardsComponent RewardsComponent { get; }

        public Vector2D Position
        {
            get => Content.TransformModel.Position;
            set => Content.TransformModel.Position = value;
        }
        
        private readonly IControlComponentHolder _rewardStates;

        public CraftFlyRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The rewards component wraps "rewards_states", which is a different node from the
            // "reward" holder that runs the show and hide states.
            _rewardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("reward");
			RewardsComponent = new RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("rewards_states"));
        }
		
        /// <summary>
        /// Nothing changes on screen until the caller runs the returned action.
        /// </summary>
        public AbstractAction GetShowAction()
        {
            return _rewardStates.ChangeStateAndWait("show");
        }

        public AbstractAction GetHideAction()
        {
            return _rewardStates.ChangeStateAndWait("hide");
        }
    }
}
