/*
 * Decides which queued tasks a confirmation id completes; the delivery manager calls it with its
 * own queue.
 */
using System.Collections.Generic;

namespace IXTALOR.Nucleus.Delivery {
    public interface IDeliveryStrategy<TPayload> {
        void Confirm(string taskId, Queue<DeliveryTask<TPayload>> deliveryQueue);
        bool IsGuaranteed { get; }
        string GetPresentationName();
    }
}
