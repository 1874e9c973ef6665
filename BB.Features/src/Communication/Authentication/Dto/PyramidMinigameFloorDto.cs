/*
 * A numbered floor with its tiles.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidMinigameFloorDto
    {
        public int number;
        public PyramidMinigameTileDto[] tiles;
    }
}
