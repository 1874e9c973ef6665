/*
 * Loads the shuffle rules popup resource for a chef while a spinner overlay is shown, then shows
 * the popup and waits for it to close. Returns false if loading was cancelled or the token fired
 * before showing, and true once the shown popup finishes. The loaded popup is disposed on both
 * paths.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ShowShuffleRulesPopupCommand : IShowShuffleRulesPopupCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefResourcesPathResolver _pathResolver;

        public ShowShuffleRulesPopupCommand(
            IOverlayFactory overlayFactory,
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IChefResourcesPathResolver pathResolver)
        {
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
        }

        public async Task<bool> ExecuteAsync(
            int chefId,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            var result = await InstantiateRulesPopupAsync(chefId, viewContext, cancellationToken);

            if (result.IsCancelled)
                return false;

            // The using block disposes the popup both after it is shown and on the early return
            // when cancellation arrives between loading and showing.
            using (var popup = result.Result)
            {
                if (cancellationToken.IsCancellationRequested)
                    return false;

                // The popup carries no result value. The default behavior disables closing by
                // tapping outside, so it closes only through its own button.
                await _showPopupCommand.ShowPopupAsync<Unit>(popup, viewContext, cancellationToken, ShowingBehaviors.DefaultNoTapOutside);
                return true;
            }
        }

        private async Task<OperationResult<IShuffleRulesPopup>> InstantiateRulesPopupAsync(int chefId, IViewContext context, CancellationToken token)
        {
            // Disposing the overlay handle after the awaited load hides the spinner whether
            // loading finished, was cancelled or threw.
            using (_overlayFactory.Show(context, OverlaySettings.SpinnerOverlay))
            {
                return await _createResourceCommand.ExecuteAsync<IShuffleRulesPopup>(_pathResolver.GetShuffleRulesPopupPath(chefId), DownloadSettings.WithHighPriority, token);
            }
        }
    }
}
