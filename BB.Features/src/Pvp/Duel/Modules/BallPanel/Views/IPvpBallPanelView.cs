/*
 * Declares the ball panel view. It is set up with the minimal gap between balls in milliseconds,
 * an end-of-round threshold in seconds and the round duration, then runs a timer, turns on lamps
 * and pushes balls asynchronously.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel.Views
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;

    internal interface IPvpBallPanelView : IContentView
    {
        event Action ZeroTimerReached;

        Task PushBallAsync(IPvpBallView ball, CancellationToken token);

        void StartTimer(TimeSpan duelDuration);

        void Setup(int minimalTimeBetweenBallsMs, int endRoundIndicationThresholdSec, TimeSpan roundDuration);

        void TurnOnLamps();
    }
}
