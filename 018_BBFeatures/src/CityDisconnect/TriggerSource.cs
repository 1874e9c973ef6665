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
    }
}
