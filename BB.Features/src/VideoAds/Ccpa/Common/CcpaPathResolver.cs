/*
 * Supplies the fixed asset paths for the two CCPA popups and for the acceptance popup's content
 * view. The preloader and the refuse-confirmation controller read their paths from here.
 */
namespace BB.Features.VideoAds.Ccpa.Common
{
    internal class CcpaPathResolver : ICcpaPathResolver
    {
        public string GetCcpaPrivacyPolicyAcceptancePopupPath()
        {
            return "dynamic/features/advertisement/ccpa/privacy_policy_popup/popup.object";
        }

        public string GetCcpaPrivacyPolicyAcceptancePopupContentViewPath()
        {
            return "dynamic/features/advertisement/ccpa/privacy_policy_popup/content.object";
        }

        public string GetCcpaRefuseConfirmationPopupPath()
        {
            return "dynamic/features/advertisement/ccpa/refuse_confirmation_popup/scene.object";
        }
    }
}
