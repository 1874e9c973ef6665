/*
 * Records bundle ids, checks a single id for membership, and clears them all.
 */
namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceReportsRepository
    {
        void Add(string bundleId);
        bool Contains(string bundleId);
        void Clear();
    }
}
