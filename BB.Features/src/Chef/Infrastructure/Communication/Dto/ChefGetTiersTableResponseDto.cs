/*
 * Tiers table reply holding tiers and the completed tier id. ToModel builds a ChefTiersTableModel
 * from the completed id and one ToTierModel result per tier, in the same order.
 */
using System.Linq;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetTiersTableResponseDto
    {
        public ChefTierDto[] tiers;
        public int completedTierId;
    }

    internal static class ChefGetTiersTableResponseDtoExtensions
    {
        public static ChefTiersTableModel ToModel(this ChefGetTiersTableResponseDto dto)
        {
            return new ChefTiersTableModel(dto.completedTierId, dto.tiers.Select(t => t.ToTierModel()).ToArray());
        }
    }
}
