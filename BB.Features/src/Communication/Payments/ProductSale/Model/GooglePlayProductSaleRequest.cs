/*
 * Authenticated Google Play sale request body. It carries product id and sku, purchase proof such
 * as receipt, signature and signed response, and identifiers for serial number, feature component,
 * item, purchase guid and event.
 */
using BB.Features.Communication.Common.Model;
using Newtonsoft.Json.Linq;

namespace BB.Features.Communication.Payments.ProductSale.Model
{
    public class GooglePlayProductSaleRequest : AuthenticatedRequestBase
    {
        public string serial_number;

        public int product_id;

        public string feature_component_id;

        public object signed_response;

        public string product_sku;

        public string signature;

        public string receipt;

        public object item_id;

        public object additional_params;

        public string purchase_guid;

        public int event_id;
    }
}
