/*
 * Results a mini-game controller completes with: failed, optionally carrying an AppException, or
 * finished. Each result keeps a reference to the controller that produced it.
 */
using BB.Controllers;
using Core;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    public abstract class MiniGameResultBase : ControllerResultBase
    {
        protected MiniGameResultBase(ControllerBase controller)
            : base(controller)
        {
        }
    }

    public class MiniGameFailedResult : MiniGameResultBase
    {
        /// <summary>
        /// Null when no exception is supplied; the base mini-game controller creates failed results
        /// without one.
        /// </summary>
        public readonly AppException Exception;

        public MiniGameFailedResult(ControllerBase controller, AppException exception = null)
            : base(controller)
        {
            Exception = exception;
        }
    }

    public class MiniGameFinishedResult : MiniGameResultBase
    {
        public MiniGameFinishedResult(ControllerBase controller)
            : base(controller)
        {
        }
    }
}
