// Replaces the RemoteResources library's download result (stand-in written from the game's callers).
using System;

namespace RemoteResources
{
    public class DownloadResult
    {
        public bool IsSuccess { get; set; }

        public bool IsCanceled { get; set; }

        public Exception Error { get; set; }
    }
}
