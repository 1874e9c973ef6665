/*
 * A shared symbol width and height plus the asset entries for each symbol.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class SymbolAssetsDto
    {
        public int symbolWidth;
        public int symbolHeight;
        public SymbolAssetDto[] data;
    }
}
