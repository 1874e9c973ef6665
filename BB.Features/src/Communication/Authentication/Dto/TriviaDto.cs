/*
 * Trivia round data: art, sound, dauber, hidden flag, progress, tier rewards, per-tier counts and
 * time limits, increments, questions and current tier.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class TriviaDto
    {
        public string gfx;
        public string sfx;
        public string dauber;
        public bool isHiddenMode;
        public int currentProgress;
        /// <summary>
        /// Dictionary keys are integers parsed from JSON property names; a non-numeric key fails
        /// deserialization.
        /// </summary>
        public Dictionary<int, TriviaTierRewardsDto> rewardsForAllTiers;
        public int[] questionsCountByTier;
        public int[] timeLimitsByTier;
        public int[] rewardIncrementAllTiers;
        public TriviaQuestionDto[] questions;
        public int bigRewardIncrementValue;
        public int currentTier;
    }
}
