/*
 * Derives a cook state type from a user dish DTO.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefCookStateTypeConverter
{
    CookStateType Convert(UserDishDto userDish);
}
