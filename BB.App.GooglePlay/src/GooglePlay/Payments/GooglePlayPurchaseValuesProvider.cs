/*
 * Packs a Google Play purchase into validation values: its original JSON under "receipt" and its
 * signature under "signature", each Base64-encoded from UTF-8 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BB.Features.Payments.Cash;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments
{
    public class GooglePlayPurchaseValuesProvider : IPurchaseValuesProvider<GooglePlayPurchase>
    {
        public IDictionary<string, string> GetValidationValues(GooglePlayPurchase purchase)
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();
            retval.Add("receipt", ConvertToBase64(purchase.PurchaseOriginalJson));
            retval.Add("signature", ConvertToBase64(purchase.PurchaseSignature));
            return retval;
        }

        private static string ConvertToBase64(string str)
        {
            // For "ab" the bytes 0x61 0x62 give "YWI="; a null string makes GetBytes throw
            // ArgumentNullException.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }


    }
}
