/*
 * Loads the chef-specific shuffle rules popup behind a spinner overlay and then shows it. It
 * returns false when the load reports cancellation or the token is cancelled after loading. It
 * returns true only after the popup has been shown.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ShowShuffleRulesPopupCommand : IShowShuffleRulesPopupCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefResourcesPathResolver _pathResolver;

        public ShowShuffleRulesPopupCommand(IOverlayFactory overlayFactory,
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IChefResourcesPathResolver pathResolver)
        {
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
        }

        public async Task<bool> ExecuteAsync(int chefId, IViewContext viewContext, CancellationToken cancellationToken)
        {
            Core.OperationResult<IShuffleRulesPopup> resourceResult;

            // The overlay is disposed when this block ends, so the spinner is gone before the
            // popup appears or before the method returns on cancellation.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                // The resource path comes from the chef id and is downloaded with high priority.
                resourceResult = await _createResourceCommand.ExecuteAsync<IShuffleRulesPopup>(
                    _pathResolver.GetShuffleRulesPopupPath(chefId),
                    DownloadSettings.WithHighPriority, cancellationToken);
            }

            if (resourceResult.IsCancelled)
            {
                return false;
            }

            // The popup is disposed on leaving this block, including the early return after a late
            // cancellation.
            using (var popup = resourceResult.Result)
            {
                // Cancellation can arrive between the load finishing and this point, so the token
                // is checked again before showing.
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                // Awaiting the show means the popup is disposed and true is returned only after
                // ShowPopupAsync completes.
                await _showPopupCommand.ShowPopupAsync(popup, viewContext, cancellationToken, BB.UI.ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);

                return true;
            }
        }
    }
}
