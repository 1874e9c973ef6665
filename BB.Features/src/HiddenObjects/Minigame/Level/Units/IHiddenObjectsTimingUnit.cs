/*
 * Times a round through Initialize, StartRound and FinishRound, which are paired with RoundStarted
 * and RoundFinished. Ticks come as TimeSpan values, ProcessPenalty takes seconds, and the unit is
 * disposable.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    using System;
    using BB.Utils;

    internal interface IHiddenObjectsTimingUnit: IDisposable
    {
        event Action RoundStarted;
        event Action RoundFinished;
        IConditionalEventSource<TimeSpan> TickEventSource { get; }

        void Initialize();

        void StartRound();

        void FinishRound();

        void ProcessPenalty(int penaltySeconds);
    }
}
