/*
 * Collection-mechanics data: skin name, a settings object with the collection rack flag, and tier
 * rewards that each pair an achievement id with a RewardDto array. String and Boolean are the
 * System names of string and bool and behave identically.
 */
using System;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CollectionMechanicsDto
    {
        public String skinName;

        public CollectionMechanicsSettingsDto settings;

        public CollectionMechanicsTierRewardsDto[] tiersRewards;
    }

    public class CollectionMechanicsSettingsDto
    {
        public Boolean isCollectionRackShowed;
    }

    public class CollectionMechanicsTierRewardsDto
    {
        public int achievementId;

        public RewardDto[] rewards;
    }
}
