/*
 * Describes the catch-and-fire state for a city: skin, current progress, a map of levels with
 * milestones and extra rewards, a mini-game snapshot and pre-round side widgets.
 * CatchAndFireMiniGameDto carries previousMap and previousProgress alongside the outer currentMap
 * and currentProgress, so the earlier and current map arrive in one payload. All types are plain
 * public fields with no logic.
 */
using System;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CatchAndFireDto
    {
        public string skinName;

        public int currentProgress;

        public bool isRoundWidgetActive;

        public CatchAndFireMapDto currentMap;

        public CatchAndFireMiniGameDto miniGame;

        public CatchAndFirePreRoundSideWidgetDto[] widgets;

        public PreRoundWidgetType widgetType;
    }

    /// <summary>
    /// The nested types are marked [Serializable] but CatchAndFireDto itself is not, so only the
    /// nested types suit serializers that require the attribute.
    /// </summary>
    [Serializable]
    public class CatchAndFireMapDto
    {
        public CatchAndFireLevelDto[] levels;

        public CatchAndFireExtraRewardsDto[] extraRewards;
    }

    [Serializable]
    public class CatchAndFireLevelDto
    {
        public int start;

        public int end;

        public int tierId;

        public int phase;

        public CatchAndFireMilestoneDto[] milestones;
    }

    [Serializable]
    public class CatchAndFireMilestoneDto
    {
        public int position;

        public int size;

        public RewardDto[] rewards;
    }

    [Serializable]
    public class CatchAndFireMiniGameDto
    {
        public int previousProgress;

        public CatchAndFireMapDto previousMap;

        public int collectedItems;

        public int originalProgress;

        public bool isTutorialShouldBeShown;
        
        public int tutorialDisplayDuration;

        public int minCollectedItems;
    }

    [Serializable]
    public class CatchAndFirePreRoundSideWidgetDto
    {
        public int tier;

        public RewardDto[] rewards;
    }

    [Serializable]
    public class CatchAndFireExtraRewardsDto
    {
        public int tierId;

        public long expiration;

        public bool isWon;

        public RewardDto[] rewards;
    }
}
