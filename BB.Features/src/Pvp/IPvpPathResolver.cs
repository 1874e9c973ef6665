/*
 * Maps a theme name to the asset path of each PvP view, popup, icon and config. Every method takes
 * the theme name, and two of them also take a number. Many views have separate user and opponent
 * methods, so each side can point at its own asset.
 */
namespace BB.Features.Pvp
{
    internal interface IPvpPathResolver
    {
        /// <summary>
        /// Screen-level views: lobby, progress milestone, duel, minigame popup and bingo button.
        /// </summary>
        string ResolveLobbyViewPath(string themeName);
        string ResolveProgressMilestoneViewPath(string themeName);
        string ResolveDuelViewPath(string themeName);
        string ResolveMinigamePopupViewPath(string themeName);
        string ResolveBingoButtonViewPath(string themeName);
        /// <summary>
        /// Card views for the user and the opponent, then the good, late and opponent bingo views.
        /// </summary>
        string ResolveUserCardViewPath(string themeName);
        string ResolveOpponentCardViewPath(string themeName);
        string ResolveGoodBingoViewPath(string themeName);
        string ResolveLateBingoViewPath(string themeName);
        string ResolveOpponentBingoViewPath(string themeName);
        string ResolvePvpBallViewPath(string themeName);
        string ResolvePvpBallPanelViewPath(string themeName);
        /// <summary>
        /// Default daub modifier and bad daub views; the opponent has a default modifier method but
        /// no bad daub method here.
        /// </summary>
        string ResolveUserDefaultDaubModifierViewPath(string themeName);
        string ResolveUserBadDaubViewPath(string themeName);
        string ResolveOpponentDefaultModifierDaubViewPath(string themeName);
        string ResolveMatchingViewPath(string themeName);
        string ResolveMatchingCountdownConfigPath(string themeName);
        /// <summary>
        /// Power-up icons for fog of war, whack-a-mole and daub, given once for the user and once
        /// for the opponent.
        /// </summary>
        string ResolveUserFogOfWarPowerupIconViewPath(string themeName);
        string ResolveUserWhackAMolePowerupIconViewPath(string themeName);
        string ResolveUserDaubPowerupIconViewPath(string themeName);
        string ResolveOpponentFogOfWarPowerupIconViewPath(string themeName);
        string ResolveOpponentWhackAMolePowerupIconViewPath(string themeName);
        string ResolveOpponentDaubPowerupIconViewPath(string themeName);

        /// <summary>
        /// Views for the user being blocked, either by the bad daubs limit or by a bad bingo;
        /// neither has an opponent counterpart.
        /// </summary>
        string ResolveUserBlockedByBadDaubsLimitViewPath(string themeName);
        string ResolveUserBlockedByBadBingoViewPath(string themeName);

        string ResolveUserFreeSpaceModifierViewPath(string themeName);
        string ResolveOpponentFreeSpaceModifierViewPath(string themeName);

        /// <summary>
        /// Reward icons for tickets, points and progress points.
        /// </summary>
        string ResolveTicketIconPath(string themeName);
        string ResolvePointsIconPath(string themeName);
        string ResolveProgressPointsIconPath(string themeName);
        string ResolveDuelFinishPopupViewPath(string themeName);
        /// <summary>
        /// The reel count comes after the theme, so the path can vary with the reel count as well
        /// as the theme.
        /// </summary>
        string ResolveMultiplierViewPath(string themeName, int reelsCount);
        /// <summary>
        /// Config paths rather than views are resolved here and in the matching countdown,
        /// powerups, lobby and tutorial config methods.
        /// </summary>
        string ResolveDuelConfigPath(string themeName);
        string ResolveUserDaubPowerupModifierViewPath(string themeName);
        string ResolveUserWhackAMolePowerupModifierViewPath(string themeName);
        string ResolveOpponentWhackAMolePowerupModifierViewPath(string themeName);
        string ResolvePowerupsConfigPath(string themeName);
        string ResolveWaysToWinPopupViewPath(string themeName);
        string ResolveRulesPopupViewPath(string themeName);
        string ResolveUserFogPowerupViewPath(string themeName);
        string ResolveOpponentFogPowerupViewPath(string themeName);
        string ResolveMilestoneRewardsPopupViewPath(string themeName);
        string ResolveEventCompletePopupViewPath(string themeName);
        string ResolveEventRecompletePopupViewPath(string themeName);
        string ResolveFeaturedDockIconPath(string themeName);
        string ResolveFeaturedDockIconFaceliftPath(string themeName);
        string ResolveRefundPopupViewPath(string themeName);
        /// <summary>
        /// The int index comes before the theme name here; because the types differ, swapping the
        /// two arguments will not compile.
        /// </summary>
        string ResolveFlyingTicketsViewPath(int index, string themeName);
        string ResolveLobbyConfigPath(string themeName);
        string ResolveTicketRefundStarsViewPath(string themeName);

        /// <summary>
        /// Mole modifier views for each side, followed by hammer and mole disappear animations for
        /// each side.
        /// </summary>
        string ResolveUserMoleModifierViewPath(string themeName);
        string ResolveOpponentMoleModifierViewPath(string themeName);

        string ResolveUserHammerDisappearAnimationViewPath(string themeName);
        string ResolveOpponentHammerDisappearAnimationViewPath(string themeName);
        string ResolveUserMoleDisappearAnimationViewPath(string themeName);
        string ResolveOpponentMoleDisappearAnimationViewPath(string themeName);
        string ResolveOpponentDaubPowerupModifierViewPath(string themeName);
        string ResolveUserStarModifierViewPath(string themeName);
        string ResolveOpponentStarModifierViewPath(string themeName);
        /// <summary>
        /// Popups for confirming a forfeit, for an opponent having forfeited and for a duel
        /// disconnection.
        /// </summary>
        string ResolveForfeitConfirmationPopupPath(string themeName);
        string ResolveOpponentForfeitedPopupPath(string themeName);
        string ResolveDuelDisconnectionPopupPath(string themeName);
        string ResolveTutorialViewPath(string themeName);
        string ResolveTutorialConfigPath(string themeName);
    }
}
