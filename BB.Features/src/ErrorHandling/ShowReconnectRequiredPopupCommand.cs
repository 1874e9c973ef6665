/*
 * Shows a fixed-text popup asking the player to reconnect. The setup action fills the title, an
 * empty subtitle, the message and the button text, then registers the popup with the screen
 * tracker under "ReconnectRequiredPopup". The popup ignores taps outside it and uses an invisible
 * overlay.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Views.Generic;
using BB.ScreenTracking;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.ErrorHandling
{
    internal class ShowReconnectRequiredPopupCommand : IShowReconnectRequiredPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IScreenTracker _screenTracker;

        public ShowReconnectRequiredPopupCommand(IShowPopupCommand showPopupCommand, IScreenTracker screenTracker)
        {
            _showPopupCommand = showPopupCommand;
            _screenTracker = screenTracker;
        }

        public Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            // The popup task is returned directly, so the caller's await lasts as long as the
            // popup flow.
            return _showPopupCommand.CreateAndShowPopupAsync<ISorryPopup, Unit>(viewContext, cancellationToken,
                popup =>
                {
                    SetupPopup(popup);
                    _screenTracker.AddScreen(popup, "ReconnectRequiredPopup");
                },
                ShowingBehaviors.DefaultNoTapOutside,
                OverlaySettings.InvisibleOverlay);
        }

        private static void SetupPopup(ISorryPopup popup)
        {
            popup.SetTitle("SORRY FOR THE INTERRUPTION");
            popup.SetSubTitle(string.Empty);
            popup.SetMessage("Please reconnect to keep playing.");
            popup.SetButtonText("Reconnect");
        }
    }
}
