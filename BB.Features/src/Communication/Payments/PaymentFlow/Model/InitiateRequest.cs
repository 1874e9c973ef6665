/*
 * Authenticated request body that starts a purchase. It carries the platform, product id and sku,
 * the purchase type and context string, and a free-form context dictionary.
 */
using System.Collections.Generic;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Payments.PaymentFlow.Model
{
    public class InitiateRequest : AuthenticatedRequestBase
    {
        public string platform;
        public string product_sku;
        public int product_id;
        public string purchase_type;
        public string purchase_context;
        public Dictionary<string, object> context;
    }
}
