/*
 * Declares ball calling: set the call interval, start and stop the caller, and ask whether a given
 * ball number has been pushed.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
    internal interface IPvpBallCaller
    {
        void Setup(int ballCallInterval);

        bool IsBallPushed(int ballNumber);

        void Start();

        void Stop();
    }
}
