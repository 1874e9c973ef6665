/*
 * Reports through a single IsEmpty check whether the ball queue has nothing left.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
    internal interface IPvpBallsQueueStatusProvider
    {
        bool IsEmpty();
    }
}
