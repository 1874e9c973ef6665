/*
 * Supplies asset paths for the card, character, round asset config, stats patterns, progress bar,
 * fly item and preview card; none take input.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
    internal interface IDynamicPatternPathResolver
    {
        string GetCardViewPath();
        string GetCharacterViewPath();
        string GetRoundAssetConfigPath();
        string GetStatsPatternsViewPath();
        string GetCardProgressBarViewPath();
        string GetCardProgressBarFlyItemViewPath();
        string GetPreviewCardViewPath();
    }
}
