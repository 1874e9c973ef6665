/*
 * Wraps a web avatar view in a container of the given size, with its transform origin at the
 * center, as content for an avatar frame.
 */
namespace BB.Features.Inventory.AvatarFrames.Views
{
    using BB.Assets;
    using BB.Features.User.Avatar.Views;
    using Monosyne;
    using Monosyne.Scene.V3;

    public class SocialNetworkAvatarFrameView : ContentViewBase, ISocialNetworkAvatarFrameView
    {
        private readonly ContainerNode _content;

        public SocialNetworkAvatarFrameView(Game game, IUserAvatarView webAvatarView, Size size)
        {
            _content = new ContainerNode(game)
            {
                BoundingRect = new Rectangle(size),
            };

            // Centering the origin at half the size, for example 50 by 50 for a 100 by 100
            // container, makes transforms pivot around the middle.
            _content.TransformModel.Origin = new Vector2D(size.Width / 2f, size.Height / 2f);

            _content.AddChild(webAvatarView);
        }

        public override ContainerNode Content => _content;
    }
}
