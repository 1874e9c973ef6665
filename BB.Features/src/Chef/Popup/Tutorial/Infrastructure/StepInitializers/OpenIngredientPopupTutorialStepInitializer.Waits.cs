using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    /// <summary>
    /// The waits for the pages, the ingredient bar and the ingredient popup; each ends early,
    /// without throwing, when the token is cancelled.
    /// </summary>
    internal partial class OpenIngredientPopupTutorialStepInitializer
    {
        private Task WaitForKitchenOpenedAsync(CancellationToken token) => _eventAggregator.KitchenOpened.WaitSafeAsync(token);

        private Task WaitForIngredientBarReadyAsync(CancellationToken token) => _eventAggregator.IngredientsBarReady.WaitFirst(token);

        private Task WaitForIngredientBarUpdatedAsync(CancellationToken token) => _eventAggregator.IngredientsBarUpdated.WaitSafeAsync(token);

        private Task WaitForMainPageOpenedAsync(CancellationToken token) => _eventAggregator.PageReady.WaitFirst(page => page == ChefPage.Main, token);

        private Task WaitForIngredientPopupOpenedAsync(CancellationToken token) => _eventAggregator.IngredientInfoPopupOpened.WaitSafeAsync(token);
    }
}
