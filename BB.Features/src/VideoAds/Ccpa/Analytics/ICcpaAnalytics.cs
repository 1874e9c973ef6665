/*
 * Reports each CCPA user choice: accept or refuse on the acceptance popup, confirm or cancel on
 * the refuse confirmation popup, and toggle clicks.
 */
namespace BB.Features.VideoAds.Ccpa.Analytics
{
    public interface ICcpaAnalytics
    {
        void ReportPrivacyPolicyAcceptancePopupAcceptClicked();
        void ReportPrivacyPolicyAcceptancePopupRefuseClicked();
        void ReportRefuseConfirmationPopupConfirmClicked();
        void ReportRefuseConfirmationPopupCancelClicked();
        void ReportCcpaToggleClicked();
    }
}
