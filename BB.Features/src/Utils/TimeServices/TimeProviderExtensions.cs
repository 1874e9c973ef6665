/*
 * Gives the milliseconds from a moment to the provider's now, negative for future moments and
 * truncated to int.
 */
namespace BB.Features.Utils.TimeServices
{
    public static class TimeProviderExtensions
    {
        public static int GetDifferenceWithNowMs(this ITimeProvider timeProvider, System.DateTime dateTime)
            => (int) (timeProvider.Now - dateTime).TotalMilliseconds;
    }
}
