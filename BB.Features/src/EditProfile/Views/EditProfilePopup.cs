/*
 * Displays the user's profile in a popup: name, birthdate, gender, avatar with frame, country
 * flag, and email with its verification state. The constructor looks up each named node in the
 * root and checks it with the verify helpers. It also places an avatar view, sized to the frame
 * placeholder, inside that placeholder, and turns each edit button click into a public event for a
 * caller to handle. The setters only update nodes; the email block moves between the states
 * not_verified, verification_process, default and reward. Showing raises Appeared, and disposing
 * takes the avatar view back out of its placeholder.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne;
using Monosyne.Components;
using ContentSystem.Scenes;
using BB.Features.User.Models;
using BB.Features.Inventory.UserInfo.Country;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.EditProfile.Views
{
    internal class EditProfilePopup : Popup<Unit>, IEditProfilePopup
    {
        /// <summary>
        /// Each event starts with an empty handler, so the button lambdas can call Invoke without a
        /// null check even when nobody has subscribed.
        /// </summary>
        public event Action Appeared = () => { };
        public event Action EditNameButtonClicked = () => { };
        public event Action EditBirthdayButtonClicked = () => { };
        public event Action EditGenderButtonClicked = () => { };
        public event Action EditAvatarButtonClicked = () => { };
        public event Action EditCountryButtonClicked = () => { };
        public event Action EditEmailButtonClicked = () => { };

        private readonly IUserAvatarView _avatarView;
        private readonly IControlComponentHolder _userEmailControl;

        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IFlagViewFactory _flagViewFactory;

        private readonly ContainerNode _framePlaceholder;
        private readonly ContainerNode _placeholderCountry;
        private readonly AbstractTextRendererNode _userName;
        private readonly AbstractTextRendererNode _userBirthday;
        private readonly AbstractTextRendererNode _userGender;
        private readonly AbstractTextRendererNode _userCountry;
        private readonly AbstractTextRendererNode _userEmail;
        private readonly AbstractTextRendererNode _userEmailRewardAmount;
        // edit
        private readonly AbstractButtonNode _editNameButton;
        private readonly AbstractButtonNode _editEmailButton;
        private readonly AbstractButtonNode _editBirthdayButton;

        /// <summary>
        /// Holds the flag node currently in the country placeholder, so SetCountry can remove it
        /// before adding the next one.
        /// </summary>
        private ContainerNode _countryView;

        public EditProfilePopup(
                ContainerNode rootNode, 
                IHierarchicContentManager contentManager, 
                IUserAvatarViewFactory avatarViewFactory, 
                IUserAvatarViewModelFactory avatarViewModelFactory, 
                IFlagViewFactory flagViewFactory, 
                IPopupKeyboardSettings keyboardSettings)
                : base(rootNode, contentManager)
        {

            _framePlaceholder = rootNode.FindById<ContainerNode>("placeholder_frame").VerifyElementNotNull("placeholder_frame");
            _userName = _rootNode.FindById<AbstractTextRendererNode>("user_name").VerifyElementNotNull("user_name");
            _userBirthday = _rootNode.FindById<AbstractTextRendererNode>("user_birthday").VerifyElementNotNull("user_birthday");
            _userGender = _rootNode.FindById<AbstractTextRendererNode>("user_gender").VerifyElementNotNull("user_gender");
            _userEmailControl = rootNode.FindById<IControlComponentHolder>("email_verify_content").VerifyElementNotNull("email_verify_content");
            _userEmail = _rootNode.FindById<AbstractTextRendererNode>("user_email").VerifyElementNotNull("user_email");
            _userEmailRewardAmount = rootNode.FindById<AbstractTextRendererNode>("credit_amount").VerifyElementNotNull("credit_amount");
            _placeholderCountry = rootNode.FindById<ContainerNode>("placeholder_country").VerifyElementNotNull("placeholder_country");
            _userCountry = _rootNode.FindById<AbstractTextRendererNode>("user_country").VerifyElementNotNull("user_country");

            _editNameButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("edit_name_button");
            _editBirthdayButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("edit_birthday_button");
            _editEmailButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("edit_email_button");

            var closeButton = rootNode.FindById<AbstractButtonNode>("close_btn").VerifyElementNotNull("close_btn");
            // The base popup handles closing through this button, and an Enter key handler is
            // added to it only when the keyboard settings' HandleEnterKey is set.
            HandleCloseButton(closeButton);
            closeButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            _avatarViewModelFactory = avatarViewModelFactory;

            // The avatar view is created at the placeholder's bounding size and stays attached
            // until OnDispose removes it.
            _avatarView = avatarViewFactory.Create(_framePlaceholder.BoundingRect.Size());
            _framePlaceholder.AddChild(_avatarView);

            _flagViewFactory = flagViewFactory;

            // Each lambda reads the event at click time, so subscribers attached after
            // construction still receive clicks.
            _editNameButton.Clicked += () => EditNameButtonClicked.Invoke();
            _editBirthdayButton.Clicked += () => EditBirthdayButtonClicked.Invoke();
            _editEmailButton.Clicked += () => EditEmailButtonClicked.Invoke();

            // The country, gender and avatar buttons are kept only inside these closures, since no
            // setter changes their state.
            var editCountryButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("edit_country_button");
            var editGenderButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("edit_gender_button");
            var editAvatarButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("edit_avatar_button");

            editCountryButton.Clicked += () => EditCountryButtonClicked.Invoke();
            editGenderButton.Clicked += () => EditGenderButtonClicked.Invoke();
            editAvatarButton.Clicked += () => EditAvatarButtonClicked.Invoke();
        }

        public void SetName(string name)
        {
            _userName.SetText(name);
        }

        public void SetBirthdate(UserBirthdayModel birthday)
        {
            _userBirthday.SetText(birthday.ToString());
        }

        public void SetGender(GenderType genderType)
        {
            _userGender.SetText(genderType.ToDisplayString());
        }

        public void SetAvatar(UserAvatarModel model, int frameId)
        {
            // A frame id of 0 is passed to the view model factory as -1; any other id, such as 7,
            // goes through unchanged.
            if(frameId == 0)
            {
                frameId = -1;
            }

            _avatarView.ViewModel = _avatarViewModelFactory.Create(model, frameId);
        }

        public void SetCountry(CountryModel countryModel)
        {
            _userCountry.SetText(countryModel.Name);

            // The first call finds no flag to remove; later calls swap the old flag for the new
            // one, so this method leaves one flag in the placeholder.
            if(_countryView != null)
            {
                _placeholderCountry.RemoveChild(_countryView);
            }

            _countryView = _flagViewFactory.Create(countryModel.Flag);
            _placeholderCountry.AddChild(_countryView);
        }

        public void SetEmailAddress(string address)
        {
            // The address is shown as a watermark rather than as text, and the email block moves
            // to not_verified.
            _userEmail.TextRenderer.Watermark = address;
            _userEmailControl.ToState("not_verified");
        }

        public void SetPendingEmailAddress(string address, Color color)
        {
            // The text is cleared so that the recolored watermark showing the pending address is
            // what appears.
            _userEmail.WatermarkColor.Color = color;
            _userEmail.SetText(string.Empty);
            _userEmail.TextRenderer.Watermark = address;
            _userEmailControl.ToState("verification_process");
        }

        public void SetEditEmailButtonEnabled(bool enabled)
        {
            // The name and birthdate buttons below use the same up/disabled state pair.
            _editEmailButton.ToState(enabled ? "up" : "disabled");
        }

        public void SetVerifiedEmailAddress(string address)
        {
            // A verified address is set as real text, and the email block returns to its default
            // state.
            _userEmail.SetText(address);
            _userEmailControl.ToState("default");
        }

        public void SetBirthdateButtonEnabled(bool enable)
        {
            _editBirthdayButton.ToState(enable ? "up" : "disabled");
        }

        public void SetNameButtonEnabled(bool enable)
        {
            _editNameButton.ToState(enable ? "up" : "disabled");
        }

        public void SetRewardEmailContent()
        {
            // Only switches the email block's state; the amount itself is set separately by
            // SetEmailVerificationRewardAmount.
            _userEmailControl.ToState("reward");
        }

        public void SetEmailVerificationRewardAmount(long amount)
        {
            // The amount is formatted with ToCommaSeparatedString before display.
            _userEmailRewardAmount.SetText(amount.ToCommaSeparatedString());
        }

        protected override void OnShowed()
        {
            // Appeared fires before the base handling runs.
            Appeared();
            base.OnShowed();
        }

        protected override void OnDispose()
        {
            // The constructor added the avatar view, so it is detached here before the base
            // disposal.
            _framePlaceholder.RemoveChild(_avatarView);
            base.OnDispose();
        }
    }
}
