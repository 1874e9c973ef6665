/*
 * Settings block that the card and bundle purchase responses carry as indication_config.
 */
namespace BB.Features.Communication.Purchase.Model
{
    public class IndicationConfigDto
    {
        public bool keepalive_reset_any_command;
        public bool indication_feature_enabled;
        public bool disable_powerup;
        public int keepalive_retry_count;
    }
}
