/*
 * Cook request naming a dish id and an integer source.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefCookRequestDto : ChefRequestDtoBase
    {
        public int source;
        public int dishId;
    }
}
