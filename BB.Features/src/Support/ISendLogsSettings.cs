namespace BB.Features.Support
{
    public interface ISendLogsSettings
    {
        /// <summary>
        /// Defines how long to wait for LogId when uploading logs (in milliseconds)
        /// </summary>
        int SendLogTimeoutMs { get; }
    }
}
