/*
 * Groups ready indicator, zero cooldown and auto-release settings.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PowerUpsDto
    {
        public ReadyIndicatorDto readyIndicator;
        public ZeroCooldownDto zeroCooldown;
        public AutoReleaseDto autoRelease;
    }
}
