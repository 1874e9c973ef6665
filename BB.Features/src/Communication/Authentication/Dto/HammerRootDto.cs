/*
 * Hammer module payload split into init and summary parts, both inheriting HammerBaseDto for
 * progress bar size and value, bar rewards, item placements and per-mode special bar availability.
 * Init adds assets, hidden mode, the dragon and flame sizes and the regular item value. Summary
 * adds the time limit, flame count, step won, mini-game rewards and the ladder, whose levels carry
 * promo, surprise-box and magic-dust flags with their own rewards.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class HammerRootDto
    {
        public HammerInitDto init;

        public HammerSummaryDto summary;
    }

    public class HammerBaseDto
    {
        public int progressBarSize;

        public int progressBarValue;

        public PromoRewardsDto progressBarRewards;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
        
        public HammerProgresBarAvailabilityDto[] specialProgressBarAvailability;
    }

    public class HammerInitDto : HammerBaseDto
    {
        public string gfx;

        public string sfx;

        public string skinName;

        public bool isHiddenMode;

        public int dragonSize;

        public int dragonFlameSize;

        public int dragonFlameSizePromo;

        public int regularItemValue;

        public int progressBarMinFlameValue;
    }

    public class HammerSummaryDto : HammerBaseDto
    {
        public int timeLimit;

        public int flamesCount;

        public int stepWon;

        public RewardDto[] minigame_rewards;
        
        public HammerLadderLevelDto[] ladder;
    }

    [Serializable]
    public class HammerLadderLevelDto
    {
        public int level;

        public bool showSurpriseBox;

        public bool isPromo;

        public bool magicDustAvailable;

        public PromoRewardsDto rewards;

        public RewardDto[] specialBoxRewards;
    }

    [Serializable]
    public class HammerProgresBarAvailabilityDto
    {
        /// <summary>
        /// These two fields are snake_case, unlike the camelCase fields around them, so their JSON
        /// keys are mode_index and special_reward_available.
        /// </summary>
        public int mode_index;

        public bool special_reward_available;
    }
}
