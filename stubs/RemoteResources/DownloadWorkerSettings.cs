// Replaces the RemoteResources library's download worker settings (stand-in written from the game's callers).
using System;

namespace RemoteResources
{
    /// <summary>
    /// How the worker fetches: the request timeout, an optional timeout for each read, whether
    /// an interrupted file is continued from its offset (chunked) or fetched again, whether a
    /// cancel also breaks a read in progress, and how the received size is checked.
    /// </summary>
    public class DownloadWorkerSettings
    {
        public DownloadWorkerSettings(TimeSpan httpTimeout,
                                      bool setReadTimeout,
                                      TimeSpan readTimeout,
                                      bool chunkedDownload,
                                      bool forceCancelReadOnTokenCancel,
                                      ResourceSizeCheckPolicy sizeCheckPolicy)
        {
            HttpTimeout = httpTimeout;
            SetReadTimeout = setReadTimeout;
            ReadTimeout = readTimeout;
            ChunkedDownload = chunkedDownload;
            ForceCancelReadOnTokenCancel = forceCancelReadOnTokenCancel;
            SizeCheckPolicy = sizeCheckPolicy;
        }

        public TimeSpan HttpTimeout { get; }

        public bool SetReadTimeout { get; }

        public TimeSpan ReadTimeout { get; }

        public bool ChunkedDownload { get; }

        public bool ForceCancelReadOnTokenCancel { get; }

        public ResourceSizeCheckPolicy SizeCheckPolicy { get; }
    }

    /// <summary>
    /// Ignore takes whatever arrives; Strict fails a file whose received size differs from the
    /// size announced by the source or already known for the resource.
    /// </summary>
    public enum ResourceSizeCheckPolicy
    {
        Ignore,
        Strict,
    }
}
