/*
 * Quest data returned by the server: its cycle, the number of items required, and its rewards.
 */
using Telrania.BB.ObfuscatorGenerator;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto
{
    [Obfuscate]
    internal class StoryTrailQuestResponseDto
    {
        public int cycle;
        public int requiredItemsCount;
        public RewardDto[] rewards;
    }
}
