/*
 * Reasons a delivery confirmation can fail; the individual strategy reports WrongOrder.
 */
namespace IXTALOR {
    public enum DeliveryErrorReason {
        WrongOrder,
        RejectFailed,
        Unknown
    }
}
