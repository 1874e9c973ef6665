/*
 * Internal source of string paths for edit profile assets. These cover the popups for profile,
 * gender, avatar, email, birthdate, name, country, email verification and initial set-up; the
 * avatar and country templates; the birthdate template and padding views; the greeting tooltip;
 * and a config. Every method takes no arguments.
 */
namespace BB.Features.EditProfile
{
    internal interface IEditProfilePathResolver
    {
        string ResolveEditProfilePopupPath();

        string ResolveEditGenderPopupPath();
        
        string ResolveEditAvatarPopupPath();

        string ResolveEditProfileAvatarTemplatePath();

        string ResolveEditEmailPopupPath();

        string ResolveEditBirthdatePopupPath();

        string ResolveEditBirthdateTemplateViewPath();

        string ResolveEditBirthdatePaddingViewPath();

        string ResolveEditNamePopupPath();

        string ResolveEditCountryPopupPath();

        string ResolveEmailVerificationPopupPath();

        string ResolveEditProfileCountryTemplatePath();
        
        string ResolveSetProfileAvatarTemplatePath();

        string ResolveSetProfilePopupPath();
        
        string ResolveConfigPath();
        
        string ResolveNiceToMeetYouTooltipPath();
    }
}
