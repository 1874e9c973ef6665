/*
 * Delivery strategy that treats a confirmation as covering the named task and every task queued
 * before it, dequeuing and completing tasks from the front until the id matches. IsGuaranteed is
 * false for it, unlike the individual and multiple strategies.
 */
using System.Collections.Generic;

namespace IXTALOR.Nucleus.Delivery {
    public class AutoDeliveryStrategy<TPayload> : IDeliveryStrategy<TPayload> {
        private readonly IDeliveryObserver _observer;

        public AutoDeliveryStrategy(IDeliveryObserver observer = null) {
            _observer = observer;
        }

        /// <summary>
        /// The empty check also stops the loop early; e.g. queue A, B, C confirmed with B completes
        /// A then B and leaves C at the front.
        /// </summary>
        public void Confirm(string taskId, Queue<DeliveryTask<TPayload>> deliveryQueue) {
            DeliveryTask<TPayload> task;
            do {
                if (deliveryQueue.Count == 0) {
                    break;
                }

                task = deliveryQueue.Dequeue();
                task.Complete();
            } while (task.Id != taskId);
        }

        public bool IsGuaranteed => false;

        public string GetPresentationName() {
            return "client-auto";
        }
    }
}
