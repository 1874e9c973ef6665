/*
 * Passes a payment extra's product, scene, user and transaction fields to a caller-supplied attach
 * callback as named values, so every issue report uses the same keys. Optional values are attached
 * only when the extra reports them as present.
 */
using System;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Models;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Payments.Flows.Modules.Cash.Utils
{
    internal static class CashPaymentIssueUtils
    {
        public static void AttachPaymentExtra(PaymentExtra extra, Action<string, object> attachAction)
        {
            attachAction("payment_product_id", extra.ProductId);
            attachAction("payment_product_sku", extra.ProductSku);
            attachAction("payment_product_cost", extra.Cost);
            attachAction("payment_product_currency", extra.CurrencyType);
            attachAction("payment_scene", extra.Scene);
            attachAction("payment_ref_id", extra.RefId);
            attachAction("payment_transaction_owner_id", extra.UserId);
            attachAction("payment_transaction_server_guid", extra.PurchaseGuid);
            attachAction("payment_transaction_id", extra.TransactionId);
            attachAction("payment_product_context", extra.GetExtraFields().ToJsonStringValue());
            // The transaction id goes out under payment_transaction_id every time, and also as
            // payment_transaction_server_id when HasTransactionId is true.
            if (extra.HasTransactionId)
            {
                attachAction("payment_transaction_server_id", extra.TransactionId);
            }
            if (extra.HasStartTime)
            {
                // StartTime is treated as Unix seconds and formatted with the general "G" pattern
                // of the current culture.
                var startTimeUtc = TimeSpan.FromSeconds(extra.StartTime).FromUnixTime(); 
                attachAction("payment_transaction_started_processing_at", startTimeUtc.ToString("G"));
            }
        }
    }
}
