/*
 * Creates remote avatar views, passing each one the game and remote resource loader given at
 * construction plus the requested size, so callers only supply dimensions.
 */
using Monosyne;
using BB.Assets.Download;

namespace BB.Features.User.Avatar.Views
{
    public class RemoteAvatarViewFactory : IRemoteAvatarViewFactory
    {
        public RemoteAvatarViewFactory
        (
            Game game,
            IRemoteResourceLoader remoteResourceLoader
        )
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
        }

        public IRemoteAvatarView Create(Size size)
        {
            return new RemoteAvatarView(_game, _remoteResourceLoader, size);
        }

        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
    }
}
