/*
 * Raw bingo points calls: fetch the points info response, and collect rewards by passing an array
 * of reward ids.
 */
using System.Threading.Tasks;
using BB.Features.BingoPoints.BingoPointsService.Dto;

namespace BB.Features.BingoPoints.BingoPointsService
{
    public interface IBingoPointsApi
    {
        Task<GetBingoPointsInfoResponse> GetBingoPointsInfoAsync();
        Task<CollectBingoPointsRewardsResponse> CollectBingoPointsRewardsAsync(int[] rewardIds);
    }

}
