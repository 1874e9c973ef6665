/*
 * Wire shape of a purchasable product. productData1 carries cash data, and productData2 carries
 * in-game-currency data, which the currency converter reads.
 */
using System.Collections.Generic;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;

namespace BB.Features.Payments.Models
{
    public class PaymentProductDto
    {
        public int productId;
        public int paymentType;
        public string purchaseContext;
        public IReadOnlyDictionary<string, object> productContext;

        public CashPaymentProductDataDto productData1;
        public InGameCurrencyPaymentProductDataDto productData2;
    }
}
