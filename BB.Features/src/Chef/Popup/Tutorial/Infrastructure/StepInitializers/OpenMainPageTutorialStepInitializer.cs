/*
 * Prepares the chef tutorial for steps that take place on the main page. For a step in its
 * supported list, it asks the navigation service to open the main page, then waits for the event
 * aggregator to report that page as ready. Steps outside the list return false without any
 * navigation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    internal partial class OpenMainPageTutorialStepInitializer : IChefTutorialStepInitializer
    {
        private readonly IChefNavigationService _navigationService;
        private readonly IChefNavigationHolder _navigationHolder;
        /// <summary>
        /// Supplies the PageReady signal that InitializeAsync awaits after navigating.
        /// </summary>
        private readonly ChefEventAggregator _eventAggregator;
        /// <summary>
        /// Covers more steps than the main-page applier, for example ShowVideo and CollectChest;
        /// keep both lists in line when adding steps.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.ShowVideo,
            ChefTutorialStepId.ShowWelcomePopup,
            ChefTutorialStepId.ShowMenuExplanation,
            ChefTutorialStepId.CollectChest,
            ChefTutorialStepId.DishReady,
            ChefTutorialStepId.ShowRulesPopup,
            ChefTutorialStepId.ShowIngredientsRulesPopup,
            ChefTutorialStepId.ShowCategoriesAndSetsExplanation,
            ChefTutorialStepId.ShowFinishPopupNewbie,
            ChefTutorialStepId.ShowFinishPopupOld
        };

        public OpenMainPageTutorialStepInitializer(
            IChefNavigationService navigationService,
            IChefNavigationHolder navigationHolder,
            ChefEventAggregator eventAggregator)
        {
            _navigationService = navigationService;
            _navigationHolder = navigationHolder;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Returns true only after the main page has reported ready, and false at once for an
        /// unsupported step.
        /// </summary>
        public async Task<bool> InitializeAsync(ChefTutorialStepId step, CancellationToken token)
        {
            if (!_supportedSteps.Contains(step))
            {
                return false;
            }

            // Navigation is requested first, and the method does not finish until the ready wait
            // below completes.
            _navigationService.NavigateToPage(ChefPage.Main);

            // The filter skips PageReady events for other pages, and the token is passed through
            // so the caller can end the wait.
            await _eventAggregator.PageReady.WaitFirst(readyPage => readyPage == ChefPage.Main, token);

            return true;
        }
    }
}
