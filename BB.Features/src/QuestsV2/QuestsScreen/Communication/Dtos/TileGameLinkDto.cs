/*
 * Deep link of a tile; destination and link are passed in that order to the game link converter.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Communication.Dtos
{
    internal class TileGameLinkDto
    {
        public string link;
        public string destination;
    }
}
