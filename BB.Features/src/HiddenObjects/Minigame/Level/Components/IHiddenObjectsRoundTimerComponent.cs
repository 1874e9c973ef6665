/*
 * Extends the basic timer with setup, a last-seconds mode, and an update that highlights the time
 * left.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    using System;

    internal interface IHiddenObjectsRoundTimerComponent : IHiddenObjectsTimerComponent
    {
        void SetupTimer(TimeSpan timeLeft);

        void TurnLastSeconds();

        void UpdateWithHighlighting(TimeSpan timeLeft);
    }
}
