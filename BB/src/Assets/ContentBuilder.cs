/*
 * Picks the content manager for a storage location. The first file named package.zip or
 * package.bip becomes a zip-backed or binary-package-backed manager, and without either the
 * storage is read directly. Each result is wrapped in a parentless HierarchicContentManager whose
 * Tag names its source, with archive tags in square brackets.
 */
using System;
using System.IO;
using ContentSystem;
using Monosyne;
using Monosyne.Content;
using Monosyne.Resource.Package;
using Monosyne.Storage;
using Monosyne.Utils;
using XLog;

namespace BB.Assets
{
    public class ContentBuilder : IContentBuilder
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("ContentBuilder");
        private readonly Game _game;

        public ContentBuilder(Game game)
        {
            _game = game;
        }

        public IHierarchicContentManager Build(IFileStorage storage, string rootPath)
        {
            IHierarchicContentManager contentManager = null;
            // The loop stops at the first matching package, so a second package in the same
            // storage is never opened; other files are only logged.
            foreach (var entry in storage.GetEntries())
            {
                if (entry.Type != StorageEntry.EntryType.File)
                    continue;

                var archivePath = entry.Path.GetSubPath(rootPath);

                if (entry.Path.EndsWith("package.zip"))
                {
                    contentManager = BuildZip(storage, rootPath, archivePath);
                    break;
                }

                if (entry.Path.EndsWith("package.bip"))
                {
                    contentManager = BuildBinary(storage, rootPath, archivePath);
                    break;
                }

                Log.Debug($"Skipping {entry.Path} because it is neither zip nor bip package");
            }

            if (contentManager != null)
                return contentManager;

            var child = new HierarchicContentManager(null, new ContentManager(_game, storage));
            // The tag is the root directory with its first rootPath.Length characters cut off,
            // e.g. "/data/ui" with rootPath "/data" gives "/ui".
            child.Tag = storage.RootDirectory.Substring(rootPath.Length);
            return child;
        }

        public IHierarchicContentManager BuildZip(IFileStorage storage, string rootPath, string zipPath)
        {
            // Only the file name of zipPath is passed, so the archive is opened relative to the
            // storage itself.
            var storageZip = storage.CreateZipArchive(Path.GetFileName(zipPath));
            var zipStorage = new ZipStorage(storageZip);
            var contentManager = new ContentManager(_game, zipStorage);
            contentManager.Tag = zipPath.NormalizeSlashes();
            var child = new HierarchicContentManager(null, contentManager);
            child.Tag = $"[{zipPath.NormalizeSlashes()}]";
            return child;
        }

        public IHierarchicContentManager BuildBinary(IFileStorage storage, string rootPath, string bipPath)
        {
            PackageSource packageSource = storage.CreateBinaryPackage(Path.GetFileName(bipPath));
            // A missing package source throws InvalidOperationException naming the path instead of
            // producing a manager with no content.
            if (packageSource == null)
                throw new InvalidOperationException($"Package {bipPath} couldn't be loaded");
            var contentManager = new PackageContentManager(_game, packageSource);
            contentManager.Tag = bipPath.NormalizeSlashes();
            var child = new HierarchicContentManager(null, contentManager);
            child.Tag = $"[{bipPath.NormalizeSlashes()}]";
            return child;
        }
    }
}
