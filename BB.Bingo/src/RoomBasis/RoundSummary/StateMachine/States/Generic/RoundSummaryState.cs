/*
 * Generic round summary state that owns a state view of a given type. On entering, it builds the
 * view on a background thread, matches its speed to the current frame pulse, and adds it to the
 * summary view. It then awaits the subclass hook before running the base entering logic. Every
 * cancellation check ends the state through DoFinish. On exit, it removes and disposes the view,
 * runs the base exit, and then awaits each collect-items handler in order.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using Core;
using Core.Utils;
using Monosyne.Events;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic
{
    public abstract class RoundSummaryState<TWinStateView> : RoundSummaryState
        where TWinStateView : class, IRoundSummaryStateView
    {
        private readonly RoundSummaryStateParameters _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IRoundSummaryCollectItemsHandler[] _itemsHandlers;

        protected TWinStateView StateView;

        protected RoundSummaryState(
            RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
                : base(parameters)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
            _itemsHandlers = itemsHandlers;
        }

        /// <summary>
        /// Sealed, so subclasses extend entering through OnEnteringAsync or LoadWinStateViewAsync
        /// instead.
        /// </summary>
        protected sealed override async void OnEntering(Event e)
        {
            // Cancelled before loading: the state finishes without creating a view.
            if (CancellationToken.IsCancellationRequested)
            {
                DoFinish();
                return;
            }

            var winStateViewResult = await LoadWinStateViewAsync();
            // The state finishes without adding a view when the load result reports cancellation.
            if (winStateViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            StateView = winStateViewResult.Result;
            // The new view starts at the state's current time scale, so a view created while
            // fast-forward is on runs at the same speed.
            StateView.SetTimeScale(FramePulse.TimeScale);
            View.AddStateView(StateView);
            // The subclass hook is awaited before base.OnEntering, so subclass work runs with the
            // view already attached.
            await OnEnteringAsync();
            base.OnEntering(e);
        }

        /// <summary>
        /// The view is removed and disposed before the base exit runs. The handlers run one after
        /// another in array order, each awaited before the next starts.
        /// </summary>
        protected override async Task OnExitingAsync()
        {
            View.RemoveStateView(StateView);
            (StateView as IDisposable).Dispose();
            await base.OnExitingAsync();
            foreach (var handler in _itemsHandlers)
            {
                await handler.HandleAsync(Controller, _parameters);
            }
        }

        protected virtual Task OnEnteringAsync() => TaskUtils.CompletedTask;

        protected virtual async Task<OperationResult<TWinStateView>> LoadWinStateViewAsync()
        {
            // The view is created on a background thread with the state's cancellation token.
            var viewResult = await AsyncOps.TryOnBackgroundThread(() => _uiFactory.Create<TWinStateView>(true), CancellationToken);
            // If creation finished but cancellation was requested meanwhile, the new view is
            // disposed here so it does not outlive the state. A default-constructed result is
            // returned in its place.
            if (viewResult.IsCompleted && CancellationToken.IsCancellationRequested)
            {
                (viewResult.Result as IDisposable).Dispose();
                return new OperationResult<TWinStateView>();
            }

            return viewResult;
        }

        /// <summary>
        /// Applies the scale to the base state and, once created, to the state view.
        /// </summary>
        public override void SetTimeScale(float timeScale)
        {
            base.SetTimeScale(timeScale);
            StateView?.SetTimeScale(timeScale);
        }
    }
}
