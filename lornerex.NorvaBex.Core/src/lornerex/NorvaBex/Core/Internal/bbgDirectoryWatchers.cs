/*
 * Background task that every three seconds brings its set of bbgDirectoryWatcher objects in line
 * with the configured directories. It then scans each watched tree whose last file creation is
 * newer than its last scan and at least three seconds old. Matching file names from all trees go
 * out together as one "aGetFileInfo" progress action. The settle delay means a burst of new files
 * produces one scan once it stops. Configure may run on another thread; the swap of the directory
 * list and the sync of watchers both take locker.
 */
using lornerex.App;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.Core.Internal
{
    class bbgDirectoryWatchers : bbBackgroundTask_ths
    {
        private object locker = new object();
        /// <summary>
        /// Matched as name suffixes, ignoring case.
        /// </summary>
        private string[] NewFileNamesExtensions = new string[] { bbgFile.NewFileNameExtension01, bbgFile.NewFileNameExtension02 };
        /// <summary>
        /// Empty until Configure; with no directories Update disposes every watcher.
        /// </summary>
        private string[] Directories = new string[] { };
        public List<bbgDirectoryWatcher> Watchers = new List<bbgDirectoryWatcher>();

        public bbgDirectoryWatchers()
            : base(bbasname.Name, null)
        {
        }

        /// <summary>
        /// Only the array reference is replaced; the change takes effect at the next Update, within
        /// one polling cycle.
        /// </summary>
        public void Configure(string[] NewFilesDirectories)
        {
            lock (this.locker)
            {
                this.Directories = NewFilesDirectories;
            }
        }

        /// <summary>
        /// Exact, case-sensitive string match, so paths that differ in case or in a trailing
        /// separator get separate watchers.
        /// </summary>
        private bbgDirectoryWatcher GetNewFileWatcher(string Path)
        {
            foreach (bbgDirectoryWatcher NewFileWatcher in this.Watchers)
            {
                if (NewFileWatcher.Path == Path)
                {
                    return NewFileWatcher;
                }
            }

            return null;
        }

        /// <summary>
        /// The first pass reuses or creates one watcher per configured path, and a new watcher
        /// starts watching in its constructor; a duplicate path finds the watcher just added. The
        /// second pass disposes each watcher whose path is no longer configured, advancing the
        /// index only when one is kept.
        /// </summary>
        private void Update()
        {
            lock (this.locker)
            {
                List<bbgDirectoryWatcher> NewFileWatchers = new List<bbgDirectoryWatcher>();

                foreach (string Directory in this.Directories)
                {
                    bbgDirectoryWatcher NewFileWatcher = this.GetNewFileWatcher(Directory);

                    if (NewFileWatcher == null)
                    {
                        NewFileWatcher = new bbgDirectoryWatcher(this, Directory);

                        this.Watchers.Add(NewFileWatcher);

                        NewFileWatchers.Add(NewFileWatcher);
                    }
                    else
                    {
                        NewFileWatchers.Add(NewFileWatcher);
                    }
                }

                int I = 0;

                while (I < this.Watchers.Count)
                {
                    bbgDirectoryWatcher NewFileWatcher = this.Watchers[I];

                    if (NewFileWatchers.IndexOf(NewFileWatcher) == -1)
                    {
                        this.Watchers.Remove(NewFileWatcher);

                        NewFileWatcher.Dispose();
                    }
                    else
                    {
                        I++;
                    }
                }
            }
        }

        /// <summary>
        /// Adds every matching file in the whole tree, not only those created since the last scan;
        /// a missing directory adds nothing.
        /// </summary>
        private void FilesForParsing(string Path, List<string> FilesForParsing)
        {
            if (Directory.Exists(Path))
            {
                List<string> NewFiles = Directory
                    .EnumerateFiles(Path, "*", SearchOption.AllDirectories)
                    .Where(fname => this.EndsWith(fname))
                    .ToList();

                FilesForParsing.AddRange(NewFiles);
            }
        }

        private bool EndsWith(string FileName)
        {
            return this.NewFileNamesExtensions.Any(Extension => FileName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase));
        }

        protected override async Task Work()
        {
            this.Progress.WriteBegin(bbgTask.TaskWatchingDirectoryName, ConsoleColor.DarkMagenta);

            do
            {
                try
                {
                    List<string> FilesForParsing = new List<string>();

                    this.Update();

                    // Calling Watch on every cycle starts watching a directory that appeared later
                    // and stops one that vanished.
                    foreach (bbgDirectoryWatcher bbgDirectoryWatcher in this.Watchers)
                    {
                        bbgDirectoryWatcher.Watch();
                    }

                    foreach (bbgDirectoryWatcher bbgDirectoryWatcher in this.Watchers)
                    {
                        // Scan only if a file was created after the last scan.
                        if (bbgDirectoryWatcher.GetFilesCreated() > bbgDirectoryWatcher.GetFilesChanged())
                        {
                            DateTime FilesChanged = bbgDirectoryWatcher.GetFilesCreated();

                            // With the last creation at 10:00:00, a poll at 10:00:02 waits and one
                            // at 10:00:05 scans; each further creation moves the time forward
                            // again.
                            if (FilesChanged.AddSeconds(3) < DateTime.UtcNow)
                            {
                                try
                                {
                                    this.FilesForParsing(bbgDirectoryWatcher.Path, FilesForParsing);
                                }
                                finally
                                {
                                    // Set in finally so a failed enumeration is not repeated until
                                    // another file is created; now is later than the creation
                                    // time, so the condition above turns false.
                                    bbgDirectoryWatcher.SetFilesChanged(DateTime.UtcNow);
                                }
                            }
                        }
                    }

                    // Nothing is sent when no directory was due or none held matching files.
                    if (FilesForParsing.Any())
                    {
                        this.Progress.WriteAction("aGetFileInfo", FilesForParsing, bbasname.Name, ConsoleColor.DarkGreen);
                    }
                }
                catch (Exception e)
                {
                    this.Progress.WriteError(bbgTask.TaskWatchingDirectoryName + ": " + e.Message, bbasname.Name, ConsoleColor.Red);
                }

                await Task.Delay(3000);
            }
            while (!this.Progress.CancelRequest);

            this.Progress.WriteEnd(bbgTask.TaskWatchingDirectoryName, ConsoleColor.DarkMagenta);
        }
    }
}
