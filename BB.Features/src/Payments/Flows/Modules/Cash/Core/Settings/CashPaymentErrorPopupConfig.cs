/*
 * Immutable record of one configured custom popup for a failed cash payment, matched by error code
 * and description.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Core.Settings
{
    internal class CashPaymentErrorPopupConfig
    {
        public readonly string ErrorCode;
        public readonly string ErrorDescription;
        public readonly string PopupHeader;
        public readonly string PopupBody;

        public CashPaymentErrorPopupConfig(string errorCode,
                                           string errorDescription,
                                           string popupHeader,
                                           string popupBody)
        {
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            PopupHeader = popupHeader;
            PopupBody = popupBody;
        }

        /// <summary>
        /// True only when both header and body are non-empty; if either part is missing, no popup
        /// is configured.
        /// </summary>
        public bool HasPopupConfig => (string.IsNullOrEmpty(PopupHeader) == false) && (string.IsNullOrEmpty(PopupBody) == false);
    }
}
