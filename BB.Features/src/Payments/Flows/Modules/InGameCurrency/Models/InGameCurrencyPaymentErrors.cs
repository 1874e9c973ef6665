/*
 * Error reasons a currency purchase can fail with. The three shortage types carry no data and are
 * told apart only by type.
 */
namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models
{
    internal class NotEnoughPowerupsErrorReason : InGameCurrencyPaymentErrorReason
    {

    }

    internal class NotEnoughCoinsErrorReason : InGameCurrencyPaymentErrorReason
    {

    }

    internal class NotEnoughCreditsErrorReason : InGameCurrencyPaymentErrorReason
    {

    }

    internal class ServerErrorReason : InGameCurrencyPaymentErrorReason
    {
        /// <summary>
        /// The failure reported by the redeem call.
        /// </summary>
        public readonly System.Exception Exception;

        public ServerErrorReason(System.Exception exception)
        {
            Exception = exception;
        }
    }
}
