/*
 * Popups contract: mode selection and awaitable winning popups with text, one for the user and one
 * for the bot.
 */
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRacePopupsComponent
    {
        void SetMode(int modeIndex);
        Task ShowUserWinningPopupWithTextAsync(string text);
        Task ShowBotWinningPopupWithTextAsync(string text);
    }
}
