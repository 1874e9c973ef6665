/*
 * Runs the big-win stage of the round summary. It holds an optional partial view that it inserts
 * into a placeholder and plays when the big win is shown, and it forwards time-scale changes to
 * that view. Node fields are resolved in InitializeComponents. Show and hide are sent as events to
 * the big_win state machine, with a synchronous form that sends directly and an asynchronous form
 * that goes through SendEventAsync.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    /// <summary>
    /// Links this view to the big_win object in the round-summary scene resources.
    /// </summary>
    [SceneResource("builtin/bingo/round_summary", "big_win.object")]
    internal class BigWinStateView : RoundSummaryStateViewBase, IBigWinStateView, IFlyRewardPointsContainer
    {
        private IBigWinPartialView _bigWinView;
        private ControlNode _big_win;
        private ContainerNode _big_win_ph;
        private ContainerNode _anounce_placeholder;
        private ContainerNode _start_placeholder;

        public BigWinStateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public async Task ShowBigWinAsync()
        {
            // The show event is sent without waiting. Without a partial view, only that event
            // takes place.
            Big_win_BigWinShow();
            if (_bigWinView == null)
            {
                return;
            }

            // The partial view is attached under the placeholder, and the task completes when its
            // own playback ends.
            _big_win_ph.AddChild(_bigWinView);
            await _bigWinView.PlayAsync();
        }

        public Task HideBigWinAsync()
        {
            return Big_win_BigWinHide_Async();
        }

        public void SetBigWinView(IBigWinPartialView view)
        {
            _bigWinView = view;
            // Copies the current time scale at once, because SetTimeScale only reaches a view that
            // is already set.
            _bigWinView.SetTimeScale(FramePulse.TimeScale);

        }

        public override void SetTimeScale(float timeScale)
        {
            base.SetTimeScale(timeScale);
            // The null check covers a time-scale change that arrives before any partial view is
            // set.
            _bigWinView?.SetTimeScale(timeScale);
        }

        private void Big_win_Default()
        {
            _big_win.StateMachine.SendEvent("default");
        }

        private Task Big_win_Default_Async()
        {
            return SendEventAsync(_big_win, "default");
        }

        private void Big_win_BigWinShow()
        {
            _big_win.StateMachine.SendEvent("big_win_show");
        }

        private Task Big_win_BigWinShow_Async()
        {
            return SendEventAsync(_big_win, "big_win_show");
        }

        private void Big_win_BigWinHide()
        {
            _big_win.StateMachine.SendEvent("big_win_hide");
        }

        private Task Big_win_BigWinHide_Async()
        {
            return SendEventAsync(_big_win, "big_win_hide");
        }

        /// <summary>
        /// Every Big_win_ helper and ShowBigWinAsync depend on these lookups. The placeholders are
        /// searched under big_win rather than under the root, and the base initialization runs
        /// after them.
        /// </summary>
        protected override void InitializeComponents()
        {
            _big_win = _rootNode.FindById<ControlNode>("big_win");
            _big_win_ph = _big_win.FindById<ContainerNode>("big_win_ph");
            _anounce_placeholder = _big_win.FindById<ContainerNode>("anounce_placeholder");
            _start_placeholder = _big_win.FindById<ContainerNode>("start_placeholder");
            base.InitializeComponents();

        }
    }
}
