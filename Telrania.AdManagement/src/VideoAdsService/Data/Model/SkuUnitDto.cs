/*
 * One reward unit; multiplier is nullable so it can hold no value, unlike skuId.
 */
namespace Telrania.AdManagement.VideoAdsService.Data.Model
{
    public class SkuUnitDto
    {
        public object data;

        public float? multiplier;

        public int skuId;
    }
}
