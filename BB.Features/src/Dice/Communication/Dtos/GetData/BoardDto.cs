/*
 * Describes a board by theme name, background path and its tiles.
 */
namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class BoardDto
    {
        public string themeName;
        public string backgroundPath;
        public TileDto[] tiles;
    }
}
