/*
 * Callbacks for delivery confirmation errors and termination, with optional message and exception.
 */
using System;

namespace IXTALOR {
    public interface IDeliveryObserver {
        void DeliveryError(DeliveryErrorReason reason, string message = null, Exception e = null);
        void Terminated(string message = null, Exception e = null);
    }
}
