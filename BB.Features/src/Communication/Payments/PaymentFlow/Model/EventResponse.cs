/*
 * Response type for transaction event reports; it carries no fields.
 */
namespace BB.Features.Communication.Payments.PaymentFlow.Model
{
    public class EventResponse
    {
    }
}
