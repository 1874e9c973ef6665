/*
 * Prepares a garden tutorial step before it runs. For five supported ids, it navigates to the
 * Garden page and waits until PageReady reports Garden, then returns true. Any other id returns
 * false at once.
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
    internal class OpenGardenTutorialStepInitializer : IChefTutorialStepInitializer
    {
        private readonly IChefNavigationService _navigationService;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ChefEventAggregator _eventAggregator;
        /// <summary>
        /// The same five ids as in OpenGardenTutorialStepApplier.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.SelectGardenSpot,
            ChefTutorialStepId.PlantGardenSeed,
            ChefTutorialStepId.WaterGarden,
            ChefTutorialStepId.ShowSeedExplanation,
            ChefTutorialStepId.ShowWateringExplanation
        };

        public OpenGardenTutorialStepInitializer(
            IChefNavigationService navigationService,
            IChefNavigationHolder navigationHolder,
            ChefEventAggregator eventAggregator)
        {
            _navigationService = navigationService;
            _navigationHolder = navigationHolder;
            _eventAggregator = eventAggregator;
        }

        public async Task<bool> InitializeAsync(ChefTutorialStepId step, CancellationToken token)
        {
            // Unsupported steps return before any navigation happens.
            if (!_supportedSteps.Contains(step))
            {
                return false;
            }
            
            // Navigation is started first; the method then waits for the page to report that it is
            // ready.
            _navigationService.NavigateToPage(ChefPage.Garden);
            
            // Only a PageReady event naming Garden ends the wait; the token can cancel it.
            await _eventAggregator.PageReady.WaitFirst(readyPage => readyPage == ChefPage.Garden, token);

            return true;
        }
    }
}
