/*
 * Reads the custom failed-payment popup entries from dynamic config into
 * CashPaymentErrorPopupConfig objects once, at construction.
 */
using DynamicConfig;
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Settings
{
    internal class CashPaymentsSettings : ICashPaymentsSettings
    {
        public CashPaymentErrorPopupConfig[] InterruptedPopupConfigs { get; }

        public CashPaymentsSettings(IDynamicConfig dynamicConfig)
        {
            InterruptedPopupConfigs = dynamicConfig.GetArrayOf<Dictionary<object, object>>("payments:custom_failed_payments_popups")
                                                   .SelectArray(CreateConfig);
        }

        /// <summary>
        /// Indexing throws if any of the four keys is absent, and a null error_code or
        /// error_description value throws on ToString. Null header or body values become empty
        /// strings, which makes HasPopupConfig false.
        /// </summary>
        private static CashPaymentErrorPopupConfig CreateConfig(Dictionary<object, object> dictionary)
        {
            var errorCode = dictionary["error_code"].ToString();
            var errorDescription = dictionary["error_description"].ToString();
            var popupHeader = dictionary["popup_header"]?.ToString();
            var popupBody = dictionary["popup_body"]?.ToString();

            return new CashPaymentErrorPopupConfig(errorCode, errorDescription, popupHeader ?? string.Empty, popupBody ?? string.Empty);
        }
    }
}
