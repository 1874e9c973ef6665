/*
 * Shows the error popup for an error code and acts on the player's choice. Code 431 gets the
 * multiple-sessions popup instead. Any other code gets an IErrorPopup set up by the caller's
 * configure action or, without one, by ConfigurePopup. When that popup completes, an
 * ERROR_POPUP_SHOWN event records whether support was chosen, and choosing support then opens the
 * support page for the same code.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling.Views;
using BB.Features.Support;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using EventStream;
using Monosyne;

namespace BB.Features.ErrorHandling
{
    internal class ShowErrorPopupCommand : IShowErrorPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOpenSupportPageCommand _openSupportPageCommand;
        private readonly IErrorMessageProvider _errorMessageProvider;
        private readonly IEventStream _eventStream;
        public ShowErrorPopupCommand(IShowPopupCommand showPopupCommand,
            IOpenSupportPageCommand openSupportPageCommand,
            IEventStream eventStream,
            IErrorMessageProvider errorMessageProvider
        )
        {
            _showPopupCommand = showPopupCommand;
            _openSupportPageCommand = openSupportPageCommand;
            _eventStream = eventStream;
            _errorMessageProvider = errorMessageProvider;
        }

        public async Task ExecuteAsync(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, string message = "", Action<IErrorPopup> configure = null)
        {
            if (!errorCode.In(431))
            {
                // A caller-supplied configure replaces ConfigurePopup entirely, so the message
                // argument and the button rules are then not applied.
                Action<IErrorPopup> setup = configure ?? ((popup) => ConfigurePopup(popup, errorCode, message));
                OperationResult<ErrorPopupResult> result = await _showPopupCommand.CreateAndShowPopupAsync<IErrorPopup, ErrorPopupResult>(viewContext, cancellationToken, setup, ShowingBehaviors.DefaultNoTapOutside, null);
                // A popup that did not complete, such as one cancelled through the token, sends no
                // event and opens no support page.
                if (result.IsCompleted)
                {
                    bool isSupportOptionChosen = result.Result == ErrorPopupResult.Support;
                    Event errorPopupShown = GeneratedEvents.ERROR_POPUP_SHOWN(errorCode, isSupportOptionChosen);
                    // The event send is not awaited, so opening the support page does not wait on
                    // it.
                    _eventStream.SendAsync(errorPopupShown);

                    if (isSupportOptionChosen)
                    {
                        await _openSupportPageCommand.ExecuteAsync(errorCode, viewContext, cancellationToken);
                    }
                }
            }
            else
            {
                await _showPopupCommand.CreateAndShowPopupAsync<IMultipleSessionsPopup, Unit>(viewContext, cancellationToken, null, ShowingBehaviors.DefaultNoTapOutside, null);
            }
        }

        private void ConfigurePopup(IErrorPopup popup, int errorCode, string message)
        {
            // For example, code 998999 hides support and info and shows "Retry Login", while code
            // 19200 hides only the info button. The close button is hidden for every code.
            popup.SupportButtonHidden = errorCode.In(6705, 998999, 55313); 
            popup.CloseButtonHidden = true;
            popup.InfoButtonHidden = errorCode.In(19200, 998999, 55313);
            if (errorCode.In(998999))
            {
                popup.ContinueButtonText = "Retry Login";
            }
            if (errorCode.In(55313))
            {
                popup.ContinueButtonText = "Continue";
            }

            // A null or empty message falls back to the provider's text for the code.
            string popupText = message.IsNullOrEmpty() 
                ? _errorMessageProvider.Get(errorCode) 
                : message;

            popup.SetData(errorCode, popupText);
        }
    }
}
