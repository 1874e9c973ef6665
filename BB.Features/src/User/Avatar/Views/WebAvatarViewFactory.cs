/*
 * Builds web avatar views at the size the caller asks for, handing each one the game, thread guard
 * and image loader this factory was constructed with.
 */
namespace BB.Features.User.Avatar.Views
{
    using BB.Assets.Download;
    using Monosyne;
    using Utils;
    using BB.Utils;


    public class WebAvatarViewFactory : IWebAvatarViewFactory
    {
        private readonly Game          _game;
        private readonly WebImageLoader _webImageLoader;
        private readonly IThreadGuard _threadGuard;

        public WebAvatarViewFactory(Game game, WebImageLoader webImageLoader, IThreadGuard threadGuard)
        {
            _game           = game;
            _webImageLoader = webImageLoader;
            _threadGuard    = threadGuard;
        }

        /// <summary>
        /// Each call builds a new view; the image loader and thread guard are shared.
        /// </summary>
        public IWebAvatarView Create(Size size)
        {
            // The thread guard comes before the loader here because the view constructor takes
            // them in that order, unlike this factory's own constructor.
            return new WebAvatarView(_game, _threadGuard, _webImageLoader, size);
        }
    }
}
