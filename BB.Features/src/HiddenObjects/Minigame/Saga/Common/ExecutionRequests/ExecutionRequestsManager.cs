/*
 * Tracks the requests a card is currently waiting on and lets callers await them. Each await
 * registers a completion listener, adds the request to the list, raises Requested so a view can
 * pick it up, then removes the request once the wait ends. Requests hands out a copy, so a reader
 * iterating it is unaffected by later adds or removals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class ExecutionRequestsManager
    {
        public IReadOnlyList<ExecutionRequestBase> Requests
        {
            get { return _requests.ToArray(); }
        }

        public event Action Requested = delegate { };

        public async Task<T> AwaitExecutionAsync<T>(ExecutionRequest<T> request, CancellationToken token)
        {
            await AwaitExecutionInternalAsync(request, token);
            // If the wait ended without Complete being called, Result is still default(T).
            return request.Result;
        }

        public Task AwaitExecutionAsync(ExecutionRequest request, CancellationToken token)
        {
            return AwaitExecutionInternalAsync(request, token);
        }
        
        private async Task AwaitExecutionInternalAsync(ExecutionRequestBase request, CancellationToken token)
        {
            // An already completed request is neither listed nor announced through Requested.
            if (request.IsCompleted)
            {
                return;
            }
            // The listener is attached before the request is published, so a handler that
            // completes it synchronously inside Requested is still observed.
            var awaiter = TaskUtils.FromEventSafe(a => request.Completed += a, a => request.Completed -= a, token);
            // Awaiting the same request twice lists it twice, and each wait removes one entry.
            _requests.Add(request);
            Requested();
            await awaiter;
            // FromEventSafe also completes normally on cancellation, so removal always runs.
            _requests.Remove(request);
        }

        private readonly List<ExecutionRequestBase> _requests = new List<ExecutionRequestBase>(); 
    }
}
