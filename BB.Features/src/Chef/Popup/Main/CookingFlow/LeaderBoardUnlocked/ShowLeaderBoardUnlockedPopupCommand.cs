/*
 * Loads and shows the leaderboard-unlocked popup. A spinner overlay covers only the resource
 * creation. Unless creation or the token was cancelled, the popup is then shown with a
 * no-tap-outside behaviour and disposed once showing returns.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.LeaderBoardUnlocked
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Chef.Domain.Sessions;
    using BB.Features.Chef.Infrastructure;
    using BB.Features.Resources;
    using BB.UI.ShowingBehavior;
    using Core;

    internal class ShowLeaderBoardUnlockedPopupCommand : IShowLeaderBoardUnlockedPopupCommand
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;


        public ShowLeaderBoardUnlockedPopupCommand(
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            OperationResult<ILeaderBoardUnlockedPopup> popupResult;
            // The overlay is disposed as soon as creation finishes, so the spinner does not stay
            // over the popup itself.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                popupResult = await _createResourceCommand.ExecuteAsync<ILeaderBoardUnlockedPopup>(
                    _pathResolver.GetLeaderBoardUnlockedPopupPath(_chefSession.Id), Resources.Remote.Models.DownloadSettings.WithHighPriority, cancellationToken);
            }

            // Cancelled creation ends the command quietly, without showing or reporting anything.
            if (popupResult.IsCancelled)
            {
                return;
            }

            // The using block disposes the created popup on every exit path, including when
            // cancellation is noticed after creation.
            using (var popup = popupResult.Result)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The popup is disposed only after this await returns.
                await _showPopupCommand.ShowPopupAsync(popup, viewContext, cancellationToken, ShowingBehaviors.DefaultNoTapOutside);
            }
        }
    }
}
