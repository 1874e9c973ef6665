/*
 * Defines the compression modes for event stream content and the settings contract: URL, timeout,
 * compression, and enabled, sampling and configured flags, all filled from dynamic config through
 * Initialize.
 */
using DynamicConfig;

namespace BB.App.EventStreaming
{
    public enum ContentCompressionMode
    {
        None,
        Gzip,
        Deflate
    }

    public interface IEventStreamSettings
    {
        string Url { get; }
        int Timeout { get; }
        ContentCompressionMode CompressionMode { get; }
        bool IsEnabled { get; }
        bool IsSamplingEnabled { get; }
        bool IsConfigured { get; }

        void Initialize(IDynamicConfig dynamicConfig);
    }
}
