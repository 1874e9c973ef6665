/*
 * Removes empty subdirectories under the resource downloads directory, leaving files and the
 * downloads directory itself in place. Execute does nothing when the directory is missing;
 * otherwise a recursion walks the tree depth first.
 */
using System;
using System.IO;
using System.Linq;
using Core.Storage;
using XLog;

namespace BB.Features.Resources.Remote.Commands
{
    internal sealed class CleanDownloadsDirectoryCommand : ICleanDownloadsDirectoryCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CleanDownloadsDirectoryCommand));
        private readonly IDirectory _resourceDownloadsDirectory;

        public CleanDownloadsDirectoryCommand(IDirectory resourceDownloadsDirectory)
        {
            _resourceDownloadsDirectory = resourceDownloadsDirectory;
        }

        public void Execute()
        {
            var directory = new DirectoryInfo(_resourceDownloadsDirectory.Path);
            if (!directory.Exists)
            {
                return;
            }
            
            DeleteEmptyDirectoriesRecursive(directory);
        }

        private static void DeleteEmptyDirectoriesRecursive(DirectoryInfo directory)
        {
            var subDirectories = directory.EnumerateDirectories("*", SearchOption.TopDirectoryOnly);
            foreach (var subDirectory in subDirectories)
            {
                // Children are cleaned before the emptiness check, so a chain of folders holding
                // only empty folders collapses from the bottom up: with a/b/ empty, b is deleted
                // and then a.
                DeleteEmptyDirectoriesRecursive(subDirectory);

                if (!subDirectory.EnumerateFileSystemInfos("*", SearchOption.TopDirectoryOnly).Any())
                {
                    try
                    {
                        subDirectory.Delete();
                    }
                    catch (Exception e)
                    {
                        // A failed delete is logged and skipped. That folder stays, so its parent
                        // is not empty and stays too.
                        Log.WarnFormat("Unable to delete directory {0}: {1}", subDirectory.FullName, e);
                    }
                }
            }
        }
    }
}
