/*
 * Shows the generic error popup for a subscription transaction that belongs to another user. It
 * sets the popup's text to the matching ErrorMessages entry and hides the support button.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Views.Generic;

namespace BB.Features.Payments.Cash.Commands
{
    // Code:     6622
    // Error Source: Server 
    // Error Reason: Apple AppStore subscription transaction belongs to another user.
    internal class ShowSubscriptionBelongsToAnotherUserPopupCommand : IShowSubscriptionBelongsToAnotherUserPopupCommand
    {
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;

        public ShowSubscriptionBelongsToAnotherUserPopupCommand(IShowErrorPopupCommand showErrorPopupCommand)
        {
          _showErrorPopupCommand = showErrorPopupCommand;
        }
        
        public Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            return _showErrorPopupCommand.ExecuteAsync(
                10021, 
                viewContext,
                token, 
                "",
                popup =>
                {
                    popup.Text = ErrorMessages.PaymentFlowAppleSubscriptionTransactionBelongsToAnotherUserError;
                    popup.SupportButtonHidden = true;
                });
        }
    }
}
