/*
 * Adapts an operation that returns an IOperationResult into a UnitOfWork. The body stores the
 * awaited result, and success means that result reports IsCompleted. Rollback disposes the
 * completed result's value. The out delegate reads Result through _context on each call, so it
 * reflects whatever the last run stored.
 */
using System;
using System.Threading.Tasks;
using Core;

namespace BB.UnitOfWork
{
    internal class UnitOfWorkWrapper<T, TOperationResult>
        where T : IDisposable
        where TOperationResult : IOperationResult<T>
    {
        private readonly Func<Task<TOperationResult>> _createTask;
        private TOperationResult _context;

        public UnitOfWorkWrapper(Func<Task<TOperationResult>> createTask, out Func<T> getResult)
        {
            _createTask = createTask;
            getResult = () => _context.Result;
            UnitOfWork = new UnitOfWork(RunWorkAsync, RollbackWork, IsContextCompleted);
        }

        public UnitOfWork UnitOfWork { get; }

        private async Task RunWorkAsync()
        {
            _context = await _createTask();
        }

        private Task RollbackWork()
        {
            // A missing or incomplete context has nothing to dispose, and a null Result is skipped
            // as well.
            if (!(_context is null) && _context.IsCompleted)
            {
                _context.Result?.Dispose();
            }

            return Task.CompletedTask;
        }

        private bool IsContextCompleted() => _context?.IsCompleted ?? false;
    }
}
