/*
 * Ties the error handler context to this initializer's lifetime: construction copies the server
 * and game sessions into the shared context, and Dispose sets both back to null.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;

namespace BB.Features.ErrorHandling
{
    internal class ErrorHandlerContextInitializer : IAuthScopeInitializer
    {
        private readonly ErrorHandlerContext _context;

        public ErrorHandlerContextInitializer(ErrorHandlerContext context, ServerSession serverSession, GameSession gameSession)
        {
            _context = context;
            _context.SetServerSession(serverSession);
            _context.SetGameSession(gameSession);
        }

        public void Dispose()
        {
            _context.Clear();
        }
    }
}
