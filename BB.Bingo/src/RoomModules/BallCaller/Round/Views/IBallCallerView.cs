/*
 * Ball slider view with a ball history: ball numbers are added to it, and it is shown and hidden
 * as awaitable tasks. Events report clicks on the history button and removed plain balls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using BB.Bingo.RoomModules.BallCaller.Common.Models;

namespace BB.Bingo.RoomModules.BallCaller.Round.Views
{
    internal interface IBallCallerView : IBallSliderView
    {
        event Action HistoryButtonClicked;
        event Action<IPlainBallView> BallRemoved;

        void AddBallToHistory(int ballNumber);
        
        Task ShowHistoryAsync();
        Task HideHistoryAsync();
    }
}
