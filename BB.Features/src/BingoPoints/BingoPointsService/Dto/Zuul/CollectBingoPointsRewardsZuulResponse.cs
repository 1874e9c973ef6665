/*
 * Collect response variant that adds a string error field.
 */
namespace BB.Features.BingoPoints.BingoPointsService.Dto.Zuul
{
    public class CollectBingoPointsRewardsZuulResponse : CollectBingoPointsRewardsResponse
    {
        public string error;
    }
}
