/*
 * Declares a parameterless event raised when a refund is received.
 */
using System;

namespace BB.Features.CityDisconnect
{
    public interface IRefundEventProducer
    {
        event Action RefundReceived;
    }
}
