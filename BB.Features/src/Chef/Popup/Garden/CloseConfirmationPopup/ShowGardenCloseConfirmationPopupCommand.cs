/*
 * Opens the garden close confirmation popup and returns its bool answer wrapped in an
 * OperationResult. The asset path comes from the path resolver, keyed by the current chef session
 * id. The popup is shown with a showing behavior that SetupDefaultOptions configures.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.Chef.Popup.Garden.CloseConfirmationPopup
{
    internal class ShowGardenCloseConfirmationPopupCommand : IShowGardenCloseConfirmationPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ShowingBehaviorFactory _showingBehaviorFactory;
        /// <summary>
        /// Only the session Id is read, and it is used to pick the popup path.
        /// </summary>
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;

        public ShowGardenCloseConfirmationPopupCommand(
            IShowPopupCommand showPopupCommand,
            ShowingBehaviorFactory showingBehaviorFactory,
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver)
        {
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
            _chefSession = chefSession;
            _pathResolver = pathResolver;
        }
        
        public Task<OperationResult<bool>> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // The popup path depends on the session id, so each chef session can use its own asset
            // for this popup. No afterPopupCreated action: a new instance is created for every
            // call.
            return _showPopupCommand.CreateAndShowPopupAsync<IGardenCloseConfirmationPopup, bool>(
                _pathResolver.GetGardenCloseConfirmationPopupPath(_chefSession.Id),
                viewContext, token, afterPopupCreated: null,
                showingBehavior: _showingBehaviorFactory.Setup(SetupDefaultOptions).Create());
        }
        
        private static void SetupDefaultOptions(GenericShowingBehavior behavior)
        {
            // The flags are combined with bitwise OR, so the popup is shown both as overlay UI and
            // with background UI.
            behavior.ShowOptions = ShowingBehaviorOptions.OverlayUI | ShowingBehaviorOptions.BackgroundUI;
            // On hide, the global back button can dismiss the popup when its back-button
            // parameters are filled. Background UI is kept when the popup is fullscreen.
            behavior.HideOptions = ShowingBehaviorOptions.DismissOnGlobalBackButtonIfFillBackButtonParameters | ShowingBehaviorOptions.KeepBackgroundUIIfFullscreen;
        }
    }
}
