/*
 * Creates a view through an async factory step and lets callers attach further steps, registered
 * on the base Flow, that receive that view to fill it with sub-items or run actions on it. A step
 * that gets a cancelled operation result calls CancelFlow, which marks the flow cancelled and
 * throws FlowCanceledException. The factory and single sub-item steps also check the token after
 * creating their object and dispose it before cancelling. RunAsync runs the flow and returns the
 * view, or disposes it and returns a result without it when cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.UnitOfWork;
using Core;
using Core.Utils;
using XLog;

namespace BB.Utils
{
    public class ViewFactoryFlow<TView> : Flow where TView : IContentView
    {
        private readonly CancellationToken _token;
        /// <summary>
        /// Set only by CancelFlow. RunAsync reads it, so a step that cancels through its operation
        /// result is reported as cancelled even when the token never fired.
        /// </summary>
        private bool _isOperationCancelled;
        private TView _view;

        public ViewFactoryFlow(Func<Task<IOperationResult<TView>>> factoryFunc, CancellationToken token, string flowName) : base(token, flowName)
        {
            _token = token;
            // Registered in the constructor, so the factory step comes before every step added by
            // the With methods; those steps read _view, which this step sets.
            WithFactoryTask(factoryFunc);
        }

        /// <summary>
        /// The form the market's offer presenter calls, without a flow name.
        /// </summary>
        public ViewFactoryFlow(Func<Task<IOperationResult<TView>>> factoryFunc, CancellationToken token) : this(factoryFunc, token, null)
        {
        }

        public ViewFactoryFlow<TView> WithSubItem<TSubItem>(Func<Task<IOperationResult<TSubItem>>> viewFactory, Action<TView, TSubItem> action, Func<bool> condition = null)
        {
            WithTask(async () => {
                if(condition != null && !condition())
                {
                    return;
                }

                var subItemResult = await viewFactory();

                // CancelFlow throws, so a cancelled result never reaches the lines below.
                if (subItemResult.IsCancelled)
                {
                    CancelFlow();
                }

                var subItem = subItemResult.Result;

                // A sub-item made after cancellation is disposed when it implements IDisposable,
                // and the flow then stops before action can run.
                if (_token.IsCancellationRequested)
                {
                    (subItem as IDisposable).DisposeIfNotNull();
                    CancelFlow();
                }
                action(_view, subItem);
            });
            return this;
        }
        
        public ViewFactoryFlow<TView> WithSubItems<TSubItemModel, TSubItem>(IEnumerable<TSubItemModel> items, Func<TSubItemModel, Task<IOperationResult<TSubItem>>> viewFactory, Action<TView, TSubItem[]> action, Func<bool> condition = null) where TSubItem : IDisposable
        {
            WithTask(async () => {
                if(condition != null && !condition())
                {
                    return;
                }

                // The per-item factory tasks go to TransactionsFacade.CreateAllOrDisposeAsync with
                // the flow's token, and the resulting array reaches action only when not
                // cancelled.
                var operationResult = await TransactionsFacade.CreateAllOrDisposeAsync(_token, items.Select(viewFactory).WrapTasksWithFunc());
                if (operationResult.IsCancelled)
                {
                    CancelFlow();
                }
                action(_view, operationResult.Result);
            });
            return this;
        }

        public ViewFactoryFlow<TView> WithTask(Func<TView, Task> func, Func<bool> condition)
        {
            WithTask(() =>
            {
                return condition() ? func(_view) : Task.CompletedTask;
            });
            return this;
        }

        public ViewFactoryFlow<TView> WithTask(Func<TView, Task> func)
        {
            WithTask(() =>
            {
                return func(_view);
            });
            return this;
        }

        public ViewFactoryFlow<TView> WithTask(Func<TView, Task<IOperationResult>> func)
        {
            WithTask(async () =>
            {
                var operationResult = await func(_view);
                // A cancelled result from this step cancels the whole flow.
                if (operationResult.IsCancelled)
                {
                    CancelFlow();
                }
            });
            return this;
        }

        public ViewFactoryFlow<TView> WithVoid(Action<TView> whenCompleted, Func<bool> condition = null)
        {
            WithVoid(() => {
                if(condition != null && !condition())
                {
                    return;
                }
                whenCompleted(_view);
            });
            return this;
        }


        public async Task<IOperationResult<TView>> RunAsync()
        {
            await Run().WithFastCancellationSafe(_token);

            // Cancellation is seen through the flag or the token. The view is then disposed if one
            // was created, and the returned result carries no view.
            if (_isOperationCancelled || _token.IsCancellationRequested)
            {
                _view.DisposeIfNotNull();
                return new OperationResult<TView>();
            }
            return new OperationResult<TView>(_view);
        }

        private void CancelFlow()
        {
            _isOperationCancelled = true;
            throw new FlowCanceledException("Operation is cancelled");
        }

        private void WithFactoryTask(Func<Task<IOperationResult<TView>>> func)
        {
            WithTask(async () => {

                var factoryResult = await func();
                if (factoryResult.IsCancelled)
                {
                    CancelFlow();
                }
                // A view finished after the token fired is disposed instead of being stored in
                // _view.
                if (_token.IsCancellationRequested)
                {
                    factoryResult.Result.DisposeIfNotNull();
                    CancelFlow();
                }
                _view = factoryResult.Result;
            });
        }
    }
}
