namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell
{
    /// <summary>
    /// Error codes the card cells report on their own, beside the numbered room errors.
    /// </summary>
    internal static class CustomErrorCode
    {
        public const int BingoNotAppliedDeactivateValidDaub = 30038;
    }
}
