/*
 * Builds the store-specific parameters for a cash payment. The original purchase JSON becomes
 * "receipt" and the purchase signature becomes "signature", each UTF-8 encoded and then Base64
 * encoded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments
{
    public class GooglePlayCashPaymentStoreSpecificParamsFactory : ICashPaymentStoreSpecificParamsFactory<GooglePlayPurchase>
    {
        public IDictionary<string,string> CreateParams(GooglePlayPurchase purchase)
        {
            return new Dictionary<string, string>
            {
                { "receipt", ConvertToBase64(purchase.PurchaseOriginalJson) },
                { "signature", ConvertToBase64(purchase.PurchaseSignature) }
            };
        }

        private static string ConvertToBase64(string str)
        {
            // For example, "ab" gives the bytes 0x61 0x62, which encode to "YWI=". A null string
            // makes GetBytes throw ArgumentNullException.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }
    }
}
