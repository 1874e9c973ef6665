/*
 * Current road id and position on it.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailCurrentPositionDto
    {
        public int roadId;
        public int position;
    }
}
