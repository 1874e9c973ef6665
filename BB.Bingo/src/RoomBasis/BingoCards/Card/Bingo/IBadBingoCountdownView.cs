/*
 * Declares a countdown view that can be shown for a duration, started against an absolute
 * expiration time, paused and hidden, and that raises TimerStopped when its timer stops.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Bingo;

internal interface IBadBingoCountdownView : IContentView, ICountdownView {
    event Action TimerStopped;
    /// <summary>
    /// Takes an absolute DateTime, while ShowAsync takes a relative TimeSpan, so callers supply the
    /// time in both forms.
    /// </summary>
    void StartTimer(DateTime expirationDateTime);
    void PauseTimer();
    Task ShowAsync(TimeSpan timerTimeSpan);
    Task HideAsync();
}
