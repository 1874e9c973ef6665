/*
 * Builds the help-friends popup. It loads the popup resource at high download priority through the
 * resource command, then calls Setup with the row template path and the requests view model. A
 * cancelled load or a cancelled token returns an OperationResult built without a popup, and Setup
 * is skipped.
 */
using BB.Features.Chef.Infrastructure;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Controllers;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal class ChefHelpFriendsPopupFactory : IChefHelpFriendsPopupFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _pathResolver;

        public ChefHelpFriendsPopupFactory(ICreateResourceCommand createResourceCommand, IChefResourcesPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public async Task<IOperationResult<IChefHelpFriendsPopup>> CreatePopupAsync(
            ChefIngredientRequestsViewModel requestsViewModel, IViewContext viewContext, CancellationToken token)
        {
            var operationResult =
                await _createResourceCommand.ExecuteAsync<IChefHelpFriendsPopup>(_pathResolver.GetHelpFriendsPopupPath(),
                    DownloadSettings.WithHighPriority, viewContext, token);
            
            // The token is checked as well, because it can be cancelled after the command has
            // already completed.
            if (operationResult.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<IChefHelpFriendsPopup>();
            
            var result = operationResult.Result;
            // Setup runs here, before the popup is returned to the caller for showing. It receives
            // the request-template path together with the data.
            result.Setup(_pathResolver.GetHelpFriendsRequestTemplatePath(), requestsViewModel);

            return new OperationResult<IChefHelpFriendsPopup>(result);
        }
    }
}
