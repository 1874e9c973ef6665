/*
 * Holds the three style UI banners for a special dish's reward, one each for the header, the main
 * view and the kitchen view, stored exactly as passed to the constructor.
 */
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.Chef.Domain.Models
{
    internal class SpecialDishRewardBannersModel
    {
        public readonly StyleUiModel HeaderRewardBanner;
        public readonly StyleUiModel MainRewardBanner;
        public readonly StyleUiModel KitchenRewardBanner;

        public SpecialDishRewardBannersModel(StyleUiModel headerRewardBanner, StyleUiModel mainRewardBanner, StyleUiModel kitchenRewardBanner)
        {
            HeaderRewardBanner = headerRewardBanner;
            MainRewardBanner = mainRewardBanner;
            KitchenRewardBanner = kitchenRewardBanner;
        }
    }
}
