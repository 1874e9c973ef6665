// Replaces the RemoteResources library's resource base class (stand-in written from the game's callers).
using System;

namespace RemoteResources
{
    /// <summary>
    /// A downloadable file of a bundle; it is downloaded once all of its known size is on disk.
    /// </summary>
    public abstract class RemoteResource<TBundleId> : IDownloadable<TBundleId>
    {
        public TBundleId BundleId { get; set; }

        public abstract string FileName { get; }

        public abstract string Url { get; }

        private int _size;

        /// <summary>
        /// Raised when Size takes a new value (e.g. once a download learns it).
        /// </summary>
        public event Action<RemoteResource<TBundleId>> SizeChanged;

        public int Size
        {
            get => _size;
            set
            {
                if (_size == value) {
                    return;
                }

                _size = value;
                SizeChanged?.Invoke(this);
            }
        }

        public int Offset { get; set; }

        public bool IsDownloaded => Size > 0 && Offset >= Size;
    }
}
