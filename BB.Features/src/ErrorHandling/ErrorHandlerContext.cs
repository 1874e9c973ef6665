/*
 * Holds the current game and server sessions for error handling as mutable properties. Other code
 * sets them one at a time and clears them together, so both are null until set and again after
 * Clear.
 */
using BB.Features.Communication;
namespace BB.Features.ErrorHandling
{
    internal class ErrorHandlerContext : IErrorHandlerContext
    {
        public GameSession GameSession { get; private set; }
        public ServerSession ServerSession { get; private set; }

        public void SetGameSession(GameSession gameSession)
        {
            GameSession = gameSession;
        }

        public void SetServerSession(ServerSession serverSession)
        {
            ServerSession = serverSession;
        }

        public void Clear()
        {
            GameSession = null;
            ServerSession = null;
        }
    }
}
