/*
 * A tool type with its amount.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailToolDto
    {
        public int toolType;
        public int amount;
    }
}
