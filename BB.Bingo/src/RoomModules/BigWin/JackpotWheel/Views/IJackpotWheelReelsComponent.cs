/*
 * Reel display of the wheel's jackpot amount, taking an int where the wedges take a long.
 */
namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    interface IJackpotWheelReelsComponent
    {
        void SetJackpotAmount(int amount);
    }
}
