/*
 * Expects confirmations one at a time in send order: a confirmation for the queue front completes
 * and dequeues just that task. Any other id is reported to the observer as WrongOrder and then
 * handled by a multiple-delivery strategy, which completes every task up to the named one.
 */
using System.Collections.Generic;
using IXTALOR.Log;

namespace IXTALOR.Nucleus.Delivery {
    public class IndividualDeliveryStrategy<TPayload> : IDeliveryStrategy<TPayload> {
        private readonly IDeliveryObserver _observer;
        private readonly MultipleDeliveryStrategy<TPayload> _incorrectOrderFallbackStrategy;

        private static readonly Logger Log = LogManager.GetLogger("IndividualDeliveryStrategy");

        public IndividualDeliveryStrategy(IDeliveryObserver observer = null) {
            _observer = observer;
            _incorrectOrderFallbackStrategy = new MultipleDeliveryStrategy<TPayload>(_observer);
            
        }

        public void Confirm(string taskId, Queue<DeliveryTask<TPayload>> deliveryQueue) {
            
            // Peek throws on an empty queue; the delivery manager returns before calling here when
            // the queue is empty.
            DeliveryTask<TPayload> deliveryTask = deliveryQueue.Peek();

            if (taskId == deliveryTask.Id) {
                // If the front task was already settled, e.g. cancelled through its token,
                // Complete returns false and the task stays at the front.
                if (deliveryTask.Complete()) {
                    deliveryQueue.Dequeue();
                    Log.Debug($"Completed delivery task {deliveryTask}");                   
                } else {
                    Log.Warn($"Cannot compete delivery task {deliveryTask}");
                }

                return;
            }

            var message = "Task with " + taskId + " delivered earlier than " + deliveryTask.Id;
            Log.Error(message);
            _observer?.DeliveryError(DeliveryErrorReason.WrongOrder, message);
            _incorrectOrderFallbackStrategy.Confirm(taskId, deliveryQueue);
        }

        public bool IsGuaranteed => true;

        public string GetPresentationName() {
            return "client-individual";
        }
    }
}
