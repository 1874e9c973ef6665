/*
 * Reward attached to a placement, given as an array of SKU units.
 */
namespace Telrania.AdManagement.VideoAdsService.Data.Model
{
    public class RewardDto
    {
        public SkuUnitDto[] skuUnits;
    }
}
