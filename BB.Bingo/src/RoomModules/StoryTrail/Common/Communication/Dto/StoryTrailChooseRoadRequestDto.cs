/*
 * Authenticated request to choose a road, sending the city id and the chosen road number.
 */
using Telrania.BB.ObfuscatorGenerator;
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto
{
    [Obfuscate]
    internal class StoryTrailChooseRoadRequestDto : AuthenticatedRequestBase
    {
        public int cityId;
        public int roadNumber;
    }
}
