/*
 * Declares internal path lookups for the dice board reward views. All twelve methods map a theme
 * name string to a path string, so one theme yields one path for each reward kind and for the
 * rewards background. The plain string return carries no separate success flag.
 */
namespace BB.Features.Dice.Common
{
    internal interface IDiceBoardRewardsPathResolver
    {
        string ResolveIncreaseAdventureProgressViewPath(string themeName);

        string ResolveDecreaseAdventureProgressViewPath(string themeName);

        string ResolveExtraRollViewPath(string themeName);

        string ResolveBoardDicePointsViewPath(string themeName);

        string ResolveBoardCoinsViewPath(string themeName);

        string ResolveBoardCreditsViewPath(string themeName);

        string ResolveBoardDoubleXpBoosterViewPath(string themeName);

        string ResolveBoardDaubAlertBoosterViewPath(string themeName);

        string ResolveBoardDoubleDiceBoostViewPath(string themeName);

        string ResolveBoardPowerUpViewPath(string themeName);

        string ResolveRewardsBackgroundViewPath(string themeName);

        string ResolveBoardSurpriseBoxViewPath(string themeName);
    }
}
