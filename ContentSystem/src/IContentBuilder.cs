/*
 * Creates content managers for storage directories; ContentHierarchyBuilder treats a null result
 * from Build as a directory without a manager.
 */
using Monosyne.Content;
using Monosyne.Storage;

namespace ContentSystem
{
    public interface IContentBuilder
    {
        IHierarchicContentManager Build(IFileStorage storage, string rootPath);
        IHierarchicContentManager BuildBinary(IFileStorage storage, string rootPath, string bipPath);
    }
}
