/*
 * Shows the branding or regular logo, either at once or with animation.
 */
namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal interface IChefBannersPanelLogoComponent
    {
        void ShowBrandingLogo();
        void ShowRegularLogo();
        void ShowBrandingLogoWithAnimation();
        void ShowRegularLogoWithAnimation();
    }
}
