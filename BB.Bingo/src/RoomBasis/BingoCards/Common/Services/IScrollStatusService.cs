/*
 * Declares a scroll status holder fed by start and finish calls, readable through IsScrollRunning
 * and reporting changes through ScrollStatusChanged.
 */
using System;

namespace BB.Bingo.RoomBasis.BingoCards.Common.Services;

internal interface IScrollStatusService {
    event Action<bool> ScrollStatusChanged;
    void OnScrollStarted();
    void OnScrollFinished();
    bool IsScrollRunning { get; }
}
