/*
 * Declares a content view whose countdown is pushed in from outside as a TimeSpan.
 */
using System;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentTimerControl : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner
    {
        void UpdateCountdown(TimeSpan timeSpan);
    }
}
