/*
 * Reports user interactions with the friends feature to two analytics sinks in one call: a named
 * custom event with a parameter dictionary goes to the instrumentation facade, and a typed event
 * built by GeneratedEvents goes to the event stream. Most public methods pick a
 * BsnFriendsAnalyticsAction and an event factory and pass them to the private SendUi,
 * SendUiWithIndication, SendUiWithSource or SendImpression helpers. Those helpers build the
 * dictionary, send it under "friendsAction" or "friendsImpression", and then send the stream
 * event. Tutorial methods turn a step index into an action through fixed per-tutorial
 * dictionaries. The join, tooltip and notification methods near the end build their dictionaries
 * inline and use string action names rather than enum values.
 */
using System;
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using EventStream;

namespace BB.Features.SocialNetwork.Friends.Analytics
{
    /// <summary>
    /// The only state an instance holds is the three injected dependencies and the read-only step
    /// tables, so each call stands alone and calls may come in any order.
    /// </summary>
    public class BingoSocialRelationsAnalytics : IBingoSocialRelationsAnalytics
    {
        /// <summary>
        /// Custom-event names passed as the first argument to SendCustomEvent. Clicks go under
        /// "friendsAction" and shown-on-screen events go under "friendsImpression". The two
        /// friends-center names are used only by the search-mode and join methods.
        /// </summary>
        private const string UiActionName = "friendsAction";
        private const string ImpressionName = "friendsImpression";
        private const string FriendsCenterActionName = "friendsCenterAction";
        private const string FriendsJoinActionName = "friendsJoinAction";
        private const string JoinActionParamName = "Join";
        private const string JoinSourceParamName = "Friends Center";

        /// <summary>
        /// The playing-friends family uses a single custom-event name and tells its events apart by
        /// a string in the "action" parameter. This differs from the enum-valued action used by the
        /// other helpers.
        /// </summary>
        private const string PlayingFriendsAction = "playingFriendsAction";
        private const string JoinYourFriendTutorialActionName = "Join your friend tutorial - Impression";
        private const string JoinYourFriendTooltipActionName = "Join you friend tooltip - Impression";
        private const string FriendJoinedNotificationImpressionName = "NFC - Join Tooltip BCS Impression";
        private const string NfcFriendsNotInCityPopupShownImpressionName = "Oopsie while join room -friend already left";

        /// <summary>
        /// Keys of the parameter dictionaries. A key that appears twice in one initializer would
        /// overwrite the earlier value, because the indexer form sets the key rather than adding
        /// it.
        /// </summary>
        private const string SourceParameter = "source";
        private const string ActionParameter = "action";
        private const string IndicationParameter = "indication";
        private const string UserIdParameter = "actorUserId";
        private const string SourceUuidParameter = "uuid";
        
        /// <summary>
        /// This constant holds the same key string as UserIdParameter, so either constant addresses
        /// the same dictionary entry.
        /// </summary>
        private const string ActorUserIdParameter = "actorUserId"; 
        private const string TargetUserIdParameter = "targetUserId"; 

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly IEventStream _eventStream;
        /// <summary>
        /// Used only to read the current user's id at send time, through
        /// _session.UserProfile.UserId, for the search-mode and join events.
        /// </summary>
        private readonly GameSession _session;

        /// <summary>
        /// Maps the 1-based map-tutorial step index to its click action. Keys run from 1 to 6,
        /// while the impression map below also has step 7. MapTutorialStepButtonClicked(7)
        /// therefore throws KeyNotFoundException from the indexer, and nothing is sent.
        /// </summary>
        private readonly Dictionary<int, BsnFriendsAnalyticsAction> 
            _friendsCenterTutorialStepUiActionMap = new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.MapTutorialMitzyIntroductionClick,
                [2] = BsnFriendsAnalyticsAction.MapTutorialBsnIntroductionClick,
                [3] = BsnFriendsAnalyticsAction.MapTutorialOpenFriendCenterClick,
                [4] = BsnFriendsAnalyticsAction.MapTutorialFriendRequestsClick,
                [5] = BsnFriendsAnalyticsAction.MapTutorialAcceptFriendRequestClick,
                [6] = BsnFriendsAnalyticsAction.MapTutorialCheckGiftCenterClick,
            };

