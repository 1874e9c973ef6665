/*
 * Shows the chef starter pack popup and, when asked, shares a feed post afterwards. The popup is
 * created from the resolver's path and shown without tap-outside closing or fade, and sharing runs
 * only after the popup has returned.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.UI.ShowingBehavior;

namespace BB.Features.Chef.External.StarterPack
{
    internal class ShowChefStarterPackPopupCommand : IShowChefStarterPackPopupCommand
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowChefStarterPackPopupCommand(
            IChefResourcesPathResolver chefResourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            IFeedpostSharingCommand feedpostSharingCommand)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _showPopupCommand = showPopupCommand;
            _feedpostSharingCommand = feedpostSharingCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken cancellationToken, FeedpostModel feedpostModel = null)
        {
            // Awaiting here holds the command until the popup returns its result or the operation
            // ends otherwise.
            var operationResult = await _showPopupCommand.CreateAndShowPopupAsync<IChefStarterPackPopup, ChefStarterPackPopupResult>(
                _chefResourcesPathResolver.GetChefStarterPackPopupPath(),
                viewContext,
                cancellationToken,
                showingBehavior: ShowingBehaviors.NoTapOutsideNoFade);

            // All three conditions must hold: a feed post was given, the popup completed, and its
            // checkbox was checked. With the default null feedpostModel nothing is shared.
            if (feedpostModel != null && operationResult.IsCompleted && operationResult.Result == ChefStarterPackPopupResult.CheckboxChecked)
            {
                await _feedpostSharingCommand.ExecuteAsync(controller, feedpostModel);
            }
        }
    }
}
