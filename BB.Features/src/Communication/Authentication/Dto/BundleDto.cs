/*
 * Bundle entry: id, card count, price, texts, a chest, a guaranteed shadow card count and its big
 * win settings.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BundleDto
    {
        public int bundleId;
        public int cardAmount;
        public int price;
        public string description;
        public string featureDecoration;
        public ChestDto chest;
        public int guaranteedShadowCardsAmount;
        public BigWinBundleDto bigWin;
    }
}
