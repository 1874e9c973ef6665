/*
 * Base for round summary state views. It locates reward fly-in start and announce points through
 * placeholders in the root node, and measures the collection placeholder. It also sets the view's
 * own frame pulse time scale. The members are virtual so derived views can change each lookup.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views
{
    public abstract class RoundSummaryStateViewBase : UiControl, IRoundSummaryStateView
    {
        private readonly FlyRewardPointsComponent _flyRewardsPointsComponent;

        protected RoundSummaryStateViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Built on the same root node the view wraps, so point lookups search this view's own
            // hierarchy.
            _flyRewardsPointsComponent = new FlyRewardPointsComponent(rootNode);
        }

        /// <summary>
        /// Fetched from Content on each access.
        /// </summary>
        protected IFramePulse FramePulse => Content.GetFramePulse();

        /// <summary>
        /// The base ignores the reward type; a derived view can override this to pick a point per
        /// type.
        /// </summary>
        public virtual bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
            => _flyRewardsPointsComponent.TryGetRewardPoint(RoundSummaryConstants.StartRewardFlyPlaceholderId, out point);

        public virtual bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
            => _flyRewardsPointsComponent.TryGetRewardPoint(RoundSummaryConstants.AnnounceRewardPlaceholderId, out point);

        public virtual bool TryGetCollectionSize(out Size size)
        {
            // The collection size is the size of the placeholder's bounding rectangle.
            var collectionNode = Content.FindById(RoundSummaryConstants.CollectionPlaceholderId);
            if (collectionNode != null)
            {
                size = collectionNode.BoundingRect.Size();
                return true;
            }

            // When the placeholder is absent, size is Size.Empty and the method returns false.
            size = Size.Empty;
            return false;
        }

        /// <summary>
        /// Sets only the view's own frame pulse. Unlike RoundSummaryPartialViewBase, nested
        /// component holders are not updated.
        /// </summary>
        public virtual void SetTimeScale(float timeScale)
            => FramePulse.TimeScale = timeScale;
    }
}
