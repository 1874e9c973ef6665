/*
 * Builds the garden's spot views, tooltip and ingredient images by loading resources through the
 * create-resource command, with every path resolved for the current chef session id and every load
 * made at high priority. Single-resource views pass straight through and are converted to the
 * interface result. Planted and ready spots each need two resources, a spot view plus an image, so
 * both loads go through TransactionsFacade.CreateAllOrDisposeAsync. The image is then attached to
 * the spot view only when that combined result is not cancelled. Seed images are loaded at small
 * size and ingredient images at medium size.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using Core;
using BB.UnitOfWork;
using BB.Utils;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenSpotsViewFactory : IChefGardenSpotsViewFactory
    {        
        /// <summary>
        /// The session id is read on every call rather than at construction, so each path reflects
        /// the session as it is when the view is requested.
        /// </summary>
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public ChefGardenSpotsViewFactory(
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand)
        {            
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }
        
        /// <summary>
        /// Loads the view for a locked spot and converts the concrete operation result to the
        /// interface result that callers expect.
        /// </summary>
        public Task<IOperationResult<IChefGardenLockedSpotView>> CreateLockedSpotAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IChefGardenLockedSpotView>(
                    _pathResolver.GetGardenLockedSpotViewPath(_chefSession.Id),
                    DownloadSettings.WithHighPriority,
                    viewContext,
                    token)
                .AsInterfaceAsync<IChefGardenLockedSpotView>();
        }
        
        public Task<IOperationResult<IChefGardenEmptySpotView>> CreateEmptySpotAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IChefGardenEmptySpotView>(
                    _pathResolver.GetGardenEmptySpotViewPath(_chefSession.Id),
                    DownloadSettings.WithHighPriority,
                    viewContext,
                    token)
                .AsInterfaceAsync<IChefGardenEmptySpotView>();
        }
        
        /// <summary>
        /// Loads the planted spot view and the small image of the seed in that spot together, then
        /// puts the seed image into the spot view.
        /// </summary>
        public async Task<IOperationResult<IChefGardenPlantedSpotView>> CreatePlantedSpotAsync(
            ChefGardenPlantedSpot spot,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Both loads are given as factories so the facade can start them itself and hand back
            // the pair of results, or a cancelled result.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync<IChefGardenPlantedSpotView, RemoteResourceContentView>(
                () => _createResourceCommand.ExecuteAsync<IChefGardenPlantedSpotView>(
                    _pathResolver.GetGardenPlantedSpotViewPath(_chefSession.Id),
                    DownloadSettings.WithHighPriority,
                    viewContext,
                    token),
                () => _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                    _pathResolver.GetSeedOnSpotImagePath(_chefSession.Id, spot.Seed.Id, ChefResourceSize.Small),
                    DownloadSettings.WithHighPriority,
                    viewContext,
                    token),
                token);

            // On cancellation neither view is attached, and the caller gets a result that was
            // built without a view.
            if (result.IsCancelled)
            {
                return new OperationResult<IChefGardenPlantedSpotView>();
            }

            // The tuple keeps the order of the two factories: the spot view first, then the seed
            // image.
            var (plantedSpot, seedView) = result.Result;
            
            plantedSpot.AddSeedView(seedView);
            
            return new OperationResult<IChefGardenPlantedSpotView>(plantedSpot);
        }
        
        /// <summary>
        /// Builds a spot whose crop is ready to collect. The seedId is passed as the ingredient id,
        /// so the medium ingredient image is looked up with the seed's id.
        /// </summary>
        public async Task<IOperationResult<IChefGardenReadySpotView>> CreateReadyToCollectSpotAsync(
            int seedId,
            IViewContext viewContext,
            CancellationToken token)
        {
            var result = await TransactionsFacade.CreateAllOrDisposeAsync<IChefGardenReadySpotView, RemoteResourceContentView>(
                () => _createResourceCommand.ExecuteAsync<IChefGardenReadySpotView>(
                    _pathResolver.GetGardenReadyToCollectSpotViewPath(_chefSession.Id),
                    DownloadSettings.WithHighPriority,
                    viewContext,
                    token),
                () => CreateIngredientViewInternalAsync(seedId, viewContext, token),
                token);

            if (result.IsCancelled)
            {
                return new OperationResult<IChefGardenReadySpotView>();
            }

            var (spotView, ingredientView) = result.Result;
            
            // The ingredient image is attached only after both loads have produced results.
            spotView.AddIngredientView(ingredientView);
            
            return new OperationResult<IChefGardenReadySpotView>(spotView);
        }
        
        /// <summary>
        /// Public wrapper over the same loader that the ready spot uses, so a standalone ingredient
        /// image and the one inside a ready spot come from the same medium-size path.
        /// </summary>
        public async Task<IOperationResult<IContentView>> CreateIngredientViewAsync(
            int ingredientId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return await CreateIngredientViewInternalAsync(ingredientId, viewContext, token);
        }
        
        public Task<IOperationResult<IChefGardenLockedItemTooltip>> CreateLockedItemTooltipAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IChefGardenLockedItemTooltip>(
                _pathResolver.GetGardenLockedItemTooltipPath(_chefSession.Id),
                DownloadSettings.WithHighPriority,
                viewContext,
                token)
                .AsInterfaceAsync<IChefGardenLockedItemTooltip>();
        }
        
        /// <summary>
        /// Returns the concrete result type because CreateAllOrDisposeAsync takes it as one of the
        /// two results it pairs.
        /// </summary>
        private Task<OperationResult<RemoteResourceContentView>> CreateIngredientViewInternalAsync(
            int ingredientId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                _pathResolver.GetIngredientImagePath(_chefSession.Id, ingredientId, ChefResourceSize.Medium),
                DownloadSettings.WithHighPriority, viewContext, token);
        }
    }
}
