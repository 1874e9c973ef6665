/*
 * Extension methods that fill in the button text, title and message of an IOopsPopup for
 * round-processing errors. Each setter call is chained on the result of the previous one.
 * AsAlreadyProvidedReward picks its text from the server error code and always uses the Okay
 * button. AsCalculationInProgress always shows the general processing text with a Thanks button.
 */
using BB.Features.Views.Generic;

namespace BB.Features.CityDisconnect
{
    public static class OopsPopupExtensions
    {
	    private const string ProcessRoundGeneralError = "Please give us a few minutes to calculate the game results.";
	    private const string ProcessRoundGeneralErrorTitle = "PROCESSING ROUND RESULTS";
	    private const string ProcessRoundGeneralErrorLabel = "Thanks";
	    
        private const string ProcessRoundAlreadyProvided = "Thanks for playing! your Account Balance has been updated automatically following your last Bingo round.";
        private const string ProcessRoundAlreadyProvidedTitle = "ACCOUNT BALANCE UPDATE";
        private const string RefundAlreadyProvided = "Your balance has been updated with refund for last round";
        private const string ProcessRoundCustomErrorLabel = "Okay";

        public static IOopsPopup AsAlreadyProvidedReward(this IOopsPopup popup, bool hideCloseButton, long errorCode)
        {
	        var title = ProcessRoundGeneralErrorTitle;
	        var message = ProcessRoundGeneralError;
            // Codes 1046 and 1050 use the account-balance message. Code 1054 uses the same title
            // with the refund message. Any other code, for example 500, keeps the general title
            // and message set above.
            if (errorCode == 1046 || errorCode == 1050)
            {
                title = ProcessRoundAlreadyProvidedTitle;
                message = ProcessRoundAlreadyProvided;
            }
            else if (errorCode == 1054)
            {
                title = ProcessRoundAlreadyProvidedTitle;
                message = RefundAlreadyProvided;
            }
            return popup.WithConfiguration(hideCloseButton)
                    .WithButtonText(ProcessRoundCustomErrorLabel)
                    .WithTitle(title)
                    .WithMessage(message);
        }
        
        public static IOopsPopup AsCalculationInProgress(this IOopsPopup popup, bool hideCloseButton)
        {
	        return popup.WithConfiguration(hideCloseButton)
			            .WithButtonText(ProcessRoundGeneralErrorLabel)
			            .WithTitle(ProcessRoundGeneralErrorTitle)
			            .WithMessage(ProcessRoundGeneralError);
        }

        /// <summary>The form CityDisconnectCommand calls: the close button stays.</summary>
        public static IOopsPopup AsCalculationInProgress(this IOopsPopup popup) => popup.AsCalculationInProgress(false);
    }
}
