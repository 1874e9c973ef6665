/*
 * Holds symbol and scatter-game assets; MachineModel validity requires Symbols with non-empty
 * Data.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class AssetsModel
    {
        public SymbolAssetsModel Symbols;
        public ScatterGameAssetsModel ScatterGame;
    }
}
