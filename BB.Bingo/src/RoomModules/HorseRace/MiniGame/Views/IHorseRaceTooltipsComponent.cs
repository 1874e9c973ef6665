/*
 * Separate show and hide calls for the bot's losing tooltip and its winning tooltip.
 */
namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceTooltipsComponent
    {
        void ShowBotLosingTooltip();
        void HideBotLosingTooltip();
        void ShowBotWinningTooltip();
        void HideBotWinningTooltip();
    }
}
