/*
 * Turns coloring actions into custom instrumentation events named "coloring". Every event carries
 * the action and the current user id. Each optional id is added only when the caller supplies it.
 * The public methods differ only in the action name they pick and which optional ids they pass.
 */
using BB.Commands;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.SaveUpGame;
using System.Collections.Generic;

namespace BB.Features.Coloring.Analytics
{
    internal class ColoringAnalytics : IColoringAnalytics
    {
        private const string EventName = "coloring";

        private const string ShareFromEditorActionName = "coloring_share_from_editor";

        private const string ShareFromPopupActionName = "coloring_share_from_popup";

        private const string ClickOnUndoActionName = "coloring_undo_click";

        private const string ClickOnRedoActionName = "coloring_redo_click";

        private const string OpenFriendGalleryActionName = "coloring_friend_gallery_open";

        private const string OpenFromLobbyActionName = "coloring_open_from_lobby";

        private const string OpenFromBcsActionName = "coloring_open_from_bcs";

        private const string OpenBuyablePackActionName = "coloring_open_buyable_pack";

        private const string OpenFromDeepLinkActionName = "coloring_open_from_deep_link";

        private const string CloseGameActionName = "coloring_close_game";

        /// <summary>
        /// The key constants below match the literal keys written in ReportToGameInstrumentation,
        /// so a key change must be made in both places.
        /// </summary>
        private const string ActionKey = "action";

        private const string UserIdKey = "user_id";

        private const string FriendIdKey = "friend_id";

        private const string PackIdKey = "pack_id";

        private const string DrawingIdKey = "drawing_id";

        private const string SaveUpIdKey = "save_up_id";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        private readonly GameSession _gameSession;

        public ColoringAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _gameSession = gameSession;
        }

        public void ReportShareFromEditor(int coloringId, int drawingId)
        {
            ReportToGameInstrumentation(ShareFromEditorActionName, coloringId, drawingId);
        }

        public void ReportShareFromPopup(int coloringId, int drawingId)
        {
            ReportToGameInstrumentation(ShareFromPopupActionName, coloringId, drawingId);
        }

        public void ReportClickOnUndo()
        {
            ReportToGameInstrumentation(ClickOnUndoActionName);
        }

        public void ReportClickOnRedo()
        {
            ReportToGameInstrumentation(ClickOnRedoActionName);
        }

        public void ReportOpenFriendGallery(string friendId)
        {
            // The friend id is passed positionally as the fourth argument, leaving the coloring
            // and drawing ids null.
            ReportToGameInstrumentation(OpenFriendGalleryActionName, null, null, friendId);
        }

        public void ReportOpenGame(SaveUpGameSource source)
        {
            // Any source other than these three sends no event at all.
            switch (source)
            {
                case SaveUpGameSource.FeaturedDock:
                    ReportToGameInstrumentation(OpenFromLobbyActionName);
                    break;
                case SaveUpGameSource.BingoRoom:
                    ReportToGameInstrumentation(OpenFromBcsActionName);
                    break;
                case SaveUpGameSource.DeepLink:
                    ReportToGameInstrumentation(OpenFromDeepLinkActionName);
                    break;
            }
        }

        public void ReportCloseGame()
        {
            ReportToGameInstrumentation(CloseGameActionName);
        }

        public void ReportBuyablePackOpened(int coloringId, int packId)
        {
            // The coloring id is sent under the save_up_id key, not under a coloring-specific key.
            ReportToGameInstrumentation(OpenBuyablePackActionName, coloringId, null, null, packId);
        }

        /// <summary>
        /// A popup of the end-of-drawing flow hid with a result; the action is the view's name.
        /// </summary>
        public void Report(ShowResult<Monosyne.Unit> showResult)
        {
            // The action value is the view name from the show result rather than one of the
            // constants above.
            ReportToGameInstrumentation(showResult.ViewName);
        }

        private void ReportToGameInstrumentation(string action, int? coloringId = null, int? drawingId = null, string friendId = null, int? packId = null)
        {
            // The user id is read from the session at send time, so it reflects the profile
            // current when the event fires.
            Dictionary<string, object> dictionary = new Dictionary<string, object>
            {
                { "action", action },
                { "user_id", _gameSession.UserProfile.UserId }
            };
            if (coloringId.HasValue)
            {
                // The coloring id goes under save_up_id. For example, ReportShareFromEditor(5, 12)
                // sends action, user_id, save_up_id 5 and drawing_id 12.
                dictionary.Add("save_up_id", coloringId);
            }
            if (drawingId.HasValue)
            {
                dictionary.Add("drawing_id", drawingId);
            }
            // A null friend id leaves the key out; an empty string would still be sent.
            if (friendId != null)
            {
                dictionary.Add("friend_id", friendId);
            }
            if (packId.HasValue)
            {
                dictionary.Add("pack_id", packId);
            }
            _gameInstrumentationFacade.SendCustomEvent("coloring", dictionary);
        }
    }
}
