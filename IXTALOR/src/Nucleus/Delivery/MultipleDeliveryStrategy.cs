/*
 * Treats a confirmation as covering the named task and all tasks queued before it. Tasks are
 * dequeued from the front until the id is found; on a match every dequeued task is completed, and
 * on a miss they are put back.
 */
using System.Collections.Generic;
using IXTALOR.Log;

namespace IXTALOR.Nucleus.Delivery {
    public class MultipleDeliveryStrategy<TPayload> : IDeliveryStrategy<TPayload> {
        private static readonly Logger Log = LogManager.GetLogger("MultipleDeliveryStrategy");
        private readonly IDeliveryObserver _observer;

        public MultipleDeliveryStrategy(IDeliveryObserver observer = null) {
            _observer = observer;
        }

        public void Confirm(string taskId, Queue<DeliveryTask<TPayload>> deliveryQueue) {
            List<DeliveryTask<TPayload>> dequeuedTasks = new List<DeliveryTask<TPayload>>();
            DeliveryTask<TPayload> recipientTask = null;

            while (recipientTask == null) {
                if (deliveryQueue.Count == 0) {
                    break;
                }

                var dequeuedTask = deliveryQueue.Dequeue();
                if (dequeuedTask == null) {
                    break;
                }

                dequeuedTasks.Add(dequeuedTask);

                if (dequeuedTask.Id == taskId) {
                    recipientTask = dequeuedTask;
                }
            }

            // E.g. queue A, B, C confirmed with B: A and B are dequeued and completed, and C stays
            // at the front.
            if (recipientTask != null) {
                foreach (var deliveryTask in dequeuedTasks) {
                    // Complete fails for a task already cancelled; such a task is still removed
                    // from the queue and only logged.
                    if (deliveryTask.Complete()) {
                        Log.Info("Completed delivery.");
                        Log.Debug($"Completed delivery task: {deliveryTask}");
                    } else {
                        Log.Warn("Can't complete delivery task!");
                        Log.Debug($"Can't complete delivery task {deliveryTask}");
                    }
                }
            } else {
                // A miss means the loop drained the whole queue, so appending the tasks again
                // restores the original order: A, B, C with an unknown id comes back as A, B, C.
                dequeuedTasks.ForEach(deliveryQueue.Enqueue);
                Log.Warn("Delivery task with id " + taskId + " not present in delivery queue");
            }
        }

        public bool IsGuaranteed => true;

        public string GetPresentationName() {
            return "client-multiple";
        }
    }
}
