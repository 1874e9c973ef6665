using System;

namespace BB.Bingo.RoomBasis.BingoCards.Common.Services
{
    /// <summary>
    /// Keeps whether the card layout is scrolling and tells the cards' animations when that
    /// changes.
    /// </summary>
    internal class ScrollStatusService : IScrollStatusService
    {
        public event Action<bool> ScrollStatusChanged = s => { };

        public bool IsScrollRunning { get; private set; }

        public void OnScrollStarted() => SetScrollRunning(true);

        public void OnScrollFinished() => SetScrollRunning(false);

        private void SetScrollRunning(bool isRunning)
        {
            IsScrollRunning = isRunning;
            ScrollStatusChanged(isRunning);
        }
    }
}
