/*
 * Builds remote-resource nodes that load a quest's main image from a path. The registering variant
 * first adds a download bundle for that path, then points the node at the scene object inside it.
 */
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne;

namespace BB.Features.Quests
{
    public class QuestMainImageFactory : IQuestMainImageFactory
    {
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly Game _game;
        private readonly IQuestMainImageRegistrar _imageRegistrar;

        public QuestMainImageFactory(IRemoteResourceLoader remoteResourceLoader, Game game, IQuestMainImageRegistrar imageRegistrar)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _game = game;
            _imageRegistrar = imageRegistrar;
        }

        public RemoteResourceNode<RemoteResourceContentView> CreateWithBundleIdRegistration(string path)
        {
            // Registration must come first, so that the bundle for this path exists in the
            // repository before the node starts loading.
            _imageRegistrar.RegisterQuestImage(path);

            // For example, "quest_12" becomes "quest_12/scene.object"; the bare path stays the
            // bundle id.
            var newPath = path + "/scene.object";
            return Create(newPath);
        }

        /// <summary>
        /// Skips registration, so it only works for paths whose bundle is already known.
        /// </summary>
        public RemoteResourceNode<RemoteResourceContentView> Create(string path)
        {
            return new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true)
            {
                Path = path,
            };
        }
    }
}
