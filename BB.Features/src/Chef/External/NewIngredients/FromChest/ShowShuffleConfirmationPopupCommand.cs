/*
 * Shows the shuffle confirmation popup for a chef and turns its outcome into a yes or no. The
 * popup path is resolved from the chef id, the popup gets the shuffles model before showing, and
 * the factory delegate creates a fresh showing behavior on each call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Infrastructure;
using Core.Utils;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ShowShuffleConfirmationPopupCommand : IShowShuffleConfirmationPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly Func<ChefPopupShowingBehaviorFactory> _showingBehaviorFactory;

        public ShowShuffleConfirmationPopupCommand(
            IShowPopupCommand showPopupCommand,
            IChefResourcesPathResolver resourcesPathResolver,
            Func<ChefPopupShowingBehaviorFactory> showingBehaviorFactory)
        {
            _showPopupCommand = showPopupCommand;
            _resourcesPathResolver = resourcesPathResolver;
            _showingBehaviorFactory = showingBehaviorFactory;
        }

        public async Task<bool> ExecuteAsync(
            int chefId,
            ChefIngredientShufflesModel shufflesModel,
            IViewContext viewContext,
            CancellationToken token)
        {
            // The trailing null is passed as the last argument of CreateAndShowPopupAsync.
            var result = await _showPopupCommand.CreateAndShowPopupAsync<IShuffleConfirmationPopup, bool>(
                _resourcesPathResolver.GetShuffleConfirmationPopupPath(chefId),
                viewContext,
                token,
                popup => popup.SetData(shufflesModel),
                _showingBehaviorFactory().Create(),
                null);

            // The result is true only when the token was not cancelled, the popup result
            // completed, and the popup returned true. The confirm button returns true, and the
            // close button or back press return false.
            return !token.IsCancellationRequested && result.IsCompleted && result.Result;
        }
    }
}
