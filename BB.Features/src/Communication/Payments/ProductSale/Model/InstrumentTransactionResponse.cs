/*
 * Server reply carrying a purchase guid and a status string.
 */
namespace BB.Features.Communication.Payments.ProductSale.Model
{
    public class InstrumentTransactionResponse
    {
        public string purchase_guid;
        public string status;
    }
}
