/*
 * Sends analytics for the collection sharing popup. Each public Report method passes its action
 * name to ReportToGameInstrumentation. That method sends one custom event with the action, the
 * current user id and a Unix timestamp.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Features.Sharing.Analytics
{
  class CollectionSharingAnalytics : ICollectionSharingAnalytics
  {
    /// <summary>
    /// All four actions share this event name and differ only in the action field.
    /// </summary>
    private const string EventName = "room_story_popup";
    
    private const string PopupImpressionActionName = "room_story_popup_impression";
    private const string ContinueClickActionName = "room_story_popup_continue_click";
    private const string ShareClickActionName = "room_story_popup_share_click";
    private const string ExitClickActionName = "room_story_popup_exit_click";
    
    private const string ActionKey = "action";
    private const string UserIdKey = "user_id";
    private const string EventTimestampKey = "event_ts";

    private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
    private readonly Communication.GameSession _gameSession;

    public CollectionSharingAnalytics(IGameInstrumentationFacade gameInstrumentationFacade,
      Communication.GameSession gameSession)
    {
      _gameInstrumentationFacade = gameInstrumentationFacade;
      _gameSession = gameSession;
    }
    
    public void ReportPopupImpression()
    {
      ReportToGameInstrumentation(PopupImpressionActionName);
    }

    public void ReportPopupContinueClick()
    {
      ReportToGameInstrumentation(ContinueClickActionName);
    }

    public void ReportPopupShareClick()
    {
      ReportToGameInstrumentation(ShareClickActionName);
    }

    public void ReportPopupExitClick()
    {
      ReportToGameInstrumentation(ExitClickActionName);
    }

    /// <summary>
    /// The user id and timestamp are read at send time, so each event reflects the session and time
    /// when it is reported.
    /// </summary>
    private void ReportToGameInstrumentation(string action)
    {
      var gameInstrumentationFields = new Dictionary<string, object>
      {
        [ActionKey] = action,
        [UserIdKey] = _gameSession.UserProfile.UserId,
        [EventTimestampKey] = Time.UnixTimestamp
      };
      _gameInstrumentationFacade.SendCustomEvent(EventName, gameInstrumentationFields);
    }
  }
}
