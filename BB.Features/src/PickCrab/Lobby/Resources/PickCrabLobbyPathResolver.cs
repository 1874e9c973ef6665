/*
 * Builds the resource paths for one theme's lobby, rules page, progress map and level-complete
 * popups by filling fixed format templates. Every template takes the theme name as its first
 * placeholder. The "extra" templates add a subfolder, so each such object sits in a folder of its
 * own. The methods only format strings and share no state, so each call depends only on its
 * arguments.
 */
namespace BB.Features.PickCrab.Lobby.Resources
{
    internal class PickCrabLobbyPathResolver : IPickCrabLobbyPathResolver
    {
        private const string LobbyPath = "dynamic/features/pick_crab/themes/{0}/lobby/{1}";
        /// <summary>
        /// For extra objects the folder and the file share a name: theme "sea" with objectName
        /// "wave_1" gives "dynamic/features/pick_crab/themes/sea/lobby_extra/wave_1/wave_1.object".
        /// </summary>
        private const string LobbyExtraPath = "dynamic/features/pick_crab/themes/{0}/lobby_extra/{1}/{2}";
        private const string RulesPath = "dynamic/features/pick_crab/themes/{0}/rules_page/{1}";
        private const string RulesExtraPath = "dynamic/features/pick_crab/themes/{0}/rules_page_extra/{1}/{2}";
        /// <summary>
        /// The map folder holds both the map popup and the milestone element, so two methods share
        /// this template.
        /// </summary>
        private const string ProgressPassPath = "dynamic/features/pick_crab/themes/{0}/map/{1}";
        private const string PopupsPath = "dynamic/features/pick_crab/themes/{0}/popups/{1}";
        private const string PopupsExtraPath = "dynamic/features/pick_crab/themes/{0}/popups_extra/{1}/{2}";

        public string GetLobbyPopupViewPath(string themeName)
            => string.Format(LobbyPath, themeName, "main.object");

        public string GetLobbyExtraObjectViewPath(string themeName, string objectName)
            => string.Format(LobbyExtraPath, themeName, objectName, objectName + ".object");

        public string GetLobbyConfigPath(string themeName)
            => string.Format(LobbyPath, themeName, "config.json");

        public string GetRulesPopupViewPath(string themeName)
            => string.Format(RulesPath, themeName, "scene.object");

        public string GetRulesCrabViewPath(string themeName)
            => string.Format(RulesExtraPath, themeName, "character", "character.object");

        public string GetProgressPassPopupViewPath(string themeName)
            => string.Format(ProgressPassPath, themeName, "map.object");

        public string GetMilestonePath(string themeName)
            => string.Format(ProgressPassPath, themeName, "progression_element.object");

        public string GetLevelCompletePopupViewPath(string themeName)
            => string.Format(PopupsPath, themeName, "recomplete.object");

        public string GetLevelCompleteCrabViewPath(string themeName)
            => string.Format(PopupsExtraPath, themeName, "character_recomplete", "character_recomplete.object");

        public string GetLevelCompleteIdleCrabViewPath(string themeName)
            => string.Format(PopupsExtraPath, themeName, "character_recomplete_idle", "character_recomplete_idle.object");
    }
}
