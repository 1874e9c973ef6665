/*
 * Internal resolver returning string paths for the acceptance popup, its content view and the
 * refuse confirmation popup.
 */
namespace BB.Features.VideoAds.Ccpa.Common
{
    internal interface ICcpaPathResolver
    {
        string GetCcpaPrivacyPolicyAcceptancePopupPath();
        string GetCcpaPrivacyPolicyAcceptancePopupContentViewPath();
        string GetCcpaRefuseConfirmationPopupPath();
    }
}
