/*
 * Maps each lobby UI element to a fixed asset path under the BB/lobby root. The elements are the
 * HUD widgets, the featured boats scene, its badges and JSON config, the social bubble, the login
 * popup, the hot air balloon, settings, and the piggy widget with its tooltips. Every method
 * returns a constant string literal, so repeated calls give identical paths and nothing is built
 * at run time.
 */
namespace BB.App.Facelift.UserInterface.Common
{
    internal class UserInterfaceAssetsPathResolver : IUserInterfaceAssetsPathResolver
    {
        private const string LobbyBundlePrefix = "BB/lobby";

        public string GetWidgetsPath()
        {
            return "BB/lobby/hud_components/hud/scene.object";
        }

        public string GetFeaturedBoatsPath()
        {
            return "BB/lobby/fd_boats/scene.object";
        }

        /// <summary>
        /// Loaded by FeaturedBoatBadgeViewFactory when a badge of type New is shown.
        /// </summary>
        public string GetFeaturedBoatsNewBadgePath()
        {
            return "BB/lobby/fd_boats/new_badge.object";
        }

        /// <summary>
        /// Loaded by FeaturedBoatBadgeViewFactory for Closing badges; the scene must contain a
        /// closing_time_txt text node for ClosingBadgeView.
        /// </summary>
        public string GetFeaturedBoatsClosingBadgePath()
        {
            return "BB/lobby/fd_boats/closing_badge.object";
        }

        public string GetFeaturedBoatsConfigPath()
        {
            return "BB/lobby/fd_boats/config.json";
        }

        public string GetSocialBubblePath()
        {
            return "BB/lobby/fb_bubbles/scene.object";
        }

        /// <summary>
        /// The social connect popup is served from the login_screen folder, not a folder named
        /// after the popup.
        /// </summary>
        public string GetSocialConnectPopupPath()
        {
            return "BB/lobby/login_screen/scene.object";
        }

        public string GetHotAirBalloonPath()
        {
            return "BB/lobby/hot_air_baloon/scene.object";
        }

        public string GetSettingsPopupPath()
        {
            return "BB/lobby/settings/scene.object";
        }

        public string GetPiggyWidgetViewPath()
        {
            return "BB/lobby/hud_components/piggy_widget/piggy_widget.object";
        }

        public string GetPiggyWidgetTooltipViewPath()
        {
            return "BB/lobby/hud_components/piggy_widget/tooltip#.object";
        }

        public string GetPiggyStatusTooltipViewPath()
        {
            return "BB/lobby/hud_components/piggy_widget/status_tooltip#.object";
        }
    }
}
