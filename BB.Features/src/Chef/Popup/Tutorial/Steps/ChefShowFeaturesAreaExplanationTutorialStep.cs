/*
 * Shows an animated explanation of the features area while the banners panel placeholder is
 * highlighted. A named Flow gets four steps in order: show overlay sub-step 1, record the "fa"
 * impression, send the feature-area analytics event, then hide sub-step 1. Unlike the base-class
 * feature steps, it passes no navigation stack and only awaits the two animations.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt.Utils;
using BB.Features.Chef.Domain.Sessions;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowFeaturesAreaExplanationTutorialStep : IChefTutorialStep
    {
        private readonly IChefMainPagePlaceholderProvider _mainPagePlaceholderProvider;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowFeaturesAreaExplanationTutorialStep(
            IChefMainPagePlaceholderProvider mainPagePlaceholderProvider, 
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession)
        {
            _mainPagePlaceholderProvider = mainPagePlaceholderProvider;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowFeaturesAreaExplanation;
        
        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            using (context.DedicatedRenderer.Highlight(_mainPagePlaceholderProvider.BannersPanelPlaceholder))
            {
                // The step token is handed to the Flow, and the same token is read afterwards to
                // pick the result.
                await new Flow(token, "ChefShowFeaturesAreaExplanationTutorialStepFlow")
                    .WithTask(() => context.Overlay.ShowStepAnimatedAsync(Id, 1))
                    .WithVoid(() => _tutorialImpressionCommand.Execute("fa", token))
                    .WithVoid(() => _chefAnalytics.SendTutorialFeatureAreaExplanationShowedImpression(_chefSession.Id))
                    .WithTask(() => context.Overlay.HideStepAnimatedAsync(Id, 1))
                    .Run();
            }

            // Success unless the token was cancelled by the time the Flow finished and the
            // highlight was released.
            return token.IsCancellationRequested
                ? ChefTutorialStepResult.CreateCancelled()
                : ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