        /// <summary>
        /// Impression actions for map-tutorial steps 1 through 7. Step 7 records the search-friends
        /// impression that the click map has no entry for.
        /// </summary>
        private readonly Dictionary<int, BsnFriendsAnalyticsAction> 
            _friendsCenterTutorialStepImpressionMap = new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.MapTutorialMitzyIntroductionImpression,
                [2] = BsnFriendsAnalyticsAction.MapTutorialBsnIntroductionImpression,
                [3] = BsnFriendsAnalyticsAction.MapTutorialOpenFriendCenterImpression,
                [4] = BsnFriendsAnalyticsAction.MapTutorialFriendRequestsImpression,
                [5] = BsnFriendsAnalyticsAction.MapTutorialAcceptFriendRequestImpression,
                [6] = BsnFriendsAnalyticsAction.MapTutorialCheckGiftCenterImpression,
                [7] = BsnFriendsAnalyticsAction.MapTutorialOpenSearchFriendsImpression
            };

        /// <summary>
        /// Impression actions for chat-tutorial steps 1 through 4.
        /// </summary>
        private readonly Dictionary<int, BsnFriendsAnalyticsAction>
            _friendsCenterChatTutorialStepImpressionMap = new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.ChatTutorialNewLabelImpression,
                [2] = BsnFriendsAnalyticsAction.ChatTutorialMitzyIntroductionImpression,
                [3] = BsnFriendsAnalyticsAction.ChatTutorialMitzyAddFriendImpression,
                [4] = BsnFriendsAnalyticsAction.ChatTutorialReturnToCityImpression

            };
        
        /// <summary>
        /// Click actions for the chat tutorial, keyed 1, 2 and 4 only. SendChatTutorialUiAction(3)
        /// fails at the indexer with KeyNotFoundException before any event is built or sent.
        /// </summary>
        private readonly Dictionary<int, BsnFriendsAnalyticsAction>
            _friendsCenterChatTutorialStepUiActionMap = new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.ChatTutorialNewLabelClick,
                [2] = BsnFriendsAnalyticsAction.ChatTutorialMitzyIntroductionClick,
                [4] = BsnFriendsAnalyticsAction.ChatTutorialReturnToCityClick
            };

        /// <summary>
        /// Click actions for the new-friends-center tutorial shown to a new user, keyed 1 to 6. The
        /// impression table below adds step 7.
        /// </summary>
        private readonly Dictionary<int, BsnFriendsAnalyticsAction> _nfcTutorialStepUiActionMap =
            new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.NfcMitzyIntroductionTutorialStepClick,
                [2] = BsnFriendsAnalyticsAction.NfcMitzyAcquaintanceTutorialStepClick,
                [3] = BsnFriendsAnalyticsAction.NfcInviteToRequestPageTutorialStepClick,
                [4] = BsnFriendsAnalyticsAction.NfcAcceptFriendshipTutorialStepClick,
                [5] = BsnFriendsAnalyticsAction.NfcBingoFriendsTutorialStepClick,
                [6] = BsnFriendsAnalyticsAction.NfcMitzyFlyingGiftTutorialStepClick
            };
        
        private readonly Dictionary<int, BsnFriendsAnalyticsAction> _nfcTutorialStepImpressionMap =
            new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.NfcMitzyIntroductionTutorialImpression,
                [2] = BsnFriendsAnalyticsAction.NfcMitzyAcquaintanceTutorialImpression,
                [3] = BsnFriendsAnalyticsAction.NfcInviteToRequestPageTutorialImpression,
                [4] = BsnFriendsAnalyticsAction.NfcAcceptFriendshipTutorialImpression,
                [5] = BsnFriendsAnalyticsAction.NfcBingoFriendsTutorialImpression,
                [6] = BsnFriendsAnalyticsAction.NfcMitzyFlyingGiftTutorialImpression,
                [7] = BsnFriendsAnalyticsAction.NfcMapGiftTutorialStepImpression
            };
        
        /// <summary>
        /// Step tables for the shorter tutorial variant shown to an existing user, keyed 1 to 3.
        /// The public methods that read them emit the same GeneratedEvents as the new-user variant,
        /// so only the facade action tells the two variants apart.
        /// </summary>
        private readonly Dictionary<int, BsnFriendsAnalyticsAction> _nfcTutorialStepsUiActionsForExistingUser =
            new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.NfcMitzyWelcomesTutorialStepClick,
                [2] = BsnFriendsAnalyticsAction.NfcQuickSearchTutorialStepClick,
                [3] = BsnFriendsAnalyticsAction.NfcMitzyHelpTutorialStepClick
            };

        private readonly Dictionary<int, BsnFriendsAnalyticsAction> _nfcTutorialStepsImpressionsForExistingUser =
            new Dictionary<int, BsnFriendsAnalyticsAction>
            {
                [1] = BsnFriendsAnalyticsAction.NfcMitzyWelcomesTutorialImpression,
                [2] = BsnFriendsAnalyticsAction.NfcQuickSearchTutorialImpression,
                [3] = BsnFriendsAnalyticsAction.NfcMitzyHelpTutorialImpression
            };

        /// <summary>
        /// The dependencies are stored as given, with no null check. A null argument surfaces only
        /// when the first send method uses it.
        /// </summary>
        public BingoSocialRelationsAnalytics(IGameInstrumentationFacade gameInstrumentationFacade,
                                             IEventStream eventStream,
                                             GameSession session)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _eventStream = eventStream;
            _session = session;
        }

        /// <summary>
        /// The facade receives the source enum value itself, while the event stream receives the
        /// source cast to int (see SendUiWithSource).
        /// </summary>
        public void OpenUserProfileButtonClicked(BsnFriendsAnalyticsSource source)
        {
            SendUiWithSource(BsnFriendsAnalyticsAction.OpenUserProfile, 
                source,
                GeneratedEvents.BSN_FRIENDS_OPEN_USER_PROFILE_BUTTON_CLICKED);
        }

        /// <summary>
        /// The pending-request count becomes the "indication" parameter and is also passed to the
        /// event factory. For example, 3 pending requests yields indication = 3 on both sinks.
        /// </summary>
        public void OpenFriendsCenterButtonClicked(int pendingFriendRequests)
        {
            SendUiWithIndication(BsnFriendsAnalyticsAction.OpenFriendsCenter,
                pendingFriendRequests,
                GeneratedEvents.BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_CLICKED);
        }

        public void SendFriendsCenterShownImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.FriendsCenterShownImpression,
                GeneratedEvents.BSN_FRIENDS_FRIENDS_CENTER_SHOWN_IMPRESSION);
        }

        /// <summary>
        /// The step index is looked up before the stream event is created. The lambda defers the
        /// GeneratedEvents call until SendUi invokes it, so an unknown index throws before either
        /// sink is reached.
        /// </summary>
        public void NfcMapTutorialStepButtonClicked(int stepIndex)
        {
            SendUi(_nfcTutorialStepUiActionMap[stepIndex],
                () => GeneratedEvents.NEW_FRIENDS_CENTER_TUTORIAL_STEP_BUTTON_CLICKED(stepIndex));
        }
        
        /// <summary>
        /// Step 1 reports NfcMitzyIntroductionTutorialImpression to the facade and
        /// NEW_FRIENDS_CENTER_TUTORIAL_STEP_STARTED_IMPRESSION(1) to the stream.
        /// </summary>
        public void SendNfcMapTutorialStepStartedImpression(int stepIndex)
        {
            SendImpression(_nfcTutorialStepImpressionMap[stepIndex],
                () => GeneratedEvents.NEW_FRIENDS_CENTER_TUTORIAL_STEP_STARTED_IMPRESSION(stepIndex));
        }

        /// <summary>
        /// This produces the same stream event as NfcMapTutorialStepButtonClicked for the same
        /// index. For example, step 1 here sends NfcMitzyWelcomesTutorialStepClick to the facade,
        /// while step 1 there sends NfcMitzyIntroductionTutorialStepClick, and both send
        /// NEW_FRIENDS_CENTER_TUTORIAL_STEP_BUTTON_CLICKED(1).
        /// </summary>
        public void NfcTutorialForExistingUserStepButtonClicked(int stepIndex)
        {
            SendUi(_nfcTutorialStepsUiActionsForExistingUser[stepIndex],
                () => GeneratedEvents.NEW_FRIENDS_CENTER_TUTORIAL_STEP_BUTTON_CLICKED(stepIndex));
        }
        
        /// <summary>
        /// Valid indexes are 1 to 3. The stream event matches the one
        /// SendNfcMapTutorialStepStartedImpression sends for the same index.
        /// </summary>
        public void SendNfcTutorialForExistingUserStepStartedImpression(int stepIndex)
        {
            SendImpression(_nfcTutorialStepsImpressionsForExistingUser[stepIndex],
                () => GeneratedEvents.NEW_FRIENDS_CENTER_TUTORIAL_STEP_STARTED_IMPRESSION(stepIndex));
        }

        public void OpenFriendsRequestsTabButtonClicked(int pendingFriendRequests)
        {
            SendUiWithIndication(BsnFriendsAnalyticsAction.OpenFriendsRequestTab,
                pendingFriendRequests,
                GeneratedEvents.BSN_FRIENDS_OPEN_FRIENDS_REQUESTS_TAB_BUTTON_CLICKED);
        }

        public void InviteFbFriendButtonClicked(BsnFriendsAnalyticsSource source)
        {
            SendUiWithSource(BsnFriendsAnalyticsAction.InviteFbFriend,
                source,
                GeneratedEvents.BSN_FRIENDS_INVITE_FB_FRIEND_BUTTON_CLICKED);
        }

        public void InviteFriendButtonClicked(BsnFriendsAnalyticsSource source)
        {
            SendUiWithSource(BsnFriendsAnalyticsAction.InviteFriend,
                source,
                GeneratedEvents.BSN_FRIENDS_INVITE_FRIEND_BUTTON_CLICKED);
        }

        public void SendSearchFriendsTabIsShownImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.SearchFriendImpression,
                GeneratedEvents.BSN_FRIENDS_SEND_SEARCH_FRIENDS_IMPRESSION);
        }

        public void OpenFriendsCenterButtonWithLabelNewClicked()
        {
            // Non-indexed actions pass a method group as the Func<Event>, so the event is created
            // inside SendUi after the dictionary is built.
            SendUi(BsnFriendsAnalyticsAction.FriendsCenterLabelNewClicked,
                GeneratedEvents.BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_WITH_LABEL_NEW_CLICKED);
        }

        public void SendLabelNewShownImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.FriendsCenterLabelNewAppearedImpression,
                GeneratedEvents.BSN_FRIENDS_SEND_FRIENDS_CENTER_BUTTON_LABEL_NEW_SHOWN_IMPRESSION);
        }

        /// <summary>
        /// Valid indexes are 1 to 6, taken from _friendsCenterTutorialStepUiActionMap.
        /// </summary>
        public void MapTutorialStepButtonClicked(int stepIndex)
        {
            SendUi(_friendsCenterTutorialStepUiActionMap[stepIndex],
                () => GeneratedEvents.BSN_FRIENDS_MAP_TUTORIAL_STEP_BUTTON_CLICKED(stepIndex));
        }

        public void SendMapTutorialStepStartedImpression(int stepIndex)
        {
            SendImpression(_friendsCenterTutorialStepImpressionMap[stepIndex],
                () => GeneratedEvents.BSN_FRIENDS_MAP_TUTORIAL_STEP_STARTED_IMPRESSION(stepIndex));
        }

        /// <summary>
        /// The chat click table has no key 3. Callers may pass only 1, 2 or 4.
        /// </summary>
        public void SendChatTutorialUiAction(int stepIndex)
        {
            SendUi(_friendsCenterChatTutorialStepUiActionMap[stepIndex],
                () => GeneratedEvents.BSN_FRIENDS_CHAT_TUTORIAL_STEP_BUTTON_CLICKED(stepIndex));
        }
        
        /// <summary>
        /// Valid indexes are 1 to 4.
        /// </summary>
        public void SendChatTutorialStepStartedImpression(int stepIndex)
        {
            SendImpression(_friendsCenterChatTutorialStepImpressionMap[stepIndex], 
                () => GeneratedEvents.BSN_FRIENDS_CHAT_TUTORIAL_STEP_STARTED_IMPRESSION(stepIndex));
        }
        
        public void SendChatTutorialForceClosedAction()
        {
            SendUi(BsnFriendsAnalyticsAction.ChatTutorialForceCloseAction,
                GeneratedEvents.BSN_FRIENDS_CHAT_TUTORIAL_FORCE_CLOSE_ACTION);
        }

        public void SendFriendRequestNotificationImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.FriendRequestNotificationImpression,
                GeneratedEvents.BSN_FRIENDS_FRIEND_REQUEST_NOTIFICATION_IMPRESSION);
        }

        public void SendFriendApprovalNotificationImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.FriendApprovalNotificationImpression,
                GeneratedEvents.BSN_FRIENDS_FRIEND_APPROVAL_NOTIFICATION_IMPRESSION);
        }

        public void SendIgnoreFriendRequestNotification()
        {
            SendUi(BsnFriendsAnalyticsAction.IgnoreFriendRequestNotification,
                GeneratedEvents.BSN_FRIENDS_IGNORE_FRIEND_REQUEST_NOTIFICATION);
        }

        public void SendTimeoutNotification()
        {
            SendUi(BsnFriendsAnalyticsAction.TimeoutNotification,
                GeneratedEvents.BSN_FRIENDS_TIMEOUT_NOTIFICATION);
        }

        public void SendNotificationDeclineClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.FriendNotificationDeclineClick,
                GeneratedEvents.BSN_FRIENDS_FRIEND_NOTIFICATION_DECLINE_CLICK);
        }

        public void SendNotificationAcceptClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.FriendNotificationAcceptClick,
                GeneratedEvents.BSN_FRIENDS_FRIEND_NOTIFICATION_ACCEPT_CLICK);
        }

        public void SendMitzyClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.FriendsCenterMitzyClick, 
                GeneratedEvents.BSN_FRIENDS_CENTER_MITZY_CLICK);
        }

        public void SendLabelNewShownFromSearchTutorialImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.FriendsCenterLabelNewAppearedForSearchImpression,
                GeneratedEvents.BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_IMPRESSION);
        }

        public void OpenFriendsCenterButtonWithLabelNewForSearchTutorialClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.FriendsCenterLabelNewForSearchClicked,
                GeneratedEvents.BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_CLICKED);
        }

        public void SendNotificationDismissClicked()
        {
            // The dismiss and open-search methods are reported under action names that begin with
            // MapTutorial, not Notification, and they use the search-tutorial stream events.
            SendUi(BsnFriendsAnalyticsAction.MapTutorialDismissSearchTutorialClick,
                GeneratedEvents.BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_DISMISS_CLICKED);
        }

        public void SendNotificationOpenSearchFriendsClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.MapTutorialOpenSearchFriendsClick,
                GeneratedEvents.BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_INVITE_FRIENDS_CLICKED);
        }

        public void SendNotificationSendInviteClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.SearchSendInviteLClick,
                GeneratedEvents.BSN_FRIENDS_PANEL_SEARCH_TAB_SEND_INVITE_CLICKED);
        }
        
        public void OpenConsentPopupImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.SyncFriendsConsentPopupImpression,
                GeneratedEvents.BSN_CONSENT_POPUP_IMPRESSION);
        }
        
        public void SendConsentButtonClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.SyncFriendsConsentPopupButtonClicked,
                GeneratedEvents.BSN_CONSENT_POPUP_CONSENT_BUTTON_CLICKED);
        }
        
        public void OpenSyncPopupImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.SyncFriendsSyncPopupImpression,
                GeneratedEvents.BSN_SYNC_POPUP_IMPRESSION);
        }
        
        public void SyncFriendsButtonClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.SyncFriendsSyncPopupButtonClicked,
                GeneratedEvents.BSN_SYNC_POPUP_SYNC_BUTTON_CLICKED);
        }
        
        public void ShowFriendsCenterSyncButtonImpression()
        {
            SendImpression(BsnFriendsAnalyticsAction.SyncFriendsSyncButtonImpression,
                GeneratedEvents.BSN_FRIEND_CENTER_SYNC_BUTTON_IMPRESSION);
        }

        public void FriendsCenterSyncButtonClicked()
        {
            SendUi(BsnFriendsAnalyticsAction.SyncFriendsSyncButtonClicked,
                GeneratedEvents.BSN_FRIEND_CENTER_SYNC_BUTTON_CLICKED);
        }
        
        /// <summary>
        /// The tutorial indication goes to both sinks: as the "indication" parameter on the facade
        /// and as the argument to the stream event.
        /// </summary>
        public void JoinYourFriendTutorialImpression(int indication)
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = JoinYourFriendTutorialActionName,
                [IndicationParameter] = indication,
            };
                    
            // Facade first, then stream. This matches the order in the private helpers.
            _gameInstrumentationFacade.SendCustomEvent(PlayingFriendsAction, analyticParameters);
            _eventStream.SendAsync(GeneratedEvents.JOIN_YOUR_FRIEND_TUTORIAL_IMPRESSION(indication));
        }

        public void JoinYourFriendTooltipImpression()
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = JoinYourFriendTooltipActionName,
            };
                    
            _gameInstrumentationFacade.SendCustomEvent(PlayingFriendsAction, analyticParameters);
            _eventStream.SendAsync(GeneratedEvents.JOIN_YOUR_FRIEND_TOOLTIP_IMPRESSION());
        }

        /// <summary>
        /// Reports to the facade only; no stream event is sent. The action and source are inline
        /// literals rather than constants.
        /// </summary>
        public void SendFriendsCenterEnteredSearchMode()
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActorUserIdParameter] = _session.UserProfile.UserId,
                [ActionParameter] = "Friends list search",
                [SourceParameter] = "Friends center"
            };

            _gameInstrumentationFacade.SendCustomEvent(FriendsCenterActionName, analyticParameters);
        }

        /// <summary>
        /// Records a join from the new friends center. The facade receives a dictionary with the
        /// acting and target user ids, the source uuid, and the fixed "Join" and "Friends Center"
        /// strings. The stream event receives the same five values as positional arguments.
        /// </summary>
        public void SendNewFriendsCenterJoinButtonClicked(string sourceUuid, string joinUserId)
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActorUserIdParameter] = _session.UserProfile.UserId,
                [TargetUserIdParameter] = joinUserId,
                [SourceUuidParameter] = sourceUuid,
                [ActionParameter] = JoinActionParamName,
                [SourceParameter] = JoinSourceParamName
            };

            // Here the stream event is sent before the facade event, the reverse of every other
            // method. The user id is read from the session separately for the dictionary and for
            // this call.
            _eventStream.SendAsync(GeneratedEvents.NEW_FRIENDS_CENTER_JOIN_BUTTON_CLICKED(_session.UserProfile.UserId,
                joinUserId,
                sourceUuid,
                JoinActionParamName,
                JoinSourceParamName));
            _gameInstrumentationFacade.SendCustomEvent(FriendsJoinActionName, analyticParameters);
        }

        /// <summary>
        /// Uses the same playing-friends event name as the join-your-friend methods. Only the
        /// action string differs.
        /// </summary>
        public void SendFriendJoinedNotificationImpression()
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = FriendJoinedNotificationImpressionName
            };

            _gameInstrumentationFacade.SendCustomEvent(PlayingFriendsAction, analyticParameters);
            _eventStream.SendAsync(GeneratedEvents.FRIEND_JOINED_NOTIFICATION_IMPRESSION());
        }

        /// <summary>
        /// Same pattern as the previous method: a single-entry dictionary under the playing-friends
        /// name, followed by a parameterless stream event.
        /// </summary>
        public void SendNfcFriendNotInCityPopupShownImpression()
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = NfcFriendsNotInCityPopupShownImpressionName
            };
            
            _gameInstrumentationFacade.SendCustomEvent(PlayingFriendsAction, analyticParameters);
            _eventStream.SendAsync(GeneratedEvents.NFC_FRIEND_NOT_IN_CITY_POPUP_SHOWN_IMPRESSION());
        }
        
        /// <summary>
        /// Builds an action-plus-indication dictionary. The same int is passed to the stream-event
        /// factory, so both sinks carry the identical count.
        /// </summary>
        private void SendUiWithIndication(BsnFriendsAnalyticsAction action,
                                          int indication,
                                          Func<int, Event> eventStreamEvent)
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = action,
                [IndicationParameter] = indication
            };

            // The factory runs here, before SendUi, so an exception while building the event
            // prevents the facade event as well.
            SendUi(analyticParameters, eventStreamEvent.Invoke(indication));
        }
        
        /// <summary>
        /// The dictionary stores the source as the enum value, while the factory receives its
        /// underlying int. A source whose underlying value is 2 therefore reaches the stream as 2.
        /// </summary>
        private void SendUiWithSource(BsnFriendsAnalyticsAction action,
                                      BsnFriendsAnalyticsSource source,
                                      Func<int, Event> eventStreamEvent)
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = action,
                [SourceParameter] = source
            };

            SendUi(analyticParameters, eventStreamEvent.Invoke((int)source));
        }

        /// <summary>
        /// Base path for click events that carry only an action. It wraps the action in a one-entry
        /// dictionary and creates the stream event on demand.
        /// </summary>
        private void SendUi(BsnFriendsAnalyticsAction action,
                            Func<Event> eventStreamEvent)
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = action
            };

            SendUi(analyticParameters, eventStreamEvent.Invoke());
        }
        
        /// <summary>
        /// The shared final step for every click event: the facade receives the "friendsAction"
        /// event, then the stream event is dispatched asynchronously without waiting for it here.
        /// </summary>
        private void SendUi(Dictionary<string, object> parameters,
                            Event eventStreamEvent)
        {
            _gameInstrumentationFacade.SendCustomEvent(UiActionName, parameters);
            _eventStream.SendAsync(eventStreamEvent);
        }

        /// <summary>
        /// Impression counterpart of SendUi. It sends under "friendsImpression" instead, and
        /// invokes the factory only after the facade call, so a throwing factory still leaves the
        /// facade event sent.
        /// </summary>
        private void SendImpression(BsnFriendsAnalyticsAction action,
                                    Func<Event> eventStreamEvent)
        {
            var analyticParameters = new Dictionary<string, object>
            {
                [ActionParameter] = action
            };
            
            _gameInstrumentationFacade.SendCustomEvent(ImpressionName, analyticParameters);
            _eventStream.SendAsync(eventStreamEvent.Invoke());
        }
        
        /// <summary>
        /// The action codes placed in the "action" parameter. Explicit assignments make the
        /// declaration order differ from the numeric order, so each member's value must be worked
        /// out from the nearest preceding assignment.
        /// </summary>
        private enum BsnFriendsAnalyticsAction
        {
            /// <summary>
            /// Implicit numbering runs from 1 here up to ChatTutorialReturnToCityClick, which is
            /// 33.
            /// </summary>
            OpenUserProfile = 1,
            OpenFriendsCenter,
            OpenFriendsRequestTab,
            InviteFbFriend,
            InviteFriend,
            SearchSendInviteLClick,
            SearchFriendImpression,
            MapTutorialMitzyIntroductionImpression,
            MapTutorialMitzyIntroductionClick,
            MapTutorialBsnIntroductionImpression,
            MapTutorialBsnIntroductionClick,
            MapTutorialOpenFriendCenterImpression,
            MapTutorialOpenFriendCenterClick,
            MapTutorialFriendRequestsImpression,
            MapTutorialFriendRequestsClick,
            MapTutorialAcceptFriendRequestImpression,
            MapTutorialAcceptFriendRequestClick,
            MapTutorialCheckGiftCenterImpression,
            MapTutorialCheckGiftCenterClick,
            FriendRequestNotificationImpression,
            FriendApprovalNotificationImpression,
            IgnoreFriendRequestNotification,
            OutsidePickNotification,
            TimeoutNotification,
            FriendNotificationDeclineClick,
            FriendNotificationAcceptClick,
            ChatTutorialNewLabelImpression,
            ChatTutorialNewLabelClick,
            ChatTutorialMitzyIntroductionImpression,
            ChatTutorialMitzyIntroductionClick,
            ChatTutorialMitzyAddFriendImpression,
            ChatTutorialReturnToCityImpression,
            ChatTutorialReturnToCityClick,
            /// <summary>
            /// Set to 42 explicitly. The next member resets the counter to 34, so
            /// FriendsCenterLabelNewClicked through FriendsCenterLabelNewForSearchClicked take 34
            /// to 37.
            /// </summary>
            ChatTutorialForceCloseAction = 42,
            FriendsCenterLabelNewClicked = 34,
            FriendsCenterLabelNewAppearedImpression,
            FriendsCenterLabelNewAppearedForSearchImpression,
            FriendsCenterLabelNewForSearchClicked,
            /// <summary>
            /// Set to 41. The search-tutorial members that follow restart at 38 and take 38, 39 and
            /// 40, which fills the gap left before 41.
            /// </summary>
            FriendsCenterMitzyClick = 41,
            MapTutorialOpenSearchFriendsClick = 38,
            MapTutorialDismissSearchTutorialClick,
            MapTutorialOpenSearchFriendsImpression,
            /// <summary>
            /// Numbering resumes at 43, just after ChatTutorialForceCloseAction (42). From here the
            /// values run on without gaps: FriendsCenterShownImpression is 49 and
            /// NfcMapGiftTutorialStepImpression is 68. A member inserted anywhere in this run
            /// shifts every later value.
            /// </summary>
            SyncFriendsConsentPopupImpression = 43,
            SyncFriendsConsentPopupButtonClicked,
            SyncFriendsSyncPopupImpression,
            SyncFriendsSyncPopupButtonClicked,
            SyncFriendsSyncButtonImpression,
            SyncFriendsSyncButtonClicked,
            FriendsCenterShownImpression,
            NfcMitzyIntroductionTutorialImpression,
            NfcMitzyIntroductionTutorialStepClick,
            NfcMitzyAcquaintanceTutorialImpression,
            NfcMitzyAcquaintanceTutorialStepClick,
            NfcInviteToRequestPageTutorialImpression,
            NfcInviteToRequestPageTutorialStepClick,
            NfcAcceptFriendshipTutorialImpression,
            NfcAcceptFriendshipTutorialStepClick,
            NfcBingoFriendsTutorialImpression,
            NfcBingoFriendsTutorialStepClick,
            NfcMitzyFlyingGiftTutorialImpression,
            NfcMitzyFlyingGiftTutorialStepClick,
            NfcMitzyWelcomesTutorialImpression,
            NfcMitzyWelcomesTutorialStepClick,
            NfcQuickSearchTutorialImpression,
            NfcQuickSearchTutorialStepClick,
            NfcMitzyHelpTutorialImpression,
            NfcMitzyHelpTutorialStepClick,
            NfcMapGiftTutorialStepImpression
        }
    }
}
