/*
 * Shows a sticker card, loaded from a remote resource, that flies on the round summary screen. The
 * title and sticker view are stored first and attached only when the remote node raises
 * ViewLoaded. So SetTitle and SetStickerView should be called before loading completes; LoadView
 * supplies the resource path. Animation requests are ignored until the view has loaded. Disposal
 * depends on whether the sticker was attached to the card.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public class FlyStickerRewardView: ContentViewBase, IFlyStickerView
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        private string _title;
        private bool _isViewLoaded;
        
        private IStickerContainerTemplateView _stickerView;

        public FlyStickerRewardView(Game game, IRemoteResourceLoader remoteResourceLoader)
        {
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader, true);
            
            _remoteResourceNode.ViewLoaded += RemoteResourceNodeOnViewLoaded;
        }

        public override ContainerNode Content
        {
            get
            {
                return _remoteResourceNode;
            }
        }

        public void SetTitle(string title)
        {
            _title = title;
        }

        /// <summary>
        /// Returns whether loading has finished, so a caller can retry each frame until the rotate
        /// state has actually been entered.
        /// </summary>
        public bool AnimFly()
        {
            if (_isViewLoaded)
            {
                _remoteResourceNode.FindById<IControlComponentHolder>("card_anim").ToState("rotate");
            }

            return _isViewLoaded;
        }

        public void SetStickerView(IStickerContainerTemplateView view)
        {
            _stickerView = view;
        }

        public void HideReward()
        {
            if (_isViewLoaded)
            {
                _remoteResourceNode.FindById<IControlComponentHolder>("card_anim").ToState("anim_hide");
            }            
        }

        public void LoadView(string path)
        {
            _remoteResourceNode.Path = path;
        }

        private void RemoteResourceNodeOnViewLoaded(RemoteResourceContentView remoteResourceContentView)
        {
            // Set first so AnimFly, HideReward and OnDispose treat the sticker as attached from
            // here on.
            _isViewLoaded = true;
            var cardView = remoteResourceContentView.Content;
            cardView
                .FindById<AbstractTextRendererNode>("tf_title")
                .ChangeText(_title);
            
            var stickerHolder = cardView.FindById<ContainerNode>("card");

            stickerHolder.AddChild(_stickerView);

            // The card placeholder's bounds are read after the sticker is added, and the same size
            // is passed as both WithSizes arguments.
            var templateSize = stickerHolder.BoundingRect.Size();

            _stickerView.WithSizes(templateSize, templateSize);
        }

        protected override void OnDispose()
        {
            if (_stickerView != null)
            {
                // Once loaded, the sticker sits under the card and is only detached here. Before
                // loading it was never attached, so it is disposed directly.
                if (_isViewLoaded)
                {
                    _stickerView.RemoveFromParent();
                }
                else
                {
                    _stickerView.Dispose();
                }
            }
            
            base.OnDispose();
        }
    }
}
