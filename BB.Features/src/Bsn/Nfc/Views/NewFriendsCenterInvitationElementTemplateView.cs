/*
 * Binds one friend-invitation row in a scrolling list. SetData copies a
 * FriendsCenterInvitationElementDataModel into the name label, the avatar view and the root node's
 * visual state, then re-enables the buttons. Accept, decline and profile clicks are forwarded to
 * Observer together with the current model, so the observer decides what happens. The blink
 * progress bar follows AnimationBlinkComponent on every frame pulse, so that component must be
 * assigned before SetData runs. OnDispose detaches the avatar view and every handler the row
 * added.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterInvitationElementTemplateView : UiControl, IFriendsCenterInvitationElementTemplateView, IDataView<FriendsCenterInvitationElementDataModel>, IScrollItem, IDisposable
    {
        /// <summary>
        /// Layers taken from the root node for the scroll list and exposed unchanged through Views.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _views;

        private readonly AbstractTextRendererNode _name;
        private readonly IUserAvatarView _avatarView;
        private readonly ContainerNode _framePlaceholder;
        /// <summary>
        /// Null when the root node does not implement IControlComponentHolder. SetData calls
        /// ToState on it, so the root must implement that interface.
        /// </summary>
        private readonly IControlComponentHolder _rootStatedHolder;

        private readonly AbstractButtonNode _profileButton;
        private readonly AbstractButtonNode _acceptButton;
        private readonly AbstractButtonNode _declineButton;

        private readonly ProgressBarNode _blinkProgress;
        private readonly ControlNode _friendsRequestNode;

        /// <summary>
        /// Row data from the last SetData call. It is passed back to Observer with each click.
        /// </summary>
        private FriendsCenterInvitationElementDataModel _model;

        protected FriendsCenterUserModel UserModel;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;

        public IFriendsCenterInvitationElementTemplateViewObserver Observer { get; set; }
        public FramePulseProgressComponent AnimationBlinkComponent { get; set; }

        public NewFriendsCenterInvitationElementTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory)
            : base(rootNode, contentManager)
        {
            _rootStatedHolder = rootNode as IControlComponentHolder;

            _name = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_name");

            _framePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("frame_placeholder");
            // The avatar view is sized to the placeholder's bounds and stays inside it until
            // OnDispose removes it.
            _avatarView = avatarViewFactory.Create(_framePlaceholder.BoundingRect.Size());
            _framePlaceholder.AddChild(_avatarView);

            _acceptButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("accept_btn");
            _acceptButton.Clicked += OnAcceptClicked;

            _declineButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("decline_btn");
            _declineButton.Clicked += OnDeclineClicked;

            // Looked up as ButtonNode, so the node with this id must be that concrete type, not
            // just any AbstractButtonNode.
            _profileButton = rootNode.FindByIdAndVerify<ButtonNode>("profile_btn");
            _profileButton.Clicked += OnAvatarClicked;

            _blinkProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("blink_progressbar");
            _friendsRequestNode = rootNode.FindByIdAndVerify<ControlNode>("friend_request");

            // Fills _views, which Views returns to the scroll list.
            rootNode.ExtractLayersForScrollItem(out _views);
            
            _avatarViewModelFactory = avatarViewModelFactory;
        }

        private string GetUserName()
        {
            // Whitespace at both ends is removed before SetName fits the name into the label's
            // bounds.
            return UserModel.Profile.UserName.Trim();
        }

        private UserAvatarViewModel GetUserAvatarViewModel()
        {
            // The hard-coded user id below gets no indication. Every other user gets the level
            // indication.
            return _avatarViewModelFactory.Create(
                UserModel.Profile.Avatar,
                UserModel.FrameId,
                UserModel.Profile.UserId == "mitzy"
                    ? UserModel.ToIndicationModel(UserAvatarIndicationType.None)
                    : UserModel.ToIndicationModel(UserAvatarIndicationType.Level)
            );
        }

        public IReadOnlyList<GameComponent> Views => _views;

        /// <summary>
        /// Taken from the content's bounding rectangle each time it is read, so it follows layout
        /// changes.
        /// </summary>
        public Size ItemSize { get { return Content.BoundingRect.Size(); } }

        public void SetData(FriendsCenterInvitationElementDataModel model, int tag = 0)
        {
            _model = model;
            UserModel = _model.User;

            SetName(GetUserName());
            SetAvatar(GetUserAvatarViewModel());

            // IsColored true selects "user_block_gray", and false selects "user_block".
            _rootStatedHolder.ToState(model.IsColored ? "user_block_gray" : "user_block");
            EnableProfileButton();
            EnableButtons();
            // Resubscribes on every call, so a reused row keeps a single OnFramePulsate handler.
            AnimationBlinkComponent.FramePulse.FramePulsate -= OnFramePulsate;
            AnimationBlinkComponent.FramePulse.FramePulsate += OnFramePulsate;

            // Runs last, after name, avatar and buttons are set, so the request node shows the
            // current content.
            _friendsRequestNode.ToState("show");
        }

        public void DisableButtons()
        {
            _acceptButton.Disabled = true;
            _declineButton.Disabled = true;
        }

        public void EnableButtons()
        {
            _acceptButton.Disabled = false;
            _declineButton.Disabled = false;
        }
        protected override void OnDispose()
        {
            // Mirrors the constructor: the avatar view leaves its placeholder and the three click
            // handlers are removed.
            _framePlaceholder.RemoveChild(_avatarView);

            _acceptButton.Clicked -= OnAcceptClicked;
            _declineButton.Clicked -= OnDeclineClicked;
            _profileButton.Clicked -= OnAvatarClicked;

            // AnimationBlinkComponent may never have been assigned, so it is checked here even
            // though SetData assumes it is set.
            if (AnimationBlinkComponent != null)
                AnimationBlinkComponent.FramePulse.FramePulsate -= OnFramePulsate;

            // A click delivered after this finds no observer, because each click handler checks
            // Observer for null.
            Observer = null;

            base.OnDispose();
        }

        private void OnAcceptClicked()
        {
            Observer?.OnAcceptClicked(this, _model);
        }

        private void OnDeclineClicked()
        {
            Observer?.OnDeclineClicked(this, _model);
        }

        private void OnAvatarClicked()
        {
            Observer?.OnAvatarClicked(this, _model);
        }

        private void OnFramePulsate(float a)
        {
            // The pulse argument is ignored. The bar takes the component's CurrentProgress
            // instead.
            _blinkProgress.Numeric.Value = AnimationBlinkComponent.CurrentProgress;
        }

        protected void EnableProfileButton()
        {
            _profileButton.ToState("up");
        }

        private void SetName(string name)
        {
            _name.SetTextInToBounds(name);
        }

        private void SetAvatar(UserAvatarViewModel model)
        {
            _avatarView.ViewModel = model;
        }
    }
}
