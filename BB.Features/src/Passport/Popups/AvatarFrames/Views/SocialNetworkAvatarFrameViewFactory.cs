/*
 * Creates the view that shows a social network avatar inside a frame at a requested size. It
 * builds a user avatar view of that size, gives it a freshly created view model, and wraps it with
 * the game instance in a SocialNetworkAvatarFrameView.
 */
using Monosyne;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Passport.Popups.AvatarFrames.Views
{
    public class SocialNetworkAvatarFrameViewFactory : ISocialNetworkAvatarFrameViewFactory
    {
        private readonly Game _game;
        private readonly IUserAvatarViewFactory _viewFactory;
        private readonly IUserAvatarViewModelFactory _viewModelFactory;

        public SocialNetworkAvatarFrameViewFactory(Game game, IUserAvatarViewFactory viewFactory, IUserAvatarViewModelFactory viewModelFactory)
        {
            _game = game;
            _viewFactory = viewFactory;
            _viewModelFactory = viewModelFactory;
        }
        
        public ISocialNetworkAvatarFrameView Create(Size size)
        {
            IUserAvatarView avatarView = _viewFactory.Create(size);
            // Each created view gets its own new view model instance from the factory.
            avatarView.ViewModel = _viewModelFactory.Create();

            return new SocialNetworkAvatarFrameView(_game, avatarView, size);
        }
    }
}
