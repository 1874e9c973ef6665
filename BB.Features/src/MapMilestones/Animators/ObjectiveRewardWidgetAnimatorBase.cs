/*
 * Base for animators that fly a reward from an objective view to a collectible widget. Register
 * returns a Registration that is both the handle and the animation context. Its PlayAsync calls
 * back into ExecuteAsync, which shows the widget and plays the flight at the same time, then hides
 * the widget. A count of live registrations lets the show and hide run only when a single
 * registration is alive. Arrivals reported by the shared flight animator are filtered to the
 * calling registration and re-raised as RewardReachedWidget.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.Views;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.MapMilestones.Animators {
    public abstract class ObjectiveRewardWidgetAnimatorBase<TCollectibleView> : IObjectiveWidgetAnimator
        where TCollectibleView : ICollectibleView {
        private readonly IRewardFlightAnimator _rewardFlightAnimator;
        /// <summary>
        /// Goes up on each Register and down when a registration's token is cancelled, either by
        /// Dispose or by the caller's token.
        /// </summary>
        private int _registrationsCount;
        public event Action<RewardModel> RewardReachedWidget = (a => { });

        protected ObjectiveRewardWidgetAnimatorBase(IRewardFlightAnimator rewardFlightAnimator) {
            _rewardFlightAnimator = rewardFlightAnimator;
        }

        /// <summary>
        /// The calling registration counts itself, so the threshold is above one. Example: A
        /// registers (1) and shows the widget. B registers (2) and skips showing. A finishes while
        /// B is alive and skips hiding. A is disposed (1). B finishes and hides.
        /// </summary>
        private bool HasPendingRegistrations => _registrationsCount > 1;

        protected abstract TCollectibleView GetWidgetView();
        
        protected abstract Task ShowWidgetAsync(TCollectibleView widget, IAnimationContext context);
        protected abstract Task HideWidgetAsync(TCollectibleView widget, IAnimationContext context);
        public abstract bool CanPlayFlyAnimation(RewardType objectiveRewardType);
        public abstract void Dispose();

        /// <summary>
        /// Callers must dispose the result; disposal is what lowers the count again.
        /// </summary>
        public IObjectiveWidgetAnimation Register(ContainerNode canvas, IFramePulse framePulse, CancellationToken token) {
            // If the token is already cancelled, the decrement runs at once inside the
            // constructor, and the increment that follows brings the count back to zero.
            var registration = new Registration(() => { _registrationsCount--; }, ExecuteAsync, canvas, framePulse, token);
            
            _registrationsCount++;
            
            return registration;
        }
        
        /// <summary>
        /// The widget is fetched once, so the show, the flight and the hide all act on the same
        /// view.
        /// </summary>
        private async Task ExecuteAsync(Registration registration, RewardModel reward, IMapMilestoneObjectiveView view) {
            var widget = GetWidgetView();
            
            // Cancellation is swallowed only when this registration's own token was cancelled; any
            // other exception reaches the caller of PlayAsync.
            try {
                var tasks = new Task[] {
                    ShowWidgetInternalAsync(registration, widget),
                    PlayCollectAnimationInternalAsync(registration, reward, view, widget),
                };
                
                // The show and the flight run concurrently; the hide waits for both.
                await Task.WhenAll(tasks);

                await HideWidgetInternalAsync(registration, widget);
            } catch (OperationCanceledException) when (registration.Token.IsCancellationRequested) {
            }
        }

        private async Task PlayCollectAnimationInternalAsync(Registration registration, RewardModel reward, IMapMilestoneObjectiveView view,
            TCollectibleView widget) {
            // The flight animator is shared by concurrent flights, so only this flight's arrival
            // counts.
            async void OnWidgetReachedAction(IAnimationContext context) {
                if (context != registration) {
                    return;
                }
                // Listeners hear of the arrival before the widget's collect animation runs.
                RewardReachedWidget.Invoke(reward);
                await widget.CollectAnimationAsync();
            }
                
            // Subscribed only while this flight plays; the finally removes the handler even if the
            // flight is cancelled or throws.
            _rewardFlightAnimator.WidgetReached += OnWidgetReachedAction;
                
            try {
                await _rewardFlightAnimator.PlayAsync(reward, view, widget, registration);
            } finally {
                _rewardFlightAnimator.WidgetReached -= OnWidgetReachedAction;
            }
        }

        /// <summary>
        /// Skipped while other registrations are live, so overlapping flights don't replay the
        /// widget's entrance.
        /// </summary>
        private Task ShowWidgetInternalAsync(Registration registration, TCollectibleView widget) {
            if (HasPendingRegistrations) {
                return Task.CompletedTask;
            }
            return ShowWidgetAsync(widget, registration);
        }
        
        private Task HideWidgetInternalAsync(Registration registration, TCollectibleView widget) {
            if (HasPendingRegistrations) {
                return Task.CompletedTask;
            }
            return HideWidgetAsync(widget, registration);
        }
        
        /// <summary>
        /// Holds per-flight state. Its token is linked to the caller's, so disposing one
        /// registration stops only its own work, while cancelling the caller's token stops all of
        /// it.
        /// </summary>
        private sealed class Registration : IObjectiveWidgetAnimation, IAnimationContext {
            private readonly CancellationTokenSource _cancellation;
            private Func<Registration, RewardModel, IMapMilestoneObjectiveView, Task> _animationFactory;

            public Registration(Action cancellationAction, Func<Registration, RewardModel, IMapMilestoneObjectiveView, Task> animationFactory,
                ContainerNode canvas, IFramePulse framePulse, CancellationToken token) {
                _animationFactory = animationFactory;
                _cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);
                // Runs the count decrement once, whether cancellation comes from Dispose or from
                // the caller's token.
                _cancellation.Token.Register(cancellationAction);
                
                Canvas = canvas;
                FramePulse = framePulse;
                Token = _cancellation.Token;
            }

            public ContainerNode Canvas { get; }
            public IFramePulse FramePulse { get; }
            public CancellationToken Token { get; }

            public Task PlayAsync(RewardModel model, IMapMilestoneObjectiveView view) {
                return _animationFactory.Invoke(this, model, view);
            }

            /// <summary>
            /// Cancelling first fires the decrement and stops any work still using this token; only
            /// then is the source released.
            /// </summary>
            public void Dispose() {
                _animationFactory = null;
                _cancellation.Cancel();
                _cancellation.Dispose();
            }
        }
    }
}
