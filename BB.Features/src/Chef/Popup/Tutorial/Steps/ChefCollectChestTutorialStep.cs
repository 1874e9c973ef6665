/*
 * Tutorial step that first shows the collect-starter-pack tooltip in sub-step 1 with analytics,
 * then collects the chest through the collector. A cancelled token after the tooltip returns a
 * cancelled result; otherwise the step succeeds only if the collection operation completes and
 * fails with a fixed message if it does not.
 */
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Utils;
using BB.MonosyneExt;
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Models;
using Monosyne.Scene.V3.Widgets;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    [UsedImplicitly]
    internal class ChefCollectChestTutorialStep : IChefTutorialStep
    {
        private readonly IChefTutorialChestCollector _chestIngredientsCollector;
        private readonly ChefSession _chefSession;
        private readonly NavigationStack _navigationStack;
        private readonly IChefAnalytics _chefAnalytics;

        public ChefCollectChestTutorialStep(
            IChefTutorialChestCollector chestIngredientsCollector,
            ChefSession chefSession,
            NavigationStack navigationStack,
            IChefAnalytics chefAnalytics)
        {
            _chestIngredientsCollector = chestIngredientsCollector;
            _chefSession = chefSession;
            _navigationStack = navigationStack;
            _chefAnalytics = chefAnalytics;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.CollectChest;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            await ShowCollectStarterPackTooltipAsync(context, token);
            // Checked after the tooltip so collection never starts once the tutorial is being
            // stopped.
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            // A not-completed collection is returned as a failure; the controller reports it
            // unless the token was cancelled by then.
            return (await _chestIngredientsCollector.CollectAsync(ChefTutorialSteps.CollectChest, context, token)).IsCompleted ?
                ChefTutorialStepResult.CreateSuccessful() : ChefTutorialStepResult.CreateFailed("Failed to collect chest");
        }

        private async Task ShowCollectStarterPackTooltipAsync(IChefTutorialContext context, CancellationToken token)
        {
            // The impression is sent every time the tooltip is shown, before the user can act.
            _chefAnalytics.SendTutorialCollectStarterPackShowedImpression(_chefSession.Id);
            var closeButton = context.Overlay.GetStepContainer(Id, 1)
                .FindByIdAndVerify<AbstractButtonNode>(ChefTutorialConstants.NextButtonId);

            // The click handler is removed when the step finishes, so only next-button clicks
            // while the tooltip is shown are sent to analytics.
            using (closeButton.RegisterClickHandler(() => _chefAnalytics.SendTutorialCollectStarterPackClicked(_chefSession.Id)))
            {
                await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
            }
        }
    }
}
