/*
 * Popup, loaded from a scene resource, that shows an avatar and a user name and closes with
 * CorrectUser or IncorrectUser. Callers fill in the title, avatar and user name through the
 * setters. The continue button closes the popup with CorrectUser and the cancel button with
 * IncorrectUser. InitializeComponents finds the scene nodes and stores them in fields, and small
 * helpers send named events to the content and button state machines, either at once or in a form
 * the caller can await.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.IdentityVerification.Views
{
    [SceneResource("external/features/popups/is_that_you_ios", "scene.object")]
    sealed class IdentityVerificationPopup
        : PopupWithFrame<IdentityVerificationPopupResult>, IIdentityVerificationPopup
    {
        readonly IUserAvatarViewFactory _avatarViewFactory;

        ControlNode _content_states;
        ButtonNode _btn_continue;
        ButtonNode _btn_cancel;
        ContainerNode _user_ph;
        MultilineTtfTextNode _tf_text;
        MultilineTtfTextNode _username;
        BitmapTextNode _btn_continue_btn_title;
        BitmapTextNode _btn_cancel_btn_title;
        SoundNode _btn_continue_mc_sfxButtonSound;
        SoundNode _btn_cancel_mc_sfxButtonSound;

        public IdentityVerificationPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IUserAvatarViewFactory avatarViewFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            _avatarViewFactory = avatarViewFactory;

            // The buttons used here are assigned in InitializeComponents, so that method must have
            // run before this constructor body. Otherwise these subscriptions would reach null
            // buttons.
            _btn_continue.Clicked += () => DoClose(IdentityVerificationPopupResult.CorrectUser);
            _btn_cancel.Clicked += () => DoClose(IdentityVerificationPopupResult.IncorrectUser);
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetAvatarModel(UserAvatarViewModel avatarModel)
        {
            // The avatar view is sized to the placeholder's bounding rectangle, and each call adds
            // another view as a child.
            var avatarView = _avatarViewFactory.Create(_user_ph.BoundingRect.Size());
            avatarView.ViewModel = avatarModel;
            _user_ph.AddChild(avatarView);
        }

        public void SetUserName(string userName)
        {
            _username.SetText(userName);
        }

        /// <summary>
        /// The sync helpers push the event straight into the node's state machine. Their _Async
        /// twins go through SendEventAsync and return its task so callers can await it.
        /// </summary>
        void Content_states_Default()
        {
            _content_states.StateMachine.SendEvent("default");
        }
        Task Content_states_Default_Async()
        {
            return SendEventAsync(_content_states, "default");
        }
        void Content_states_Details()
        {
            _content_states.StateMachine.SendEvent("details");
        }
        Task Content_states_Details_Async()
        {
            return SendEventAsync(_content_states, "details");
        }
        void Btn_continue_Up()
        {
            _btn_continue.StateMachine.SendEvent("up");
        }
        Task Btn_continue_Up_Async()
        {
            return SendEventAsync(_btn_continue, "up");
        }
        void Btn_cancel_Up()
        {
            _btn_cancel.StateMachine.SendEvent("up");
        }
        Task Btn_cancel_Up_Async()
        {
            return SendEventAsync(_btn_cancel, "up");
        }

        protected override void InitializeComponents()
        {
            _content_states = _rootNode.FindById<ControlNode>("content_states");
            _btn_continue = _rootNode.FindById<ButtonNode>("btn_continue");
            _btn_cancel = _rootNode.FindById<ButtonNode>("btn_cancel");

            // These nodes sit under content_states, so they are looked up from that node rather
            // than from the root.
            _user_ph = _content_states.FindById<ContainerNode>("user_ph");
            _tf_text = _content_states.FindById<MultilineTtfTextNode>("tf_text");
            _username = _content_states.FindById<MultilineTtfTextNode>("username");

            // Both buttons contain children named btn_title and mc_sfxButtonSound, so each lookup
            // is scoped to its own button to get the right node.
            _btn_continue_btn_title = _btn_continue.FindById<BitmapTextNode>("btn_title");
            _btn_cancel_btn_title = _btn_cancel.FindById<BitmapTextNode>("btn_title");

            _btn_continue_mc_sfxButtonSound = _btn_continue.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_cancel_mc_sfxButtonSound = _btn_cancel.FindById<SoundNode>("mc_sfxButtonSound");
            // Base initialization runs last, after this popup's own fields are set.
            base.InitializeComponents();
        }
    }
}
