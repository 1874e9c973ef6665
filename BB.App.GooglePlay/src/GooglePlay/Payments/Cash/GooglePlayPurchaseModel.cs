/*
 * Extends the shared purchase model with Google Play fields for logging contexts. Both contexts
 * start from the base dictionary and merge in the order id and purchase token. The diagnostic
 * context also adds the signature and the raw purchase JSON.
 */
using System.Collections.Generic;
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Utils;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments.Cash
{
    public class GooglePlayPurchaseModel : PurchaseModel
    {
        private readonly GooglePlayPurchase _sdkPurchase;

        public GooglePlayPurchaseModel(GooglePlayPurchase sdkPurchase, PurchaseErrorModel error) : base(sdkPurchase, error)
        {
            _sdkPurchase = sdkPurchase;
        }

        public override Dictionary<string, object> GetDiagnosticContext()
        {
            var result = base.GetDiagnosticContext();
            result.Merge(GetGeneralContext());
            // Dictionary.Add throws ArgumentException on an existing key. The base or general
            // context must therefore not already hold these keys.
            result.Add("purchase_signature", _sdkPurchase.PurchaseSignature);
            result.Add("purchase_data", _sdkPurchase.PurchaseOriginalJson);
            return result;
        }

        public override Dictionary<string, object> GetInfoContext()
        {
            var result = base.GetInfoContext();
            result.Merge(GetGeneralContext());
            return result;
        }

        /// <summary>
        /// A new dictionary is built on each call, so the info and diagnostic results never share
        /// an instance.
        /// </summary>
        private Dictionary<string, object> GetGeneralContext()
        {
            var result = new Dictionary<string, object>();
            result.Add("purchase_token", _sdkPurchase.PurchaseToken);
            result.Add("purchase_order_id", _sdkPurchase.OrderId);

            return result;
        }
    }
}
