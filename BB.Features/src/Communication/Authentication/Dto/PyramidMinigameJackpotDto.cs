/*
 * Jackpot increments of the pyramid.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidMinigameJackpotDto
    {
        public PyramidMinigameJackpotIncrementItemDto[] increments;
    }
}
