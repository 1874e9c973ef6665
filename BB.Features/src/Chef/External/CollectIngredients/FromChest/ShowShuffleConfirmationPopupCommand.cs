/*
 * Shows the shuffle confirmation popup for a chef and turns its outcome into a yes or no answer.
 * The resolver gives the popup path from the chef id, and the shuffles model is handed to the
 * popup through SetData before it shows. A new showing behavior is built for every call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Infrastructure;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ShowShuffleConfirmationPopupCommand : IShowShuffleConfirmationPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;

        /// <summary>
        /// A factory delegate invoked on each ExecuteAsync, so every popup gets a behavior from a
        /// newly obtained factory.
        /// </summary>
        private readonly Func<ChefPopupShowingBehaviorFactory> _showingBehaviorFactory;

        public ShowShuffleConfirmationPopupCommand(IShowPopupCommand showPopupCommand, IChefResourcesPathResolver resourcesPathResolver, Func<ChefPopupShowingBehaviorFactory> showingBehaviorFactory)
        {
            _showPopupCommand = showPopupCommand;
            _resourcesPathResolver = resourcesPathResolver;
            _showingBehaviorFactory = showingBehaviorFactory;
        }

        public async Task<bool> ExecuteAsync(int chefId, ChefIngredientShufflesModel shufflesModel, IViewContext viewContext, CancellationToken token)
        {
            var result = await _showPopupCommand.CreateAndShowPopupAsync<IShuffleConfirmationPopup, bool>(
                _resourcesPathResolver.GetShuffleConfirmationPopupPath(chefId),
                viewContext,
                token, p => p.SetData(shufflesModel),
                _showingBehaviorFactory().Create());

            // Answers true only if the token was not cancelled, the popup's result completed, and
            // that result is true; cancellation or an incomplete result counts as false.
            return !token.IsCancellationRequested && result.IsCompleted && result.Result;
        }
    }
}
