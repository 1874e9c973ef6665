/*
 * Turns a bingo error code and its exception into an error report and a reaction the user sees.
 * HandleAsync first looks for a BingoServiceException that wraps a MessagingException; that error
 * is reported with an error popup, and handling stops there. Every other error goes to the general
 * error handler first. The code then picks the reaction: the multiple-sessions handler, a
 * room-terminated popup, a tournament popup with a fixed title, an invitation-expired popup, or,
 * for other positive codes, the generic error popup.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Services;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Views.Generic;
using BB.Messaging;

namespace BB.Bingo.City.ErrorHandler
{
    internal class BingoErrorHandler : IBingoErrorHandler
    { 
        /// <summary>
        /// Fixed titles and button text for the two tournament popups; their messages come from the
        /// error message provider.
        /// </summary>
        private const string TournamentClosedTitle = "Tournament Closed";
        private const string OutOfRoundsTitle = "Out of Rounds!";
        private const string TournamentPopupButtonText = "Lobby";

        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowErrorPopupCommand _errorPopupCommand;
        private readonly IErrorMessageProvider _errorMessageProvider;
        private readonly IMultipleSessionsHandler _multipleSessionsHandler;

        public BingoErrorHandler(IShowPopupCommand showPopupCommand,
            IErrorHandler errorHandler, IShowErrorPopupCommand errorPopupCommand,
            IErrorMessageProvider errorMessageProvider, IMultipleSessionsHandler multipleSessionsHandler)
        {
            _showPopupCommand = showPopupCommand;
            _errorHandler = errorHandler;
            _errorPopupCommand = errorPopupCommand;
            _errorMessageProvider = errorMessageProvider;
            _multipleSessionsHandler = multipleSessionsHandler;
        }

        public async Task HandleAsync(int errorCode, Exception ex, string roomName, IViewContext viewContext, CancellationToken token)
        {
            // The messaging path already reports the error, so returning here keeps it from being
            // reported a second time.
            if (await TryHandleMessagingExceptionAsync(errorCode, ex, viewContext, token))
            {
                return;
            }

            // Every error that is not a messaging error is reported here before the switch, even
            // when no popup follows. ex must not be null, because its Message is read.
            _errorHandler.Handle(new ReportableError(errorCode, ex.Message, ex));

            switch (errorCode)
            {
                case (int)CityServerErrorCode.MultipleSessions:
                    _multipleSessionsHandler.Handle();
                    break;
                case (int)CityServerErrorCode.RoomTerminated:
                    await ShowRoomTerminatedPopupAsync(roomName, viewContext, token);
                    break;
                case (int)CityServerErrorCode.TournamentClosed:
                    await ShowTournamentErrorPopupAsync(viewContext, token, TournamentClosedTitle, _errorMessageProvider.Get(errorCode));
                    break;
                case (int)CityServerErrorCode.OutOfRounds:
                    await ShowTournamentErrorPopupAsync(viewContext, token, OutOfRoundsTitle, _errorMessageProvider.Get(errorCode));
                    break;
                case (int)CityServerErrorCode.InvitationExpired:
                    await ShowInvitationExpiredPopupAsync(viewContext, token);
                    break;
                default:
                    // Codes of zero or below get no popup, only the report above. For example,
                    // code 0 or code -1 ends silently.
                    if (errorCode > 0)
                    {
                        await _errorPopupCommand.ExecuteAsync(errorCode, viewContext, token);
                    }

                    break;
            }
        }

        private async Task<bool> TryHandleMessagingExceptionAsync(int errorCode, Exception ex, IViewContext viewContext, CancellationToken token)
        {
            // Both conditions must hold. A BingoServiceException without an inner
            // MessagingException falls through to the normal path.
            if (ex is BingoServiceException && ex.InnerException is MessagingException)
            {
                // The error is given the context from WithIxtalorErrorContextBase before it is
                // handled with a popup.
                var error = new ReportableError(errorCode, ex.Message, ex).WithIxtalorErrorContextBase();
                await _errorHandler.HandleWithErrorPopupAsync(error, viewContext, token);
                return true;
            }

            return false;
        }

        private Task ShowRoomTerminatedPopupAsync(string roomName, IViewContext viewContext, CancellationToken token)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<IRoomTerminatePopup, ErrorPopupResult>(viewContext, token, popup =>
            {
                // WithCity is called only when roomName has text; with null or an empty string it
                // is skipped.
                if (!string.IsNullOrEmpty(roomName))
                {
                    popup.WithCity(roomName);
                }
            });
        }

        /// <summary>
        /// Shared by TournamentClosed and OutOfRounds, which differ only in their title and
        /// provider message.
        /// </summary>
        private Task ShowTournamentErrorPopupAsync(IViewContext viewContext, CancellationToken token, string title, string message)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<IGenericPopup, Monosyne.Unit>(viewContext, token, popup =>
            {
                popup
                    .WithTitle(title)
                    .WithMessage(message)
                    .WithButtonText(TournamentPopupButtonText)
                    .WithoutClose();
            });
        }

        private Task ShowInvitationExpiredPopupAsync(IViewContext viewContext, CancellationToken token)
        {
            // This popup uses fixed text instead of the error message provider.
            return _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Monosyne.Unit>(viewContext, token, popup =>
            {
                popup
                    .WithConfiguration(true)
                    .WithButtonText("GOT IT")
                    .WithTitle("OOPS…")
                    .WithMessage("Your invite has expired because your friend has exited the game.");
            });
        }
    }
}
