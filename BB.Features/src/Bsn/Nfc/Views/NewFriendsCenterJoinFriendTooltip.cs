/*
 * Shows a one-way tooltip with a friend's avatar and a formatted join message, and lets a caller
 * await its end. SetupView fills the avatar and text. ShowAndWaitAsync then shows the tooltip at a
 * node, plays "bounce_in" and returns when the state reaches "none" or when the tooltip is hidden,
 * whichever comes first. ShowInternal and OnHide share one completion source, and TrySetResult
 * turns the second completion into a no-op.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterJoinFriendTooltip : OneWayTooltip, INewFriendsCenterJoinFriendTooltip
    {
        private readonly ControlNode _tooltipStates;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _avatarView;
        private readonly AbstractTextRendererNode _tooltipText;
        private readonly ContainerNode _joinTooltipBounds;
        /// <summary>
        /// Loaded once from the "config" entry. It supplies the message format and the two trim
        /// lengths used by SetupView.
        /// </summary>
        private readonly Config _config;

        private bool _isShown;
        private TaskCompletionSource<Unit> _completionSource;

        public NewFriendsCenterJoinFriendTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager, IUserAvatarViewModelFactory avatarViewModelFactory,IUserAvatarViewFactory userAvatarViewFactory) : base(rootNode, contentManager, inputManager)
        {
            _config = LoadConfig<Config>("config");
            var avatarPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            _avatarView = userAvatarViewFactory.Create(avatarPlaceholder.BoundingRect.Size());
            avatarPlaceholder.AddChild(_avatarView);
            _avatarViewModelFactory = avatarViewModelFactory;
            _tooltipStates = _rootNode.FindByIdAndVerify<ControlNode>("join_fc_tooltip");
            _tooltipText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tutorial_join_txt");
            _joinTooltipBounds = _rootNode.FindByIdAndVerify<ContainerNode>("fc_join_tooltip_bounds");
        }

        public void SetupView(FriendsCenterMapJoinFriendModel model, string cityName)
        {
            _avatarView.ViewModel = _avatarViewModelFactory.Create(model.AvatarModel, model.FrameId);
            // Placeholder 0 of the format receives the user name trimmed to nameLength, and
            // placeholder 1 receives the city name trimmed to cityLength.
            var tooltipString = string.Format(_config.tooltipString,
                model.UserName.TrimTextEllipsis(_config.nameLength), cityName.TrimTextEllipsis(_config.cityLength));
            _tooltipText.SetText(tooltipString);
        }

        public async Task ShowAndWaitAsync(ContainerNode node)
        {
            // Each call creates a new completion source, and a later hide or animation end
            // completes only this latest one.
            _completionSource = new TaskCompletionSource<Unit>();
            ShowInternal(node);

            await _completionSource.Task;
        }

        protected override void OnShow()
        {
            base.OnShow();
            _isShown = true;
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Completes the wait only for a hide that follows a show. The flag is then cleared, so
            // a second hide does nothing.
            if (_isShown)
            {
                _completionSource?.TrySetResult(Unit.Nothing);
                _isShown = false;
            }
        }

        protected override Rectangle GetBoundingRect()
        {
            // The bounds container's rectangle is reported instead of the whole root node's.
            return _joinTooltipBounds.BoundingRect;
        }

        /// <summary>
        /// async void lets ShowAndWaitAsync start the animation without awaiting this method. The
        /// caller waits on the completion source instead.
        /// </summary>
        private async void ShowInternal(ContainerNode node)
        {
            Show(node);
            _tooltipStates.ToState("bounce_in");
            await _tooltipStates.WaitForStateAsync("none");
            _completionSource?.TrySetResult(Unit.Nothing);
        }

        // ReSharper disable once ClassNeverInstantiated.Local
        // ReSharper disable UnassignedField.Local
        private sealed class Config
        {
            public string tooltipString;
            public int nameLength;
            public int cityLength;

        }
        // ReSharper restore UnassignedField.Local
    }
}
