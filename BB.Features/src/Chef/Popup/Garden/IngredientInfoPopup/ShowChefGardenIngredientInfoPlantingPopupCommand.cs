/*
 * Shows the planting popup for a set of seeds and returns the result of showing it, typed by seed.
 * Each seed becomes a view model that carries the same view-only flag. The factory builds the
 * popup opened at selectedSeedId. The popup is then shown with a newly created showing behavior,
 * and the show result is returned unchanged.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Garden.Models;
    using BB.Features.Chef.Popup.IngredientInfoPopup;
    using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
    using Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    internal class ShowChefGardenIngredientInfoPlantingPopupCommand : IShowChefGardenIngredientInfoPlantingPopupCommand
    {
        private readonly Func<IngredientInfoShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IChefGardenIngredientInfoPopupFactory _popupFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefIngredientInfoPopupViewModelFactory _viewModelFactory;

        public ShowChefGardenIngredientInfoPlantingPopupCommand(
            Func<IngredientInfoShowingBehaviorFactory> showingBehaviorFactory,
            IChefGardenIngredientInfoPopupFactory popupFactory,
            IShowPopupCommand showPopupCommand,
            IChefIngredientInfoPopupViewModelFactory viewModelFactory)
        {
            _showingBehaviorFactory = showingBehaviorFactory;
            _popupFactory = popupFactory;
            _showPopupCommand = showPopupCommand;
            _viewModelFactory = viewModelFactory;
        }

        public async Task<IOperationResult<ChefGardenSeed>> ExecuteAsync(
            int selectedSeedId,
            bool isViewOnly,
            IEnumerable<ChefGardenSeed> seeds,
            IViewContext viewContext,
            CancellationToken token)
        {
            // ToList builds the view models once, so the seeds are enumerated only here and the
            // factory receives a fixed list to search by seed id.
            var viewModels = seeds
                .Select(s => _viewModelFactory.CreateGardenIngredientInfoPlantingContentViewModel(s, isViewOnly))
                .ToList();

            var popupOperation = await _popupFactory.CreatePlantingPopupAsync(selectedSeedId, viewModels, viewContext, token);

            if (popupOperation.IsCancelled)
            {
                return new OperationResult<ChefGardenSeed>();
            }

            // The using block disposes the popup on every exit from here: after the show ends, or
            // when cancellation is seen before showing.
            using (var popup = popupOperation.Result)
            {
                if (token.IsCancellationRequested)
                {
                    return new OperationResult<ChefGardenSeed>();
                }

                // Each call invokes the behavior factory Func and then Create, so every show is
                // given its own behavior object.
                return await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, _showingBehaviorFactory().Create());
            }
        }
    }
}
