namespace BB.Features.Communication.EndRound
{
    /// <summary>
    /// States of a round that ended early or finished normally; each one tells whether a purchase
    /// happened.
    /// </summary>
    public enum DisconnectRoundState
    {
        DisconnectedAfterPurchase,
        DisconnectedInRound,
        ForfeitAfterPurchase,
        ForfeitInRound,
        EndGame,
        // Read by ProcessPendingRewardsCommand (a tournament refund after an automatic disconnect shows no popup);
        // no round event string converts to it.
        DisconnectAuto
    }
}
