/*
 * Exposes an array of interrupted popup configs for cash payments.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Core.Settings
{
    internal interface ICashPaymentsSettings
    {
        CashPaymentErrorPopupConfig[] InterruptedPopupConfigs { get; }
    }
}
