/*
 * Gives error handlers the current game and server sessions.
 */
namespace BB.Features.ErrorHandling
{
    using BB.Features.Communication;

    public interface IErrorHandlerContext
    {
        GameSession GameSession { get; }

        ServerSession ServerSession { get; }
    }
}
