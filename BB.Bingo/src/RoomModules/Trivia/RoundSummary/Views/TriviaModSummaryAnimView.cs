/*
 * Container view on the round summary screen that hosts one trivia reward view in its item_ph node
 * and relays between the two. Callers must attach the reward view with SetEventRewardView before
 * asking for fly points or playing, since those members use it without a null check. Playing runs
 * the container's own play state when it has one, then the reward view's. The reward's first
 * fly_out signal is forwarded once as ReadyToShowRewards, and time scale changes are copied onto
 * the hosted view.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views {
    [PackageAttributes.SceneResource("external/features/bingo_modules/new_trivia_external/summary", "item_summary.object")]
    internal class TriviaModSummaryAnimView : RoundSummaryPartialViewBase, ITriviaModSummaryAnimView {
        private readonly IControlComponentHolder? _rootStates;
        private readonly FlyRewardPointsComponent _flyRewardPointsComponent;
        
        private ITriviaModSummaryRewardView? _rewardView;
        /// <summary>
        /// Starts with an empty handler, so Invoke never meets a null delegate.
        /// </summary>
        public event Action ReadyToShowRewards = () => {};

        public TriviaModSummaryAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            _rootStates = rootNode as IControlComponentHolder;
            _flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);
        }
        
        public void SetEventRewardView(ITriviaModSummaryRewardView view) {
            _rewardView = view;
            // Matches the child's frame pulse to the container's current time scale, so both
            // animate at the same speed from the start.
            view.Content.GetFramePulse().TimeScale = FramePulse.TimeScale;
            _rewardView.FlyOutPointActivated += OnFlyOutPointActivated;
            _item_ph.AddChild(view);
        }

        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point) {
            // The reward view's own point is used first; the container's start_placeholder is only
            // a fallback when the reward view reports none.
            return _rewardView!.TryGetFlyRewardStartPoint(type, out point) ||
                   _flyRewardPointsComponent.TryGetRewardPoint("start_placeholder", out point);
        }

        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point) {
            return _rewardView!.TryGetFlyRewardAnouncePoint(type, out point) ||
                   _flyRewardPointsComponent.TryGetRewardPoint("anounce_placeholder", out point);
        }

        public async Task PlayAsync() {
            // A root without states goes straight to the reward view's animation.
            await (_rootStates?.ToStateAsync("play") ?? Task.CompletedTask);
            await _rewardView!.PlayAsync();
        }

        private void OnFlyOutPointActivated() {
            // Unsubscribing here makes ReadyToShowRewards fire at most once per attached view,
            // even if fly_out is posted again.
            _rewardView!.FlyOutPointActivated -= OnFlyOutPointActivated;
            ReadyToShowRewards.Invoke();
        }

        public override void SetTimeScale(float timeScale) {
            base.SetTimeScale(timeScale);
            if (_rewardView != null) {
                _rewardView.Content.GetFramePulse().TimeScale = timeScale;
            }
        }


        // auto-generated interface implementation 
        private ContainerNode? _item_ph;
        private RenderStatesNode? _start_placeholder;
        private RenderStatesNode? _anounce_placeholder;
        protected override void InitializeComponents() {
            _item_ph = _rootNode.FindById<ContainerNode>("item_ph");
            _start_placeholder = _rootNode.FindById<RenderStatesNode>("start_placeholder");
            _anounce_placeholder = _rootNode.FindById<RenderStatesNode>("anounce_placeholder");
            base.InitializeComponents();
        }
    }
}
