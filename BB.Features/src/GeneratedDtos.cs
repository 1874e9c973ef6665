/*
 * Data shapes in the authentication DTO namespace, holding only public fields and no logic. They
 * cover bingo progressive progress with milestones and per-mode costs, craft state,
 * first-time-user feature switches, the gradual clans unlock level, and passport stamps.
 */
using System.Collections.Generic;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Craft.Common.Communication.Dto;

namespace BB.Features
{
    namespace Communication.Authentication.Dto
    {
        /// <summary>
        /// Groups one progressive's skin name, current and previous milestone arrays, progress
        /// counters, per-mode costs, and two flags.
        /// </summary>
        public class BingoProgressiveDto
        {
            public string skinName;
            public MilestoneDto[] milestones;
            public MilestoneDto[] prevMilestones;
            public ProgressDto progress;
            public BingoCostDto[] bingoCosts;
            public bool showBcsWidget;
            public bool isMilestonesUpdated;
        }
        
        /// <summary>
        /// Pairs a mode id with its cost.
        /// </summary>
        public class BingoCostDto
        {
            public int modeId;
            public int cost;
        }
        
        public class ProgressDto
        {
            public int totalFromRound;
            public int realTotalFromRound;
            public int beforeValue;
            public int bingoCount;
            public int value;
            public int max;
        }
        
        /// <summary>
        /// Milestone covering the range from startProgress to endProgress, with promo rewards plus
        /// an array of additional RewardDto.
        /// </summary>
        public class MilestoneDto
        {
            public int startProgress;
            public int endProgress;
            public int type;
            public MilestoneWinType winType;
            public PromoRewardsDto rewards;
            public RewardDto[] additionalRewards;
        }
        
        public class ClansGradualUnlockDto
        {
            public int unlockAtLevel;
        }
        
        public class CraftDto
        {
            public CraftGameDataDto gameData;
            public CraftInventoryDto inventory; 
            public CraftRoundDataDto roundResult; 
            /// <summary>
            /// Two-level dictionary keyed by integers, ending in ItemsOnCardsDto.
            /// </summary>
            public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
        }
        
        
        public class FtueFeatureSettingsDto
        {
            public bool enabled;
        }
        
        /// <summary>
        /// Separate enabled switches for slots and the daily tournament.
        /// </summary>
        public class FtueFeaturesSettingsDto
        {
            public FtueFeatureSettingsDto slots;
            public FtueFeatureSettingsDto dailyTournament;
        }
        
        public class GradualUnlockDto
        {
            public ClansGradualUnlockDto clans;
        }
        
        public class PassportDto
        {
            public bool enabled;
            public StampDto[] stamps;
        }
        
        /// <summary>
        /// Passport stamp for one city id, with its receiving_date stored as a long.
        /// </summary>
        public class StampDto
        {
            public int city_id;
            public long receiving_date;
        }
    }
}
