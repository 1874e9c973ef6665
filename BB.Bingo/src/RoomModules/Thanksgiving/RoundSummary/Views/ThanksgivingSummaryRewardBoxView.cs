/*
 * Reward box in the round summary. SetReward places the reward view and its text. The box fly-out,
 * box hide and icon explosion are returned as interval actions that the caller sequences.
 * FlyRewardAsync moves the reward icon to a world position and completes when the move ends or the
 * token cancels.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Actions.Interval;
using Monosyne.Events;
using Monosyne.Extensions;
using Monosyne.Content;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal class ThanksgivingSummaryRewardBoxView : UiControl, IThanksgivingSummaryRewardBoxView
    {
        private readonly IControlComponentHolder _rootStates;
        private readonly AbstractNode _rewardIconNode;
        private readonly IControlComponentHolder _rewardIconStates;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _rewardTextNode;

        public ThanksgivingSummaryRewardBoxView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // "modes" drives the whole box, and "reward_icon" is fetched twice: as a state holder
            // for the explosion and as the node that moves.
            _rootStates = _rootNode.FindById<IControlComponentHolder>("modes");
            _rewardIconStates = rootNode.FindById<IControlComponentHolder>("reward_icon");
            _rewardIconNode = rootNode.FindById("reward_icon");
            _rewardPlaceholder = _rootNode.FindById<ContainerNode>("reward_ph");
            _rewardTextNode = _rootNode.FindById<AbstractTextRendererNode>("value");
        }

        public void SetReward(IContentView view, string text)
        {
            // The reward view is scaled into "reward_ph", and the container is widened
            // horizontally to fit it.
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
            _rewardTextNode.SetText(text);
        }

        public AbstractIntervalAction GetBoxFlyOutAction()
        {
            // Returns an action built from the state change; nothing plays until the caller runs
            // it.
            return _rootStates.ChangeStateAndWait("fly");
        }

        public AbstractIntervalAction GetBoxHideAction()
        {
            return _rootStates.ChangeStateAndWait("hide");
        }

        public AbstractIntervalAction GetRewardExplosionAction()
        {
            return _rewardIconStates.ChangeStateAndWait("explosion");
        }

        public Task FlyRewardAsync(Vector2D targetWorldPosition, int duration, CancellationToken token)
        {
            // The target is converted into the icon's parent space, because the move goes from the
            // icon's current local position to a local point.
            var worldToLocal = _rewardIconNode.Parent.CalculateWorldToLocal(targetWorldPosition);
            // Started on the content's frame pulse; the token is passed to StartActionAsync, and
            // duration is passed unchanged to GetMoveAction.
            return _rewardIconNode.GetMoveAction(_rewardIconNode.TransformModel.Position, worldToLocal, duration)
                .StartActionAsync(Content.GetFramePulse(), token);
        }
    }
}
