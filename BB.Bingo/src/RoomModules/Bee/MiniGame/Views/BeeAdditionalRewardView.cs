/*
 * Holds one extra reward: a placeholder that takes the reward's content view, and a state holder
 * whose "show" transition reveals it.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeAdditionalRewardView : UiControl, IBeeAdditionalRewardView
    {
        private readonly IControlComponentHolder _rewardStates;
        private readonly ContainerNode _rewardPlaceholder;

        public BeeAdditionalRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardStates = rootNode.FindById<IControlComponentHolder>("additional_reward");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("ph");
        }

        /// <summary>
        /// Returned as an unstarted action, so the caller can put it in a sequence with other
        /// animations.
        /// </summary>
        public AbstractAction GetShowAction() => _rewardStates.ChangeStateAndWait("show");

        /// <summary>
        /// Puts the given view into the "ph" node with the placeholder helper that scales the
        /// content and widens the container horizontally.
        /// </summary>
        public void SetRewardView(IContentView view) => _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
    }
}
