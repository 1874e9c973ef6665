/*
 * Server reply to a road choice. It carries road progress, remaining progress, an over-complete
 * flag, the next mini-game payload and a summary.
 */
using Telrania.BB.ObfuscatorGenerator;
using BB.Features.Communication.Authentication.Dto;
namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto
{
    [Obfuscate]
    internal class StoryTrailChooseRoadResponseDto
    {
        public int roadProgress;
        public int leftProgress;
        public bool isOvercomplete;
        public StoryTrailChooseRoadMiniGameDto newMiniGame;
        public StoryTrailSummaryDto summary;
    }
}
