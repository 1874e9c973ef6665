/*
 * Builds asset paths for the crab-picking feature from a theme name, one method per asset, by
 * filling one of four format templates. Every path sits under the theme's folder and differs only
 * in the subfolder (game, game_extra, popups or popups_extra) and the file name. The view factory
 * loads views and config from these paths.
 */
namespace BB.Features.PickCrab.Game.Resources {

	internal class PickCrabGamePathResolver : IPickCrabGamePathResolver {

		private const string GamePath = "dynamic/features/pick_crab/themes/{0}/game/{1}";
		/// <summary>
		/// Takes a third argument, a per-asset subfolder: theme "summer" with "wave" and
		/// "wave.object" gives
		/// dynamic/features/pick_crab/themes/summer/game_extra/wave/wave.object.
		/// </summary>
		private const string GameExtraPath = "dynamic/features/pick_crab/themes/{0}/game_extra/{1}/{2}";
		private const string PopupsPath = "dynamic/features/pick_crab/themes/{0}/popups/{1}";
		private const string PopupsExtraPath = "dynamic/features/pick_crab/themes/{0}/popups_extra/{1}/{2}";

		public string GetGamePopupViewPath(string themeName) => string.Format(GamePath, themeName, "main.object");

		public string GetSoundObjectPath(string themeName) => string.Format(GamePath, themeName, "sounds.object");

		public string GetGamePopupConfigPath(string themeName) => string.Format(GamePath, themeName, "config.json");

		public string GetCrabViewPath(string themeName) => string.Format(GameExtraPath, themeName, "character", "character.object");

		public string GetWaveViewPath(string themeName) => string.Format(GameExtraPath, themeName, "wave", "wave.object");

		public string GetJackpotPopupViewPath(string themeName) => string.Format(PopupsPath, themeName, "jackpot_popup.object");

		public string GetRoundCompletePopupViewPath(string themeName) => string.Format(PopupsPath, themeName, "round_complete.object");

		/// <summary>
		/// Same file name as GetCrabViewPath but under popups_extra, so the round-complete crab and
		/// the in-game crab are separate assets.
		/// </summary>
		public string GetRoundCompleteCrabViewPath(string themeName) => string.Format(PopupsExtraPath, themeName, "character", "character.object");

		public string GetFlyProgressSymbolViewPath(string themeName) => string.Format(GamePath, themeName, "progress_symbol_fly.object");

		public string GetFlyMultipleCreditsViewPath(string themeName) => string.Format(GamePath, themeName, "credit_fly.object");

		/// <summary>
		/// The type name is put into the file name before formatting, so "shield" resolves to
		/// .../game/powerup_shield_fly.object.
		/// </summary>
		public string GetFlyMultiplePowerupsViewPath(string themeName, string powerUpTypeName) => string.Format(GamePath, themeName, $"powerup_{powerUpTypeName}_fly.object");

		public string GetBalloonsActivatedPopupViewPath(string themeName) => string.Format(PopupsPath, themeName, "boost_activate.object");
	}

}
