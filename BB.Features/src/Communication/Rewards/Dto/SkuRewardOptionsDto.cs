/*
 * SKU reward options, holding only a style UI block.
 */
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Communication.Rewards.Dto
{
    public class SkuRewardOptionsDto
    {
        public StyleUiDto styleUi;
    }
}
