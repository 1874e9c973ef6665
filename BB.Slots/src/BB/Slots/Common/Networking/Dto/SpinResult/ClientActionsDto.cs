/*
 * Lists coin meter updates for the main and bonus-spin-total meters.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ClientActionsDto
    {
        public UpdateCoinMeterDto[] updateCoinMeter;
        public UpdateCoinMeterDto[] bonusSpinTotalMeter;
    }
}
