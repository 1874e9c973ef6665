/*
 * Immutable record of one called ball: its number and the delay in milliseconds after duel start
 * at which it is called.
 */
namespace BB.Features.Pvp.Core.Models
{
    public class PvpBallModel
    {
        public readonly int BallNumber;
        public readonly int TimeAfterStartToCallMs;

        public PvpBallModel(int ballNumber, int timeAfterStartToCallMs)
        {
            BallNumber = ballNumber;
            TimeAfterStartToCallMs = timeAfterStartToCallMs;
        }
    }
}
