/*
 * Mode, item count and value of one increment.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidMinigameJackpotIncrementItemDto
    {
        public int mode;
        public int items;
        public int value;
    }
}
