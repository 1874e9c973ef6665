/*
 * Carries the points amount that is passed to UpdateRewardItems on the current info.
 */
namespace BB.Features.BingoPoints.BingoPointsService.Dto
{
    public class UpdateBingoPointsAmountDto
    {
        public int friendPointsAmount;
    }
}
