namespace BB.Features.Resources.Loader
{
    /// <summary>
    /// Retry policy for preloading: one attempt, ask the player to retry, ask with no way to skip,
    /// or retry until it succeeds.
    /// </summary>
    public enum PreloadMode
    {
        TryOnce,
        AskForRetry,
        AskForRetryMandatory,
        TryUntilSuccess,
        // The legacy map panel (BB.App Map/) preloads with it.
        Activity
    }
}
