/*
 * Reports edit-profile button clicks and popup impressions to two analytics channels at once. Each
 * public method picks a subject and an EditProfileAnalyticsSource. A helper builds a parameter
 * dictionary and sends it to the game instrumentation facade as a custom event named editProfileUi
 * or editProfileImpression. The matching generated event factory is called with the source cast to
 * int, and its result goes to the event stream. Clicks carry action, source and subject;
 * impressions carry the source, plus a subject only for a first-time email popup.
 */
using System.Collections.Generic;
using BB.Features.EditProfile.Analytics.Models;
using EventStream;

namespace BB.Features.EditProfile.Analytics
{
    internal class EditProfileAnalytics : IEditProfileAnalytics
    {
        /// <summary>
        /// Custom event names for the instrumentation facade: clicks go under the first,
        /// impressions under the second.
        /// </summary>
        private const string UiEventName = "editProfileUi";
        private const string ImpressionEventName = "editProfileImpression";

        /// <summary>
        /// Dictionary keys shared by every custom event built below.
        /// </summary>
        private const string SourceParameter = "source";
        private const string ActionParameter = "action";
        private const string SubjectParameter = "subject";

        /// <summary>
        /// Subject values that name which button was clicked.
        /// </summary>
        private const string EditProfileButton = "edit_profile_button";
        private const string SetButton = "set_button";
        private const string ShowMeButton = "show_me_button";
        private const string LaterButton = "later_button";
        private const string EditEmailButton = "edit_email_button";
        private const string EditEmailSubmitButton = "submit_button";
        private const string EditEmailCheckYourEmailButton = "check_your_email_button";

        /// <summary>
        /// Receives the dictionary-based custom events, while the event stream receives the
        /// generated Event objects.
        /// </summary>
        private readonly BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly IEventStream _eventStream;


        public EditProfileAnalytics(BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade gameInstrumentationFacade,
            IEventStream eventStream)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _eventStream = eventStream;
        }


        public void SendEditProfileButtonClicked()
        {
            // The edit profile button is reported with the Inventory source, not EditProfile.
            SendUiClick(EditProfileButton, EditProfileAnalyticsSource.Inventory, GeneratedEvents.USER_PROFILE_EDIT_PROFILE_BUTTON_CLICKED);
        }

        public void SendSetYourProfileSetButtonClicked()
        {
            SendUiClick(SetButton, EditProfileAnalyticsSource.SetYourProfile, GeneratedEvents.SET_YOUR_PROFILE_SET_BUTTON_CLICKED);
        }

        public void SendYourPersonalizedProfileShowMeButtonClicked()
        {
            SendUiClick(ShowMeButton, EditProfileAnalyticsSource.YourPersonalizedProfile, GeneratedEvents.YOUR_PERSONALIZED_PROFILE_SHOW_ME_BUTTON_CLICKED);
        }

        public void SendYourPersonalizedProfileLaterButtonClicked()
        {
            SendUiClick(LaterButton, EditProfileAnalyticsSource.YourPersonalizedProfile, GeneratedEvents.YOUR_PERSONALIZED_PROFILE_LATER_BUTTON_CLICKED);
        }

        public void SendEditEmailButtonClicked()
        {
            SendUiClick(EditEmailButton, EditProfileAnalyticsSource.EditProfile, GeneratedEvents.EDIT_EMAIL_BUTTON_CLICKED);
        }

        public void SendEditEmailSubmitButtonClicked()
        {
            SendUiClick(EditEmailSubmitButton, EditProfileAnalyticsSource.EditEmail, GeneratedEvents.EDIT_EMAIL_SUBMIT_BUTTON_CLICKED);
        }

        public void SendCheckYourEmailButtonClicked()
        {
            SendUiClick(EditEmailCheckYourEmailButton, EditProfileAnalyticsSource.CheckYourEmail, GeneratedEvents.EDIT_EMAIL_CHECK_YOUR_EMAIL_BUTTON_CLICKED);
        }

        public void SendSocialConnectPopupClosedImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.SocialConnect, GeneratedEvents.SOCIAL_CONNECT_POPUP_CLOSED_IMPRESSION);
        }

        public void SendIntroPopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.Intro, GeneratedEvents.INTRO_POPUP_IMPRESSION);
        }

        public void SendSetYourProfilePopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.SetYourProfile, GeneratedEvents.SET_YOUR_PROFILE_POPUP_IMPRESSION);
        }

        public void SendYourPersonalizedProfilePopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.YourPersonalizedProfile, GeneratedEvents.YOUR_PERSONALIZED_PROFILE_POPUP_IMPRESSION);
        }

        public void SendEditProfilePopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.EditProfile, GeneratedEvents.EDIT_PROFILE_POPUP_IMPRESSION);
        }

        public void SendEditAvatarPopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.EditAvatar, GeneratedEvents.EDIT_AVATAR_POPUP_IMPRESSION);
        }

        public void SendEditNamePopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.EditName, GeneratedEvents.EDIT_NAME_POPUP_IMPRESSION);
        }

        public void SendEditCountryPopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.EditCountry, GeneratedEvents.EDIT_COUNTRY_POPUP_IMPRESSION);
        }

        /// <summary>
        /// Built by hand rather than through SendImpressionSource because both the subject key and
        /// the generated event depend on firstTime; with firstTime false, the dictionary holds only
        /// the source.
        /// </summary>
        public void SendEditEmailPopupImpression(bool firstTime)
        {
            var source = EditProfileAnalyticsSource.EditEmail;
            var prm = new Dictionary<string, object>
            {
                [SourceParameter] = source
            };

            if (firstTime)
                prm[SubjectParameter] = "first_time";

            // This generated factory takes firstTime as well as the source int, unlike the others,
            // which are passed in as Func<int, Event>.
            SendImpression(prm, GeneratedEvents.EDIT_EMAIL_POPUP_IMPRESSION(firstTime, (int) source));
        }

        public void SendEditGenderPopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.EditGender, GeneratedEvents.EDIT_GENDER_POPUP_IMPRESSION);
        }

        public void SendEditBirthdatePopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.EditBirthdate, GeneratedEvents.EDIT_BIRTHDATE_POPUP_IMPRESSION);
        }

        public void SendCheckYourEmailPopupImpression()
        {
            SendImpressionSource(EditProfileAnalyticsSource.CheckYourEmail, GeneratedEvents.CHECK_YOUR_EMAIL_POPUP_IMPRESSION);
        }

        /// <summary>
        /// Only the instrumentation custom event is sent here; no event stream event is produced
        /// for this tooltip.
        /// </summary>
        public void SendNiceToMeetYouTooltipImpression()
        {
            SendCustomEvent(ImpressionEventName, new Dictionary<string, object>
            {
                [SourceParameter] = EditProfileAnalyticsSource.NiceToMeetYouTooltip
            });
        }


        /// <summary>
        /// The action is always Clicked. The source enum goes into the dictionary as is, and the
        /// generated factory gets the same source as an int, so both channels carry the same
        /// source.
        /// </summary>
        private void SendUiClick(string subject, EditProfileAnalyticsSource source, System.Func<int, Event> eventFunc)
        {
            var prm = new Dictionary<string, object>
            {
                [ActionParameter] = EditProfileAnalyticsAction.Clicked,
                [SourceParameter] = source,
                [SubjectParameter] = subject
            };

            SendUi(prm, eventFunc.Invoke((int) source));
        }

        private void SendImpressionSource(EditProfileAnalyticsSource source, System.Func<int, Event> eventFunc)
        {
            var prm = new Dictionary<string, object>
            {
                [SourceParameter] = source
            };

            SendImpression(prm, eventFunc.Invoke((int) source));
        }

        /// <summary>
        /// The facade event is sent first; the event stream send is then started, and its result is
        /// not awaited.
        /// </summary>
        private void SendUi(Dictionary<string, object> parameters, Event eventStreamEvent)
        {
            SendCustomEvent(UiEventName, parameters);
            _eventStream.SendAsync(eventStreamEvent);
        }

        private void SendImpression(Dictionary<string, object> parameters, Event eventStreamEvent)
        {
            SendCustomEvent(ImpressionEventName, parameters);
            _eventStream.SendAsync(eventStreamEvent);
        }

        /// <summary>
        /// Single path to the facade, shared by the UI, impression and tooltip events.
        /// </summary>
        private void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
        {
            _gameInstrumentationFacade.SendCustomEvent(eventName, parameters);
        }
    }
}
