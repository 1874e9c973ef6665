/*
 * Keeps sent but unconfirmed delivery tasks in a FIFO queue and hands each confirmation to the
 * chosen strategy, which decides which tasks to complete and dequeue. CreateTask, ConfirmDelivery,
 * CancelAll and GetUndelivered all take the same lock, so the strategy's edits to the queue never
 * overlap with enqueueing or cancelling. Tasks need to be created in send order, since the
 * strategies read the queue front as the oldest outstanding message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IXTALOR.Log;

namespace IXTALOR.Nucleus.Delivery {
    public class DefaultDeliveryManager<TPayload> : IDeliveryManager<TPayload> {
        private static readonly Logger Log = LogManager.GetLogger("DefaultDeliveryManager");

        /// <summary>
        /// Only the initial capacity; the queue grows past 2048 as needed.
        /// </summary>
        private readonly Queue<DeliveryTask<TPayload>> _deliveryQueue = new Queue<DeliveryTask<TPayload>>(2048);
        private readonly object _syncRoot = new object();

        public DefaultDeliveryManager(IDeliveryStrategy<TPayload> deliveryStrategy) {
            // A null strategy is rejected here, so later calls use DeliveryStrategy without null
            // checks.
            DeliveryStrategy = deliveryStrategy ?? throw new ArgumentException("Delivery strategy can't be null");
        }

        public IDeliveryStrategy<TPayload> DeliveryStrategy { get; }

        public DeliveryTask<TPayload> CreateTask(Message<TPayload> message, CancellationToken cancellationToken) {
            // The task constructor stamps the message with the task id and hooks the token; the
            // task is in the queue before the caller gets it back.
            var task = new DeliveryTask<TPayload>(message, cancellationToken);

            lock (_syncRoot) {
                _deliveryQueue.Enqueue(task);
            }

            return task;
        }

        public void ConfirmDelivery(string taskId) {
            if (taskId == null) {
                Log.Debug("Cannot confirm taskId, value is null");
                return;
            }

            lock (_syncRoot) {
                // Strategies such as the individual one call Peek on the queue front, which throws
                // on an empty queue, so this check has to come first.
                if (_deliveryQueue.Count == 0) {
                    Log.Debug("Cannot confirm taskId " + taskId + ", delivery queue is empty for strategy " +
                              DeliveryStrategy.GetPresentationName());

                    return;
                }

                DeliveryStrategy.Confirm(taskId, _deliveryQueue);
            }

            // Logged after the lock is released, and also when the strategy found no matching
            // task.
            Log.Debug("Delivery task (id=" + taskId + ") confirmed by " + DeliveryStrategy.GetPresentationName() +
                      " strategy");
        }

        public void CancelAll() {
            lock (_syncRoot) {
                foreach (var deliveryTask in _deliveryQueue) {
                    // Cancel disposes the token registration and cancels the awaitable; a task
                    // already completed stays completed because TrySetCanceled then does nothing.
                    deliveryTask.Cancel();
                }

                _deliveryQueue.Clear();
            }
        }

        public List<DeliveryTask<TPayload>> GetUndelivered() {
            lock (_syncRoot) {
                // Returns a snapshot copy, so callers can iterate it while the queue keeps
                // changing.
                return _deliveryQueue.ToList();
            }
        }
    }
}
