/*
 * Runs an async body and reports success as a bool. Success requires the body to finish without
 * throwing and the validity check to pass; that check defaults to always true. Exceptions are
 * logged and turned into false instead of being rethrown. A rollback is refused while executing,
 * and a repeat call after a finished rollback returns at once.
 */
using System;
using System.Threading.Tasks;
using XLog;

namespace BB.UnitOfWork
{
    public class UnitOfWork : ITaskUnitOfWork
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("UnitOfWork");
        private readonly Func<Task> _getBodyTask;
        private readonly Func<Task> _getRollbackTask;
        private readonly Func<bool> _isResultValid;
        private TransactionState _state;

        public UnitOfWork(Func<Task> getBodyTask, Func<Task> getRollbackTask, Func<bool> isResultValid = null)
        {
            _getBodyTask = getBodyTask;
            _getRollbackTask = getRollbackTask;
            // With no check supplied, success depends only on the body completing without an
            // exception.
            _isResultValid = isResultValid ?? (() => true);
            _state = TransactionState.Created;
        }

        public async Task<bool> ExecuteAsync()
        {
            _state = TransactionState.Executing;
            try
            {
                await _getBodyTask();
                if (_isResultValid())
                {
                    _state = TransactionState.ExecutedSuccess;
                    return true;
                }

                _state = TransactionState.ExecutedFailed;
                return false;
            }
            catch (Exception e)
            {
                Log.Error("UnitOfWork execution exception.", e);
                _state = TransactionState.ExecutedFailed;
                return false;
            }
        }

        public async Task RollbackAsync()
        {
            switch (_state)
            {
                case TransactionState.Executing:
                    throw new InvalidOperationException();
                case TransactionState.RolledBack:
                    return;
            }

            // Created, ExecutedFailed and ExecutedSuccess all reach this point, so the rollback
            // task also runs for a unit that never executed.
            _state = TransactionState.RollingBack;
            // If the rollback task throws, the state stays RollingBack, and a later call runs the
            // rollback task again.
            await _getRollbackTask();
            _state = TransactionState.RolledBack;
        }

        enum TransactionState
        {
            Created,
            Executing,
            ExecutedFailed,
            ExecutedSuccess,
            RollingBack,
            RolledBack
        }
    }
}
