/*
 * Builds tutorial steps for the hidden-objects saga popup from the navigation stack, tutorial view
 * and popup view it is given. ScrollAsync locks card scrolling, brings the active card into view
 * and passes the card view and the lock to a callback. UnlockScrollAsync takes such a lock,
 * disposes it and blocks the popup controls again. CreateNavigationTooltipStep wraps a tooltip for
 * a named node in a navigation decorator.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.HiddenObjects.Common.Utils;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.HiddenObjects.Tutorial.Views;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Tutorial.Common
{
    partial class HiddenObjectsTutorialSagaStepsFactory : IHiddenObjectsTutorialSagaStepsFactory
    {
        readonly NavigationStack _navigationStack;
        readonly IHiddenObjectsTutorialView _tutorialView;
        readonly IHiddenObjectsSagaPopupView _sagaPopupView;
        readonly HiddenObjectsEventAggregator _eventAggregator;

        public HiddenObjectsTutorialSagaStepsFactory(
            NavigationStack navigationStack,
            IHiddenObjectsTutorialView tutorialView,
            IHiddenObjectsSagaPopupView sagaPopupView,
            HiddenObjectsEventAggregator eventAggregator)
        {
            _navigationStack = navigationStack;
            _tutorialView = tutorialView;
            _sagaPopupView = sagaPopupView;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Scrolls to the active card while the player cannot scroll, then hands the card view and
        /// the scroll lock to onComplete. On cancellation or failure it releases the lock and returns
        /// without calling onComplete; the controls stay blocked for the saga to unblock.
        /// </summary>
        async Task ScrollAsync(Action<IHiddenObjectsCardView, IDisposable> onComplete, CancellationToken token)
        {
            var scrollDisposable = _sagaPopupView.CardsComponent.BlockScroll();
            // Set just before onComplete runs, because the lock then belongs to the callback. The
            // finally block then never disposes a lock the callback owns, even if the callback
            // throws.
            var handedOver = false;
            try
            {
                var activeIndex = _sagaPopupView.CardsComponent.TableModel.GetActiveIndex();
                await _sagaPopupView.CardsComponent.ScrollToAsync(activeIndex, token);
                // A cancellation check follows each await, so a cancelled tutorial stops before it
                // touches the view. Returning here lets finally release the lock.
                if (token.IsCancellationRequested) return;

                var cardView = await _sagaPopupView.CardsComponent.TableModel.GetViewModel(activeIndex).RequestCardViewAsync(token);
                if (token.IsCancellationRequested) return;

                _sagaPopupView.UnblockControls();

                handedOver = true;
                onComplete(cardView, scrollDisposable);
            }
            finally
            {
                if (!handedOver)
                    scrollDisposable.Dispose();
            }
        }

        Task UnlockScrollAsync(IDisposable scrollDisposable, CancellationToken token)
        {
            scrollDisposable.Dispose();
            // Undoes the UnblockControls call made in ScrollAsync, so the popup controls are
            // blocked again once scrolling is allowed.
            _sagaPopupView.BlockControls();
            return Task.CompletedTask;            
        }

        ISaveUpTutorialStep CreateNavigationTooltipStep(string nodeId)
        {
            var innerStep = new SaveUpTutorialTooltipStep(_tutorialView.CreateTooltipComponent(nodeId));

            // Each navigation tooltip built here gets alwaysOnTop set to true. The inner step
            // knows only the tooltip component found by nodeId.
            return new SaveUpTutorialNavigationStepDecorator(
                navigationStack: _navigationStack,
                innerStep: innerStep,
                alwaysOnTop: true);
        }
    }
}
