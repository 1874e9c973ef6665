/*
 * Shared flow for steps that explain one banners-panel feature. It highlights the panel
 * placeholder, sends the subclass's analytics, records the subclass's impression name and shows a
 * navigable overlay step for the subclass's Id. Subclasses supply only Id, StepImpression,
 * FeatureType and SendAnalytics.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal abstract class ChefShowFeatureExplanationTutorialStepBase : IChefTutorialStep
    {
        private readonly IChefMainPagePlaceholderProvider _mainPagePlaceholderProvider;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly NavigationStack _navigationStack;
        
        public abstract ChefTutorialStepId Id { get; }
        
        /// <summary>
        /// Name passed to the tutorial impression command, such as "fa_garden" in a subclass.
        /// </summary>
        protected abstract string StepImpression { get; }
        
        protected abstract BannersPanelTabType FeatureType { get; }

        protected ChefShowFeatureExplanationTutorialStepBase(IChefMainPagePlaceholderProvider mainPagePlaceholderProvider,
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            NavigationStack navigationStack)
        {
            _mainPagePlaceholderProvider = mainPagePlaceholderProvider;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _navigationStack = navigationStack;
        }

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            using (context.DedicatedRenderer.Highlight(_mainPagePlaceholderProvider.BannersPanelPlaceholder))
            {
                SendAnalytics();
                _tutorialImpressionCommand.Execute(StepImpression, token);
                // The highlight is released as soon as this overlay step returns, whether or not
                // the token was cancelled.
                await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
            }
            
            // The result depends only on the token: success unless it was cancelled by the time
            // the highlight was released.
            return token.IsCancellationRequested
                ? ChefTutorialStepResult.CreateCancelled()
                : ChefTutorialStepResult.CreateSuccessful();
        }
        
        /// <summary>
        /// Called once per run, inside the highlight and before the impression is recorded.
        /// </summary>
        protected abstract void SendAnalytics();
    }
}
