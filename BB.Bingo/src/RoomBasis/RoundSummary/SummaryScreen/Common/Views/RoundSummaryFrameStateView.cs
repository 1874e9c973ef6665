/*
 * Drives the "feature_win" frame of the round summary, a state-machine node that hosts a partial
 * view in its "item_ph" placeholder. Show, hide and static requests become events sent to that
 * node, either as awaitable tasks or as actions that change state and wait. Fly reward points are
 * looked up first in an optional container, then in the base view. SetView matches the hosted view
 * to the current time scale, and later SetTimeScale calls forward to it.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    [SceneResource("builtin/bingo/round_summary", "feature_win.object")]
    internal class RoundSummaryFrameStateView : RoundSummaryStateViewBase, IRoundSummaryFrameStateView
    {
        private const string ShowState = "show";
        private const string HideState = "hide";
        
        private IFlyRewardPointsContainer _flyRewardPointsContainer;
        
        private IRoundSummaryPartialView _modView;

        private ControlNode _feature_win;
        private ContainerNode _item_ph;

        public RoundSummaryFrameStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public override bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
        {
            // Point starts at zero. If the container is null or returns false, the base lookup
            // runs and writes point itself. If the container succeeds, || skips the base.
            point = Vector2D.Zero;
            return (_flyRewardPointsContainer?.TryGetFlyRewardStartPoint(type, out point) ?? false) ||
                   base.TryGetFlyRewardStartPoint(type, out point);
        }

        public override bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
        {
            point = Vector2D.Zero;
            // Same fallback order as the start-point lookup above.
            return (_flyRewardPointsContainer?.TryGetFlyRewardAnouncePoint(type, out point) ?? false) ||
                   base.TryGetFlyRewardAnouncePoint(type, out point);
        }

        public void SetView(IRoundSummaryPartialView view)
        {
            _modView = view;
            // Matches the new view to the frame's current time scale, since it only receives later
            // changes through SetTimeScale.
            _modView.SetTimeScale(FramePulse.TimeScale);
            // _item_ph is assigned in InitializeComponents, so SetView has to come after
            // initialization.
            _item_ph.AddChild(_modView);
        }

        public void SetFlyRewardContainer(IFlyRewardPointsContainer container)
        {
            _flyRewardPointsContainer = container;
        }

        public Task ShowAsync()
        {
            return Feature_win_Show_Async();
        }

        public AbstractAction GetShowingAction()
        {
            return _feature_win.ChangeStateAndWait(ShowState);
        }

        public Task HideAsync()
        {
            return Feature_win_Hide_Async();
        }

        public AbstractAction GetHidingAction()
        {
            return _feature_win.ChangeStateAndWait(HideState);
        }

        public void Static()
        {
            Feature_win_Static();
        }
        public override void SetTimeScale(float timeScale)
        {
            base.SetTimeScale(timeScale);
            // The hosted view may not be set yet, hence the null check.
            _modView?.SetTimeScale(timeScale);
        }

        /// <summary>
        /// Each helper pair below sends one event name to the feature_win state machine, either
        /// directly or via SendEventAsync as a Task.
        /// </summary>
        private void Feature_win_Default()
        {
            _feature_win.StateMachine.SendEvent("default");
        }
        private Task Feature_win_Default_Async()
        {
            return SendEventAsync(_feature_win, "default");
        }
        private void Feature_win_Show()
        {
            _feature_win.StateMachine.SendEvent(ShowState);
        }
        private Task Feature_win_Show_Async()
        {
            return SendEventAsync(_feature_win, ShowState);
        }
        private void Feature_win_Static()
        {
            _feature_win.StateMachine.SendEvent("static");
        }
        private Task Feature_win_Static_Async()
        {
            return SendEventAsync(_feature_win, "static");
        }
        private void Feature_win_Hide()
        {
            _feature_win.StateMachine.SendEvent(HideState);
        }
        private Task Feature_win_Hide_Async()
        {
            return SendEventAsync(_feature_win, HideState);
        }

        protected override void InitializeComponents()
        {
            _feature_win = _rootNode.FindById<ControlNode>("feature_win");
            // item_ph is searched under feature_win rather than the root, so feature_win must be
            // found first.
            _item_ph = _feature_win.FindById<ContainerNode>("item_ph");
            base.InitializeComponents();
        }
    }
}
