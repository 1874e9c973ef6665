/*
 * Holds string ids for tournament sound events.
 */
namespace BB.Features.PlayerTournament.Common.ViewBuilding.Views
{
    /// <summary>
    /// Each value is a plain sound id. When one is passed to TournamentSoundsView.PlaySound or
    /// StopSound, it has an effect only if the loaded sounds scene contains a node with that exact
    /// id that holds a SoundPlayerNode.
    /// </summary>
    public class SoundsViewConstants
    {
        public const string PlacingUpdate = "tournament_placings_update";
        public const string PlacingYouFlash = "tournament_placings_you_flash";
        public const string PopupAppear = "tournament_pop_up";
        public const string RulesIntro = "tournament_rules_intro";
        public const string RulesEnters = "tournament_rules_rule_enters";
        public const string RulesEnter = "tournament_rules_values_enter";
        public const string SummaryRewardIncrease = "tournament_summary_player_reward_increase";
        public const string SummaryRewardEnters = "tournament_summary_reward_enters";
        public const string SummaryRewardLands = "tournament_summary_reward_lands";
        public const string SummaryRewardSparkle = "tournament_summary_reward_sparkles";
        public const string WinCollect = "tournament_win_collect";
        public const string WinMoneyFlies = "tournament_win_money_flies";
        public const string WinPopup = "tournament_win_pop_up";
    }
}
