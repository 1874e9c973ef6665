/*
 * Builds remote quest image nodes from a path, with a variant that also registers the bundle id.
 */
using BB.Assets.Download;
using BB.Features.Resources.Remote;

namespace BB.Features.Quests
{
    public interface IQuestMainImageFactory
    {
        RemoteResourceNode<RemoteResourceContentView> Create(string path);
        RemoteResourceNode<RemoteResourceContentView> CreateWithBundleIdRegistration(string path);
    }
}
