/*
 * Builds a restaurant model from config and user DTOs plus a completion progress that may be null.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure;

internal interface IRestaurantModelFactory
{
    RestaurantModel Create(RestaurantConfigDto restaurantConfig, UserRestaurantDto userRestaurant, int? currentCompletionProgress);
}
