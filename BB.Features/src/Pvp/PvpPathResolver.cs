/*
 * Builds the asset and config paths for each part of the PvP bingo UI, each under a folder per
 * theme. Each method puts the theme name into a folder format and adds a fixed asset name. For a
 * theme named neon, ResolveLobbyViewPath returns
 * dynamic/features/pvp_bingo/themes/neon/arena/scene.object. The class keeps no state and does no
 * I/O, so it checks neither that the theme nor the file exists. A null theme name formats as an
 * empty segment, giving themes//arena/scene.object.
 */
namespace BB.Features.Pvp
{
    /// <summary>
    /// Every method is a pure string function of its arguments, so the same theme always yields the
    /// same path.
    /// </summary>
    internal class PvpPathResolver : IPvpPathResolver
    {
        /// <summary>
        /// In the folder formats, {0} takes the theme name and {1} takes the asset name without its
        /// extension, because each of these formats already ends in .object.
        /// </summary>
        private const string LobbyPathFormat                    = "dynamic/features/pvp_bingo/themes/{0}/arena/{1}.object";
        private const string DuelPathFormat                     = "dynamic/features/pvp_bingo/themes/{0}/duel/duel_screen/{1}.object";
        private const string CardPathFormat                     = "dynamic/features/pvp_bingo/themes/{0}/duel/card/{1}.object";
        /// <summary>
        /// Unlike the other formats, this one carries no extension, because the matching folder
        /// holds both .object scenes and a config.json. Callers pass the full file name, such as
        /// scene.object or config.json.
        /// </summary>
        private const string MatchingPathFormat                 = "dynamic/features/pvp_bingo/themes/{0}/matching/{1}";
        private const string PowerupsPathFormat                 = "dynamic/features/pvp_bingo/themes/{0}/duel/powerups/{1}.object";
        private const string RewardsPathFormat                  = "dynamic/features/pvp_bingo/themes/{0}/rewards/{1}.object";
        private const string PopupsPathFormat                   = "dynamic/features/pvp_bingo/themes/{0}/popups/{1}.object";
        /// <summary>
        /// The rules popup has its own rules folder rather than sharing the popups folder used by
        /// the other popups.
        /// </summary>
        private const string RulesPopupPathFormat               = "dynamic/features/pvp_bingo/themes/{0}/rules/{1}.object";
        private const string PvpFeatureDockIconPathFormat       = "dynamic/features/pvp_bingo/themes/{0}/fd_icon/{1}.object";
        /// <summary>
        /// The facelift dock icon lives in a separate fd_icon_facelift folder, but both icon
        /// methods use the same asset name, scene.
        /// </summary>
        private const string PvpFeatureDockIconFaceliftPathFormat = "dynamic/features/pvp_bingo/themes/{0}/fd_icon_facelift/{1}.object";

        /// <summary>
        /// Built with interpolation rather than a format constant, this gives
        /// .../themes/{theme}/minigame/scene.object, a folder that none of the constants cover.
        /// </summary>
        public string ResolveMinigamePopupViewPath(string themeName) =>
            $"dynamic/features/pvp_bingo/themes/{themeName}/minigame/scene.object";

        /// <summary>
        /// The bingo button is kept in the card folder with the other card pieces, not in the duel
        /// screen folder.
        /// </summary>
        public string ResolveBingoButtonViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "bingo_btn");

        public string ResolveLobbyViewPath(string themeName) =>
            string.Format(LobbyPathFormat, themeName, "scene");

        public string ResolveProgressMilestoneViewPath(string themeName) =>
            string.Format(LobbyPathFormat, themeName, "milestone");

        /// <summary>
        /// The duel view asset is named minigame but sits under duel/duel_screen, which is a
        /// different path from the minigame popup folder above.
        /// </summary>
        public string ResolveDuelViewPath(string themeName) =>
            string.Format(DuelPathFormat, themeName, "minigame");

