/*
 * Declares the read-only switch that tells whether new round processing is enabled.
 */
namespace BB.Features.CityDisconnect
{
    public interface IRoundProcessingSettings
    {
        bool NewRoundProcessingEnabled { get; }
    }
}
