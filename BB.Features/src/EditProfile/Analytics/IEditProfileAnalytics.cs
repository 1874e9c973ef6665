/*
 * Analytics sink for the profile editing flow. Each method reports one button click or one popup
 * or tooltip impression and takes no data, except the email edit impression, which carries whether
 * it is the first time. All methods return void, so callers get no confirmation that anything was
 * sent.
 */
namespace BB.Features.EditProfile.Analytics
{
    public interface IEditProfileAnalytics
    {
        void SendEditProfileButtonClicked();

        void SendSetYourProfileSetButtonClicked();
        
        void SendYourPersonalizedProfileShowMeButtonClicked();

        void SendYourPersonalizedProfileLaterButtonClicked();

        void SendEditEmailButtonClicked();

        void SendEditEmailSubmitButtonClicked();

        void SendCheckYourEmailButtonClicked();

        void SendSocialConnectPopupClosedImpression();

        void SendIntroPopupImpression();

        void SendSetYourProfilePopupImpression();

        void SendYourPersonalizedProfilePopupImpression();

        void SendCheckYourEmailPopupImpression();

        void SendEditProfilePopupImpression();

        void SendEditAvatarPopupImpression();

        void SendEditNamePopupImpression();

        void SendEditCountryPopupImpression();

        void SendEditEmailPopupImpression(bool firstTime);

        void SendEditGenderPopupImpression();

        void SendEditBirthdatePopupImpression();
        
        void SendNiceToMeetYouTooltipImpression();
        
    }
}
