/*
 * Square container that hosts a user avatar view at a given size. Its origin is set to the centre,
 * for example (50, 50) for 100 by 100, so transforms applied to it are centred.
 */
using BB.Assets;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Passport.Popups.AvatarFrames.Views
{
    public class SocialNetworkAvatarFrameView : ContentViewBase, ISocialNetworkAvatarFrameView
    {
        private readonly ContainerNode _content;

        public SocialNetworkAvatarFrameView(Game game, IUserAvatarView webAvatarView, Size size)
        {
            _content = new ContainerNode(game)
            {
                BoundingRect = new Rectangle(size)
            };
            _content.TransformModel.Origin = new Vector2D(size.Width / 2f, size.Height / 2f);
            _content.AddChild(webAvatarView);
        }

        public override ContainerNode Content => _content;
    }
}
