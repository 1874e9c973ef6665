/*
 * Authenticated request for quest data, identified by city id and quest cycle.
 */
using Telrania.BB.ObfuscatorGenerator;
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto
{
    [Obfuscate]
    internal class StoryTrailQuestRequestDto : AuthenticatedRequestBase
    {
        public int cityId;
        public int cycle;
    }
}
