/*
 * Maps a theme name to asset paths for the lobby, rules, progress-pass, milestone and
 * level-complete views and the lobby config.
 */
namespace BB.Features.PickCrab.Lobby.Resources
{
    internal interface IPickCrabLobbyPathResolver
    {
        string GetLobbyPopupViewPath(string themeName);

        string GetLobbyConfigPath(string themeName);

        /// <summary>
        /// Takes an object name as a second key, so each extra lobby object gets its own path.
        /// </summary>
        string GetLobbyExtraObjectViewPath(string themeName, string objectName);

        string GetRulesPopupViewPath(string themeName);

        string GetRulesCrabViewPath(string themeName);

        string GetProgressPassPopupViewPath(string themeName);

        string GetMilestonePath(string themeName);

        string GetLevelCompletePopupViewPath(string themeName);

        string GetLevelCompleteCrabViewPath(string themeName);

        string GetLevelCompleteIdleCrabViewPath(string themeName);
    }
}
