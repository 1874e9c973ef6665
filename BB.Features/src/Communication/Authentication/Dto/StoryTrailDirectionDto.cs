/*
 * Multiple and final flags with left, right and default road ids.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailDirectionDto
    {
        public bool isMultiple;
        public bool isFinal;
        public int leftRoadId;
        public int rightRoadId;
        public int defaultRoadId;
    }
}
