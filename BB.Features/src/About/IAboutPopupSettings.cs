/*
 * Read-only About popup settings: three link URLs and a switch for showing the payment buttons.
 */
namespace BB.Features.About
{
    public interface IAboutPopupSettings
    {
        string TermsOfServiceUrl { get; }
        string RewardsRulesUrl { get; }
        string PaymentTermsUrl { get; }
        bool IsPaymentButtonsEnabled { get; }
    }
}
