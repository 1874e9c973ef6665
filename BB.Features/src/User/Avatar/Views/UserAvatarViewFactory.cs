/*
 * Creates avatar views of a requested size and passes along the dependencies the avatar view
 * needs. When the relations feature setting is active, the avatar is wrapped in a social
 * indication view, which is returned in its place. Otherwise the plain avatar view is returned.
 */
namespace BB.Features.User.Avatar.Views
{
    using BB.Assets;
    using BB.Assets.Download;
    using Bsn;
    using Monosyne;
    using Resources.Remote;


    public class UserAvatarViewFactory : IUserAvatarViewFactory
    {
        private readonly Game              _game;
        private readonly IUiFactory        _uiFactory;
        private readonly IDefaultFrameViewFactory _frameViewFactory;
        private readonly IRemoteAvatarViewFactory _remoteAvatarViewFactory;
        private readonly IWebAvatarViewFactory _webAvatarViewFactory;
        private readonly IRemoteResourceLoader    _remoteResourceLoader;
        private readonly IBingoSocialNetworkSettings _settings;
        private readonly IRemoteResourceErrorHandler _errorHandler;

        public UserAvatarViewFactory(Game game,
                                     IUiFactory uiFactory,
                                     IDefaultFrameViewFactory frameViewFactory,
                                     IWebAvatarViewFactory webAvatarViewFactory,
                                     IRemoteAvatarViewFactory remoteAvatarViewFactory,
                                     IRemoteResourceLoader remoteResourceLoader,
                                     IBingoSocialNetworkSettings bingoSocialNetworkSettings,
                                     IRemoteResourceErrorHandler errorHandler)
        {
            _game                     = game;
            _uiFactory                = uiFactory;
            _frameViewFactory         = frameViewFactory;
            _webAvatarViewFactory     = webAvatarViewFactory;
            _remoteResourceLoader     = remoteResourceLoader;
            _settings                 = bingoSocialNetworkSettings;
            _remoteAvatarViewFactory  = remoteAvatarViewFactory;
            _errorHandler             = errorHandler;
        }

        public IUserAvatarView Create(Size size)
        {
            // The view's constructor takes the remote factory before the web factory, the reverse
            // of this class's own constructor order.
            var view = new UserAvatarView(_game, _uiFactory, _frameViewFactory, _remoteAvatarViewFactory, _webAvatarViewFactory, _remoteResourceLoader, _errorHandler, size);
            // The setting is read on every Create call, so views made before and after a change to
            // it can differ.
            if (_settings.IsRelationsFeatureActive)
            {
                var indicationView = _uiFactory.Create<IUserAvatarSocialIndicationView>(true);
                // Places the avatar in the indication view's placeholder and resizes the
                // placeholder to size. A second call would throw, so each indication view wraps
                // exactly one avatar.
                indicationView.SetAvatar(view, size);
                return indicationView;
            }

            return view;
        }
    }
}
