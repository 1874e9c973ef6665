/*
 * Reads the cash payment flow switches and the custom failed-payment popup definitions from
 * dynamic config once, at construction, so an existing instance does not see later config changes.
 * Boolean flags default to false when absent. Each entry of the popups array becomes a
 * CustomFailedPaymentPopupConfig. Interrupted-payment processing counts as enabled whenever at
 * least one such entry exists.
 */
using System.Collections.Generic;
using BB.Utils;
using DynamicConfig;

namespace BB.Features.Payments.Cash.Common
{
    internal class CashPaymentFlowSettings : ICashPaymentFlowSettings
    {
        public CashPaymentFlowSettings(IDynamicConfig dynamicConfig)
        {
            SendPaymentsDiagnosticsInfoEnabled = 
                dynamicConfig.GetOrDefault("payments:send_payments_diagnostics_info", false);
            ReportFailedPaymentsEnabled = 
                dynamicConfig.GetOrDefault("payments:report_failed_payments", false);
            InterruptedPaymentsConfigs = dynamicConfig
                .GetArrayOf<Dictionary<object, object>>("payments:custom_failed_payments_popups")
                .SelectArray(CreateConfig);
            RecoveryDependsOnSdk =
                dynamicConfig.GetOrDefault("payments:recovery_depends_on_sdk", false);
        }
        
        public bool RecoveryDependsOnSdk { get; }

        public bool ReportFailedPaymentsEnabled { get; }
        
        public bool SendPaymentsDiagnosticsInfoEnabled { get; }
        
        public CustomFailedPaymentPopupConfig[] InterruptedPaymentsConfigs { get; }
        
        /// <summary>
        /// With zero configured popups this is false; one or more turns it on.
        /// </summary>
        public bool InterruptedPaymentsProcessingEnabled => InterruptedPaymentsConfigs.Length != 0;

        private static CustomFailedPaymentPopupConfig CreateConfig(Dictionary<object, object> dict)
        {
            // Indexing the dictionary throws if any of the four keys is missing. The header and
            // body may be present with a null value, which the config then stores as an empty
            // string.
            var errorCode = dict["error_code"].ToString();
            var errorDescription = dict["error_description"].ToString();
            var popupHeader = dict["popup_header"]?.ToString();
            var popupBody = dict["popup_body"]?.ToString();
            
            return new CustomFailedPaymentPopupConfig(errorCode, errorDescription, popupHeader, popupBody);
        }
    }
    
    public class CustomFailedPaymentPopupConfig
    {
        public readonly string ErrorCode;
        public readonly string ErrorDescription;
        public readonly string PopupHeader;
        public readonly string PopupBody;

        public CustomFailedPaymentPopupConfig(string errorCode, string errorDescription, string popupHeader, string popupBody)
        {
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            PopupHeader = popupHeader ?? string.Empty;
            PopupBody = popupBody ?? string.Empty;
        }
        
        /// <summary>
        /// A description made only of whitespace counts as absent.
        /// </summary>
        public bool HasErrorDescription => !string.IsNullOrWhiteSpace(ErrorDescription);
    }
}
