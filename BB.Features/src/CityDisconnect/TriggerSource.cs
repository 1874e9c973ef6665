namespace BB.Features.CityDisconnect
{
    /// <summary>
    /// CheckUpdate is 0, and so is the default trigger.
    /// </summary>
    public enum TriggerSource
    {
        CheckUpdate = 0,
        Claim = 1,
        Disconnect = 2,
        /// <summary>The older name CityDisconnectCommand reads for the round it processes after a disconnect.</summary>
        Command = Disconnect,
        /// <summary>The disconnect answered without refunds (CityDisconnectCommand); no report or popup of its own.</summary>
        ServerIsEmptyAndHasPendingError = 3,
    }
}
