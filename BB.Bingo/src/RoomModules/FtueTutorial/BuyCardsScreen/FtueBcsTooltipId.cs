/*
 * Tooltip ids numbered from 2: ChooseCardsTooltip is 2, ProcessCardsBoughtTooltip 3,
 * RoundAboutToStartTooltip 4.
 */
namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen
{
    public enum FtueBcsTooltipId
    {
        ChooseCardsTooltip = 2,
        ProcessCardsBoughtTooltip,
        RoundAboutToStartTooltip
    }
}
