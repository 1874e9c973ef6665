/*
 * Summary view for a trivia reward container, built from the same item_summary scene object as the
 * animated container view but with no hosted child. It only plays its root state and answers fly
 * point queries from its own placeholders. The reward type argument does not change which point is
 * returned, and start_placeholder and anounce_placeholder are looked up by name on each call.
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

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views {
    [PackageAttributes.SceneResource("external/features/bingo_modules/new_trivia_external/summary", "item_summary.object")]
    internal class TriviaRewardContainerSummaryView : RoundSummaryPartialViewBase, ITriviaRewardContainerSummaryView {
        private readonly IControlComponentHolder? _rootStates;
        private readonly FlyRewardPointsComponent _flyRewardPointsComponent;

        public TriviaRewardContainerSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager) {
            _rootStates = rootNode as IControlComponentHolder;
            _flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);
        }

        /// <summary>
        /// Returns a completed task when the root has no states.
        /// </summary>
        public Task PlayAsync() {
            // _rootStates is null when the root node does not implement IControlComponentHolder,
            // which is the case the summary above covers.
            return _rootStates?.ToStateAsync("play") ?? Task.CompletedTask;
        }

        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point) {
            // The result depends only on whether the named placeholder yields a point, so every
            // reward type gets the same answer.
            return _flyRewardPointsComponent.TryGetRewardPoint("anounce_placeholder", out point);
        }

        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point) {
            return _flyRewardPointsComponent.TryGetRewardPoint("start_placeholder", out point);
        }


#pragma warning disable IDE0051 // Unused private members (auto-generated interface implementation)
        private ContainerNode? _item_ph;
        private RenderStatesNode? _start_placeholder;
        private RenderStatesNode? _anounce_placeholder;
        /// <summary>
        /// Resolves the item, start and anounce nodes from the root by id before handing over to
        /// the base.
        /// </summary>
        protected override void InitializeComponents() {
            _item_ph = _rootNode.FindById<ContainerNode>("item_ph");
            _start_placeholder = _rootNode.FindById<RenderStatesNode>("start_placeholder");
            _anounce_placeholder = _rootNode.FindById<RenderStatesNode>("anounce_placeholder");
            base.InitializeComponents();
        }
#pragma warning restore IDE0051 // Unused private members
    }
}
