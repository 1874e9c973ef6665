/*
 * Pyramid mini-game: floors, steps taken, jackpot increments and a time limit.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidMinigameDto
    {
        public PyramidMinigameFloorDto[] floors;
        public PyramidMinigameStepDto[] steps;
        public PyramidMinigameJackpotDto jackpot;
        public int timeLimit;
    }
}