        public string ResolveUserCardViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "player_card");

        public string ResolveOpponentCardViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "opponent_card");

        public string ResolveGoodBingoViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "bingo");

        public string ResolveLateBingoViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "late_bingo");

        public string ResolveOpponentBingoViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "opponent_bingo");

        public string ResolvePvpBallViewPath(string themeName) =>
            string.Format(DuelPathFormat, themeName, "ball");

        public string ResolvePvpBallPanelViewPath(string themeName) =>
            string.Format(DuelPathFormat, themeName, "ball_caller");

        public string ResolveUserDefaultDaubModifierViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "player_daub");

        public string ResolveUserBadDaubViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "bad_daub");

        public string ResolveOpponentDefaultModifierDaubViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "opponent_daub");

        /// <summary>
        /// Passes scene.object with its extension because MatchingPathFormat adds none.
        /// </summary>
        public string ResolveMatchingViewPath(string themeName) =>
            string.Format(MatchingPathFormat, themeName, "scene.object");

        /// <summary>
        /// This is the same folder as the matching view, which gives .../matching/config.json.
        /// </summary>
        public string ResolveMatchingCountdownConfigPath(string themeName) =>
            string.Format(MatchingPathFormat, themeName, "config.json");

        /// <summary>
        /// User powerup icons use bare names such as fog_of_war, and the opponent icons below add
        /// an opponent_ prefix to the same name.
        /// </summary>
        public string ResolveUserFogOfWarPowerupIconViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "fog_of_war");

        public string ResolveUserWhackAMolePowerupIconViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "whack_a_mole");

        public string ResolveUserDaubPowerupIconViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "daub");

        public string ResolveOpponentFogOfWarPowerupIconViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "opponent_fog_of_war");

        public string ResolveOpponentWhackAMolePowerupIconViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "opponent_whack_a_mole");

        public string ResolveOpponentDaubPowerupIconViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "opponent_daub");

        /// <summary>
        /// The animation for being blocked by the bad-daub limit is bad_daub_animation in the card
        /// folder, separate from the single bad_daub asset used for one bad daub.
        /// </summary>
        public string ResolveUserBlockedByBadDaubsLimitViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "bad_daub_animation");

        public string ResolveUserBlockedByBadBingoViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "bad_bingo");

        public string ResolveUserFreeSpaceModifierViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "free_space");

        /// <summary>
        /// Uses the same free_space asset name as ResolveUserFreeSpaceModifierViewPath, so for a
        /// given theme both methods return the same path.
        /// </summary>
        public string ResolveOpponentFreeSpaceModifierViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "free_space");

        /// <summary>
        /// Reward icons come from the rewards folder as ticket, point and progress_point.
        /// </summary>
        public string ResolveTicketIconPath(string themeName) =>
            string.Format(RewardsPathFormat, themeName, "ticket");

        public string ResolvePointsIconPath(string themeName) =>
            string.Format(RewardsPathFormat, themeName, "point");
        
        public string ResolveProgressPointsIconPath(string themeName) =>
            string.Format(RewardsPathFormat, themeName, "progress_point");

        public string ResolveDuelFinishPopupViewPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "duel_finish");

        /// <summary>
        /// reelsCount goes straight into the file name, so 3 gives
        /// .../matching/multiplier_3_reels.object. No range check is made, so an asset must exist
        /// for each count a caller passes.
        /// </summary>
        public string ResolveMultiplierViewPath(string themeName, int reelsCount) =>
            string.Format(MatchingPathFormat, themeName, $"multiplier_{reelsCount}_reels.object");

        /// <summary>
        /// Config paths format only the folder and then append the file name, which places this one
        /// beside the DuelPathFormat assets: .../duel/duel_screen/config.json.
        /// </summary>
        public string ResolveDuelConfigPath(string themeName) =>
            string.Format("dynamic/features/pvp_bingo/themes/{0}/duel/duel_screen", themeName) + "/config.json";

        /// <summary>
        /// The lobby config sits in the arena folder next to the arena scene and milestone assets.
        /// </summary>
        public string ResolveLobbyConfigPath(string themeName) =>
            string.Format("dynamic/features/pvp_bingo/themes/{0}/arena", themeName) + "/config.json";

        public string ResolveUserDaubPowerupModifierViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "powerup_daub_fly");

        public string ResolveUserWhackAMolePowerupModifierViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "hammer_fly");

        public string ResolveOpponentWhackAMolePowerupModifierViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "opponent_hammer_fly");

        /// <summary>
        /// The powerups config is kept beside the powerup icons and fly animations in
        /// duel/powerups.
        /// </summary>
        public string ResolvePowerupsConfigPath(string themeName) =>
            string.Format("dynamic/features/pvp_bingo/themes/{0}/duel/powerups", themeName) + "/config.json";

        public string ResolveWaysToWinPopupViewPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "ways_to_win");
        
        public string ResolveRulesPopupViewPath(string themeName) =>
            string.Format(RulesPopupPathFormat, themeName, "scene");
        
        public string ResolveUserFogPowerupViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "fog_animation");

        public string ResolveOpponentFogPowerupViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "opponent_fog_animation");

        public string ResolveMilestoneRewardsPopupViewPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "milestones_rewards");

        /// <summary>
        /// Completing the event uses the round_rewards asset, while the recompletion popup below
        /// uses recomplete.
        /// </summary>
        public string ResolveEventCompletePopupViewPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "round_rewards");

        public string ResolveEventRecompletePopupViewPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "recomplete");

        public string ResolveFeaturedDockIconPath(string themeName) =>
            string.Format(PvpFeatureDockIconPathFormat, themeName, "scene");

        public string ResolveFeaturedDockIconFaceliftPath(string themeName) =>
            string.Format(PvpFeatureDockIconFaceliftPathFormat, themeName, "scene");

        public string ResolveRefundPopupViewPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "refunded");
        
        /// <summary>
        /// Here the index comes before the theme name, unlike the other methods. Index 2 gives
        /// .../arena/ticket_flying_2.object, and the number is written as given, so -2 becomes
        /// ticket_flying_-2.
        /// </summary>
        public string ResolveFlyingTicketsViewPath(int index, string themeName) =>
            string.Format(LobbyPathFormat, themeName, $"ticket_flying_{index}");

        public string ResolveTicketRefundStarsViewPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "yellow_stars");

        public string ResolveUserMoleModifierViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "mole");

        public string ResolveOpponentMoleModifierViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "opponent_mole");

        /// <summary>
        /// The disappear animations use hammer_click_anim for the hammer and hammer_daub_mole for
        /// the mole. Each has an opponent_ prefixed twin for the other player.
        /// </summary>
        public string ResolveUserHammerDisappearAnimationViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "hammer_click_anim");

        public string ResolveOpponentHammerDisappearAnimationViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "opponent_hammer_click_anim");

        public string ResolveUserMoleDisappearAnimationViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "hammer_daub_mole");

        public string ResolveOpponentMoleDisappearAnimationViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "opponent_hammer_daub_mole");

        public string ResolveUserStarModifierViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "dauber_star");
        
        public string ResolveOpponentStarModifierViewPath(string themeName) =>
            string.Format(CardPathFormat, themeName, "opponent_dauber_star");

        /// <summary>
        /// This pairs with powerup_daub_fly for the user; both live in the powerups folder, not the
        /// card folder.
        /// </summary>
        public string ResolveOpponentDaubPowerupModifierViewPath(string themeName) =>
            string.Format(PowerupsPathFormat, themeName, "opponent_powerup_daub_fly");

        public string ResolveForfeitConfirmationPopupPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "forfeit");

        public string ResolveOpponentForfeitedPopupPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "opponent_forfeit");

        public string ResolveDuelDisconnectionPopupPath(string themeName) =>
            string.Format(PopupsPathFormat, themeName, "disconnection");

        /// <summary>
        /// The tutorial view sits in the duel screen folder. Its config, built below, is
        /// tutorial_config.json in the same folder, kept apart from the duel's config.json.
        /// </summary>
        public string ResolveTutorialViewPath(string themeName) =>
            string.Format(DuelPathFormat, themeName, "tutorial");

        public string ResolveTutorialConfigPath(string themeName) =>
            string.Format("dynamic/features/pvp_bingo/themes/{0}/duel/duel_screen", themeName) + "/tutorial_config.json";
    }
}
