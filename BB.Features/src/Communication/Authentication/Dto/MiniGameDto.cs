/*
 * Wraps the array of available mini-games.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameDto
    {
        public AvailableMinigameDto[] available_games;
    }
}
