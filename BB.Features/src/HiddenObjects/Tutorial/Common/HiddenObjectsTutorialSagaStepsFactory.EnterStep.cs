using System;
using System.Threading;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps;

namespace BB.Features.HiddenObjects.Tutorial.Common
{
    partial class HiddenObjectsTutorialSagaStepsFactory
    {
        /// <summary>
        /// Scrolls to the active card, shows the enter tooltip until it is continued or the card is
        /// clicked, then releases the scroll lock. The scroll stops with the given token.
        /// </summary>
        public ISaveUpTutorialStep CreateEnterStep(CancellationToken token)
        {
            IHiddenObjectsCardView cardView = null;
            IDisposable scrollDisposable = null;

            var tooltipStep = new SaveUpTutorialBreakableEventStepDecorator(
                CreateNavigationTooltipStep("step_saga_1"),
                a => cardView.Clicked += a,
                a => cardView.Clicked -= a);

            return new SaveUpTutorialAsyncActionsStepDecorator(
                tooltipStep,
                _ => ScrollAsync((view, disposable) =>
                {
                    cardView = view;
                    scrollDisposable = disposable;
                }, token),
                (_, ct) => UnlockScrollAsync(scrollDisposable, ct));
        }
    }
}
