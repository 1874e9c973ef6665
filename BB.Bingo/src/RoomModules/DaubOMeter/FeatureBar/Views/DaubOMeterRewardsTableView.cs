/*
 * Shows one reward item at a time and, when there are at least two, cycles through them every
 * ChangeRewardsTimeoutMs. SetItemsViews adds all views, shows each one empty and then the first
 * one static. StartSwitchRewardsAnimation arms a timeout whose handler switches to the next view
 * and re-arms itself. StopSwitchRewardsAnimation and disposal end the cycle, and a cancellation
 * source marks disposal so that a pending handler stops.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.Common.Utils;
    using BB.Bingo.RoomModules.DaubOMeter.Common;
    using BB.MonosyneExt.Utils;

    using ContentSystem.Scenes;

    using Monosyne;
    using Monosyne.Actions;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3;

    using Layout = Monosyne.Layouts.Layout;

    internal class DaubOMeterRewardsTableView : ContentViewBase, IDaubOMeterRewardsTableView
    {
        /// <summary>
        /// Cancelled in OnDispose and checked by the timeout handler both before and after its
        /// awaited switch.
        /// </summary>
        private readonly CancellationTokenSource _disposeToken = new CancellationTokenSource();

        private int _activeIndex;
        private IDaubOMeterRewardsTableItemView _activeView;
        private AbstractIntervalAction _timeOutAction;
        private IDaubOMeterRewardsTableItemView[] _rewardsViews;

        public DaubOMeterRewardsTableView(Game game)
        {
            Content = new ContainerNode(game);
        }

        /// <summary>
        /// Stays true from arming the timeout until Stop clears it, including while a switch is
        /// being awaited.
        /// </summary>
        private bool IsAnimationStarted => _rewardsViews != null && _timeOutAction != null;

        public override ContainerNode Content { get; }

        public void SetItemsViews(IDaubOMeterRewardsTableItemView[] views)
        {
            // An empty array is ignored and any earlier views stay in use.
            if (views.Length == 0)
            {
                return;
            }

            _rewardsViews = views;
            foreach (IDaubOMeterRewardsTableItemView view in _rewardsViews)
            {
                Content.AddChild(view);
                view.ShowEmpty();
            }

            _activeIndex = 0;
            _activeView = _rewardsViews[0];
            _activeView.ShowStatic();
        }

        public void StartSwitchRewardsAnimation()
        {
            // Skips having no views, a single view, or a cycle already running, so repeated calls
            // never arm a second timer.
            if (_rewardsViews == null || _rewardsViews.Length <= 1 || IsAnimationStarted)
            {
                return;
            }

            _timeOutAction = ActionsUtils.StartTimeOutAction(OnTimeOut, DaubOMeterConstants.ChangeRewardsTimeoutMs, Content.GetFramePulse());
        }

        public void StopSwitchRewardsAnimation()
        {
            if (!IsAnimationStarted)
            {
                return;
            }

            // Clearing the action after ending it makes a handler still awaiting its switch see
            // the cycle as stopped and not re-arm.
            _timeOutAction.End();
            _timeOutAction = null;
        }

        protected override void OnDispose()
        {
            // Cancelling first means a handler resuming after its await sees disposal even though
            // Stop has already run.
            _disposeToken.Cancel();
            StopSwitchRewardsAnimation();
            base.OnDispose();
        }

        private async void OnTimeOut()
        {
            if (_disposeToken.IsCancellationRequested)
            {
                return;
            }

            await ChangeViewAsync();

            // Re-arms only when neither disposal nor Stop happened during the switch.
            if (_disposeToken.IsCancellationRequested || !IsAnimationStarted)
            {
                return;
            }

            _timeOutAction = ActionsUtils.StartTimeOutAction(OnTimeOut, DaubOMeterConstants.ChangeRewardsTimeoutMs, Content.GetFramePulse());
        }

        private async Task ChangeViewAsync()
        {
            // The index moves ahead before the show, but _activeView changes only after ShowAsync
            // completes.
            _activeIndex = GetNextViewIndex(_activeIndex);
            IDaubOMeterRewardsTableItemView nextView = _rewardsViews[_activeIndex];
            _activeView.Hide();
            await nextView.ShowAsync();
            _activeView = nextView;
        }

        /// <summary>
        /// Wraps to 0 after the last view: with 3 views the order is 0, 1, 2, 0.
        /// </summary>
        private int GetNextViewIndex(int currentIndex)
        {
            currentIndex++;

            if (currentIndex == _rewardsViews.Length)
            {
                currentIndex = 0;
            }

            return currentIndex;
        }
    }
}
