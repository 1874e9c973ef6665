/*
 * Playable partial view of the round summary. It switches its root content to the "play" state,
 * either right away or awaitably. It also returns screen points for the fly-in start and announce
 * placeholders through a FlyRewardPointsComponent built on the root node.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views
{
    internal class RoundSummaryPlayablePartialView : RoundSummaryPartialViewBase, IRoundSummaryPlayablePartialView
    {
        /// <summary>
        /// Name of the state that Play and PlayAsync switch to.
        /// </summary>
        private const string PlayState = "play";

        private readonly FlyRewardPointsComponent _flyRewardPointsComponent;
        private readonly IControlComponentHolder _rootStates;

        public RoundSummaryPlayablePartialView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);
            // Null when the content is not an IControlComponentHolder; Play then does nothing.
            _rootStates = Content as IControlComponentHolder;
        }

        public void Play()
        {
            // The field is read once into a local, and the same value is both null-checked and
            // used.
            var states = _rootStates;
            if (states == null)
            {
                return;
            }

            states.ToState(PlayState);
        }

        public Task PlayAsync()
        {
            var states = _rootStates;
            if (states == null)
            {
                // Returns a completed task when there are no states.
                return Task.CompletedTask;
            }

            return states.ToStateAsync(PlayState);
        }

        /// <summary>
        /// The reward type is ignored, so every type resolves to the same announce placeholder. The
        /// same holds for the start point below.
        /// </summary>
        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
            => _flyRewardPointsComponent.TryGetRewardPoint(RoundSummaryConstants.AnnounceRewardPlaceholderId, out point);

        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
            => _flyRewardPointsComponent.TryGetRewardPoint(RoundSummaryConstants.StartRewardFlyPlaceholderId, out point);
    }
}
