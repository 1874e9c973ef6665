/*
 * Tracks the current GameState and serialises changes through a one-slot semaphore. A plain state
 * change takes the slot, writes the state and releases the slot at once. A modal change keeps the
 * slot until its returned handle runs StopModalState, which restores the state saved on entry. Any
 * change requested while a modal state is open therefore waits until that modal ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne.Utils;

namespace BB.Features.GameState
{
    public class GameStateManager : IGameStateManager
    {
        private readonly SemaphoreSlim _modalSemaphore;
        /// <summary>
        /// Holds only one saved state. The semaphore admits one modal at a time, so a second modal
        /// cannot overwrite this value before the first one ends.
        /// </summary>
        private GameState _lastNonModalState;

        public GameStateManager()
        {
            _modalSemaphore = new SemaphoreSlim(1);
            CurrentState = GameState.Initial;
        }

        public GameState CurrentState { get; private set; }
        /// <summary>
        /// True while the slot is taken, which covers the whole time a modal state is open.
        /// </summary>
        public bool IsLocked => _modalSemaphore.CurrentCount == 0;

        public async Task<IOperationResult> WaitAndSetCurrentStateAsync(GameState state, CancellationToken token)
        {
            try
            {
                // If this wait is cancelled, the slot was never taken, so the catch below returns
                // Cancelled without releasing.
                await _modalSemaphore.WaitAsync(token);
                CurrentState = state;
                _modalSemaphore.Release();
                return OperationResult.Completed;
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }
        }

        /// <summary>
        /// Example: the state is A and modal M enters, saving A and setting M. A
        /// WaitAndSetCurrentStateAsync(B) call now waits. When M's handle runs StopModalState, A is
        /// restored and the slot is freed, and only then is B written.
        /// </summary>
        public async Task<OperationResult<IDisposable>> WaitAndSetModalStateAsync(GameState state, CancellationToken token)
        {
            try
            {
                await _modalSemaphore.WaitAsync(token);
                _lastNonModalState = CurrentState;
                CurrentState = state;

                return new OperationResult<IDisposable>(new DisposableSource(StopModalState));
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                // Cancelled before the slot was taken, so nothing is released and no handle is
                // made; the result uses the parameterless constructor.
                return new OperationResult<IDisposable>();
            }
        }

        private void StopModalState()
        {
            CurrentState = _lastNonModalState;
            _modalSemaphore.Release();
        }
    }
}
