/*
 * One reward row in the round summary. SetReward places the reward view and its count text. The
 * row show and hide, the icon hide and explosion, and the icon fly are all returned as interval
 * actions. The caller sequences and starts them, so building an action changes nothing on screen
 * by itself.
 */
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal class ThanksgivingSummaryRowRewardView : UiControl, IThanksgivingSummaryRowRewardView
    {
        private readonly IControlComponentHolder _rowStates;
        /// <summary>
        /// "reward_icon" serves both as this state holder and, in _rewardIconNode, as the node
        /// moved by the fly action.
        /// </summary>
        private readonly IControlComponentHolder _rewardIconStates;
        private readonly AbstractTextRendererNode _rewardCountTextNode;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractNode _rewardIconNode;

        public ThanksgivingSummaryRowRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rowStates = rootNode.FindById<IControlComponentHolder>("reward_row");
            _rewardIconStates = rootNode.FindById<IControlComponentHolder>("reward_icon");
            _rewardIconNode = rootNode.FindById("reward_icon");
            _rewardCountTextNode = rootNode.FindById<AbstractTextRendererNode>("value_tf");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");
        }

        public void SetReward(IContentView view, string countText)
        {
            // Scales the reward view into "reward_ph" and widens the container horizontally, then
            // sets the count text as given.
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
            _rewardCountTextNode.SetText(countText);
        }

        public AbstractIntervalAction GetShowRowAction()
        {
            return _rowStates.ChangeStateAndWait("show");
        }

        public AbstractIntervalAction GetHideRowAction()
        {
            return _rowStates.ChangeStateAndWait("hide");
        }

        public AbstractIntervalAction GetHideRewardAction()
        {
            return _rewardIconStates.ChangeStateAndWait("hide");
        }

        /// <summary>
        /// Only builds the move; the target is converted into the icon's parent space, and the
        /// action runs from the icon's current local position once the caller starts it.
        /// </summary>
        public AbstractIntervalAction GetFlyRewardAction(Vector2D targetWorldPosition, int duration)
        {
            var worldToLocal = _rewardIconNode.Parent.CalculateWorldToLocal(targetWorldPosition);
            return _rewardIconNode.GetMoveAction(_rewardIconNode.TransformModel.Position, worldToLocal, duration);
        }

        public AbstractIntervalAction GetRewardExplosionAction()
        {
            return _rewardIconStates.ChangeStateAndWait("explosion");
        }
    }
}
