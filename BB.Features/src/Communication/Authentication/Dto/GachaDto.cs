/*
 * Gacha module settings and rewards. spinsRewards is an array of RewardDto arrays, so each entry
 * holds its own reward list, beside flat prize lists and a PromoRewardsDto for big rewards.
 * currentBigRewards and oldBigRewards let both sets arrive together.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class GachaDto
    {
        public string gfx;

        public string sfx;

        public string progress_bar_gfx;

        public string dauber;

        public bool isHiddenMode;

        public bool showProgressBar;

        public int timeLimit;

        public int promoSeconds;

        public int progressBarValue;

        public int progressBarSize;

        public int maxSpinsCount;

        public RewardDto[][] spinsRewards;

        public RewardDto[] prizes;

        public RewardDto[] currentBigRewards;

        public RewardDto[] oldBigRewards;

        public PromoRewardsDto bigRewards;
    }
}
