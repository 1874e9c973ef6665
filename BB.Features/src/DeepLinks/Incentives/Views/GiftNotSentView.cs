/*
 * Gift-not-sent popup bound to a scene resource; it shows a message, a reward item placeholder and
 * the recipient's avatar, and uses its continue button as the close button. Child nodes are looked
 * up by id in InitializeComponents. The constructor then hides the frame's own close button, wires
 * continue, and puts an avatar view sized to the user placeholder into it. The error-handler
 * controller fills the view through SetText, SetRewardItem and SetUserAvatar.
 */
using BB.Assets;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;
using PackageAttributes;

namespace BB.Features.DeepLinks.Incentives.Views
{
    /// <summary>
    /// The scene path and object name must match the nodes looked up below by id.
    /// </summary>
    [SceneResource("builtin/features/popups/shared/gift_not_sent", "scene.object")]
    public class GiftNotSentView : PopupWithFrame<Unit>, IGiftNotSentView
    {
        private readonly IUserAvatarView _avatarView;
        private readonly Size _avatarSize;

        private ButtonNode _continue_btn;
        private MultilineTtfTextNode _message_txt;
        private ControlNode _bg;
        private ControlNode _item_ph;
        private ControlNode _user_ph;
        private SoundNode _mc_sfxButtonSound;

        public GiftNotSentView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory,
            IUserAvatarViewFactory avatarViewFactory, IPopupKeyboardSettings keyboardSettings) : base(rootNode,
            contentManager, uiFactory)
        {
            // The fields used here are filled by InitializeComponents, so they must already be set
            // when this body runs.
            HideCloseButton();
            // Continue closes the popup, standing in for the hidden frame close button; the Enter
            // key triggers it only when keyboard settings allow.
            HandleCloseButton(_continue_btn);
            _continue_btn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            Title = "Gift not sent...";

            // The avatar view is created once at the placeholder's size, so later avatar changes
            // only swap its view model.
            _avatarSize = _user_ph.BoundingRect.Size();
            _avatarView = avatarViewFactory.Create(_avatarSize);
            _user_ph.AddChild(_avatarView);
        }

        /// <summary>
        /// Read from the placeholder's bounds on each access; factories use it to size the reward
        /// view.
        /// </summary>
        public Size RewardItemSize => _item_ph.BoundingRect.Size();

        /// <summary>
        /// Adds a child on each call, so calling it twice leaves two item views in the placeholder.
        /// </summary>
        public void SetRewardItem(IContentView giftView)
        {
            _item_ph.AddChild(giftView);
        }

        public void SetUserAvatar(UserAvatarViewModel avatarModel)
        {
            _avatarView.ViewModel = avatarModel;
        }

        public void SetText(string text)
        {
            _message_txt.ChangeText(text);
        }

        /// <summary>
        /// The avatar view is detached from the placeholder before the base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            _user_ph.RemoveChild(_avatarView);
            base.OnDispose();
        }

        private void Continue_btn_Up()
        {
            _continue_btn.StateMachine.SendEvent("up");
        }

        private async System.Threading.Tasks.Task Continue_btn_Up_Async()
        {
            await SendEventAsync(_continue_btn, "up");
        }

        /// <summary>
        /// Button, text and placeholder nodes are found by id before the base initialisation; the
        /// sound node is looked up under the continue button.
        /// </summary>
        protected override void InitializeComponents()
        {
            _continue_btn = _rootNode.FindById<ButtonNode>("continue_btn");
            _message_txt = _rootNode.FindById<MultilineTtfTextNode>("message_txt");
            _bg = _rootNode.FindById<ControlNode>("bg");
            _item_ph = _rootNode.FindById<ControlNode>("item_ph");
            _user_ph = _rootNode.FindById<ControlNode>("user_ph");
            _mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }

    }
}
