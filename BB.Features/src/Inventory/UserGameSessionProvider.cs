/*
 * Game session provider for the user's own inventory: it returns the session passed at
 * construction, and InitializeAsync completes at once with a completed result, ignoring all of its
 * arguments.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using Core;

namespace BB.Features.Inventory
{
    public class UserGameSessionProvider : IGameSessionProvider
    {
        public UserGameSessionProvider(GameSession gameSession)
        {
            GameSession = gameSession;
        }

        public GameSession GameSession { get; }

        public Task<IOperationResult> InitializeAsync(string userId, int frameId, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult<IOperationResult>(OperationResult.Completed);
        }
    }
}
