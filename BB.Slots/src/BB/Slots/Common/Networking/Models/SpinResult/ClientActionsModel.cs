/*
 * Holds the coin meter and bonus meter update arrays for the client.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ClientActionsModel
    {
        public UpdateCoinMeterModel[] CoinMeterUpdate;
        public UpdateCoinMeterModel[] BonusMeterUpdate;
    }
}
