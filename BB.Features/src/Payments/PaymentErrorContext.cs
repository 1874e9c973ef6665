/*
 * Builds a payments-domain error report from a PaymentExtra and optional warning and error texts.
 * The constructor copies the transaction's product, owner, id and start time from the extra.
 * Feature ids, scene and ref id are packed into one JSON string.
 */
using System.Collections.Generic;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Utils;

namespace BB.Features.Payments
{
    /// <summary>
    /// Log collects payment information from contextKey storage and transaction record
    /// </summary>
    class PaymentErrorContext : ErrorContextBase
    {
        // payment product context
        public string payment_product_context;
        // payment transaction product id 
        public int payment_product_id;
        // payment transaction product sku
        public string payment_product_sku;
        // payment transaction profile id
        public string payment_transaction_owner_id;
        // payment transaction id
        public ulong payment_transaction_id;
        // when payment started
        public long payment_start_time;
        // warning description 
        public string warning_description;
        // error description 
        public string error_description;

        public override DomainCode DomainCode => DomainCode.Payments;

        /// <summary>
        /// String concatenation turns a null text into an empty one, so no warning and error "x"
        /// gives "warning:, error:x".
        /// </summary>
        public override string DomainMessage =>
            "warning:" + warning_description + ", error:" + error_description;

        public PaymentErrorContext(PaymentExtra extra, string warning = null, string error = null)
        {
            // The holder keeps only its listed keys from the extra fields before the two feature
            // ids are read.
            var fSystemValuesHolder = new FeaturedSystemValuesHolder(extra.GetExtraFields());
            // These key strings repeat the holder's private constants and must be kept matching by
            // hand.
            var paymentProductContextInfo = new Dictionary<string, object>
            {
                { "feature_component_id", fSystemValuesHolder.FeatureComponentId },
                { "feature_id", fSystemValuesHolder.FeatureId },
                { "scene", extra.Scene },
                { "ref_id", extra.RefId },
            };
            payment_product_context = paymentProductContextInfo.ToJsonStringValue();
            payment_product_id = extra.ProductId;
            payment_product_sku = extra.ProductSku;
            payment_transaction_owner_id = extra.UserId;
            payment_transaction_id = extra.TransactionId;
            payment_start_time = extra.StartTime;
            warning_description = warning;
            error_description = error;
        }
    }
}
