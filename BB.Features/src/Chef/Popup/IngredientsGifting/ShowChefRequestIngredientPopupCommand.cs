/*
 * Opens the chef ingredient request popup. It awaits the gift center resource preload, then builds
 * the shared gifting parameters and creates a ChefRequestIngredientPopupController under the given
 * parent controller. Both awaited calls get the same view context and cancellation token.
 */
using System.Threading;
using Monosyne;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.GiftCenter.Views;
using BB.Features.Resources.Loader;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal class ShowChefRequestIngredientPopupCommand : IShowChefRequestIngredientPopupCommand
    {
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly BB.Commands.ICreateControllerCommand _createControllerCommand;

        public ShowChefRequestIngredientPopupCommand(IPreloadResourcesCommand preloadResourcesCommand, BB.Commands.ICreateControllerCommand createControllerCommand)
        {
            _preloadResourcesCommand = preloadResourcesCommand;
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// Unlike the send command, this method takes the parent controller after the ingredient
        /// arguments, so positional callers must follow this order.
        /// </summary>
        public async Task ExecuteAsync(int chefId, int ingredientId, string ingredientName, int maxSelectedFriends,
            ControllerBase controller,
            IViewContext viewContext, CancellationToken token)
        {
            // Gift center resources must be loaded before the controller is built; a failed load
            // or a cancellation opens nothing.
            var loaded = await _preloadResourcesCommand.ExecuteAsync(GiftCenterView.PreloadCheckpointBehavior,
                viewContext, token);
            // The token is checked even when the load reports success, so a cancellation that
            // arrives during the preload still stops before any controller is created.
            if (!loaded || token.IsCancellationRequested)
            {
                return;
            }

            // Same parameter type as the send popup; only the controller type differs.
            var parameters =
                new ChefIngredientsGiftingPopupControllerBase.Parameters(chefId, ingredientId, ingredientName,
                    maxSelectedFriends);

            // Unit as the result type means the created controller hands no value back to this
            // command.
            await _createControllerCommand
                .CreateAndAddControllerAsync<ChefRequestIngredientPopupController,
                    ChefIngredientsGiftingPopupControllerBase.Parameters, Unit>(controller, parameters,
                    viewContext: viewContext, cancellationToken: token);
        }
    }
}
