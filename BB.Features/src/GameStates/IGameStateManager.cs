/*
 * Tracks the current game state and a lock flag. Both setters wait before switching, and the modal
 * one returns an IDisposable inside its result. Aliases share values, e.g. GameLobby equals Lobby.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.GameStates {
    public interface IGameStateManager {
        GameState CurrentState { get; }
        bool IsLocked { get; }
        Task<IOperationResult> WaitAndSetCurrentStateAsync(GameState state, CancellationToken token);
        Task<OperationResult<IDisposable>> WaitAndSetModalStateAsync(GameState state, CancellationToken token);
    }
}
