/*
 * Maps the powerups DTO block into PowerUpsInfoModel by converting its three sub-blocks
 * separately. Each absent sub-block becomes a disabled model, so the result never holds a null
 * part. The top-level DTO itself must not be null, because it is dereferenced directly.
 */
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using Telrania.BB.BingoClient.Ioc.Contract.Attributes;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    [BingoService(registerAsSelf: true)]
    internal class PowerUpsDataConverter : IPowerUpsDataConverter
    {
        public PowerUpsInfoModel ToInfoModel(PowerUpsDto dto)
        {
            PowerUpsReadyIndicatorModel indicatorModel = ToReadyIndicatorModel(dto.readyIndicator);
            PowerUpsZeroCooldownModel zeroCooldownModel = ToZeroCooldownModel(dto.zeroCooldown);
            PowerUpsAutoReleaseModel autoReleaseModel = ToAutoReleaseModel(dto.autoRelease);

            return new PowerUpsInfoModel(indicatorModel, zeroCooldownModel, autoReleaseModel);
        }

        private static PowerUpsReadyIndicatorModel ToReadyIndicatorModel(ReadyIndicatorDto dto)
        {
            // A missing readyIndicator block reads as disabled with no delay.
            if (dto == null)
                return new PowerUpsReadyIndicatorModel(false, 0);

            return new PowerUpsReadyIndicatorModel(dto.isEnabled, dto.delayMs);
        }

        private static PowerUpsZeroCooldownModel ToZeroCooldownModel(ZeroCooldownDto dto)
        {
            // A null block or a missing flag both read as disabled.
            return new PowerUpsZeroCooldownModel(dto?.isEnabled ?? false);
        }

        private static PowerUpsAutoReleaseModel ToAutoReleaseModel(AutoReleaseDto dto)
        {
            // Returns the shared Empty instance rather than a new one.
            if (dto == null)
                return PowerUpsAutoReleaseModel.Empty;

            return new PowerUpsAutoReleaseModel(
                dto.isEnabled,
                dto.isSwitcherInteractive,
                dto.isSwitcherTurnedOn,
                dto.isTooltipEnabled,
                dto.tooltipSessionLimit,
                dto.tooltipDelayMs,
                dto.tooltipDurationMs);
        }
    }
}
