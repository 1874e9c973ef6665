/*
 * Serves as the store-neutral base of a purchase record: public fields hold product, status, SKU
 * and error data, while subclasses supply validity, platform, unique keys and a key/value view.
 * IsSame uses those keys and values to decide identity, and ToString gives a one-line summary that
 * adds error details only when an error is set.
 */
using System.Text;
using System.Collections.Generic;

namespace InAppPurchases
{
    public enum PurchaseStatus
    {
        UserCanceled = 0,
        Purchased = 1,
        Failed = 2,
        /// <summary>
        /// Alias of UserCanceled, so a default PurchaseStatus value reads as canceled.
        /// </summary>
        Canceled = UserCanceled
    }

    /// <summary>
    /// A common interface for representation of In App Purchase.
    /// </summary>
    public abstract class Purchase
    {
        public string ProductName;
        public PurchaseStatus Status;
        public PurchaseError Error;
        public string ErrorDescription;
        public SkuType SkuType;
        public bool AutoRenewableSubscription;

        public abstract bool IsValid { get; }

        public abstract PurchaseType PurchaseType { get; }

        public abstract string[] GetUniqueKeys();

        public abstract IDictionary<string, string> GetValues();

        public virtual bool IsSame(Purchase other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            string[] uniqueKeys = GetUniqueKeys();
            IDictionary<string, string> selfValues = GetValues();
            IDictionary<string, string> otherValues = other.GetValues();

            // Only this instance's keys drive the check, so an empty key set matches any non-null
            // purchase.
            foreach (var key in uniqueKeys)
            {
                // A key absent from either dictionary fails the match, while string.Equals treats
                // two null values as equal.
                if (!selfValues.ContainsKey(key) || !otherValues.ContainsKey(key)
                    || !string.Equals(selfValues[key], otherValues[key]))
                {
                    return false;
                }
            }

            return true;
        }

        public virtual void Update(Purchase other){
        }

        public override string ToString(){
            var builder = new StringBuilder();
            builder.AppendFormat ("ProductName: {0}", ProductName);
            builder.AppendFormat (", PurchaseStatus: {0}", Status);
            if (Error != PurchaseError.None) {
                builder.AppendFormat(", Error: {0}", Error);
                if (!string.IsNullOrEmpty (ErrorDescription)) {
                    builder.AppendFormat (", ErrorDescription: \"{0}\"", ErrorDescription);
                }
            }
            return builder.ToString ();
        }
    }
}
