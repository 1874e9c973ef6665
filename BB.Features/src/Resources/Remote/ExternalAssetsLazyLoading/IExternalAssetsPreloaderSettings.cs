/*
 * A read-only enable flag and a queue idle timeout in milliseconds.
 */
using Core.Settings;

namespace BB.Features.Resources.Remote.ExternalAssetsLazyLoading
{
    public interface IExternalAssetsPreloaderSettings
    {
        bool IsEnabled { get; }
        int QueueIdleTimeoutMs { get; }
    }
}
