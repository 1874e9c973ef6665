/*
 * A step given as floor and tile numbers.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidMinigameStepDto
    {
        public int floor;
        public int tile;
    }
}
