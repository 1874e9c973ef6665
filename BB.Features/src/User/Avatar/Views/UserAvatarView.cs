/*
 * Builds a fixed-size avatar node with an image layer and a frame layer. The view model's source
 * decides which image child is attached: a web image, a remote resource or a guest image. The
 * frame layer shows no frame, a local default frame, or a remote frame resource chosen by frame
 * id, and the image shrinks whenever a frame is shown. Loaded is raised when the chosen image
 * reports loading, or immediately for the guest image. Remote load failures are reported to an
 * error handler together with the current user id.
 */
namespace BB.Features.User.Avatar.Views
{
    using System;
    using BB.Assets;
    using BB.Assets.Download;
    using Features.ErrorHandling.ErrorReporter;
    using Features.Resources.Remote;
    using Features.Resources.Remote.Models;
    using Monosyne;
    using Monosyne.Renderers;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using BB.Features.User.Avatar.Models;


    public class UserAvatarView : ContentViewBase, IUserAvatarView
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event Action Loaded = () => {};

        /// <summary>
        /// The image fills 90% of the placeholder when a frame surrounds it, and all of it when
        /// there is no frame.
        /// </summary>
        private const float ImageScale = 0.9f;
        private const float NoFrameImageScale = 1f;

        private readonly ContainerNode                                      _content;
        private readonly ContainerNode                                      _imageNode;
        private readonly ContainerNode                                      _avatarFrameNode;
        private readonly RemoteResourceNode<RemoteResourceContentView>      _frameRemoteResourceNode;
        private readonly IWebAvatarView                                     _webAvatarView;
        private readonly IRemoteAvatarView                                  _remoteAvatarView;
        private readonly IGuestAvatarView                                   _guestAvatarView;
        private readonly IDefaultFrameView                                  _defaultFrameView;
        private readonly Size                                               _placeholderSize;
        private readonly IRemoteResourceErrorHandler                        _errorHandler;

        private UserAvatarViewModel _viewModel;
        private string              _userId;

        public UserAvatarView(Game                 game,
                              IUiFactory           uiFactory,
                              IDefaultFrameViewFactory frameViewFactory,
                              IRemoteAvatarViewFactory remoteAvatarViewFactory,
                              IWebAvatarViewFactory webAvatarViewFactory,
                              IRemoteResourceLoader    remoteResourceLoader,
                              IRemoteResourceErrorHandler errorHandler,
                              Size                 size)
        {
            _content = new ContainerNode(game);
            _placeholderSize = size;
            _errorHandler = errorHandler;

            _imageNode = new ContainerNode(game) {BoundingRect = new Rectangle(_placeholderSize)};
            _content.AddChild(_imageNode);

            _avatarFrameNode = new ContainerNode(game)
            {
                BoundingRect = new Rectangle(_placeholderSize),
                TransformModel =
                {
                    Origin = new Vector2D(_placeholderSize.Width >> 1, _placeholderSize.Height >> 1) * -1
                }
            };
            _content.AddChild(_avatarFrameNode);

            // The remote frame node and the default frame both sit under the frame node, and
            // UpdateFrameView toggles which one is visible.
            _frameRemoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader);
            _avatarFrameNode.AddChild(_frameRemoteResourceNode);

            // local frame
            _defaultFrameView = frameViewFactory.Create(_placeholderSize);
            _avatarFrameNode.AddChild(_defaultFrameView);

