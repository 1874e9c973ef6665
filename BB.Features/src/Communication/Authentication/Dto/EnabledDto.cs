/*
 * A single on/off flag, reused by CityModuleDto.boosts and by GameDto.payment_flow and passport.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class EnabledDto
    {
        public bool enabled;
    }
}
