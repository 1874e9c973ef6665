/*
 * Shows the non-dismissable error popup for failed quests data loading. If the popup command comes
 * back cancelled without the token being cancelled, it reports that through the error handler's
 * own error popup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal class ShowQuestsDataLoadingErrorPopupCommand : IShowQuestsDataLoadingErrorPopupCommand
    {
        /// <summary>
        /// Error id sent when the loading error popup could not be created.
        /// </summary>
        private const int ErrorPopupWasCreatedIncorrectlyErrorId = 16620;

        private readonly IQuestsScreenViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IErrorHandler _errorHandler;

        public ShowQuestsDataLoadingErrorPopupCommand(IErrorHandler errorHandler, IShowPopupCommand showPopupCommand, IQuestsScreenViewsFactory viewsFactory)
        {
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // The popup view comes from the screen views factory flow. DefaultNoTapOutside keeps a
            // tap outside the popup from closing it.
            var result = await _showPopupCommand.CreateAndShowPopupAsync<IQuestsDataLoadingErrorPopup, Unit>(_viewsFactory.GetDataLoadingErrorPopupViewFactoryFlow(token),
                viewContext, token, ShowingBehaviors.DefaultNoTapOutside);

            // A cancelled result is an error only when the caller did not cancel; in that case the
            // popup failed to appear and the user is still shown an error.
            if (!token.IsCancellationRequested && result.IsCancelled)
            {
                await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(ErrorPopupWasCreatedIncorrectlyErrorId,
                        "Data loading error popup was not created."),
                    viewContext, token);
            }
        }
    }
}
