/*
 * Turns a bonus-collect error code into a sorry popup shown with the default no-tap-outside
 * behavior, choosing its title and message from the code.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.Bonuses.Commands
{
    public class CollectBonusErrorHandler : ICollectBonusErrorHandler
    {
        private const int BonusExpiredError = -7;

        private readonly IShowPopupCommand _showPopupCommand;

        public CollectBonusErrorHandler(IShowPopupCommand showPopupCommand)
        {
            _showPopupCommand = showPopupCommand;
        }

        public Task HandleAsync(int errorCode, IViewContext viewContext, CancellationToken token)
        {
            // Returns the popup command's task directly, so callers awaiting HandleAsync wait on
            // that popup flow.
            return _showPopupCommand.CreateAndShowPopupAsync<ISorryPopup, Unit>(viewContext, token,
                popup => SetupErrorMessage(popup, errorCode), ShowingBehaviors.DefaultNoTapOutside);
        }

        /// <summary>
        /// Code -7 yields "Not Available" and an expiry message; any other code, such as 5, keeps
        /// the generic "Oops!" title and fetch-failure message.
        /// </summary>
        private static void SetupErrorMessage(ISorryPopup errorPopup, int errorCode)
        {
            var title = "Oops!";
            var bodyMessage = "Something went wrong and we can't fetch this gift for you at the moment.";

            if (errorCode == BonusExpiredError)
            {
                title = "Not Available";
                bodyMessage = "This gift has expired.";
            }

            errorPopup.SetTitle(title);
            errorPopup.SetMessage(bodyMessage);
        }
    }
}
