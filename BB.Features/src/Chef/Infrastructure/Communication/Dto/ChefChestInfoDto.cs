/*
 * Chef chest fill level as received: chef id, current and max. ToModel copies these three fields,
 * in that order, into a ChefChestInfoModel.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefChestInfoDto
    {
        public int chef_id;
        public int current;
        public int max;
    }

    internal static class ChefChestInfoDtoExtensions
    {
        public static ChefChestInfoModel ToModel(this ChefChestInfoDto dto)
        {
            return new ChefChestInfoModel(dto.chef_id, dto.current, dto.max);
        }
    }
}
