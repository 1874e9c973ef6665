/*
 * Keeps an undo/redo history of revertable commands. Executing a command discards the redo history
 * and pushes the command onto an undo stack of limited size. Undo reverts the top command and
 * moves it to the redo stack, and redo runs it again and moves it back. After each stack change,
 * two observable flags are set from whether each stack is non-empty, and the public availability
 * events forward subscriptions to those flags.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace BB.Utils.RevertableCommands
{
    public class RevertableCommandManager : IRevertableCommandManager
    {
        private readonly LimitedSizeStack<IRevertableCommand> _undoStack;
        private readonly Stack<IRevertableCommand> _redoStack;

        private readonly ObservableObject<bool> _isUndoAvailable;
        private readonly ObservableObject<bool> _isRedoAvailable;

        public event Action<bool> UndoAvailabilityChanged
        {
            add { _isUndoAvailable.ValueChanged += value; }
            remove { _isUndoAvailable.ValueChanged -= value; }
        }

        public event Action<bool> RedoAvailabilityChanged
        {
            add { _isRedoAvailable.ValueChanged += value; }
            remove { _isRedoAvailable.ValueChanged -= value; }
        }

        public RevertableCommandManager(int undoCount)
        {
            _undoStack = new LimitedSizeStack<IRevertableCommand>(undoCount);
            // undoCount is only the initial capacity of this stack.
            _redoStack = new Stack<IRevertableCommand>(undoCount);

            _isUndoAvailable = new ObservableObject<bool>(false);
            _isRedoAvailable = new ObservableObject<bool>(false);
        }

        public bool IsUndoAvailable => _isUndoAvailable;

        public bool IsRedoAvailable => _isRedoAvailable;

        #region Methods

        public async Task ExecuteCommandAsync(IRevertableCommand command, CancellationToken cancellationToken)
        {
            // Redo history is cleared before the new command runs, so it is lost even if execution
            // then throws.
            _redoStack.Clear();
            UpdateAvailability();

            await command.ExecuteAsync(cancellationToken);
            // The command is pushed only if ExecuteAsync completed without throwing.
            _undoStack.Push(command);
            UpdateAvailability();
        }

        public async Task UndoAsync(CancellationToken cancellationToken)
        {
            if (!IsUndoAvailable) throw new InvalidOperationException("Undo is not available.");

            // The command leaves the undo stack before it is reverted, so if RevertAsync throws,
            // it is in neither stack.
            var command = _undoStack.Pop();
            UpdateAvailability();

            await command.RevertAsync(cancellationToken);
            _redoStack.Push(command);
            UpdateAvailability();
        }

        public async Task RedoAsync(CancellationToken cancellationToken)
        {
            if (!IsRedoAvailable) throw new InvalidOperationException("Redo is not available.");

            // As with undo, a command whose ExecuteAsync throws is dropped from the history.
            var command = _redoStack.Pop();
            UpdateAvailability();

            await command.ExecuteAsync(cancellationToken);
            _undoStack.Push(command);
            UpdateAvailability();
        }

        public void Clear()
        {
            _undoStack.Clear();
            _redoStack.Clear();
            UpdateAvailability();
        }

        #endregion

        /// <summary>
        /// Called after every stack change so the flags, and the events subscribed through them,
        /// match the stack counts.
        /// </summary>
        private void UpdateAvailability()
        {
            _isUndoAvailable.Value = _undoStack.Count > 0;
            _isRedoAvailable.Value = _redoStack.Count > 0;
        }
    }
}
