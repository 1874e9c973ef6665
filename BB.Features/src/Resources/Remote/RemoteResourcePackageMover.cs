/*
 * Moves a downloaded package file from the Downloads folder of the resources directory to its
 * Packages folder, keeping the file name. A missing source is logged and skipped. An existing
 * destination file is deleted first, and the Packages folder is created if needed. Failed moves
 * are retried straight away. Only IOException is caught; any other exception reaches the caller.
 */
using System.IO;
using Core.Storage;
using XLog;
using BB.Features.Resources.Remote.Models;
using IDirectory = Core.Storage.IDirectory;

namespace BB.Features.Resources.Remote
{
    internal sealed class RemoteResourcePackageMover : IRemoteResourcePackageMover
    {
        private const int MoveRetryCount = 3;
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourcePackageMover));
        
        private readonly string _downloadsDirectoryPath;
        private readonly string _packagesDirectoryPath;

        public RemoteResourcePackageMover(IDirectory resourcesDirectory)
        {
            // Both folder paths are resolved once, from the directory given at construction.
            _downloadsDirectoryPath = resourcesDirectory.Subdirectory("Downloads").Path;
            _packagesDirectoryPath = resourcesDirectory.Subdirectory("Packages").Path;
        }

        public void Move(RemoteResourcePackage package)
        {
            var fileName = package.FileName;
            var sourcePath = Path.Combine(_downloadsDirectoryPath, fileName);
            var destinationPath = Path.Combine(_packagesDirectoryPath,fileName);
            var fileInfo = new FileInfo(sourcePath);
            
            if (fileInfo.Exists == false)
            {
                Log.WarnFormat("Unable to move '{0}' because it does not exist", sourcePath);
                return;
            }
            
            var destinationFileInfo = new FileInfo(destinationPath);
            // FileInfo.MoveTo throws when the destination already exists, so the old package is
            // removed first.
            if (destinationFileInfo.Exists)
            {
                destinationFileInfo.Delete();
                Log.InfoFormat("Deleted existing '{0}' package", package.ContentPath);
            }
                
            destinationFileInfo.Directory.Create();
                
            // The loop condition makes each attempt and the body counts down. Tracing from 3:
            // after failed attempts retryCount goes 3, 2, 1, 0, and the fourth failure returns.
            // That is at most four attempts with no delay, and giving up is only logged.
            for (var retryCount = MoveRetryCount; !TryMovePackage(fileInfo, destinationPath, package.ContentPath); --retryCount)
            {
                if (retryCount <= 0)
                    return;
            }
        }

        private static bool TryMovePackage(FileInfo sourceFile, string destinationPath, string contentPath)
        {
            try
            {
                sourceFile.MoveTo(destinationPath);
                Log.InfoFormat("Successfully moved '{0}' to destination", contentPath);
                return true;
            }
            catch (IOException moveException)
            {
                Log.Error("Unable to move the package '" + contentPath + "'", moveException);
                return false;
            }
        }
    }
}
