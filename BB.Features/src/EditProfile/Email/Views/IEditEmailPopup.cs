/*
 * Email edit popup yielding the entered address as a string. Typing arrives through
 * EmailTextChanged; submit, default email and privacy policy clicks are separate events. The owner
 * sets the address, the submit button state, an invalid-entry state, a verification reward amount
 * or no reward, and the default email text and content.
 */
namespace BB.Features.EditProfile.Email.Views
{
    using BB.Assets;
    using BB.Controllers;
    using ContentSystem.Scenes;
    using System;

    public interface IEditEmailPopup : IContentViewWithResult<string>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        /// <summary>
        /// The boolean payload is the only data this click carries.
        /// </summary>
        event Action<bool> DefaultEmailClicked;
        event Action SubmitButtonClicked;
        event Action PrivacyPolicyButtonClicked;
        event Action<string> EmailTextChanged;
        event Action Appeared;

        void SetEmailAddress(string address);

        void SetSubmitButtonEnabled(bool enabled);

        void SetIncorrectEmailEntered();

        void SetVerificationRewardAmount(long amount);

        void SetNoVerificationReward();

        void SetDefaultEmailText(string text);

        void SetVerificationContent(bool withDefaultEmail);
        
        void CheckDefaultEmail();
    }
}
