/*
 * Shows a web image inside a fixed-size container. It forwards the image node's load notification
 * as Loaded, but only when the loaded image has a frame sheet.
 */
namespace BB.Features.User.Avatar.Views
{
    using System;
    using BB.Assets;
    using BB.Assets.Download;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Utils;
    using BB.Utils;


    public class WebAvatarView : ContentViewBase, IWebAvatarView
    {
        public event Action Loaded = () => { };

        private readonly ContainerNode     _content;
        private readonly WebImageNode      _webImageNode;

        public WebAvatarView(Game game, IThreadGuard threadGuard, WebImageLoader webImageLoader, Size size)
        {
            _content = new ContainerNode(game)
            {
                BoundingRect = new Rectangle(size)
            };
            _webImageNode = new WebImageNode(game, threadGuard, webImageLoader);
            _content.AddChild(_webImageNode);

            // Subscribed here and removed in OnDispose, before base disposal runs.
            _webImageNode.Loaded += OnLoaded;
        }

        public string Url
        {
            // Hands the address to the image node, which does the loading.
            set => _webImageNode.Url = value;
        }

        public override ContainerNode Content  => _content;

        protected override void OnDispose()
        {
            _webImageNode.Loaded -= OnLoaded;
            base.OnDispose();
        }

        private void OnLoaded(bool hasFrameSheet)
        {
            // A load that reports no frame sheet does not raise Loaded.
            if (hasFrameSheet) Loaded();
        }
    }
}
