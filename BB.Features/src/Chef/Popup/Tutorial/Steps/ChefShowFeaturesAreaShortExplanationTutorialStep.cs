/*
 * Gives a short tour of the features area with the banners panel highlighted. It records the
 * "fa_short" impression, then for the leaderboard tab and then the garden tab it asks the panel to
 * switch tabs and plays an animated overlay sub-step. A local mapping turns each tab into its
 * sub-step number, so only those two tabs are supported.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt.Utils;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowFeaturesAreaShortExplanationTutorialStep : IChefTutorialStep
    {
        private readonly IChefMainPagePlaceholderProvider _mainPagePlaceholderProvider;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly ChefEventAggregator _eventAggregator;

        public ChefShowFeaturesAreaShortExplanationTutorialStep(
            IChefMainPagePlaceholderProvider mainPagePlaceholderProvider, 
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            ChefEventAggregator eventAggregator)
        {
            _mainPagePlaceholderProvider = mainPagePlaceholderProvider;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _eventAggregator = eventAggregator;
        }


        public ChefTutorialStepId Id => ChefTutorialStepId.ShowFeaturesAreaShortExplanation;
        
        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            using (context.DedicatedRenderer.Highlight(_mainPagePlaceholderProvider.BannersPanelPlaceholder))
            {
                await new Flow(token, "ChefShowFeaturesAreaShortExplanationTutorialStepFlow")
                    .WithVoid(() => _tutorialImpressionCommand.Execute("fa_short", token))
                    .WithTask(() => ShowFeaturesAreaTabAsync(BannersPanelTabType.LeaderBoard, context))
                    .WithTask(() => ShowFeaturesAreaTabAsync(BannersPanelTabType.Garden, context))
                    .Run();
            }
            
            // Success unless the token was cancelled by the time the tour ended and the highlight
            // was released.
            return token.IsCancellationRequested
                ? ChefTutorialStepResult.CreateCancelled()
                : ChefTutorialStepResult.CreateSuccessful();
        }

        private Task ShowFeaturesAreaTabAsync(BannersPanelTabType tab, IChefTutorialContext context)
        {
            // The tab request is raised before the overlay animation starts, so the switch is
            // asked for before the explanation appears.
            _eventAggregator.FeaturesAreaTabRequested.Raise(tab);
            return context.Overlay.ShowStepAnimatedAsync(Id, GetSubStep(tab));
            
            // Garden maps to sub-step 1 and LeaderBoard to 2, so the tour shows sub-step 2 before
            // sub-step 1. Any other tab, such as Mission, throws ArgumentOutOfRangeException after
            // its tab request has already been raised.
            static int GetSubStep(BannersPanelTabType tab)
            {
                return tab switch
                {
                    BannersPanelTabType.Garden => 1,
                    BannersPanelTabType.LeaderBoard => 2,
                    _ => throw new ArgumentOutOfRangeException(nameof(tab), tab, null)
                };
            }
        }
    }
}
