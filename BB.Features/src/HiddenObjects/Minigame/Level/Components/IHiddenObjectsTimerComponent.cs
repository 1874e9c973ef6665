/*
 * Timer fed a time-left value when it starts, on updates and when it finishes.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    using System;

    internal interface IHiddenObjectsTimerComponent
    {
        void Start(TimeSpan timeLeft);

        void SetTimeLeft(TimeSpan timeLeft);

        void Finish(TimeSpan timeLeft);
    }
}
