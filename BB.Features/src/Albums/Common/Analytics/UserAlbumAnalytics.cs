using BB.Features.Albums.Common.Layout;
using BB.Features.Analytics.GameInstrumentation;

using System;

namespace BB.Features.Albums.Common.Analytics
{
    /// <summary>
    /// Adds the onboarding start and recompletion actions that exist only for the user's own album.
    /// </summary>
    internal class UserAlbumAnalytics : AlbumAnalyticsBase, IUserAlbumAnalytics
    {
        private const string RulesLetsStartAction = "album_rules_lets_start";
        private const string CraftingRulesLetsStartAction = "album_crafting_rules_lets_start";
        private const string RecompleteClickedAction = "album_recompletion_click";
        private const string RecompleteInfoPopupImpressionAction = "album_recompletion_popup_impression";
        private const string RecompleteInfoPopupLetsDoAction = "album_recompletion_letsdo_click";
        private const string RecompleteInfoPopupCloseAction = "album_recompletion_popup_close_click";
        private const string RecompleteConfirmPopupImpressionAction = "album_recompletion_confirm_impression";
        private const string RecompleteConfirmPopupYesClickedAction = "album_recompletion_confirm_yes_click";
        private const string RecompleteConfirmPopupNoClickedAction = "album_recompletion_confirm_no_click";

        public UserAlbumAnalytics(AlbumSession albumSession,
            IAlbumAnalyticsActionModifier albumAnalyticsActionModifier,
            IGameInstrumentationFacade gameInstrumentationFacade) :
            base(albumSession,
                albumAnalyticsActionModifier,
                gameInstrumentationFacade)
        {
        }

        /// <summary>
        /// Only the Rules and CraftingRules pages have a start button; any other page throws.
        /// </summary>
        public void ReportLetsStartClicked(AlbumPage page)
        {
            string action;
            switch (page)
            {
                case AlbumPage.Rules:
                    action = RulesLetsStartAction;
                    break;
                case AlbumPage.CraftingRules:
                    action = CraftingRulesLetsStartAction;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }

            ReportToGameInstrumentation(action);
        }

        /// <summary>
        /// Each recompletion step gets its own action, so the flow can be traced from the info
        /// popup to the confirmation.
        /// </summary>
        public void ReportRecompleteClicked() => ReportToGameInstrumentation(RecompleteClickedAction);
        public void ReportRecompleteInfoPopupImpression() => ReportToGameInstrumentation(RecompleteInfoPopupImpressionAction);
        public void ReportRecompleteInfoPopupLetsDoClicked() => ReportToGameInstrumentation(RecompleteInfoPopupLetsDoAction);
        public void ReportRecompleteInfoPopupCloseClicked() => ReportToGameInstrumentation(RecompleteInfoPopupCloseAction);
        public void ReportRecompleteConfirmPopupImpression() => ReportToGameInstrumentation(RecompleteConfirmPopupImpressionAction);
        public void ReportRecompleteConfirmPopupYesClicked() => ReportToGameInstrumentation(RecompleteConfirmPopupYesClickedAction);
        public void ReportRecompleteConfirmPopupNoClicked() => ReportToGameInstrumentation(RecompleteConfirmPopupNoClickedAction);
    }
}
