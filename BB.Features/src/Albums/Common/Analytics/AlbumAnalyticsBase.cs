/*
 * Turns album navigation clicks into custom instrumentation events. Each public Report method maps
 * its enum argument to a fixed action string and hands it to ReportToGameInstrumentation. Any enum
 * value a switch does not list throws ArgumentOutOfRangeException before anything is sent. The
 * helper builds a fresh parameter dictionary on every call and sends it under one shared event
 * name. That dictionary holds the action passed through the injected modifier, the session's album
 * id unless withAlbumId is false, and then any extras a caller's callback adds. Subclasses reuse
 * the same helper for their own actions.
 */
using BB.Features.Albums.Common.Layout;
using BB.Features.Analytics.GameInstrumentation;

using System;
using System.Collections.Generic;

namespace BB.Features.Albums.Common.Analytics
{
    internal abstract class AlbumAnalyticsBase : IAlbumAnalytics
    {
        /// <summary>
        /// Every event goes out under this one name, so the action parameter is what tells events
        /// apart.
        /// </summary>
        private const string EventName = "album";

        /// <summary>
        /// These literals are passed through the modifier before sending, so the value that arrives
        /// can differ; with the friend modifier, album_open is sent as friend_album_open.
        /// </summary>
        private const string AlbumOpenAction = "album_open";
        private const string AlbumOpenFromInventoryAction = "album_open_from_profile";
        private const string AlbumOpenFromDeeplinkAction = "album_open_from_deeplink";
        private const string OpenRulesAction = "album_rules_click";
        private const string OpenCraftingAction = "album_crafting_open";
        private const string OpenCraftingRulesAction = "album_crafting_rules_click";
        private const string OpenSetAction = "album_set_open";
        private const string BackFromSetAction = "album_back_from_set_page";
        private const string BackFromRulesAction = "album_back_from_rules_page";
        private const string BackFromCraftingAction = "album_back_from_crafting_page";
        private const string BackFromCraftingRulesAction = "album_back_from_crafting_rules_page";
        private const string CloseFromMainAction = "album_closed_from_main_page";
        private const string CloseFromSetAction = "album_closed_from_set_page";
        private const string CloseFromRulesAction = "album_closed_from_rules_page";
        private const string CloseFromCraftingAction = "album_closed_from_crafting_page";
        private const string CloseFromCraftingRulesAction = "album_closed_from_crafting_rules_page";

        /// <summary>
        /// ActionKey and AlbumIdKey are filled by the helper; PageIdKey and SetIdKey are filled
        /// only by caller callbacks.
        /// </summary>
        private const string AlbumIdKey = "album_id";
        private const string PageIdKey = "page_id";
        private const string SetIdKey = "set_id";
        private const string ActionKey = "action";

        /// <summary>
        /// The album id is read from the session on each send, not copied at construction.
        /// </summary>
        private readonly AlbumSession _albumSession;
        private readonly IAlbumAnalyticsActionModifier _albumAnalyticsActionModifier;
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        protected AlbumAnalyticsBase(AlbumSession albumSession,
            IAlbumAnalyticsActionModifier albumAnalyticsActionModifier,
            IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _albumSession = albumSession;
            _albumAnalyticsActionModifier = albumAnalyticsActionModifier;
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        /// <summary>
        /// Only the Deeplink source adds extra data. For example, Deeplink sends action
        /// album_open_from_deeplink plus page_id, the page enum cast to int, and set_id, taken from
        /// the navigation state's Id.
        /// </summary>
        public void ReportOpenAlbumClicked(NavigationState state, OpenAlbumSource source)
        {
            string action;
            switch (source)
            {
                case OpenAlbumSource.FeaturedDock:
                    action = AlbumOpenAction;
                    break;
                case OpenAlbumSource.Inventory:
                    action = AlbumOpenFromInventoryAction;
                    break;
                case OpenAlbumSource.Deeplink:
                    action = AlbumOpenFromDeeplinkAction;
                    break;
                default:
                    // An unlisted source throws here, so a new OpenAlbumSource member needs its
                    // own case or reporting it fails.
                    throw new ArgumentOutOfRangeException(nameof(source), source, null);
            }

            ReportToGameInstrumentation(action, addParametersAction: d =>
            {
                if (source == OpenAlbumSource.Deeplink)
                {
                    d[PageIdKey] = (int)state.Page;
                    d[SetIdKey] = state.Id;
                }
            });
        }

        /// <summary>
        /// Accepts only Rules, Crafting and CraftingRules. Main and Set throw, and opening a set is
        /// reported through ReportOpenSetClicked instead.
        /// </summary>
        public void ReportOpenPageClicked(AlbumPage page)
        {
            string action;
            switch (page)
            {
                case AlbumPage.Rules:
                    action = OpenRulesAction;
                    break;
                case AlbumPage.Crafting:
                    action = OpenCraftingAction;
                    break;
                case AlbumPage.CraftingRules:
                    action = OpenCraftingRulesAction;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }

            ReportToGameInstrumentation(action);
        }

        /// <summary>
        /// Passes withAlbumId as false, so this event carries set_id but no album_id.
        /// </summary>
        public void ReportOpenSetClicked(int setId)
        {
            ReportToGameInstrumentation(OpenSetAction, false, d => d[SetIdKey] = setId);
        }

        /// <summary>
        /// Main has no case here, so reporting back from the main page throws.
        /// </summary>
        public void ReportBackClicked(AlbumPage page)
        {
            string action;
            switch (page)
            {
                case AlbumPage.Set:
                    action = BackFromSetAction;
                    break;
                case AlbumPage.Rules:
                    action = BackFromRulesAction;
                    break;
                case AlbumPage.CraftingRules:
                    action = BackFromCraftingRulesAction;
                    break;
                case AlbumPage.Crafting:
                    action = BackFromCraftingAction;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }

            ReportToGameInstrumentation(action);
        }

        /// <summary>
        /// Unlike the back report, Main is accepted here along with Set, Rules, CraftingRules and
        /// Crafting.
        /// </summary>
        public void ReportCloseAlbumClicked(AlbumPage page)
        {
            string action;
            switch (page)
            {
                case AlbumPage.Main:
                    action = CloseFromMainAction;
                    break;
                case AlbumPage.Set:
                    action = CloseFromSetAction;
                    break;
                case AlbumPage.Rules:
                    action = CloseFromRulesAction;
                    break;
                case AlbumPage.CraftingRules:
                    action = CloseFromCraftingRulesAction;
                    break;
                case AlbumPage.Crafting:
                    action = CloseFromCraftingAction;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }

            ReportToGameInstrumentation(action);
        }

        /// <summary>
        /// Parameters are added in a fixed order: action, then album id, then the callback. Because
        /// the callback runs last, it can add keys and can also overwrite action or album_id.
        /// </summary>
        protected void ReportToGameInstrumentation(string action, bool withAlbumId = true,
            Action<Dictionary<string, object>> addParametersAction = null)
        {
            // A new dictionary is made per call, so no parameters carry over from one event to the
            // next.
            var parameters = new Dictionary<string, object>
            {
                [ActionKey] = _albumAnalyticsActionModifier.Modify(action)
            };

            if (withAlbumId)
            {
                parameters[AlbumIdKey] = _albumSession.AlbumId;
            }

            addParametersAction?.Invoke(parameters);

            _gameInstrumentationFacade.SendCustomEvent(EventName, parameters);
        }
    }
}
