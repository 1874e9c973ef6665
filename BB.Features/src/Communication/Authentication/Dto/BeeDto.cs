/*
 * Bee progress state with current and previous values side by side: lives, milestone value and
 * map, each in a current and old form. It also carries big-win, boost and tutorial flags, progress
 * points, a purchase feature and a rewards tooltip switch. A map holds ranged milestones and
 * additional single-value milestones, and both kinds carry rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BeeDto
    {
        public string skinName;
        public int livesCount;
        public int previousLivesCount;
        public int currentMilestoneValue;
        public int previousMilestoneValue;
        public BeeProgressMapDto currentMap;
        public BeeProgressMapDto oldMap;
        public bool isBigWinReached;
        public bool isBoostActive;
        public BeeProgressPointsDto progressPoints;
        public bool isTutorialShouldBeShowed;
        public int tutorialDisplayDurationMs;
        public FeatureDto purchaseFeature;
        public bool isRewardsTooltipActive;
    }

    public class BeeProgressMapDto
    {
        public BeeMapMilestoneDto[] milestones;
        public BeeMapAdditionalMilestoneDto[] additionalMilestones;
    }

    /// <summary>
    /// A milestone spans startValue to endValue and also keeps a newStartValue beside the original
    /// startValue.
    /// </summary>
    public class BeeMapMilestoneDto
    {
        public int id;
        public int startValue;
        public int newStartValue;
        public int endValue;
        public RewardDto[] rewards;
    }

    /// <summary>
    /// Additional milestones sit at one value each rather than on a range, and they are tagged with
    /// an int type.
    /// </summary>
    public class BeeMapAdditionalMilestoneDto
    {
        public int value;
        public RewardDto[] rewards;
        public int type;
    }

    public class BeeProgressPointsDto
    {
        public int progress;
        public int additionalProgress;
    }
}
