namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States
{
    /// <summary>
    /// Named places of round summary states in the summary's order (a state's Order). Swap, the
    /// catch-and-fire collected items' place, is the only one a state names; nothing fixes its
    /// number, so it is the first.
    /// </summary>
    public enum RoundSummaryStatesOrder
    {
        Swap
    }
}
