/*
 * String ids for color data of UI containers. The constant names follow the color nodes of the
 * first bottom layout and of the top panel.
 */
namespace BB.Slots.Common.Views.Conventions
{
    public static class ColorDataConventionIds
    {
        public const string AutoSpinButtonColorId = "btn_autospin";
        public const string BetButtonColorId = "btn_bet";
        /// <summary>
        /// The constant names spell "Toolip"; the values are "tier_bet_cont" and
        /// "tier_bet_text_cont".
        /// </summary>
        public const string BetToolipColorId = "tier_bet_cont";
        public const string BetToolipTextColorId = "tier_bet_text_cont";
        /// <summary>
        /// Regular and bonus pairs exist for the collection panel, the top panel and the total bet
        /// container.
        /// </summary>
        public const string CollectionPanelBonusColorId = "collection_bonus";
        public const string CollectionPanelColorId = "collection_regular";
        public const string PaytableButtonColorId = "btn_paytable";
        public const string SpinsLeftColorId = "spins_left_cont";
        public const string TopPanelBonusColorId = "top_ui_panel_bonus";
        public const string TopPanelColorId = "top_ui_panel_regular";
        public const string TotalBetBonusColorId = "total_bet_cont_bonus";
        /// <summary>
        /// Ids for text containers carry a "tf_" prefix. TotalBetColorId is "tf_total_bet_cont",
        /// while TotalBetBackgroundColorId is "total_bet_cont" without the prefix; total lines
        /// follows the same pattern.
        /// </summary>
        public const string TotalBetColorId = "tf_total_bet_cont";
        public const string TotalBetBackgroundColorId = "total_bet_cont";
        public const string TotalLinesColorId = "tf_total_lines_cont";
        public const string TotalLinesBackgroundColorId = "total_lines_cont";
        /// <summary>
        /// Its value is "total_win_cont" and carries no "_bonus" part, so it must be looked up by
        /// this exact string.
        /// </summary>
        public const string TotalWinBonusColorId = "total_win_cont";
        public const string SpinsLeftTextColorId = "tf_spins_left_cont";
        public const string TotalBetTextBonusColorId = "tf_total_bet_cont_bonus";
        public const string TotalWinTextBonusColorId = "tf_total_win_cont";
    }
}
