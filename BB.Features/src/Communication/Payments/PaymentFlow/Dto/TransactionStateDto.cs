/*
 * Transaction state, carried only as a name string.
 */
namespace BB.Features.Communication.Payments.PaymentFlow.Dto
{
    public class TransactionStateDto
    {
        public string name;
    }
}
