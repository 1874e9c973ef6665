/*
 * Turns an SDK purchase and an optional store error into dictionaries for error reports. Each
 * Get*Context call starts from the SDK error fields and merges in the store error's context of the
 * same kind. CausedByStoreError tells the payment flow whether store error codes can be matched
 * against interrupted-payment configs.
 */
using System.Collections.Generic;
using BB.Utils;
using InAppPurchases;
using Purchase = InAppPurchases.Purchase;

namespace BB.Features.Payments.Cash.Models.Payments.Purchases
{
    public class PurchaseErrorModel
    {
        private readonly Purchase _sdkPurchase;

        public readonly PurchaseStoreErrorModel StoreError;

        public PurchaseErrorModel(PurchaseStoreErrorModel storeError, Purchase purchase)
        {
            StoreError = storeError;
            _sdkPurchase = purchase;
        }

        private bool HasStoreError => StoreError != null;

        public bool CausedByStoreError => StoreError != null;

        public virtual Dictionary<string, object> GetDiagnosticContext()
        {
            var context = GetGeneralContext();
            // Merge is the BB.Utils dictionary extension; the store error's keys come after the
            // general SDK fields.
            if (HasStoreError) context.Merge(StoreError.GetDiagnosticContext());
            return context;
        }

        public virtual Dictionary<string, object> GetInfoContext()
        {
            var context = GetGeneralContext();
            if (HasStoreError) context.Merge(StoreError.GetInfoContext());
            return context;
        }

        private Dictionary<string, object> GetGeneralContext()
        {
            // Without an SDK purchase the result starts empty, though a store error can still be
            // merged into it.
            if (_sdkPurchase == null) return new Dictionary<string, object>();
            return new Dictionary<string, object>
            {
                {"purchase_sdk_error", _sdkPurchase.Error.ToString()},
                {"purchase_sdk_error_description", _sdkPurchase.ErrorDescription},
            };
        }
    }
}
