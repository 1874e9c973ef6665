/*
 * Pairs a symbol width and height with an array of symbol asset entries.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class SymbolAssetsModel
    {
        public int SymbolWidth;
        public int SymbolHeight;

        public SymbolAssetModel[] Data;
    }
}
