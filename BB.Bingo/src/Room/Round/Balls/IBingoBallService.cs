/*
 * Service that is started and stopped and exposes elapsed milliseconds, a settable push interval
 * and pushed balls keyed by number.
 */
using System.Collections.Generic;

namespace BB.Bingo.Room.Round.Balls
{
    public interface IBingoBallService
    {
        double TimeFromStartMs { get; }
        int PushIntervalMs { get; set; }
        IDictionary<int, BingoBall> PushedBallsByNumbers { get; }

        void Start();
        void Stop();
    }
}