            // avatar
            _webAvatarView = webAvatarViewFactory.Create(_placeholderSize);
            // All three image views are created up front and reused. Only one is attached to
            // _imageNode at a time.
            _remoteAvatarView = remoteAvatarViewFactory.Create(_placeholderSize);
            _guestAvatarView = uiFactory.Create<IGuestAvatarView>(true);
            // The guest view is created without a size and is stretched here to fill the
            // placeholder.
            _guestAvatarView.Scale(_placeholderSize, StretchMode.Fill);
        }

        public override ContainerNode Content => _content;

        public UserAvatarViewModel ViewModel
        {
            set
            {
                // The user id is stored before the update, so load errors for the new path report
                // this user. The old model is passed in so the frame is rebuilt only when its id
                // changes.
                _userId = value.UserId;
                UpdateUserAvatarView(_viewModel, value);
                _viewModel = value;
            }
        }

        protected override void OnDispose()
        {
            // Detaches the image views and their handlers before the views are disposed.
            RemoveAvatarView();

            _guestAvatarView.Dispose();
            _remoteAvatarView.Dispose();
            _webAvatarView.Dispose();

            _avatarFrameNode.RemoveChild(_defaultFrameView);
            _defaultFrameView.Dispose();
        }

        private void OnAvatarViewLoaded()
        {
            Loaded();
        }

        /// <summary>
        /// Models without a user id produce no error report.
        /// </summary>
        private void OnRemoteAvatarError(string path)
        {
            if (!string.IsNullOrEmpty(_userId))
                HandleBundleNotFound(_userId, path);
        }

        private void UpdateUserAvatarView(UserAvatarViewModel oldModel, UserAvatarViewModel newModel)
        {
            // Clears every image child and handler first, so switching sources never leaves two
            // images attached or a handler subscribed twice.
            RemoveAvatarView();

            switch (newModel.Source)
            {
                case UserAvatarSource.Url:
                    _imageNode.AddChild(_webAvatarView);
                    // The delegate receives the placeholder width and height, so the model can
                    // build a size-specific address.
                    var url = newModel.UriDelegate(_placeholderSize.Width, _placeholderSize.Height);
                    // Handlers are attached before Url or Path is set, so a load that completes at
                    // once still raises Loaded.
                    _webAvatarView.Loaded += OnAvatarViewLoaded;
                    _webAvatarView.Url = url;
                    break;
                case UserAvatarSource.Remote:
                    _imageNode.AddChild(_remoteAvatarView);
                    var remotePath = newModel.UriDelegate(_placeholderSize.Width, _placeholderSize.Height);
                    _remoteAvatarView.Loaded += OnAvatarViewLoaded;
                    _remoteAvatarView.LoadError += OnRemoteAvatarError;
                    _remoteAvatarView.Path = remotePath;
                    break;
                // Any other source shows the guest image, which needs no loading, so Loaded fires
                // right away.
                default:
                    _imageNode.AddChild(_guestAvatarView);
                    OnAvatarViewLoaded();
                    break;
            }

            UpdateFrameView(oldModel, newModel);
        }

        private void UpdateFrameView(UserAvatarViewModel oldModel, UserAvatarViewModel newModel)
        {
            // The first model, or a changed frame id, triggers a rebuild. The same id keeps the
            // current frame and scale.
            if (oldModel == null || oldModel.FrameId != newModel.FrameId)
            {
                if (newModel.IsEmptyFrame)
                {
                    _defaultFrameView.Content.Hidden = true;
                    _frameRemoteResourceNode.Hidden = true;
                }
                else if (newModel.IsDefaultFrame)
                {
                    _defaultFrameView.Content.Hidden = false;
                    _frameRemoteResourceNode.Hidden  = true;
                }
                else
                {
                    _defaultFrameView.Content.Hidden = true;
                    _frameRemoteResourceNode.Hidden = false;
                    // The path is built from the frame id; for example, id 7 gives
                    // dynamic/features/frames/7/frame.object.
                    _frameRemoteResourceNode.Path = $"dynamic/features/frames/{newModel.FrameId}/frame.object";
                }

                // Only the empty frame (id -1) uses full scale. The default frame and remote
                // frames use 0.9.
                SetImageTransformation(newModel.IsEmptyFrame ? NoFrameImageScale : ImageScale);
            }
        }

        private void RemoveAvatarView()
        {
            // RemoveChild is called for all three views, whichever one is currently attached.
            _imageNode.RemoveChild(_guestAvatarView);

            _webAvatarView.Loaded -= OnAvatarViewLoaded;
            _imageNode.RemoveChild(_webAvatarView);

            _remoteAvatarView.Loaded -= OnAvatarViewLoaded;
            _remoteAvatarView.LoadError -= OnRemoteAvatarError;
            _imageNode.RemoveChild(_remoteAvatarView);
        }

        private void SetImageTransformation(float scale)
        {
            // Centres the scaled image. With a 100x100 placeholder and scale 0.9 the offset is (5,
            // 5), which leaves 5 units on each side.
            var offsetX = (1 - scale) * _placeholderSize.Width / 2;
            var offsetY = (1 - scale) * _placeholderSize.Height / 2;

            _imageNode.Scale(new Vector2D(scale, scale));
            _imageNode.TransformModel.Position = new Vector2D(offsetX, offsetY);
        }

        private void HandleBundleNotFound(string userId, string bundleId)
        {
            string message = string.Format("Requested bundle [{0}] does not exist for user {1}.", bundleId, userId);
            RemoteResourceErrorContext errorContext = new RemoteResourceErrorContext(bundleId);
            // The error carries the failed path as its context, so the handler can identify the
            // bundle.
            ReportableError error = new ReportableError(15004, message, null)
            {
                ErrorContext = errorContext
            };
            _errorHandler.Handle(error);
        }
    }
}
