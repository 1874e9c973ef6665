/*
 * Exposes read-only switches for the cash payment flow: recovery, failed-payment reporting,
 * diagnostics, and interrupted-payment handling with its popup configs.
 */
namespace BB.Features.Payments.Cash.Common
{
    public interface ICashPaymentFlowSettings
    {
        bool RecoveryDependsOnSdk { get; }
        bool ReportFailedPaymentsEnabled { get; }
        bool SendPaymentsDiagnosticsInfoEnabled { get; }
        CustomFailedPaymentPopupConfig[] InterruptedPaymentsConfigs { get; }
        bool InterruptedPaymentsProcessingEnabled { get; }
    }
}
