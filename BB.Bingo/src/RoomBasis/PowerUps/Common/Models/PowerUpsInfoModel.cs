/*
 * Groups the three power-up settings models built by PowerUpsDataConverter.ToInfoModel. That
 * converter never passes null for any of them, because each missing DTO block becomes a disabled
 * model.
 */
namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class PowerUpsInfoModel
    {
        public readonly PowerUpsReadyIndicatorModel PowerUpsReadyIndicator;
        public readonly PowerUpsZeroCooldownModel PowerUpsZeroCooldownModel;
        public readonly PowerUpsAutoReleaseModel PowerUpsAutoReleaseModel;

        public PowerUpsInfoModel(PowerUpsReadyIndicatorModel powerUpsReadyIndicator,
            PowerUpsZeroCooldownModel powerUpsZeroCooldownModel, PowerUpsAutoReleaseModel powerUpsAutoReleaseModel)
        {
            PowerUpsReadyIndicator = powerUpsReadyIndicator;
            PowerUpsZeroCooldownModel = powerUpsZeroCooldownModel;
            PowerUpsAutoReleaseModel = powerUpsAutoReleaseModel;
        }
    }
}
