using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
    /// <summary>
    /// The mod types the feature mod appliers check a CellModModel.Type against: the plain cell,
    /// which has no idle view (CommunalSymbol reads it as None, Minions as Common).
    /// </summary>
    internal static class CellModType
    {
        public const BingoModifiers None = BingoModifiers.None;
        public const BingoModifiers Common = BingoModifiers.None;
    }
}
