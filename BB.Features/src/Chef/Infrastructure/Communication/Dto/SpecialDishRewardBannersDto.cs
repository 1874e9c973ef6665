/*
 * Three style UI banners for special dish rewards: header, main and kitchen.
 */
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class SpecialDishRewardBannersDto
    {
        public StyleUiDto headerRewardBanner;
        public StyleUiDto mainRewardBanner;
        public StyleUiDto kitchenRewardBanner;
    }
}
