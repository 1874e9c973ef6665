/*
 * Carries one payment attempt's state through purchase, verification and fulfilment: a fresh id,
 * the store purchase once known, a timestamp, a recovery flag and the caller's extra data. It also
 * holds error and warning codes with their descriptions. The service in this document fills these
 * fields in place, so the same object reaches callers and local storage. ToString builds a
 * one-line summary for logs.
 */
using System;
using System.Text;

namespace InAppPurchases
{
    public class Payment<TPurchase, TExtra> : IPayment<TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        public string PaymentId;
        public TPurchase Purchase;
        public long PurchaseTimestamp;
        public bool IsRecovery;

        public Payment(string productName, TExtra extra)
        {
            // Format "N" gives 32 hex digits with no hyphens, so each payment gets a new id even
            // for the same product.
            PaymentId = Guid.NewGuid().ToString("N");
            ProductName = productName;
            Extra = extra;
        }

        public string ProductName { get; set; }

        Purchase IPayment<TExtra>.Purchase
        {
            // ReSharper disable once HeapView.BoxingAllocation
            get { return Purchase; }
        }

        public TExtra Extra { get; set; }
        public VerifyStatus VerifyStatus { get; set; }
        public PaymentError Error { get; set; }
        public string ErrorDescription { get; set; }
        public PaymentWarning Warning { get; set; }
        public string WarningDescription { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendFormat("ProductName: {0}", ProductName);
            sb.AppendFormat(", VerifyStatus: {0}", VerifyStatus);
            sb.Append(", Extra: [");
            sb.Append(Extra);
            sb.Append("]");
            sb.Append(", Purchase: [");
            if (Purchase != null)
                sb.Append(Purchase);
            else
                sb.Append("(null)");
            sb.Append("]");

            // Error and warning parts appear only when they are not None, and a description only
            // when it is non-empty. For example, PurchaseServiceError with an empty description
            // adds just ", Error: PurchaseServiceError".
            if (Error != PaymentError.None)
            {
                sb.AppendFormat(", Error: {0}", Error);
                if (!string.IsNullOrEmpty(ErrorDescription))
                    sb.AppendFormat(", ErrorDescription: \"{0}\"", ErrorDescription);
            }

            if (Warning != PaymentWarning.None)
            {
                sb.AppendFormat(", Warning: {0}", Warning);
                if (!string.IsNullOrEmpty(WarningDescription))
                    sb.AppendFormat(", WarningDescription: \"{0}\"", WarningDescription);
            }

            return sb.ToString();
        }
    }
}
