/*
 * Bot tooltips in two sizes. The big one is shown as winning or losing with text, and hiding it
 * also takes text. The small one is shown with text and hidden without.
 */
namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundTooltipsComponent
    {
        void ShowBotWinningBigTooltipWithText(string text);
        void ShowBotLosingBigTooltipWithText(string text);
        void HideBotBigTooltip(string text);
        void ShowBotSmallTooltipWithText(string text);
        void HideBotSmallTooltip();
    }
}
