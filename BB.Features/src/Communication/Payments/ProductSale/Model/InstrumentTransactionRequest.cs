/*
 * Authenticated request that reports a purchase's status and scene, identified by product id,
 * reference id, sku and purchase guid.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Payments.ProductSale.Model
{
    public class InstrumentTransactionRequest : AuthenticatedRequestBase
    {
        public int product_id;
        public string ref_id;
        public string sku;
        public string purchase_guid;
        public string status;
        public string scene;
    }
}
