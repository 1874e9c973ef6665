/*
 * Works with DTOs, filters fetching by a BonusType array, and, unlike IBonusService, takes no
 * cancellation token.
 */
using BB.Features.Bonuses.Dto;
using System.Threading.Tasks;

namespace BB.Features.Bonuses.Communication
{
    public interface IBonusServiceApi
    {
        Task<BonusDto[]> GetBonusesAsync(BonusType[] filteredTypes);
        Task<CollectBonusResponse> CollectBonusAsync(string bonusId);
    }
}
