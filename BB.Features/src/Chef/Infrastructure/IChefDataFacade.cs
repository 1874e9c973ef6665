/*
 * Accepts restaurant data from any response type derived from ChefResponseDtoBase.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefDataFacade
{
    void SetRestaurantData(ChefResponseDtoBase response);
}
