/*
 * Shared lifecycle for tutorial screens backed by one view. Subclasses create the view; the base
 * configures it with the round model, adds it to the canvas and subscribes to its posted events,
 * then hands over to OnViewAdded. Each posted event is offered to the event handlers in ascending
 * priority order. A handler's result flags decide whether the subclass handles the result and
 * whether the controller completes. Stopping unsubscribes and removes the view only if it was ever
 * set.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FtueRound.EventHandlers;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using Core;
using Monosyne;

namespace BB.Features.FtueRound
{
    public abstract class FtueTutorialViewControllerBase<TView> : ControllerWithResultBase<Unit> where TView : class, IFtueTutorialView
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueTutorialEventHandler<TView>[] _eventHandlers;

        protected TView View;

        protected FtueTutorialViewControllerBase(IFtueRoundInfoProvider infoProvider, IFtueTutorialEventHandler<TView>[] eventHandlers)
        {
            _infoProvider = infoProvider;
            _eventHandlers = eventHandlers;

            // Array.Sort works in place on the injected array, so the caller's array is reordered
            // too; lower Priority values run first.
            Array.Sort(_eventHandlers, (h1, h2) => h1.Priority.CompareTo(h2.Priority));
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected sealed override async void OnStart()
        {
            OperationResult<TView> viewCreationResult = await CreateViewAsync();
            if (viewCreationResult.IsCancelled)
            {
                Cancel();
                return;
            }

            // The controller may have died while the view was being created; the view is then
            // disposed because it was never attached, and the controller cancels.
            if (IsControllerDead)
            {
                viewCreationResult.Result.Dispose();
                Cancel();
                return;
            }

            View = viewCreationResult.Result;
            View.Configure(_infoProvider.RoundModel);

            Canvas.AddChild(View);
            SubscribeEvents();

            OnViewAdded();
        }

        protected sealed override void OnStop()
        {
            if (View != null)
            {
                UnsubscribeEvents();
                Canvas.RemoveChild(View);
            }
        }

        protected override void OnDispose()
        {
        }

        protected virtual void SubscribeEvents()
        {
            View.EventPosted += OnEventPosted;
        }

        protected virtual void UnsubscribeEvents()
        {
            View.EventPosted -= OnEventPosted;
        }

        private void OnEventPosted(FtueEvent e)
        {
            HandleFtueEvent(e);
        }

        protected abstract Task<OperationResult<TView>> CreateViewAsync();

        /// <summary>
        /// Every handler gets a chance at the event, and one that returns true with neither flag
        /// set lets the loop go on to the next. CompleteController completes and stops the loop. A
        /// controller found dead after HandleResultAsync cancels instead.
        /// </summary>
        private async void HandleFtueEvent(FtueEvent e)
        {
            foreach (var eventHandler in _eventHandlers)
            {
                if (eventHandler.TryHandle(e, View, out FtueTutorialEventHandlerResult result))
                {
                    if (result.HasFlag(FtueTutorialEventHandlerResult.ContinueHandling))
                    {
                        await HandleResultAsync(result);
                        if (IsControllerDead)
                        {
                            Cancel();
                            return;
                        }
                    }

                    if (result.HasFlag(FtueTutorialEventHandlerResult.CompleteController))
                    {
                        Complete(Unit.Nothing);
                        return;
                    }
                }

            }
        }

        protected abstract void OnViewAdded();
        protected abstract Task HandleResultAsync(FtueTutorialEventHandlerResult result);
    }
}
