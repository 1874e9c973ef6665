/*
 * Converts the purchase model's indication DTO into an IndicationConfigModel; a null DTO yields
 * the shared Empty instance instead of throwing. Note that indication_feature_enabled maps to
 * RoundFreezeMonitoringFeatureEnabled.
 */
using BB.Features.Communication.Purchase.Model;
using BB.Features.IndicationConfig.Models;

namespace BB.Features.IndicationConfig.Converters
{
    public static class IndicationConfigConverter
    {
        public static IndicationConfigModel ToModel(this IndicationConfigDto dto) =>
            dto == null
                ? IndicationConfigModel.Empty
                : new IndicationConfigModel(
                    dto.keepalive_reset_any_command,
                    dto.indication_feature_enabled,
                    dto.disable_powerup,
                    dto.keepalive_retry_count);
    }
}
