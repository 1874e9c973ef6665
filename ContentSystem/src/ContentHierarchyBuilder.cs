/*
 * Walks a file storage tree recursively and builds a ContentNode hierarchy from it. Each directory
 * for which the IContentBuilder returns a content manager becomes a node keyed by its
 * slash-normalized path relative to the storage root, and a directory without one folds its
 * subdirectories into the nearest ancestor node.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Monosyne.Content;
using Monosyne.Storage;

// ReSharper disable PossibleNullReferenceException

namespace ContentSystem
{
    public class ContentHierarchyBuilder
    {
        private readonly IContentBuilder _contentBuilder;


        public ContentHierarchyBuilder(IContentBuilder contentBuilder)
        {
            _contentBuilder = contentBuilder;
        }


        public ContentNode Build(IFileStorage storage)
        {
            return BuildContentNode(null, storage, storage.RootDirectory);
        }


        private ContentNode BuildContentNode(ContentNode parentContentNode, IFileStorage storage, string rootPath)
        {
            IHierarchicContentManager contentManager = _contentBuilder.Build(storage, rootPath);
            // Without a manager, subdirectories attach to the parent node; at the top, a
            // placeholder node with an empty key and a parentless ContentManagerNode tagged with
            // the root directory takes its place.
            ContentNode contentNode = contentManager != null ? new ContentNode(PathUtils.NormalizeSlashes(PathUtils.GetSubPath(storage.RootDirectory, rootPath)), contentManager) { Parent = parentContentNode } :
                                                               parentContentNode ?? new ContentNode(string.Empty, new ContentManagerNode(null) { Tag = storage.RootDirectory });
            BuildChildren(storage, rootPath, contentNode);

            return contentNode;
        }


        private void BuildChildren(IFileStorage storage, string rootPath, ContentNode parentContentNode)
        {
            foreach (StorageEntry storageEntry in storage.GetEntries())
            {
                if (storageEntry.Type == StorageEntry.EntryType.Directory)
                {
                    string dirName = PathUtils.GetSubPath(storageEntry.Path, storage.RootDirectory);
                    IFileStorage childStorage = storage.CreateSubStorage(dirName);
                    // The original rootPath is passed down unchanged, so every key stays relative
                    // to the top storage root.
                    BuildContentNode(parentContentNode, childStorage, rootPath);
                }
            }
        }
    }
}
