/*
 * Authenticated iOS sale request body with the same fields as the Google Play body except
 * signature: product data, receipt, signed response and purchase identifiers.
 */
using BB.Features.Communication.Common.Model;
using Newtonsoft.Json.Linq;

namespace BB.Features.Communication.Payments.ProductSale.Model
{
    public class IOSProductSaleRequest : AuthenticatedRequestBase
    {
        public string serial_number;

        public int product_id;

        public string feature_component_id;

        public object signed_response;

        public string product_sku;

        public string receipt;

        public object item_id;

        public object additional_params;

        public string purchase_guid;

        public int event_id;
    }
}
