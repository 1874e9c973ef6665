/*
 * Declares resolving a path string for each payments popup: success, interrupted, restricted,
 * pending purchase, and unable-to-complete pending purchase.
 */
namespace BB.Features.Payments.Common.Ui.Factories
{
    internal interface IPaymentsPathResolver
    {
        string ResolveSuccessPopupPath();
        string ResolveInterruptedPopupPath();
        string ResolveRestrictedPopupPath();
        string ResolvePendingPurchasePopupPath();
        string ResolveUnableToCompletePendingPurchasePopup();
    }
}
