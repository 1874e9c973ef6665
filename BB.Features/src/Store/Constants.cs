namespace BB.Features.Store
{
    /// <summary>
    /// Time units the store's countdowns tick in.
    /// </summary>
    internal static class Constants
    {
        public const float MillisecondsInSecond = 1000f;
    }
}
