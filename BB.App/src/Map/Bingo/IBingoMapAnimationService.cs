/*
 * Start ties the bingo map animation to a controller; Stop takes no arguments.
 */
using BB.Controllers;

namespace BB.App.Map.Bingo
{
    public interface IBingoMapAnimationService
    {
        void Start(ControllerBase controller);

        void Stop();
    }
}
