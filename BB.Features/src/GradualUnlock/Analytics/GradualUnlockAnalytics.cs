/*
 * Reports gradual-unlock UI events to game instrumentation. Each public method maps a
 * GradualUnlockFeature, or a fixed bonus rooms case, to one message constant and passes it to
 * SendUiAction. SendUiAction sends a custom event named by UiActionEventName, with that message
 * and the player's current level as parameters. Any feature a method has no case for falls through
 * its switch, and nothing is sent. Beyond the session and facade passed to its constructor, the
 * class keeps no state.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Analytics
{
    internal class GradualUnlockAnalytics : IGradualUnlockAnalytics
    {
        /// <summary>
        /// Every event this class sends uses this one name, so actions are told apart only by the
        /// value under ActionParameter.
        /// </summary>
        private const string UiActionEventName = "ftue";
        /// <summary>
        /// Dictionary key for the message constant chosen by the public method.
        /// </summary>
        private const string ActionParameter = "action";
        /// <summary>
        /// Dictionary key for the player's level at the moment the event is sent.
        /// </summary>
        private const string UserLevel = "userLevel";
        
        /// <summary>
        /// Impression, CTA and Later messages for the events unlocked popup; the same set of three
        /// follows for chef, teams, seasonal rooms and bonus rooms.
        /// </summary>
        private const string EventsUnlockPopupImpression = "FTUE – Gradual Unlock – Events Unlocked Popup – Impression";
        private const string EventsUnlockedPopupClickOnCta = "FTUE – Gradual Unlock – Events Unlocked Popup – Click on CTA";
        private const string EventsUnlockedPopupClickOnLater = "FTUE – Gradual Unlock – Events Unlocked Popup – Click on Later";
        
        private const string ChefUnlockPopupImpression = "FTUE – Gradual Unlock – Chef Unlocked Popup – Impression";
        private const string ChefUnlockedPopupClickOnCta = "FTUE – Gradual Unlock – Chef Unlocked Popup – Click on CTA";
        private const string ChefUnlockedPopupClickOnLater = "FTUE – Gradual Unlock – Chef Unlocked Popup – Click on Later";
        
        private const string TeamsUnlockPopupImpression = "FTUE – Gradual Unlock – Teams Unlocked Popup – Impression";
        private const string TeamsUnlockedPopupClickOnCta = "FTUE – Gradual Unlock – Teams Unlocked Popup – Click on CTA";
        private const string TeamsUnlockedPopupClickOnLater = "FTUE – Gradual Unlock – Teams Unlocked Popup – Click on Later";
        
        private const string SeasonalRoomsUnlockPopupImpression = "FTUE – Gradual Unlock – Seasonal Rooms Unlocked Popup – Impression";
        private const string SeasonalRoomUnlockPopupClickOnCta = "FTUE – Gradual Unlock – Seasonal Rooms Unlocked Popup – Click on CTA";
        private const string SeasonalRoomUnlockPopupClickOnLater = "FTUE – Gradual Unlock – Seasonal Rooms Unlocked Popup – Click on Later";

        private const string BonusRoomsUnlockPopupImpression = "FTUE – Gradual Unlock – Bonus Rooms Unlocked Popup – Impression";
        private const string BonusRoomUnlockPopupClickOnCta = "FTUE – Gradual Unlock – Bonus Rooms Unlocked Popup – Click on CTA";
        private const string BonusRoomUnlockPopupClickOnLater = "FTUE – Gradual Unlock – Bonus Rooms Unlocked Popup – Click on Later";
        
        /// <summary>
        /// Locked icon clicks for the three features handled by SendFeatureLockedIconClick; the
        /// bonus rooms click has its own constant and method.
        /// </summary>
        private const string EventsLockedIconClick = "FTUE – Gradual Unlock – Events Locked Icon – Click";
        private const string ChefLockedIconClick = "FTUE – Gradual Unlock – Chef Locked Icon – Click";
        private const string TeamsLockedIconClick = "FTUE – Gradual Unlock – Teams Locked Icon – Click";
        
        /// <summary>
        /// Unlocking info popup messages, one impression and one click per feature, defined only
        /// for events, chef and teams.
        /// </summary>
        private const string EventsUnlockingInfoPopupImpression = "FTUE – Gradual Unlock – Events Unlocking Info Popup – Impression";
        private const string EventsUnlockingInfoPopupClick = "FTUE – Gradual Unlock – Events Unlocking Info Popup – Click";
        
        private const string ChefUnlockingInfoPopupImpression = "FTUE – Gradual Unlock – Chef Unlocking Info Popup – Impression";
        private const string ChefUnlockingInfoPopupClick = "FTUE – Gradual Unlock – Chef Unlocking Info Popup – Click";
        
        private const string TeamsUnlockingInfoPopupImpression = "FTUE – Gradual Unlock – Teams Unlocking Info Popup – Impression";
        private const string TeamsUnlockingInfoPopupClick = "FTUE – Gradual Unlock – Teams Unlocking Info Popup – Click";
        
        /// <summary>
        /// Bonus rooms messages sent by the two methods that take no feature parameter.
        /// </summary>
        private const string BonusRoomsLockedIconClick = "FTUE – Gradual Unlock – Bonus Rooms Locked Icon – Click";
        private const string BonusRoomsUnlockingInfoTooltipImpression = "FTUE – Gradual Unlock – Bonus Rooms Unlocking Info Tooltip – Impression";
        
        /// <summary>
        /// Messages for info popups shown while a feature is inactive come in auto triggered and
        /// manually triggered variants, and exist only for events and chef.
        /// </summary>
        private const string AutoTriggeredInactiveEventsUnlockingInfoPopupImpression = 
            "FTUE – Gradual Unlock – Events Unlocking Info While Feature Inactive Popup (Auto Triggered) – Impression";
        private const string AutoTriggeredInactiveEventsUnlockingInfoPopupClick = 
            "FTUE – Gradual Unlock – Events Unlocking Info While Feature Inactive Popup (Auto Triggered) – Click";
        private const string ManuallyTriggeredInactiveEventsUnlockingInfoPopupImpression =
            "FTUE – Gradual Unlock – Events Unlocking Info While Feature Inactive Popup (Manually Triggered) – Impression";
        private const string ManuallyTriggeredInactiveEventsUnlockingInfoPopupClick =
            "FTUE – Gradual Unlock – Events Unlocking Info While Feature Inactive Popup (Manually Triggered) – Click";

        private const string AutoTriggeredInactiveChefUnlockingInfoPopupImpression =
            "FTUE – Gradual Unlock – Chef Unlocking Info While Feature Inactive Popup (Auto Triggered) – Impression";
        private const string AutoTriggeredInactiveChefUnlockingInfoPopupClick =
            "FTUE – Gradual Unlock – Chef Unlocking Info While Feature Inactive Popup (Auto Triggered) – Click";
        private const string ManuallyTriggeredInactiveChefUnlockingInfoPopupImpression =
            "FTUE – Gradual Unlock – Chef Unlocking Info While Feature Inactive Popup (Manually Triggered) – Impression";
        private const string ManuallyTriggeredInactiveChefUnlockingInfoPopupClick =
            "FTUE – Gradual Unlock – Chef Unlocking Info While Feature Inactive Popup (Manually Triggered) – Click";

        /// <summary>
        /// Read on every send to get the level.
        /// </summary>
        private readonly GameSession _session;
        /// <summary>
        /// Each public call sends at most one event straight to this facade, with no buffering in
        /// this class.
        /// </summary>
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public GradualUnlockAnalytics(GameSession session, IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _session = session;
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        /// <summary>
        /// Covers all five features; any other GradualUnlockFeature value sends nothing.
        /// </summary>
        public void SendFeatureUnlockPopupImpression(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(EventsUnlockPopupImpression);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ChefUnlockPopupImpression);
                    break;
                case GradualUnlockFeature.Teams:
                    SendUiAction(TeamsUnlockPopupImpression);
                    break;
                case GradualUnlockFeature.SeasonalRooms:
                    SendUiAction(SeasonalRoomsUnlockPopupImpression);
                    break;
                case GradualUnlockFeature.BonusRooms:
                    SendUiAction(BonusRoomsUnlockPopupImpression);
                    break;
            }
        }

        /// <summary>
        /// Same five-feature mapping as the impression method, using the CTA constants.
        /// </summary>
        public void SendFeatureUnlockedPopupClickOnCTA(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(EventsUnlockedPopupClickOnCta);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ChefUnlockedPopupClickOnCta);
                    break;
                case GradualUnlockFeature.Teams:
                    SendUiAction(TeamsUnlockedPopupClickOnCta);
                    break;
                case GradualUnlockFeature.SeasonalRooms:
                    SendUiAction(SeasonalRoomUnlockPopupClickOnCta);
                    break;
                case GradualUnlockFeature.BonusRooms:
                    SendUiAction(BonusRoomUnlockPopupClickOnCta);
                    break;
            }
        }

        /// <summary>
        /// Same five-feature mapping again, using the Later constants; unmatched features send
        /// nothing.
        /// </summary>
        public void SendFeatureUnlockedPopupClickOnLater(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(EventsUnlockedPopupClickOnLater);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ChefUnlockedPopupClickOnLater);
                    break;
                case GradualUnlockFeature.Teams:
                    SendUiAction(TeamsUnlockedPopupClickOnLater);
                    break;
                case GradualUnlockFeature.SeasonalRooms:
                    SendUiAction(SeasonalRoomUnlockPopupClickOnLater);
                    break;
                case GradualUnlockFeature.BonusRooms:
                    SendUiAction(BonusRoomUnlockPopupClickOnLater);
                    break;
            }
        }

        /// <summary>
        /// Only events, chef and teams have unlocking info popups, so seasonal and bonus rooms send
        /// nothing here.
        /// </summary>
        public void SendFeatureUnlockingInfoPopupImpression(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(EventsUnlockingInfoPopupImpression);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ChefUnlockingInfoPopupImpression);
                    break;
                case GradualUnlockFeature.Teams:
                    SendUiAction(TeamsUnlockingInfoPopupImpression);
                    break;
            }
        }
        
        /// <summary>
        /// Click counterpart of the method above, covering the same three features.
        /// </summary>
        public void SendFeatureUnlockingInfoPopupClick(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(EventsUnlockingInfoPopupClick);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ChefUnlockingInfoPopupClick);
                    break;
                case GradualUnlockFeature.Teams:
                    SendUiAction(TeamsUnlockingInfoPopupClick);
                    break;
            }
        }

        /// <summary>
        /// Bonus rooms is not handled here; its locked icon click goes through
        /// SendBonusRoomsLockedIconClick.
        /// </summary>
        public void SendFeatureLockedIconClick(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(EventsLockedIconClick);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ChefLockedIconClick);
                    break;
                case GradualUnlockFeature.Teams:
                    SendUiAction(TeamsLockedIconClick);
                    break;
            }
        }

        /// <summary>
        /// Fixed message with no feature switch.
        /// </summary>
        public void SendBonusRoomsLockedIconClick()
        {
            SendUiAction(BonusRoomsLockedIconClick);
        }

        /// <summary>
        /// Bonus rooms report a tooltip impression rather than an info popup, so they use this
        /// separate fixed method.
        /// </summary>
        public void SendBonusRoomsUnlockingInfoTooltipImpression()
        {
            SendUiAction(BonusRoomsUnlockingInfoTooltipImpression);
        }

        /// <summary>
        /// Only events and chef have inactive-feature variants; teams and the room features send
        /// nothing.
        /// </summary>
        public void SendAutoTriggeredInactiveFeatureUnlockingInfoPopupImpression(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(AutoTriggeredInactiveEventsUnlockingInfoPopupImpression);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(AutoTriggeredInactiveChefUnlockingInfoPopupImpression);
                    break;
            }
        }
        
        /// <summary>
        /// Click counterpart of the auto triggered impression, covering the same two features.
        /// </summary>
        public void SendAutoTriggeredInactiveFeatureUnlockingInfoPopupClick(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(AutoTriggeredInactiveEventsUnlockingInfoPopupClick);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(AutoTriggeredInactiveChefUnlockingInfoPopupClick);
                    break;
            }
        }

        /// <summary>
        /// Manually triggered counterpart of the auto triggered impression, again only for events
        /// and chef.
        /// </summary>
        public void SendManuallyTriggeredInactiveFeatureUnlockingInfoPopupImpression(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(ManuallyTriggeredInactiveEventsUnlockingInfoPopupImpression);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ManuallyTriggeredInactiveChefUnlockingInfoPopupImpression);
                    break;
            }
        }

        /// <summary>
        /// Manually triggered click, with the same two-feature mapping as the impression method
        /// above it.
        /// </summary>
        public void SendManuallyTriggeredInactiveFeatureUnlockingInfoPopupClick(GradualUnlockFeature feature)
        {
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    SendUiAction(ManuallyTriggeredInactiveEventsUnlockingInfoPopupClick);
                    break;
                case GradualUnlockFeature.Chef:
                    SendUiAction(ManuallyTriggeredInactiveChefUnlockingInfoPopupClick);
                    break;
            }
        }
        
        /// <summary>
        /// The single point through which every public method sends; e.g.
        /// SendFeatureLockedIconClick(Chef) sends event "ftue" with action set to the chef locked
        /// icon message and userLevel set to the session's level.
        /// </summary>
        private void SendUiAction(string message)
        {
            _gameInstrumentationFacade.SendCustomEvent(UiActionEventName, GetParametersTemplate(message));
        }

        /// <summary>
        /// Builds a new dictionary for each event, so no parameters are shared between sends, and
        /// the level is whatever the session holds at call time.
        /// </summary>
        private Dictionary<string, object> GetParametersTemplate(string message)
        {
            return new Dictionary<string, object>
            {
                [ActionParameter] = message,
                [UserLevel] = _session.UserInventory.LevelInfo.Level
            };
        }
    }
}
