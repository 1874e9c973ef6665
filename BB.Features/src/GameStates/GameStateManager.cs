/*
 * Tracks the current game state and lets one caller at a time hold a modal state, using a
 * SemaphoreSlim with a single slot. A plain change waits for the slot, sets the state and releases
 * the slot at once. A modal change keeps the slot until the returned disposable is disposed, so
 * plain changes queue behind an open modal state. Disposing puts back the state that was current
 * before the modal state began.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne.Utils;

namespace BB.Features.GameStates
{
    public class GameStateManager : IGameStateManager
    {
        private readonly SemaphoreSlim _modalSemaphore;
        private GameState _lastNonModalState;

        public GameStateManager()
        {
            _modalSemaphore = new SemaphoreSlim(1);
        }

        public GameState CurrentState { get; private set; }

        /// <summary>
        /// True while a modal state holds the slot, and also for the brief moment a plain change
        /// holds it.
        /// </summary>
        public bool IsLocked => _modalSemaphore.CurrentCount == 0;

        public async Task<IOperationResult> WaitAndSetCurrentStateAsync(GameState state, CancellationToken token)
        {
            try
            {
                await _modalSemaphore.WaitAsync(token);
                CurrentState = state;
                _modalSemaphore.Release();
                return OperationResult.Completed;
            }
            catch(System.OperationCanceledException) when (token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }
        }

        public async Task<OperationResult<System.IDisposable>> WaitAndSetModalStateAsync(GameState state, CancellationToken token)
        {
            try
            {
                await _modalSemaphore.WaitAsync(token);
                _lastNonModalState = CurrentState;
                CurrentState = state;
                // The slot stays taken here. StopModalState runs on dispose, restores the saved
                // state and releases the slot.
                return new OperationResult<System.IDisposable>(new DisposableSource(StopModalState));
            }
            catch(System.OperationCanceledException) when (token.IsCancellationRequested)
            {
                return new OperationResult<System.IDisposable>();
            }
        }

        void StopModalState()
        {
            CurrentState = _lastNonModalState;
            _modalSemaphore.Release();
        }
    }
}
