/*
 * Lists two settings popup outcomes: Closed and PersonalizedAdsToggleOnClicked.
 */
namespace BB.App.Facelift.UserInterface.Options
{
    public enum SettingsPopupResult
    {
        Closed,
        PersonalizedAdsToggleOnClicked
    }
}
