/*
 * Returns asset paths for user interface pieces: widgets, featured boats with their badges and
 * config, the social bubble and connect popup, the hot air balloon, the settings popup, and the
 * piggy widget views and tooltips.
 */
namespace BB.App.Facelift.UserInterface.Common
{
    public interface IUserInterfaceAssetsPathResolver
    {
        string GetWidgetsPath();

        string GetFeaturedBoatsPath();
        string GetFeaturedBoatsNewBadgePath();
        string GetFeaturedBoatsClosingBadgePath();
        string GetFeaturedBoatsConfigPath();

        string GetSocialBubblePath();

        string GetSocialConnectPopupPath();

        string GetHotAirBalloonPath();

        string GetSettingsPopupPath();
        
        string GetPiggyWidgetViewPath();
        
        string GetPiggyWidgetTooltipViewPath();

        string GetPiggyStatusTooltipViewPath();
    }
}
