/*
 * Tracks one outgoing message until it is confirmed or cancelled. The constructor gives it a fresh
 * GUID id, writes that id onto the message as its acknowledge id, and registers a cancel on the
 * caller's token. Complete and Cancel each dispose that registration and settle an awaitable Task,
 * and only the first of them to run takes effect.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.Nucleus.Delivery {
    internal enum DeliveryTaskStatus {
        New,
        Canceled,
        Completed
    }

    public class DeliveryTask<TPayload> {
        public readonly Message<TPayload> Message;
        private readonly CancellationToken _cancellationToken;
        public readonly string Id;
        private CancellationTokenRegistration _registration;

        /// <summary>
        /// Continuations run asynchronously, so code awaiting Task does not run inline inside
        /// Complete, which strategies call while the delivery manager holds its lock.
        /// </summary>
        private readonly TaskCompletionSource<bool>
            _tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public DeliveryTask(Message<TPayload> message, CancellationToken cancellationToken) {
            Message = message;
            Id = Guid.NewGuid().ToString();
            Message.AcknowledgeId = Id;
            _cancellationToken = cancellationToken;
            // If the token is already cancelled, Register runs the callback at once, so the task
            // is cancelled before the constructor returns.
            _registration = cancellationToken.Register(() => {
                Cancel();
            });
        }

        public Task Task => _tcs.Task;

        public bool Complete() {
            _registration.Dispose();
            return _tcs.TrySetResult(true);
        }

        public bool Cancel() {
            _registration.Dispose();
            return _tcs.TrySetCanceled();
        }

        public override string ToString() {
            var status = GetStatus();
            return $"Delivery task(id={Id}, status={status}, message={Message})";
        }
        
        internal DeliveryTaskStatus GetStatus() {
            // Canceled is tested first because a cancelled task also reports IsCompleted.
            if (_tcs.Task.IsCanceled) {
                return DeliveryTaskStatus.Canceled;
            }
            
            if (_tcs.Task.IsCompleted) {
                return DeliveryTaskStatus.Completed;
            }

            return DeliveryTaskStatus.New;
        }
    }
}
