/*
 * One page of the win popup: shown synchronously, hidden asynchronously, with a close-button
 * event.
 */
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup
{
    interface IJackpotWheelPopupPageComponent
    {
        event Action CloseButtonClicked;
        
        void Show();
        Task HideAsync();
    }
}
