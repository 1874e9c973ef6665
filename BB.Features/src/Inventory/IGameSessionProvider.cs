/*
 * Holds a GameSession. It initializes asynchronously from a user id, frameIdIViewContext, a view
 * context and a token, and returns an operation result.
 */
namespace BB.Features.Inventory
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Communication;
    using global::Core;
    using Monosyne;

    public interface IGameSessionProvider
    {
        GameSession GameSession { get; }

        Task<IOperationResult> InitializeAsync(string userId, int frameIdIViewContext, IViewContext viewContext, CancellationToken token);
    }
}
