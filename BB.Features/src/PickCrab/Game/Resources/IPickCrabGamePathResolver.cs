/*
 * Maps a theme name to asset paths for the game's popups, config, crab, wave, fly-out, sound and
 * balloon views.
 */
namespace BB.Features.PickCrab.Game.Resources
{
    internal interface IPickCrabGamePathResolver
    {
        string GetGamePopupViewPath(string themeName);

        string GetGamePopupConfigPath(string themeName);

        string GetCrabViewPath(string themeName);

        string GetWaveViewPath(string themeName);

        string GetJackpotPopupViewPath(string themeName);

        string GetRoundCompletePopupViewPath(string themeName);

        string GetRoundCompleteCrabViewPath(string themeName);

        string GetFlyProgressSymbolViewPath(string themeName);

        string GetFlyMultipleCreditsViewPath(string themeName);

        /// <summary>
        /// This is the only method with a second key: the power-up type name also helps choose the
        /// path.
        /// </summary>
        string GetFlyMultiplePowerupsViewPath(string themeName, string powerUpTypeName);

        string GetSoundObjectPath(string themeName);

        string GetBalloonsActivatedPopupViewPath(string themeName);
    }
}
