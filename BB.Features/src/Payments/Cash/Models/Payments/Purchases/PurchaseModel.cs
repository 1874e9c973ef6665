/*
 * Pairs an SDK purchase with its optional error model and flattens both into key/value
 * dictionaries for reports. The diagnostic and info variants share the same purchase fields and
 * differ only in what the error model adds.
 */
using System.Collections.Generic;
using BB.Utils;
using Purchase = InAppPurchases.Purchase;

namespace BB.Features.Payments.Cash.Models.Payments.Purchases
{
    public class PurchaseModel
    {
        public readonly Purchase SdkPurchase;
        public readonly PurchaseErrorModel Error;

        public PurchaseModel(Purchase sdkPurchase, PurchaseErrorModel error)
        {
            SdkPurchase = sdkPurchase;
            Error = error;
        }

        public bool HasError => Error != null;

        public virtual Dictionary<string, object> GetDiagnosticContext()
        {
            var context = GetGeneralContext();
            if (HasError) context.Merge(Error.GetDiagnosticContext());
            return context;
        }

        public virtual Dictionary<string, object> GetInfoContext()
        {
            var context = GetGeneralContext();
            if (HasError) context.Merge(Error.GetInfoContext());
            return context;
        }

        /// <summary>
        /// Expects SdkPurchase to be set; status and SKU type are written as their enum names.
        /// </summary>
        private Dictionary<string, object> GetGeneralContext()
        {
            return new Dictionary<string, object>
            {
                {"purchase_sdk_status", SdkPurchase.Status.ToString()},
                {"purchase_sku_type", SdkPurchase.SkuType.ToString()},
                {"purchase_sku", SdkPurchase.ProductName},
            };
        }
    }
}
