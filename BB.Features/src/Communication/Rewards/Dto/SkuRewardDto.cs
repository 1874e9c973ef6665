/*
 * SKU reward entry with its own nested options.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class SkuRewardDto
    {
        public int skuId;
        public long amount;
        public int eventId;
        public int? itemId;
        public SkuRewardOptionsDto options;
    }
}
