/*
 * Settable availability flag, with a change event, for the top timer decoration.
 */
namespace BB.Features.TopPanel
{
    public interface ITopTimerDecorationAvailabilityProvider
    {
        event System.Action AvailabilityChanged;

        bool IsAvailable { get; set; }
    }
}
