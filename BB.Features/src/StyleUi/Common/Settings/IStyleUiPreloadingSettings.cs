/*
 * A single switch that tells whether StyleUi resource preloading is on.
 */
namespace BB.Features.StyleUi.Common.Settings
{
    public interface IStyleUiPreloadingSettings
    {
        bool IsPreloadingEnabled { get; }
    }
}
