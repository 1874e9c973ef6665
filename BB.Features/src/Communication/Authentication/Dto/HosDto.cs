/*
 * Hos module settings: skin and sound names, promo seconds, hidden mode, time limit, lives, joker
 * level-up, items to activate beside items collected, levels, max rewards and a showBcsWidget
 * switch.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class HosDto
    {
        public string skinName;

        public string sfx;

        public string dauber;

        public int promoSeconds;
        
        public bool isHiddenMode;

        public int timeLimit;

        public int livesCount;

        public int jokerLevelUp;

        public int itemsToActivate;

        public int collectedItems;

        public HosLevelDto[] levels;

        public HosMaxRewardsDto[] maxRewards;

        public bool showBcsWidget;
    }
}
