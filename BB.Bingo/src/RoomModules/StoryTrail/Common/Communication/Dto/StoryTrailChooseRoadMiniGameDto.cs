/*
 * Payload for the next mini-game, carried in a road-choice response. It holds the player's
 * position, the world, grand rewards, level counters, quest, nested mini-game data and a tutorial
 * bubble duration.
 */
using Telrania.BB.ObfuscatorGenerator;

using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto
{
    [Obfuscate]
    internal class StoryTrailChooseRoadMiniGameDto
    {
        public StoryTrailCurrentPositionDto currentPosition;
        public StoryTrailWorldDto world;
        public RewardDto[] grandRewards;
        public int currentLevel;
        public int totalLevels;
        public StoryTrailQuestDto quest;
        public StoryTrailMiniGameDto miniGame;
        public int tutorialBubbleDurationMs;
    }
}
