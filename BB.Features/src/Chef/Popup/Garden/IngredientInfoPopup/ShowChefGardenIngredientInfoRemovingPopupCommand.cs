/*
 * Shows the info popup for a planted garden spot and reports whether the popup's show operation
 * completed. It builds the view model from the spot and asks the factory for the removing popup.
 * It then shows the popup with a newly created showing behavior and disposes the popup afterward.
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
    using System.Threading;
    using System.Threading.Tasks;

    internal class ShowChefGardenIngredientInfoRemovingPopupCommand : IShowChefGardenIngredientInfoRemovingPopupCommand
    {
        private readonly Func<IngredientInfoShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IChefIngredientInfoPopupViewModelFactory _viewModelFactory;
        private readonly IChefGardenIngredientInfoPopupFactory _popupFactory;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowChefGardenIngredientInfoRemovingPopupCommand(
            Func<IngredientInfoShowingBehaviorFactory> showingBehaviorFactory,
            IChefIngredientInfoPopupViewModelFactory viewModelFactory,
            IChefGardenIngredientInfoPopupFactory popupFactory,
            IShowPopupCommand showPopupCommand)
        {
            _showingBehaviorFactory = showingBehaviorFactory;
            _viewModelFactory = viewModelFactory;
            _popupFactory = popupFactory;
            _showPopupCommand = showPopupCommand;
        }

        public async Task<IOperationResult<bool>> ExecuteAsync(
            ChefGardenPlantedSpot spot,
            IViewContext viewContext,
            CancellationToken token)
        {
            var viewModel = _viewModelFactory.CreateGardenIngredientInfoRemovingContentViewModel(spot);
            var popupOperation = await _popupFactory.CreateRemovingPopupAsync(viewModel, viewContext, token);

            // A cancelled popup creation gives a result with no value, unlike the show step below.
            if (popupOperation.IsCancelled)
            {
                return new OperationResult<bool>();
            }

            using (var popup = popupOperation.Result)
            {
                // This check runs after the popup exists, so a cancellation that arrives during
                // creation still disposes the popup through the using block.
                if (token.IsCancellationRequested)
                {
                    return new OperationResult<bool>();
                }

                var operation = await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, _showingBehaviorFactory().Create());
                // The show result is reduced to a bool: a show that completed gives true. Any
                // other outcome, including cancellation during showing, still gives a result, with
                // the value false.
                return new OperationResult<bool>(operation.IsCompleted);
            }
        }
    }
}
