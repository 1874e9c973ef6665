/*
 * Adds a click filter to a button and turns the first click it sees into a completed task;
 * disposing removes the filter. The source completes once, so callers waiting before or after that
 * click get the same result, and later clicks change nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Tutorial;
using BB.UI;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Tutorial
{
    public sealed class TutorialButtonClickInterceptor : IDisposable
    {
        private readonly ClickEventFilter _filter;
        private readonly AbstractButtonNode _node;
        private readonly TaskCompletionSource<Unit> _source = new TaskCompletionSource<Unit>();

        public TutorialButtonClickInterceptor(AbstractButtonNode node)
        {
            _filter = new ClickEventFilter(node, Callback);
            _node = node;
            _node.EventFilters.Add(_filter);
        }

        public Task WaitForClickAsync(CancellationToken token)
        {
            // The token cancels only this wait; the source stays pending and can still complete
            // for other waiters.
            return _source.Task.WithFastCancellationSafe(token);
        }

        public void Dispose()
        {
            _node.EventFilters.Remove(_filter);
        }

        private void Callback()
        {
            _source.TrySetResult(Unit.Nothing);
        }
    }
}
