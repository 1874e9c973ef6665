namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell;

/// <summary>
/// Which text style a cell shows: normal, daubed, or with its number hidden.
/// </summary>
public enum CardCellTextStyle {
    Default,
    Daubed,
    Empty,
    // The style FlashAlertDaubController waits for before its alert plays.
    AllWin
}
