/*
 * Drives a tooltip-style friend dialog. The constructor looks up named nodes in the scene, places
 * a user avatar in its placeholder and routes button input to the view's events. Setters and
 * methods then change the button states, the friend status state holder and the city text.
 * Inventory and join clicks are forwarded directly, but unfriend first goes through a confirmation
 * tooltip and is raised only once confirmed. Hiding raises Close, and disposal detaches and
 * disposes the confirmation component before the base class cleans up.
 */
using System;
using BB.Assets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public class FriendDialogView : OneWayTooltip, IFriendDialogView
    {
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IUserAvatarView _userAvatar;
        private readonly AbstractTextRendererNode _name;
        private readonly AbstractButtonNode _unfriendButton;
        private readonly AbstractButtonNode _inventoryButton;
        private readonly AbstractButtonNode _joinButton;
        private readonly IControlComponentHolder _friendStatusStates;
        private readonly AbstractTextRendererNode _cityTextFormat;
        private readonly IConfirmationTooltipComponent _confirmationTooltipComponent;

        public string Name { set { _name.SetText(value); } }
        /// <summary>
        /// Online, SetUserInCity and SetUserCannotJoinToFriendCity all drive the same friend_status
        /// holder, so whichever is called last sets the state shown.
        /// </summary>
        public bool Online { set { _friendStatusStates.ToState(value ? "online" : "offline"); } }

        public bool UnfriendButtonDisabled {
            set {
                _unfriendButton.ToState(value ? "disabled" : "up");
            } }
        
        public bool InventoryButtonDisabled {
            set {
                _inventoryButton.ToState(value ? "disabled" : "up");
            } }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action InventoryClicked = () => { };
        public event Action UnfriendConfirmed = () => { };
        public event Action JoinClicked = () => { };
        public event Action Close = () => { };

        public FriendDialogView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager,
            IUserAvatarViewModelFactory userAvatarViewModelFactory, 
            IUserAvatarViewFactory userAvatarFactory) : base(rootNode, contentManager, inputManager) {
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            
            // The avatar view is created at the placeholder's bounding size and added as its
            // child, so it fills the placeholder's area.
            var avatarPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("template_placeholder");
            _userAvatar = userAvatarFactory.Create(avatarPlaceholder.BoundingRect.Size());
            avatarPlaceholder.AddChild(_userAvatar);
            _name = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_name");
            _unfriendButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_unfriend");
            _inventoryButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_inventory");
            _joinButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_join");
            _friendStatusStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("friend_status");
            _cityTextFormat = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_status");

            _inventoryButton.Clicked += () => InventoryClicked();
            _joinButton.Clicked += () => JoinClicked();
            // The unfriend button is given to the confirmation tooltip instead of being wired
            // here. Only the component's ClickConfirmed reaches UnfriendConfirmed.
            _confirmationTooltipComponent = new ConfirmationTooltipComponent(inputManager,
                _rootNode.FindByIdAndVerify<ControlNode>("tooltip_confirm"), _unfriendButton);
            _confirmationTooltipComponent.ClickConfirmed += OnUnfriendConfirmed;

            IgnoreWheelEvent = true;
        }
        
        public void SetEnableJoinButton(bool enabled) {
            _joinButton.ToState(enabled ? "up" : "disabled");
        }

        /// <summary>
        /// Locked is a third join state alongside up and disabled, and a later SetEnableJoinButton
        /// call replaces it.
        /// </summary>
        public void LockJoinButton() {
            _joinButton.ToState("locked");
        }
        
        public void SetAvatar(FriendsCenterUserModel user, bool withSocialIndication, bool withBbIndication) {
            // Buffs and Extra are always included. For example, withBbIndication true and
            // withSocialIndication false gives Buffs | Extra | AchievementBadge, and setting both
            // to true adds Vip as well.
            var indication = UserAvatarIndicationType.Buffs | UserAvatarIndicationType.Extra;
            if (withBbIndication) {
                indication |= UserAvatarIndicationType.AchievementBadge;
            }

            if (withSocialIndication) {
                indication |= UserAvatarIndicationType.Vip;
            }
            
            _userAvatar.ViewModel = _userAvatarViewModelFactory.Create(user.Profile.Avatar, user.FrameId, user.ToIndicationModel(indication));
        }

        public void SetUserInCity(string cityName) {
            _friendStatusStates.ToState("can_join");
            _cityTextFormat.SetText(cityName);
        }

        public void SetUserCannotJoinToFriendCity(string cityName) {
            // A null or empty city name switches to the lobby state, and the city text keeps its
            // previous value.
            if (string.IsNullOrEmpty(cityName)) {
                _friendStatusStates.ToState("lobby");
                return;
            }
            
            _friendStatusStates.ToState("cannot_join");
            _cityTextFormat.SetText(cityName);
        }

        protected override void OnHide() {
            base.OnHide();
            // Close is raised only after the base class has handled the hide.
            Close();
        }

        protected override Monosyne.Rectangle GetBoundingRect() {
            return _rootNode.BoundingRect;
        }

        protected override void OnDispose() {
            // The confirmation component is detached and disposed before the base dispose runs.
            _confirmationTooltipComponent.ClickConfirmed -= OnUnfriendConfirmed;
            _confirmationTooltipComponent.Dispose();
            
            base.OnDispose();
        }
        
        private void OnUnfriendConfirmed() {
            UnfriendConfirmed();
        }
    }
}
