/*
 * Multiple cook request with the same source and dish id fields as the single cook request.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefMultipleCookRequestDto : ChefRequestDtoBase
    {
        public int source;
        public int dishId;
    }
}
