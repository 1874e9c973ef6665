namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell;

/// <summary>
/// The 90-ball card's call form of <see cref="ICardCell.SetDaubState"/>: the cell keeps no
/// user-daubed flag of its own, so only the daub state is set.
/// </summary>
internal static class CardCellExtensions
{
    public static void SetDaubState(this ICardCell cell, bool isDaubed, bool isUserDaubed) => cell.SetDaubState(isDaubed);
}
