/*
 * Game state manager exposing the current state and a lock flag. It waits and then sets a state,
 * or sets a modal state whose result carries an IDisposable.
 */
namespace BB.Features.GameState
{
    using Core;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IGameStateManager
    {
        GameState CurrentState { get; }

        bool IsLocked { get; }

        Task<IOperationResult> WaitAndSetCurrentStateAsync(GameState state, CancellationToken token);

        Task<OperationResult<IDisposable>> WaitAndSetModalStateAsync(GameState state, CancellationToken token);
    }
}
