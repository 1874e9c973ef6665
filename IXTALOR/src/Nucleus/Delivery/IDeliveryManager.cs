/*
 * Contract for queuing delivery tasks, confirming them by id through a strategy, cancelling all of
 * them and listing the unconfirmed ones.
 */
using System.Collections.Generic;
using System.Threading;

namespace IXTALOR.Nucleus.Delivery {
    public interface IDeliveryManager<TPayload> {
        IDeliveryStrategy<TPayload> DeliveryStrategy { get; }

        DeliveryTask<TPayload> CreateTask(Message<TPayload> message, CancellationToken cancellationToken);
        void ConfirmDelivery(string taskId);
        void CancelAll();
        List<DeliveryTask<TPayload>> GetUndelivered();
    }
}
