using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    /// <summary>
    /// The waits for the pages and the ingredient bar; each ends early, without throwing, when
    /// the token is cancelled.
    /// </summary>
    internal partial class OpenDishTutorialStepInitializer
    {
        private Task WaitForKitchenOpenedAsync(CancellationToken token) => _chefEventAggregator.KitchenOpened.WaitSafeAsync(token);

        private Task WaitForIngredientBarReadyAsync(CancellationToken token) => _chefEventAggregator.IngredientsBarReady.WaitFirst(token);

        private Task WaitForIngredientBarUpdatedAsync(CancellationToken token) => _chefEventAggregator.IngredientsBarUpdated.WaitSafeAsync(token);

        private Task WaitForMainPageOpenedAsync(CancellationToken token) => _chefEventAggregator.PageReady.WaitFirst(page => page == ChefPage.Main, token);
    }
}
