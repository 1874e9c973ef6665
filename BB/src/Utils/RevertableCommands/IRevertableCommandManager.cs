/*
 * Executes revertable commands and steps undo and redo asynchronously, exposing whether each is
 * available both as a property and as an event carrying a bool; Clear takes no token and returns
 * nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Utils.RevertableCommands
{
    public interface IRevertableCommandManager
    {
        event Action<bool> UndoAvailabilityChanged;
        event Action<bool> RedoAvailabilityChanged;
        
        bool IsUndoAvailable { get; }
        bool IsRedoAvailable { get; }
        
        Task ExecuteCommandAsync(IRevertableCommand command, CancellationToken cancellationToken);
        Task UndoAsync(CancellationToken cancellationToken);
        Task RedoAsync(CancellationToken cancellationToken);
        void Clear();
    }
}
