/*
 * Story trail payload: skin, mini-game, position, world of roads and crossroads, grand rewards,
 * level counts, quest and summary. Position road ids refer to road entries in the world.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailDto
    {
        public string skinName;
        public StoryTrailMiniGameDto miniGame;
        public StoryTrailCurrentPositionDto currentPosition;
        public StoryTrailWorldDto world;
        public RewardDto[] grandRewards;
        public int currentLevel;
        public int totalLevels;
        public StoryTrailQuestDto quest;
        public StoryTrailSummaryDto summary;
    }
}
