/*
 * Request body listing the milestone ids whose rewards are collected.
 */
namespace BB.Features.BingoPoints.BingoPointsService.Dto
{
    class CollectBingoPointsRewardsRequest
    {
        public int[] milestoneIds;
    }
}
