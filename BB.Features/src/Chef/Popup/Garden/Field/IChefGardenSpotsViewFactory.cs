/*
 * Asynchronous factory for the garden field views: locked, empty, planted and ready spots,
 * ingredient views and the locked item tooltip. Each method takes an IViewContext and a
 * CancellationToken. Each returns its view wrapped in an IOperationResult, so callers check the
 * result rather than receiving the view directly.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Garden.Models;
    using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
    using Core;

    internal interface IChefGardenSpotsViewFactory
    {
        Task<IOperationResult<IChefGardenLockedSpotView>> CreateLockedSpotAsync(IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IChefGardenEmptySpotView>> CreateEmptySpotAsync(IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IChefGardenPlantedSpotView>> CreatePlantedSpotAsync(ChefGardenPlantedSpot spot, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// A ready spot is built from a seed id, not from a spot model as the planted spot is.
        /// </summary>
        Task<IOperationResult<IChefGardenReadySpotView>> CreateReadyToCollectSpotAsync(int seedId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IContentView>> CreateIngredientViewAsync(int ingredientId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IChefGardenLockedItemTooltip>> CreateLockedItemTooltipAsync(IViewContext viewContext, CancellationToken token);
    }
}
