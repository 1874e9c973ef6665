/*
 * Shows the right popup for an inbox error code. Code 9011 gets its own error popup with a fixed
 * message and the support and info buttons hidden. Codes 8003 and 8004 are first reported through
 * the error handler and then fall through to the generic sorry popup. Every other code goes
 * straight to that sorry popup. SetupErrorMessage picks the sorry popup's title and message from
 * the code's offset from 8000.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using Monosyne.Renderers;

namespace BB.Features.GiftCenter
{
    class InboxErrorHandlerCommand : IInboxErrorHandlerCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IErrorHandler _errorHandler;
        private const string NotAvailableTitle = "Not Available";
        private const string OopsTitle = "Oops!";
        private const string ExpiredMessage = "This gift has expired.";
        private const string IneligibleMessage = "You're not eligible for that gift.";
        private const string GenericOopsMessage = "Something went wrong and we can't fetch this gift for you at the moment.";
        private const string AcceptMessagesFailed = "Whoops! There was a problem with processing one or more of your gifts.";
        private const string FreeRoundAlreadyActiveMessage = "Please use your existing free round, then come back to claim another.";

        public InboxErrorHandlerCommand(IShowPopupCommand showPopupCommand, IShowErrorPopupCommand showErrorPopupCommand, IErrorHandler errorHandler)
        {
            _showPopupCommand = showPopupCommand;
            _showErrorPopupCommand = showErrorPopupCommand;
            _errorHandler = errorHandler;
        }
        
        public System.Threading.Tasks.Task HandleAsync(ControllerBase controller, int errorCode, IViewContext viewContext = null)
        {
            // When no context is supplied, falls back to the controller's own view context.
            viewContext = viewContext ?? controller.ViewContext;

            switch (errorCode)
            {
                case 8003:
                case 8004:
                    _errorHandler.Handle(new ReportableError(errorCode));
                    // The break leaves the switch rather than returning, so reported codes also
                    // show the sorry popup below.
                    break;
                case 9011:
                    // The only path that skips the sorry popup; the task from the error popup is
                    // returned directly.
                    return _showErrorPopupCommand.ExecuteAsync(errorCode, viewContext, controller.StopToken, "", p =>
                    {
                        p.SetData(errorCode, FreeRoundAlreadyActiveMessage);
                        p.SupportButtonHidden = true;
                        p.InfoButtonHidden = true;
                        p.MessageVerticalAlignment(VAlignment.Top);
                        p.SetBlitzyLampView();
                    });
            }

            return _showPopupCommand.CreateAndShowPopupAsync<ISorryPopup, Monosyne.Unit>(viewContext, controller.StopToken, p =>
            {
                SetupErrorMessage(p, errorCode);
            });
        }

        /// <summary>
        /// Offsets 0, 2 and 4 (codes 8000, 8002 and 8004) get specific texts, and any other code
        /// keeps "Oops!" with the generic message. For example, 8000 gives "Not Available" with the
        /// expired message, and 8004 gives "Oops!" with the failed-processing message.
        /// </summary>
        private static void SetupErrorMessage(ISorryPopup errorPopup, long errorCode)
        {
            string title = OopsTitle;
            string error = GenericOopsMessage;

            long combinedErrorCode = errorCode - 8000;
            switch(combinedErrorCode)
            {
                case 0:
                    title = NotAvailableTitle;
                    error = ExpiredMessage;
                    break;
                case 2:
                    error = IneligibleMessage;
                    break;
                case 4:
                    error = AcceptMessagesFailed;
                    break;
            }
            
            errorPopup.SetTitle(title);
            errorPopup.SetMessage(error);
        }
    }
}
