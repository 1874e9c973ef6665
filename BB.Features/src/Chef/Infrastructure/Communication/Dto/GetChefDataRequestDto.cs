/*
 * Request for chef data; it has no fields beyond ChefRequestDtoBase.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class GetChefDataRequestDto : ChefRequestDtoBase
    {
    }
}
