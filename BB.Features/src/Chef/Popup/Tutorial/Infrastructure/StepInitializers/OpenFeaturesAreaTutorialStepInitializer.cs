/*
 * Prepares a feature-area tutorial step before it runs. For six step ids, it picks a banners-panel
 * tab, stores it on the session and navigates to Main. It then waits until PageReady reports Main
 * before returning true. Any other id returns false at once, with no side effects. The tab mapping
 * matches OpenFeaturesAreaTutorialStepApplier's, so the two change together.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.BannersPanel;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    internal class OpenFeaturesAreaTutorialStepInitializer : IChefTutorialStepInitializer
    {
        private readonly IChefNavigationService _navigationService;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;

        public OpenFeaturesAreaTutorialStepInitializer(
            IChefNavigationService navigationService,
            IChefNavigationHolder navigationHolder,
            ChefEventAggregator eventAggregator,
            ChefSession chefSession)
        {
            _navigationService = navigationService;
            _navigationHolder = navigationHolder;
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
        }

        public async Task<bool> InitializeAsync(ChefTutorialStepId step, CancellationToken token)
        {
            // Unsupported steps return here, before the session or navigation is touched.
            if (!TryCreateFrom(step, out var tabType))
            {
                return false;
            }

            // The tab is stored before navigation starts, so it is already on the session when
            // Main is opened.
            _chefSession.CurrentFeatureAreaTabType = tabType;
            _navigationService.NavigateToPage(ChefPage.Main);
            
            // Waits for the first PageReady event that names Main; ready events for other pages
            // are skipped. The token is passed on so the wait can be cancelled.
            await _eventAggregator.PageReady.WaitFirst(readyPage => readyPage == ChefPage.Main, token);

            return true;
        }
        
        /// <summary>
        /// Example: ShowLeaderBoardFeatureExplanation gives LeaderBoard and true, and
        /// ShowWelcomePopup falls to the default branch.
        /// </summary>
        private static bool TryCreateFrom(ChefTutorialStepId step, out BannersPanelTabType tabType)
        {
            switch (step)
            {
                case ChefTutorialStepId.ShowFeaturesAreaExplanation:
                case ChefTutorialStepId.ShowSpecialDishFeatureExplanation:
                    tabType = BannersPanelTabType.Slider;
                    return true;
                
                case ChefTutorialStepId.ShowFeaturesAreaShortExplanation:
                case ChefTutorialStepId.ShowLeaderBoardFeatureExplanation:
                    tabType = BannersPanelTabType.LeaderBoard;
                    return true;
                
                case ChefTutorialStepId.ShowGardenFeatureExplanation:
                    tabType = BannersPanelTabType.Garden;
                    return true;
                
                case ChefTutorialStepId.ShowMissionsFeatureExplanation:
                    tabType = BannersPanelTabType.Mission;
                    return true;

                default:
                    // Unknown is only a placeholder for the out parameter; the false result keeps
                    // it from being used.
                    tabType = BannersPanelTabType.Unknown;
                    return false;
            }
        }
    }
}
