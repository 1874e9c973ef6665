/*
 * Watches one directory tree for newly created files and records, under a lock, the UTC time of
 * the last creation. The owner compares that time with FilesChanged, which it sets after each
 * scan, to decide whether a scan is due. Watch can be called again and again: it builds the
 * FileSystemWatcher once the directory exists and drops it while the directory is missing.
 */
using System;
using System.IO;

namespace lornerex.NorvaBex.Core.Internal
{
    class bbgDirectoryWatcher : IDisposable
    {
        private FileSystemWatcher watcher = null;

        private readonly bbgDirectoryWatchers owner = null;

        public readonly string Path;

        /// <summary>
        /// The Created event runs on a thread-pool thread while the owner reads and writes these
        /// times from its polling loop, so every access to both fields goes through this lock.
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// Time the owner last scanned this path; DateTime.MinValue until the first
        /// SetFilesChanged.
        /// </summary>
        private DateTime FilesChanged;
        /// <summary>
        /// Set when watching starts and on every created file.
        /// </summary>
        private DateTime FilesCreated;

        public DateTime GetFilesChanged()
        {
            lock (this.locker)
            {
                return this.FilesChanged;
            }
        }

        public void SetFilesChanged(DateTime FilesChanged)
        {
            lock (this.locker)
            {
                this.FilesChanged = FilesChanged;
            }
        }

        public DateTime GetFilesCreated()
        {
            lock (this.locker)
            {
                return this.FilesCreated;
            }
        }

        private void SetFilesCreated(DateTime FilesCreated)
        {
            lock (this.locker)
            {
                this.FilesCreated = FilesCreated;
            }
        }

        public bbgDirectoryWatcher(bbgDirectoryWatchers Owner, string Path)
        {
            this.Path = Path;

            this.owner = Owner;

            this.Watch();
        }

        public void Watch()
        {
            if (Directory.Exists(this.Path))
            {
                if (this.watcher == null)
                {
                    // FileName filter with subdirectories raises Created for files anywhere below
                    // Path; only Created is handled.
                    this.watcher = new FileSystemWatcher(this.Path)
                    {
                        NotifyFilter = NotifyFilters.FileName,
                        IncludeSubdirectories = true,
                        EnableRaisingEvents = true,
                    };

                    this.watcher.Created += this.OnCreated;

                    // Marking a creation at start makes the owner scan the files already present
                    // once.
                    this.SetFilesCreated(DateTime.UtcNow);

                    this.owner.Progress.WriteMessage("aDirectoryWatcher: NewFilesWatcher is handled " + this.Path, ConsoleColor.White);
                }
            }
            else
            {
                // Dropping the watcher means a fresh one is built when the directory reappears;
                // this message is written on every call while it is missing.
                this.StopWatching();

                this.owner.Progress.WriteMessage("aDirectoryWatcher: New directory does not exist " + this.Path, ConsoleColor.White);
            }
        }

        private void StopWatching()
        {
            if (this.watcher != null)
            {
                this.watcher.Created -= this.OnCreated;

                watcher.Dispose();

                this.watcher = null;
            }
        }

        private void OnCreated(object sender, FileSystemEventArgs e)
        {
            this.SetFilesCreated(DateTime.UtcNow);
        }

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// The watcher is released only on the Dispose path, not from the finalizer; the flag makes
        /// repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool allow_allocate)
        {
            if (this.disposed == false)
            {
                if (allow_allocate)
                {
                    this.StopWatching();
                }

                this.disposed = true;
            }
        }

        ~bbgDirectoryWatcher()
        {
            this.Dispose(false);
        }
    }
}
