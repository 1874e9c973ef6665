/*
 * Wraps the chef tips as an array of ChefExternalTipDto, which stays null unless the payload sets
 * it, since it has no initializer.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class ChefDto
    {
        public ChefExternalTipDto[] tips;
    }
}
