/*
 * Cancellable win popup with a Unit result, assembled from small-win, bigger-prizes and jackpot
 * pages and switchable to glorious or royal views.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup
{
    interface IJackpotWheelWinPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void AddSmallWinPage(int amount);
        void AddBiggerPrizesPage(int modeIndex);
        void AddJackpotWinPage(int amount);
        void ToGloriousView();
        void ToRoyalView();
    }
}
