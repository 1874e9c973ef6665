using System;
using System.Threading.Tasks;

namespace IXTALOR {
    /// <summary>
    /// A payload handed to a transport together with the task that completes once it is sent.
    /// </summary>
    public class Job<TPayload> {
        private readonly TaskCompletionSource<bool> _tcs =
            new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public Job(TPayload payload) {
            Payload = payload;
        }

        public TPayload Payload { get; }

        public Task Task => _tcs.Task;

        public bool TryComplete() => _tcs.TrySetResult(true);

        public bool TryCancel() => _tcs.TrySetCanceled();

        public bool TryFail(Exception exception) => _tcs.TrySetException(exception);
    }
}
