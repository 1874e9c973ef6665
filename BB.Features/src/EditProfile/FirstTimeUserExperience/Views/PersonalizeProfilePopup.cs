/*
 * Popup that shows the user's name and avatar with two buttons and closes with a bool result. The
 * ok button raises ShowMeClicked and closes with true. The close button raises LaterClicked and
 * closes with false. The avatar view is built to the size of its placeholder frame at
 * construction. The controller fills it later through SetAvatar.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;

namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    internal class PersonalizeProfilePopup : Popup<bool>, IPersonalizeProfilePopup
    {
        /// <summary>
        /// The empty default handlers let every event be raised without a null check.
        /// </summary>
        public event Action Appeared = () => { };
        public event Action ShowMeClicked = () => { };
        public event Action LaterClicked = () => { };

        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _avatarView;
        private readonly AbstractTextRendererNode _userName;

        public PersonalizeProfilePopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IUserAvatarViewFactory userAvatarViewFactory) :
            base(rootNode, contentManager)
        {
            _userName = rootNode
                .FindById<AbstractTextRendererNode>("user_name")
                .VerifyElementNotNull("user_name");

        var avatarPlaceholder = rootNode
                .FindById<ContainerNode>("placeholder_frame")
                .VerifyElementNotNull("placeholder_frame");

            _avatarViewModelFactory = avatarViewModelFactory;
            // The avatar view is created once, at the placeholder's current size, so later
            // resizing of the frame does not resize it.
            _avatarView = userAvatarViewFactory.Create(avatarPlaceholder.BoundingRect.Size());
            avatarPlaceholder.AddChild(_avatarView);

            var closeButtonNode = rootNode
                .FindById<AbstractButtonNode>("close_btn")
                .VerifyElementNotNull("close_btn");

            var okButtonNode = rootNode
                .FindById<AbstractButtonNode>("ok_btn")
                .VerifyElementNotNull("ok_btn");

            // The event is raised before DoClose, so listeners see the click before the popup
            // closes with false.
            closeButtonNode.Clicked += () =>
            {
                LaterClicked();
                DoClose(false);
            };
            
            // ShowMeClicked is raised first, then the popup closes with true.
            okButtonNode.Clicked += () =>
            {
                ShowMeClicked();
                DoClose(true);
            };

            // The back button is ignored, so only these two buttons set the popup's result.
            IgnoreBackButton();
        }

        public void SetAvatar(UserAvatarModel avatarModel)
        {
            // Each call replaces the view model with a new one built by the factory from the
            // model.
            _avatarView.ViewModel = _avatarViewModelFactory.Create(avatarModel);
        }

        public void SetName(string name)
        {
            _userName.SetText(name);
        }

        /// <summary>
        /// Appeared is raised before the base show handling, in the same order as
        /// ChooseAvatarSuggestionPopup.
        /// </summary>
        protected override void OnShowed()
        {
            Appeared();
            base.OnShowed();
        }
    }
}
