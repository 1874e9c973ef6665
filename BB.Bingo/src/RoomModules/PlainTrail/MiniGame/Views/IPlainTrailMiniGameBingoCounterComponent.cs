/*
 * Drives the mini-game bingo counter: set its mode, bingo count and progress, play its animation,
 * and learn when it is ready to catch a bingo.
 */
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameBingoCounterComponent
    {
        event Action ReadyToCatchBingo;
        void Show();
        void SetMode(int index);
        void SetBingosCountValue(int count);
        void SetProgressValue(int progress);
        Task PlayAnimationAsync();
    }
}
