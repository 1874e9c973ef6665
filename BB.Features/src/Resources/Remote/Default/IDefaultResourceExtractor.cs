/*
 * Extracts default resources into a given file storage.
 */
using Monosyne.Storage;

namespace BB.Features.Resources.Remote.Default
{
    public interface IDefaultResourceExtractor
    {
        void Extract(IFileStorage fileStorage);
    }
}
