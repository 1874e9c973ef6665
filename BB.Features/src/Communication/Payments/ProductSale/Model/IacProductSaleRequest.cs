/*
 * Authenticated in-app-currency sale body that names the product and a numeric feature component
 * id.
 */
using BB.Features.Communication.Common.Model;
using Newtonsoft.Json.Linq;

namespace BB.Features.Communication.Payments.ProductSale.Model
{
    public class IacProductSaleRequest : AuthenticatedRequestBase
    {
        public int product_id;
        public ulong feature_component_id;
    }
}
