using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
    /// <summary>
    /// The name the mod apply strategies compare a cell mod's type by (014's CommunalSymbol): a cell
    /// with no modifier.
    /// </summary>
    internal static class CellModType
    {
        public const BingoModifiers None = BingoModifiers.None;
    }
}
